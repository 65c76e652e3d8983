/*
 * Each time the pop-up is enabled, it places its arrow from per-index tables and fills in the
 * text. On non-HD screens it also moves an unrotated arrow sprite named frame_09_1 to a fixed
 * height.
 */
using UnityEngine;
using SH;

public class PopUpViewInit : MonoBehaviour
{
    public Transform arrow;
    public UILabel contentLabel;
    public float[] indexsX;
    public float[] indexsY;
    [HideInInspector]
    public int xIndex;
    [HideInInspector]
    public string contents;

    private Transform upArrowTrans;

    void OnEnable()
    {
        Vector3 vec = arrow.localPosition;
        // Both tables are indexed by xIndex; an axis whose table is null or too short keeps the
        // arrow's current value.
        if (null != indexsX && xIndex < indexsX.Length)
        {
            vec.x = indexsX[xIndex];
        }

        if (null != indexsY && xIndex < indexsY.Length)
        {
            vec.y = indexsY[xIndex];
        }
        arrow.localPosition = vec;

        if (null != contentLabel && null != contents )
        {
            contentLabel.text = contents;
        }

        if (!SHUtility.isHdSupported())
        {
            if (null == upArrowTrans)
            {
                // The arrow itself is used if it is named Arrow, otherwise its child of that name;
                // the result is cached for later enables.
                upArrowTrans = ("Arrow" == arrow.gameObject.name) ? arrow : arrow.FindChild("Arrow");
            }

            if (null != upArrowTrans)
            {
                if (upArrowTrans.eulerAngles == Vector3.zero)
                {
                    UISprite sprite = upArrowTrans.GetComponent<UISprite>();
                    if (null != sprite && "frame_09_1" == sprite.spriteName)
                    {
                        vec = upArrowTrans.localPosition;
                        vec.y = 62.2f;
                        upArrowTrans.localPosition = vec;
                    }
                }
            }
        }
    }
}
