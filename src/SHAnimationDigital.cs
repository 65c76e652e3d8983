/*
 * Counts a label up from 0 to value over duration seconds, starting after delay seconds, and
 * formats it as time or currency. When done it disables itself and raises animationEvent; a
 * duration of zero or less shows the final value at Start.
 */
using UnityEngine;

public class SHAnimationDigital : MonoBehaviour
{
    public event AnimaionDidFinished animationEvent;
    public float delay;
    public int value;
    public int labelLength;
    public SHDigitalType type;
    public float duration = 1.2f;
    public UILabel label;
    float pastDelay;
    float pastDuration;

    void Start()
    {
        if (null == label)
        {
            label = GetComponent<UILabel>();
        }

        if (duration <= 0)
        {
            if (SHDigitalType.time == type)
            {
                label.text = SHFormatter.TimeFormat(value);
            }
            else
            {
                label.text = SHFormatter.CurrencyFormat(value, labelLength);
            }

            enabled = false;
            if (null != animationEvent)
            {
                animationEvent(this);
            }
        }
    }

    void Update()
    {
        if (pastDuration >= duration)
        {// 动画做完后
            UpdateLabel();
            enabled = false;
            if (null != animationEvent)
            {
                animationEvent(this);
            }
            return;
        }

        if (pastDelay < delay)
        {
            pastDelay += Time.deltaTime;
            if (pastDelay >= delay)
            {
                // The part of this frame past the delay counts toward the animation: delay 0.5
                // with two 0.3-second frames leaves 0.1 seconds of progress.
                pastDuration += pastDelay - delay;
                UpdateLabel();
            }
        }
        else
        {
            pastDuration += Time.deltaTime;
            UpdateLabel();
        }
    }
    
    void UpdateLabel()
    {
        if (pastDuration > duration) pastDuration = duration;
        // Progress is truncated: value 1000 and duration 1.2 at 0.1 seconds give 83; the clamp
        // above makes the final text exactly value.
        int val = (int)(value * (double)pastDuration / duration);
        if (SHDigitalType.time == type)
        {
            label.text = SHFormatter.TimeFormat(val);
        }
        else
        {
            label.text = SHFormatter.CurrencyFormat(val, labelLength);
        }
    }
}
