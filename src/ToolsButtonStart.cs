/*
 * Starts loading the LoadGame scene asynchronously unless a load is already in progress.
 */
using UnityEngine;

public class ToolsButtonStart : MonoBehaviour {
    private void OnClick() {
        if (!Application.isLoadingLevel) {
            Application.LoadLevelAsync("LoadGame");
        }
    }
}
