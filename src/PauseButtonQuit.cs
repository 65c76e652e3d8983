/*
 * Raises pauseEvent with Quit on click, if anything has subscribed.
 */
using UnityEngine;

public class PauseButtonQuit :  MonoBehaviour
{
    public event PauseDidCloseWithButton pauseEvent;

    void OnClick()
    {
        if (null != pauseEvent)
        {
            pauseEvent(PauseButton.Quit);
        }
    }
}
