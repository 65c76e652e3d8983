/*
 * Caches GameObjects by a reuse-id string so callers can recycle them instead of instantiating new
 * ones. Callers hand objects back with EnqueueGameObject and take them with DequeueGameObject,
 * which loads and instantiates the given prefab path when nothing usable is cached. ClearUp
 * destroys one id's cached objects, and PurgePool destroys every cached object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// object pool singleton.
/// </summary>
public class SHInstantiatePool {
	
	/// <summary>
	/// Keeps pooled objects per reuse id; m_reuseIDs and m_queues are parallel lists sharing one index.
	/// </summary>
	private static SHInstantiatePool m_sharePool = null;
	private System.Collections.ArrayList m_reuseIDs = new System.Collections.ArrayList();	
	private System.Collections.ArrayList m_queues = new System.Collections.ArrayList();
	
	/// <summary>
	/// Private, so Instance is the only way to get the pool; Instance creates it on first access.
	/// </summary>
	private SHInstantiatePool(){}
	
	public static SHInstantiatePool Instance{
		get{
			if(m_sharePool == null){
				m_sharePool = new SHInstantiatePool();
			}
			return m_sharePool;
		}
	}
	
	public void PurgePool(){
		
		for(int i = 0; i < m_queues.Count; i ++){
			System.Collections.ArrayList innerQueue = m_queues[i] as System.Collections.ArrayList;
			for(int j = 0; j < innerQueue.Count; j ++){
				GameObject gameObj = innerQueue[j] as GameObject;			
				if(null != gameObj){
					Object.Destroy(gameObj);
				}
			}
		}
		
		// Both lists are cleared together so their indices stay paired.
		m_reuseIDs.Clear();
		m_queues.Clear();
	}
	
	public void ClearUp(string reuseID){
		
		if(reuseID == null){
			return;	
		}
		
		// ArrayList.IndexOf compares with Equals, so ids match by string content, not by
		// reference.
		int index = m_reuseIDs.IndexOf(reuseID);
		
		if(index != -1){
			System.Collections.ArrayList innerQueue = m_queues[index] as System.Collections.ArrayList;
			for(int j = 0; j < innerQueue.Count; j ++){
				GameObject gameObj = innerQueue[j] as GameObject;			
				if(null != gameObj){
					Object.Destroy(gameObj);
				}
			}
			// Removing the same index from both lists keeps every remaining id paired with its own
			// queue.
			m_reuseIDs.RemoveAt(index);
			m_queues.RemoveAt(index);
		}
	}
	
	public void EnqueueGameObject(GameObject obj, string reuseID)
	{
		if(reuseID == null || null == obj){
			return;	
		}
		
		int index = m_reuseIDs.IndexOf(reuseID);
		
		//if there is no pool assosiated with this reuseID
		if(index == -1){
			m_reuseIDs.Add(reuseID);
			System.Collections.ArrayList newQueue = new System.Collections.ArrayList();
			
			newQueue.Add(obj);
			m_queues.Add(newQueue);		
		}else{
			
			System.Collections.ArrayList innerQueue = m_queues[index] as System.Collections.ArrayList;
			//avoid re-store. 
			if(innerQueue.IndexOf(obj) == -1){
				innerQueue.Add(obj);
			}
		}
	}
	
	public GameObject DequeueGameObject(string reuseID, string prefab)
	{
		if(reuseID == null || prefab == null){
			return null;	
		}
		
		int index = m_reuseIDs.IndexOf(reuseID);
		if(index != -1){
			System.Collections.ArrayList innerQueue = m_queues[index] as System.Collections.ArrayList;
			if(innerQueue.Count > 0){
				//from tail to head
				int innerIndex = innerQueue.Count - 1;
				// The most recently enqueued object is taken first, and removing from the tail
				// avoids shifting the list.
				GameObject gameObj = innerQueue[innerIndex] as GameObject;
				innerQueue.RemoveAt(innerIndex);
				// A destroyed object compares equal to null in Unity; it is dropped and a fresh
				// instance is created below.
				if(null != gameObj){
					return gameObj;
				}
			}
		}
		
		// The new instance is not tracked by the pool until the caller enqueues it.
		return Object.Instantiate(Resources.Load(prefab)) as GameObject;
	}
}
