/*
 * Hooks the callback to the OK and cancel buttons in Start and shows the revive gem cost, for
 * example x3 for 3 gems.
 */
using UnityEngine;
using SH;

public class ReviveInit : MonoBehaviour
{
    public UILabel countLabel;
    public SHButtonClose okButton;
    public SHButtonClose cancelButton;
    public SHMessageBoxDelegate callback;

    void Start()
    {
        okButton.callback += callback;
        cancelButton.callback += callback;

        countLabel.text = string.Format("x{0}", PSConstant.reviveNeedGems);
    }
}
