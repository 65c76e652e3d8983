/*
 * Hooks one callback to the retry and next buttons. When showNext is false, it hides next and
 * centres retry at x 0.
 */
using UnityEngine;
using SH;

public class RetryNextInit : MonoBehaviour
{
    public SHButtonClose nextButton;
    public SHButtonClose retryButton;
    public SHMessageBoxDelegate callback;
    [HideInInspector]
    public bool showNext {get;set;}

    void Start()
    {
        // callback and showNext are read only here, so set them before Start.
        nextButton.callback += callback;
        retryButton.callback += callback;

        if (!showNext)
        {
            nextButton.gameObject.SetActive(false);
            Vector3 vec = retryButton.gameObject.transform.localPosition;
            vec.x = 0.0f;
            retryButton.gameObject.transform.localPosition = vec;
        }
    }
}
