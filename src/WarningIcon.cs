/*
 * Makes a warning sprite pulse between full scale and 0.8 with an iTween ping-pong loop each time
 * the object is enabled.
 */
using UnityEngine;

public class WarningIcon : MonoBehaviour {
    GameObject spriteObj;
    Transform cachedTrans;
	// Use this for initialization
	void Start () {
        UISprite sprite = this.GetComponent<UISprite>();
        if(null != sprite) {
            spriteObj = sprite.gameObject;
            cachedTrans = spriteObj.transform;
        }
	}

    /// <summary>
    /// Unity calls OnEnable before Start on the first activation, so spriteObj is still null then
    /// and that first enable does nothing; later enables animate.
    /// </summary>
    void OnEnable() {
        if(null == spriteObj) {
            return;
        }
        // Resets to full size first, so each pulse starts from scale 1 wherever an earlier tween
        // left it.
        cachedTrans.localScale = Vector3.one;
        iTween.ScaleTo(spriteObj, iTween.Hash(
                    "name", "WarningIcon",
                    "x", 0.8f, 
                    "y", 0.8f, 
                    "z", 0.8f, 
                    "time", 0.3f,
                    "easeType", "linear",
                    "loopType", "pingPong")); 
    }
}
