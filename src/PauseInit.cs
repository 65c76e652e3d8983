/*
 * Connects the pause dialog's three buttons and its slider. Any button closes the dialog through
 * the dialog queue and then reports which button it was to pauseCallback.
 */
using UnityEngine;
using SH;

public class PauseInit : MonoBehaviour
{
    public PauseDidCloseWithButton pauseCallback;

    public SliderValueChanged valueChangedCallback;

    public PauseButtonQuit quitButton;
    public PauseButtonRestart restartButton;
    public PauseButtonContinue continueButton;
    public SHSliderControl sliderControl;

    void Start()
    {
        // valueChangedCallback is wired only here, so it must be set before Start; pauseCallback
        // is read at click time.
        if (null != valueChangedCallback)
        {
            sliderControl.valueChangedEvent += valueChangedCallback;
        }

        quitButton.pauseEvent += PauseDidCloseWithButtonCallback;
        restartButton.pauseEvent += PauseDidCloseWithButtonCallback;
        continueButton.pauseEvent += PauseDidCloseWithButtonCallback;
    }

    void OnDestroy()
    {
        quitButton.pauseEvent -= PauseDidCloseWithButtonCallback;
        restartButton.pauseEvent -= PauseDidCloseWithButtonCallback;
        continueButton.pauseEvent -= PauseDidCloseWithButtonCallback;
    }

    void PauseDidCloseWithButtonCallback(PauseButton button)
    {
        SHDialogQueue.SendDialogCloseNotification(gameObject);

        if (pauseCallback != null)
        {
            pauseCallback(button);
        }
    }
}
