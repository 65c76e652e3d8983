using UnityEngine;

public class SHMonoBehaviour : MonoBehaviour {

	void Start () {
	
	}
	
	// Called when a new level was loaded
	void OnLevelWasLoaded(int level)
	{
		// Clears pooled objects and open dialogs before unloading, so unloaded assets are no
		// longer referenced.
		SHInstantiatePool.Instance.PurgePool();
		SHDialogQueue.SendClearUpDialogNotification();
		// Free unused assets
		Resources.UnloadUnusedAssets();
	}
}
