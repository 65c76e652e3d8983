/*
 * Enables the sibling OK button only when the player has enough gems to revive. Otherwise this
 * script stays on, and a click opens the shop on its gold tab in front of the revive dialog.
 */
using UnityEngine;
using SH;

public class ReviveButtonOK : MonoBehaviour
{
    SHButtonClose okButton;

    void Start()
    {
        UpdateState();
    }

    void OnEnable()
    {
        UpdateState();
    }

    void UpdateState()
    {
        if (null == okButton)
        {
            okButton = GetComponent<SHButtonClose>();
        }
        okButton.enabled = SHDataShare.Instance.rcvLogin.game.Gems >= PSConstant.reviveNeedGems;
        if ( okButton.enabled )
        {
            enabled = false;
        }
    }

    void OnClick()
    {
        // NGUI click messages also reach disabled scripts, so the enabled flag is checked here.
        if (!enabled) return;

        if (SHDataShare.Instance.rcvLogin.game.Gems < PSConstant.reviveNeedGems)
        {
            ShopScrollView.type = PSPriceType.Gold;
            GameObject go = Instantiate(Resources.Load("Prefabs/UI/Shop")) as GameObject;
            SHMessageBox.ShareQueue.InsertDialogToFront(go, SHConstant.depthFullScreenDialog);
        }
    }
}
