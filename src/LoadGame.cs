/*
 * Loading-screen script that turns off life requests, works out the chosen level's global index
 * and loads that level's Weather scene.
 */
using SH;
using System.Collections;
using UnityEngine;

public class LoadGame : MonoBehaviour
{
    string levelName;
    
    void Start ()
    {
        SHLifeRequest.Instance.enabled = false;

        // For example, if levelsPerStage were 20, stage 1 and level 3 would give index 23.
        GameManager.curLevelID = SHDataShare.Instance.stageIndex*PSConstant.levelsPerStage+SHDataShare.Instance.levelIndex;
        
        levelName = "Weather" + PSConstant.allLevelsGID[GameManager.curLevelID];

        StartCoroutine(StartLoadGame());
    }
    
    IEnumerator StartLoadGame()
    {        
        yield return Application.LoadLevelAsync(levelName);
    }
}
