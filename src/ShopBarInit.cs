/*
 * Fills one shop bar from item: the value label, the cost label and icon, and, for gold-type
 * items, a different buy button skin.
 */
using UnityEngine;

public class ShopBarInit : MonoBehaviour {
    public const string goldIcon = "icon_03_1";
    public const string moneyIcon = "icon_02_3";

    public UILabel costLabel;
    public UILabel valueLabel;
    public UISprite icon;
    public UIImageButton buyButton;

    [HideInInspector] public ShopItem item;
    public int maxLabelLength = 16;

    void Start () {
        if (item.valueFree > 0) {
            // Example: value 120 with valueFree 20 gives baseValue 100 and totalPercent
            // 100*(1+20/100)=120, shown as 100x120%=120 with the percent in red NGUI colour
            // markup.
            ulong baseValue = item.value - item.valueFree;

            ulong totalPercent = (ulong)(100 * (1 + item.valueFree * 1f / baseValue));
            valueLabel.text = string.Format("{0}x[FF0000]{1:D2}%[-]={2}", baseValue, totalPercent, item.value);
        } else {
            valueLabel.text = SHFormatter.CurrencyFormat((long)item.value, maxLabelLength);
        }

        if (item.type == CurrencyType.gold) {
            costLabel.text = item.cost.ToString("0.00");
            icon.spriteName = moneyIcon;

            buyButton.normalSprite = "button_gm1";
            buyButton.pressedSprite = "button_gm2";
            buyButton.hoverSprite = buyButton.normalSprite;
            buyButton.disabledSprite = buyButton.normalSprite;
            // Disabling and then re-enabling makes the button run OnDisable and OnEnable again, so
            // it can refresh from the sprite names set above.
            buyButton.enabled = false;
            buyButton.enabled = true;
        } else {
            costLabel.text = item.cost.ToString("0");
            icon.spriteName = goldIcon;
        }
    }
}
