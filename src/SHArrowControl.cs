/*
 * Shifts pageContainer once at Start so page gotoPage is in view. The shift and CanShift methods
 * do nothing or return false here, and subclasses can override them.
 */
using UnityEngine;

public class SHArrowControl :  MonoBehaviour
{
    /// <summary>
    /// The page shown first; pages lie pageWidth apart inside pageContainer.
    /// </summary>
    public int gotoPage;
    public Transform pageContainer;
    public float pageWidth;

    void Start()
    {
        if (null != pageContainer && 0 != gotoPage)
        {
            Vector3 pos = pageContainer.localPosition;
            // The shift is relative to the current x: gotoPage 2 with pageWidth 300 moves it by
            // -600.
            pos.x -= gotoPage * pageWidth;
            pageContainer.localPosition = pos;
        }
    }

    public virtual void ShiftLeft()
    {
    }

    public virtual void ShiftRight()
    {
    }

    public virtual bool CanShiftLeft()
    {
        return false;
    }

    public virtual bool CanShiftRight()
    {
        return false;
    }
}
