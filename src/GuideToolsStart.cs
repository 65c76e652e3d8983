/*
 * Final button of the tools tutorial: while the step is StartGame it breathes, and a click
 * finishes the guide and starts loading the LoadGame scene.
 */
using UnityEngine;
using SH;

public class GuideToolsStart : MonoBehaviour
{
    public SHAnimationBreath breath;
	// Use this for initialization
	void Start () 
    {
        if (null == breath)
        {
            breath = GetComponent<SHAnimationBreath>();
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        breath.enabled = (ToolsSequences.StartGame == GuideToolsSequences.step);
	}

    void OnClick()
    {
        if (ToolsSequences.StartGame != GuideToolsSequences.step)
        {
            return;
        }

        GuideToolsSequences.step = ToolsSequences.Finished;
        GuideToolsSequences.UpdateSteps();

        // Skipped while a level is already loading, so repeat clicks start no second load.
        if (!Application.isLoadingLevel)
        {
            Application.LoadLevelAsync("LoadGame");
        }
    }
}
