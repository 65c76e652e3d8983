/*
 * Next button of the weapon tutorial, which breathes at the GoNext step. A click ends the guide
 * once both gun ids are stored and the long gun has a cool-speed upgrade, then opens the tools
 * guide dialog after delay seconds.
 */
using UnityEngine;
using SH;

public class GuideWeaponNext : MonoBehaviour {
    public SHAnimationBreath breath;
    [HideInInspector]
    public float delay = 0.8f;


    void Start()
    {
        if (null == breath)
        {
            breath = GetComponent<SHAnimationBreath>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        breath.enabled = (WeaponeSequences.GoNext == GuideWeaponeSequences.step);
    }

    void OnClick()
    {
        // A pending DelayNext means the guide has already been finished; this stops a second
        // dialog from being scheduled.
        if (IsInvoking("DelayNext"))
        {
            return;
        }

        int longID = PlayerPrefs.GetInt("prefs_longGunID", -1);
        int shortID = PlayerPrefs.GetInt("prefs_shortGunID", -1);

        if ( longID != -1 && shortID != -1 )
        {
            GunInfo info = null;
            PSJsonParser.parseGun("gun_" + longID, out info);
            if ( info.coolSpeedLevel > 0 )
            {
                GuideWeaponeSequences.step = WeaponeSequences.Finished;
                GuideWeaponeSequences.UpdateSteps();

                Invoke("DelayNext", delay);
            }
        }
    }

    void DelayNext()
    {
        SHUtility.PopToolsDlgGuide();
    }
}
