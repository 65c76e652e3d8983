/*
 * Makes an object sway and bob at constant speeds, each speed set by the range over its duration.
 * Each frame its z rotation moves between -rotation and rotation degrees and its local y between
 * -position and position, reversing at the ends.
 */
using UnityEngine;

public class PlaneFlying : MonoBehaviour 
{
    public float rotation = 2.0f;
    public float position = 20.0f;
    public float rotationDuration = 3.0f;
    public float positionDuration = 3.0f;
    private float toRotation;
    private float toPosition;
    private float rotationDirection = 1;
    private float positionDirection = 1;
    private float rotationPerSec;
    private float positionPerSec;
    private Transform cachedTrans;

    // Use this for initialization
    void Start()
    {
        cachedTrans = transform;
        toRotation = rotation;
        toPosition = position;
        // With the defaults this gives 2/3 degree and 20/3 units per second; both durations must
        // be nonzero.
        rotationPerSec = rotation / rotationDuration;
        positionPerSec = position / positionDuration;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 localPosition = cachedTrans.localPosition;
        Vector3 localRotation = cachedTrans.localEulerAngles;

        // Euler z comes back in the range 0 to 360, so angles past rotation are shifted negative:
        // with rotation 2, a z of 358 becomes -2.
        float curRotation = (localRotation.z <= rotation ? localRotation.z : localRotation.z - 360);

        if ((rotationDirection > 0 && curRotation < rotation) ||
            (rotationDirection < 0 && curRotation > -rotation))
        {
            curRotation += Time.deltaTime * rotationPerSec * rotationDirection;

            // Only the upper end is clamped. At the lower end, and for position, the direction
            // flips on the next frame once the value has passed the bound.
            if (curRotation > rotation)
            {
                curRotation = rotation;
                rotationDirection = rotationDirection * -1;
            }
        }
        else
        {
            rotationDirection = rotationDirection * -1;
        }
        localRotation.z = curRotation;
        cachedTrans.localEulerAngles = localRotation;

        if ((positionDirection > 0 && localPosition.y < position) ||
            (positionDirection < 0 && localPosition.y > -position))
        {
            localPosition.y += Time.deltaTime * positionPerSec * positionDirection;
        }
        else
        {
            positionDirection = positionDirection * -1;
        }
        cachedTrans.localPosition = localPosition;
    }
}
