using UnityEngine;
using System.Collections;

/// <summary>
/// object pool singleton.
/// </summary>
public class SHInstantiatePool {
	
	/// <summary>
	/// Keeps pooled objects per reuse id; m_param and m_queue are parallel lists sharing one index.
	/// </summary>
	private static SHInstantiatePool m_sharePool = null;
	private System.Collections.ArrayList m_param = new System.Collections.ArrayList();	
	private System.Collections.ArrayList m_queue = new System.Collections.ArrayList();
	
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
		
		for(int i = 0; i < m_queue.Count; i ++){
			System.Collections.ArrayList innerQueue = m_queue[i] as System.Collections.ArrayList;
			for(int j = 0; j < innerQueue.Count; j ++){
				GameObject gameObj = innerQueue[j] as GameObject;			
				if(null != gameObj){
					Object.Destroy(gameObj);
				}
			}
		}
		
		m_param.Clear();
		m_queue.Clear();
	}
	
	/// <summary>
	/// Destroys every pooled object for one id and removes that id's entry from both lists.
	/// </summary>
	public void ClearUp(string resuseID){
		
		if(resuseID == null){
			return;	
		}
		
		int index = m_param.IndexOf(resuseID);
		
		if(index != -1){
			System.Collections.ArrayList innerQueue = m_queue[index] as System.Collections.ArrayList;
			for(int j = 0; j < innerQueue.Count; j ++){
				GameObject gameObj = innerQueue[j] as GameObject;			
				if(null != gameObj){
					Object.Destroy(gameObj);
				}
			}
			// Both lists drop the same index so they stay aligned.
			m_param.RemoveAt(index);
			m_queue.RemoveAt(index);
		}
	}
	
	public void EnqueueGameObject(GameObject obj, string resuseID)
	{
		if(resuseID == null || null == obj){
			return;	
		}
		
		int index = m_param.IndexOf(resuseID);
		
		//if there is no pool assosiated with this resuseID
		if(index == -1){
			// A new id is appended to both lists together to keep the indexes matched.
			m_param.Add(resuseID);
			System.Collections.ArrayList key = new System.Collections.ArrayList();
			
			key.Add(obj);
			m_queue.Add(key);		
		}else{
			
			System.Collections.ArrayList innerQueue = m_queue[index] as System.Collections.ArrayList;
			//avoid re-store. 
			if(innerQueue.IndexOf(obj) == -1){
				innerQueue.Add(obj);
			}
		}
	}
	
	public GameObject DequeueGameObject(string resuseID, string prefab)
	{
		if(resuseID == null || prefab == null){
			return null;	
		}
		
		int index = m_param.IndexOf(resuseID);
		if(index != -1){
			System.Collections.ArrayList innerQueue = m_queue[index] as System.Collections.ArrayList;
			if(innerQueue.Count > 0){
				//from tail to head
				int innerIndex = innerQueue.Count - 1;
				GameObject gameObj = innerQueue[innerIndex] as GameObject;
				innerQueue.RemoveAt(innerIndex);
				// A destroyed pooled entry is dropped and falls through to a fresh instantiate.
				if(null != gameObj){
					return gameObj;
				}
			}
		}
		
		// An empty or unknown pool loads and instantiates the prefab from Resources instead.
		return Object.Instantiate(Resources.Load(prefab)) as GameObject;
	}
}
