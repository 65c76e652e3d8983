/*
 * Holds the weapon tutorial's step in a static field shared with the guide buttons. It derives the
 * starting step from the stored gun ids and shows only the pop-up at the step's index.
 */
using UnityEngine;

public class GuideWeaponeSequences : MonoBehaviour
{
    public static WeaponeSequences step;
    public GameObject[] popUps;

    private static GuideWeaponeSequences current;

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
        int longID = PlayerPrefs.GetInt("prefs_longGunID", -1);
        int shortID = PlayerPrefs.GetInt("prefs_shortGunID", -1);
        GunInfo longGun = null;
        PSJsonParser.parseGun("gun_" + longID, out longGun);

        // The parsed long gun is read only once both ids are set. For example, short id 3 with
        // long id -1 gives BuyLongGun, and a missing short id gives Recommented whatever the long
        // id is.
        if (-1 == shortID)
        {
            step = WeaponeSequences.Recommented;
        }
        else if (longID == -1)
        {
            step = WeaponeSequences.BuyLongGun;
        }
        else if (0 == longGun.coolSpeedLevel)
        {
            step = WeaponeSequences.UpgradeCD;
        }
        else
        {
            step = WeaponeSequences.Finished;
        }
        UpdateSteps();
    }

    public static void UpdateSteps()
    {
        if (null == current) return;

        int index = (int)step;
        for (int i = 0; i < current.popUps.Length; i++)
        {
            current.popUps[i].SetActive(index == i);
        }
    }
}
