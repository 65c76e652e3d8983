/*
 * Fills the missile confirm dialog's count label with the player's missile count; for example, 5
 * shows as x5.
 */
using UnityEngine;
using SH;

public class MissileConfirmInit : MonoBehaviour
{
    public UILabel countLabel;
    public SHButtonClose closeButton;

    void Start()
    {
        countLabel.text = string.Format("x{0}", SHDataShare.Instance.rcvLogin.game.Missiles);
    }
}
