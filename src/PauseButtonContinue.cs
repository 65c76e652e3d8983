/*
 * Raises pauseEvent with Continue on click; with no subscribers the click does nothing.
 */
using UnityEngine;

public class PauseButtonContinue : MonoBehaviour
{
    public event PauseDidCloseWithButton pauseEvent;

    void OnClick()
    {
        if (null != pauseEvent)
        {
            pauseEvent(PauseButton.Continue);
        }
    }
}
