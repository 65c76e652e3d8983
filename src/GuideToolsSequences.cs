/*
 * Holds the tools tutorial's current step in a static field shared with the guide buttons. It
 * shows the pop-up whose array index equals the step's numeric value and hides the rest; when the
 * step is Finished, the pop-ups are left as they are.
 */
using UnityEngine;
using SH;

public class GuideToolsSequences : MonoBehaviour
{
    public static ToolsSequences step;
    public GameObject[] popUps;

    private static GuideToolsSequences current;

    void Awake()
    {
        current = this;
    }

    // Use this for initialization
    void Start()
    {
        InitSteps();
    }

    void InitSteps()
    {
        // A missing key reads as 0, so a first run starts at BuyReapire.
        int guide = PlayerPrefs.GetInt("kGuideTools");
        if (0 == guide)
        {
            step = ToolsSequences.BuyReapire;
        }
        else
        {
            step = ToolsSequences.Finished;
        }
        UpdateSteps();
    }

    public static void UpdateSteps()
    {
        if (null == current) return;

        if (ToolsSequences.Finished != step)
        {
            int index = (int)step;

            for (int i = 0; i < current.popUps.Length; i++)
            {
                current.popUps[i].SetActive(index == i);
            }
        }
    }
}
