using UnityEngine;

public class DestroyTimerScript : MonoBehaviour
{
    float timer = 0;
    public float destroyAfter = 3;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        // Uses <= so a destroyAfter of zero or less removes the object on its first frame.
        if (destroyAfter <= timer)
        {
            Destroy(gameObject);
        }
    }
}
