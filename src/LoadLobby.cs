/*
 * Loading-screen script that turns life requests back on and then loads the Stage scene.
 */
using SH;
using System.Collections;
using UnityEngine;

public class LoadLobby : MonoBehaviour
{
    void Start()
    {
        SHLifeRequest.Instance.enabled = true;
        StartCoroutine(StartLoadLobby());
    }

    IEnumerator StartLoadLobby()
    {
        yield return Application.LoadLevelAsync("Stage");
    }
}
