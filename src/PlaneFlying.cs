using UnityEngine;

/// <summary>
/// Idle animation: rocks the object about z within ±rotation and bobs it along y within ±position,
/// each sweep taking its duration.
/// </summary>
public class PlaneFlying : MonoBehaviour 
{
    public float rotation = 2.0f;
    public float position = 20.0f;
    public float rotationDuration = 3.0f;
    public float positionDuration = 3.0f;
    private float toRoation;
    private float toPosition;
    private float rotationFlag = 1;
    private float positionFlag = 1;
    private float rotationPerSec;
    private float positionPerSec;
    private Transform cachedTrans;

    // Use this for initialization
    void Start()
    {
        cachedTrans = transform;
        toRoation = rotation;
        toPosition = position;
        // With the defaults, 2 degrees over 3 seconds is about 0.67 degrees per second.
        rotationPerSec = rotation / rotationDuration;
        positionPerSec = position / positionDuration;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 localPosition = cachedTrans.localPosition;
        Vector3 localRotation = cachedTrans.localEulerAngles;

        // Euler z comes back in 0..360; values above the limit are mapped to negative, so 359
        // reads as -1.
        float curRotation = (localRotation.z <= rotation ? localRotation.z : localRotation.z - 360);

        if ((rotationFlag > 0 && curRotation < rotation) ||
            (rotationFlag < 0 && curRotation > -rotation))
        {
            curRotation += Time.deltaTime * rotationPerSec * rotationFlag;

            // Only the upper limit is clamped; the lower end turns at the next frame's range test.
            if (curRotation > rotation)
            {
                curRotation = rotation;
                rotationFlag = rotationFlag * -1;
            }
        }
        else
        {
            rotationFlag = rotationFlag * -1;
        }
        localRotation.z = curRotation;
        cachedTrans.localEulerAngles = localRotation;

        if ((positionFlag > 0 && localPosition.y < position) ||
            (positionFlag < 0 && localPosition.y > -position))
        {
            localPosition.y += Time.deltaTime * positionPerSec * positionFlag;
        }
        else
        {
            positionFlag = positionFlag * -1;
        }
        cachedTrans.localPosition = localPosition;
    }
}
