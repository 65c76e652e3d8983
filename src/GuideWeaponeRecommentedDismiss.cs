/*
 * Closes the recommended-weapon pop-up on the first touch and moves the weapon tutorial to
 * BuyShortGun.
 */
using UnityEngine;

public class GuideWeaponeRecommentedDismiss : MonoBehaviour
{
    void Update()
    {
        if ( Input.touchCount > 0 )
        {
            gameObject.SetActive(false);
            GuideWeaponeSequences.step = WeaponeSequences.BuyShortGun;
            GuideWeaponeSequences.UpdateSteps();
        }
    }
}
