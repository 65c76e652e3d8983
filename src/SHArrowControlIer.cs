using UnityEngine;

/// <summary>
/// Base for arrow-scroll controllers; by default it cannot shift either way and the shift methods
/// do nothing.
/// </summary>
public class SHArrowControlIer :  MonoBehaviour
{
    public virtual void ShitLeft()
    {
    }

    public virtual void ShitRight()
    {
    }

    public virtual bool CanShitLeft()
    {
        return false;
    }

    public virtual bool CanShiftRight()
    {
        return false;
    }
}
