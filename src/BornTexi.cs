/*
 * Spawns pooled AI cars at fromArea, aimed at toArea, with one try every frequence seconds, and
 * takes them back into the pool through PrepareBorn. currentCount and lastCar are shared by both
 * paths: Born raises the count and remembers the newest car, and PrepareBorn lowers the count and
 * forgets that car. As a result, maxCount limits only the cars that are still out.
 */
using UnityEngine;

public class BornTexi : MonoBehaviour
{
	public Transform fromArea;
	public Transform toArea;
	public string[] hitTags;

	[HideInInspector]
	public int pausedCount = 0;
	
	private float bornLeft = 0f;
	private int currentCount = 0;	
	private GameObject lastCar = null;

	// public
	public bool  bornOnStart = true;
	public float speed = 20.0f;
	public int priority = 1;
	public int frequence = 5;
	public int maxCount = 10;
	
	// global
	public static readonly string reuseID = "TexiAi";
	
	// Use this for initialization
	void Start ()
	{
		bornLeft = frequence;
		if (bornOnStart)
		{
			Born();
		}
		
		// Removes the renderer and mesh filter from the area markers and from their direct
		// children so the markers stay invisible; deeper descendants are not touched.
		DestroyMeshRecursive(toArea);
		DestroyMeshRecursive(fromArea);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (BPInput.isGameOver || BPInput.isGamePaused)
		{
			return;
		}
		
		if (pausedCount > 0)
		{
			return;
		}
		
		bornLeft -= Time.deltaTime;
		if (bornLeft <= 0)
		{
			Born();
			// The timer is reset even when Born returned early, so a blocked spawn waits a full
			// period; with frequence 5 the next try comes 5 seconds later.
			bornLeft = frequence;
		}
	}
	
	void OnDestroy()
	{
		// reuseID is static, so this clears the pooled objects of every spawner that uses that ID.
		SHInstantiatePool.Instance.ClearUp(reuseID);
	}
	
	private void DestroyMesh(Transform trans)
	{
		if (null != trans.renderer)
		{
			Destroy(trans.renderer);
			
			MeshFilter mesh = trans.GetComponent<MeshFilter>();
			if (null != mesh)
			{
				Destroy(mesh);
			}
		}
	}
	
	private void DestroyMeshRecursive(Transform trans)
	{
		DestroyMesh(trans);
		
		for (int i = 0; i < trans.childCount; i++)
		{			
			DestroyMesh(trans.GetChild(i));
		}
	}
	
	public void Born()
	{
		if (currentCount >= maxCount)
		{
			return;
		}
		
		if (null != lastCar)
		{
			Vector3 fromPos = fromArea.position;
			Vector3 lastPos = lastCar.transform.position;
			fromPos.y = lastPos.y;
			AutoDriver driver = lastCar.GetComponent<AutoDriver>();
			// Spawning waits while the last car is still within its collider length plus its front
			// test distance of the spawn point; the heights are made equal above, so only
			// horizontal distance counts.
			if (Vector3.Distance(fromPos, lastPos) <= driver.colliderInfo.size.z + driver.testDistanceFront)
			{
				return;
			}
		}
		
		currentCount++;
		
		lastCar = SHInstantiatePool.Instance.DequeueGameObject(reuseID, "AI/chuzuche");
		AutoDriver newDriver = lastCar.GetComponent<AutoDriver>();
		newDriver.bornControl = this;
		newDriver.hitTags = hitTags;
		newDriver.speed = speed;
		newDriver.priority = priority;
		newDriver.startPosition = fromArea.position;
		newDriver.targetPosition= toArea.position;
		newDriver.cachedTrans.rotation = fromArea.rotation;
		newDriver.Reset();
		lastCar.SetActive(true);
	}
	
	public static void PrepareBorn(GameObject obj)
	{
		obj.SetActive(false);
		AutoDriver driver = obj.GetComponent<AutoDriver>();
		// The owning spawner is found through the driver, so this static method serves cars from
		// any spawner.
		driver.bornControl.currentCount--;
		if (driver.bornControl.lastCar == obj)
		{
			driver.bornControl.lastCar = null;	
		}
		
		SHInstantiatePool.Instance.EnqueueGameObject(obj, reuseID);
	}
}
