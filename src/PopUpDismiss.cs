/*
 * Hides its object on the first frame any touch is on screen.
 */
using UnityEngine;

public class PopUpDismiss : MonoBehaviour
{
    void Update()
    {
        if (Input.touchCount > 0)
        {
            gameObject.SetActive(false);
        }
    }
}
