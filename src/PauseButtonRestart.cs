/*
 * Raises pauseEvent with Restart on click; nothing happens without subscribers.
 */
using UnityEngine;

public class PauseButtonRestart :  MonoBehaviour
{
    public event PauseDidCloseWithButton pauseEvent;

    void OnClick()
    {
         if (null != pauseEvent)
        {
            pauseEvent(PauseButton.Restart);
        }
    }
}
