/*
 * Makes objects flash red after a collision. Each added object has its current material saved
 * together with a red Diffuse copy that uses the same texture. Update swaps between the two every
 * 0.3 seconds, and OnDestroy puts the saved material back and frees the red copies.
 */
using UnityEngine;

public class HighlightCollider : MonoBehaviour
{
	private ColliderInfo[] colliders = null;
	private float timePast = 0f;
	private float timeFlicker = 0.3f;
	
	public void AddColliderObject(GameObject obj)
	{
		// Duplicates are ignored, so each object is stored once.
		if (null != colliders)
		{
			for (int i = 0; i < colliders.Length; i++)
			{
				if (colliders[i].colliderObject == obj)
				{
					return;
				}
			}
		}
		
		ColliderInfo info = new ColliderInfo();
		info.colliderObject = obj;
		info.normal = obj.transform.renderer.material;
		info.highlight = new Material(Shader.Find("Diffuse"));
		info.highlight.color = Color.red;
		info.highlight.mainTexture = info.normal.mainTexture;		
		
		if (null == colliders)
		{
			colliders = new ColliderInfo[]{ info };
		}
		else
		{
			ColliderInfo[] newInfos = new ColliderInfo[colliders.Length + 1];
			// Each new entry goes at the front of a fresh array one longer than before.
			newInfos[0] = info;
			for (int i = 0; i < colliders.Length; ++i)
			{
				newInfos[i+1] = colliders[i];
			}
			
			colliders = newInfos;
		}		
	}
	
	void OnDestroy()
	{
		if (null == colliders)
		{
			return;
		}
		
		for (int i = 0; i < colliders.Length; ++i)
		{
			ColliderInfo info = colliders[i];
			if (null != info.colliderObject)
			{
				info.colliderObject.renderer.material = info.normal;
			}			
			Destroy(info.highlight);
		}
	}
	
	private void UpdateMaterial()
	{
		for (int i = 0; i < colliders.Length; ++i)
		{
			ColliderInfo info = colliders[i];
			// A stored object that was destroyed is skipped. Any material other than the
			// stored normal one is replaced by the normal one.
			if (null == info.colliderObject)
			{
				continue;
			}
			Material target = info.colliderObject.renderer.material;
			target = (target == info.normal) ? info.highlight : info.normal;
			info.colliderObject.renderer.material = target;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		// Nothing flickers until the first object is added.
		if (null == colliders)
		{
			return;
		}
		
		timePast += Time.deltaTime;
		if (timePast >= timeFlicker)
		{
			timePast = 0;
			UpdateMaterial();
		}
	}
}
