/*
 * Shows the repair kit panel: the slots upgrade track priced from
 * SHDataShare.Instance.repair.slots, the kit price, and the number of Repairs owned. Every data
 * change redraws the labels, including the Repairs count, as well as the button.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToolRepair : MonoBehaviour {
    public UILabel costLabel;
    public UILabel quantityLabel;
    public UILabel quantityCostLabel;

    public UISlider progressBar;
    public UIImageButton upgradeButton;

    public int costLabelLength = 5;

    public double NextLevelCost() {
        int level = (int)SHDataShare.Instance.rcvLogin.game.LevelRepairSlots;
        List<ValuePrice> slots = SHDataShare.Instance.repair.slots;

        // Returns the last entry's price when no next level exists, so the label still shows a
        // number.
        return level + 1 < slots.Count ? slots[level + 1].price : slots[slots.Count - 1].price;
    }

    public void UpgradeToNextLevel() {
        SHDataShare.Instance.rcvLogin.game.LevelRepairSlots += 1;
        SHDataShare.Instance.SaveGame();

        UpdateUI();
    }

	void Start () {
        UpdateUI();
	}

    void OnEnable() {
        UpdateButtonState();
        SHLabelDataSource.dataChangedEvent += DataChangedCallback;
    }

    void OnDisable() {
        SHLabelDataSource.dataChangedEvent -= DataChangedCallback;
    }

    private void DataChangedCallback(string datasourceID) {
        // Redraws the labels too, since the Repairs count changes when a kit is bought.
        UpdateUI();
        UpdateButtonState();
    }

    private void UpdateUI() {
        double cost = NextLevelCost();
        uint level = SHDataShare.Instance.rcvLogin.game.LevelRepairSlots;

        progressBar.value = level == 1 ? 0.34f : (level * 0.33f);
        quantityCostLabel.text = SHDataShare.Instance.repair.price.ToString();
        quantityLabel.text = SHDataShare.Instance.rcvLogin.game.Repairs.ToString();
        costLabel.text = SHFormatter.CurrencyFormat((long)cost, costLabelLength);
    }

    private void UpdateButtonState() {
        double cost = NextLevelCost();
        uint level = SHDataShare.Instance.rcvLogin.game.LevelRepairSlots;
        List<ValuePrice> slots = SHDataShare.Instance.repair.slots;
        // The button needs both a next level and enough Coins for it.
        upgradeButton.isEnabled = level + 1 < (uint)slots.Count && SHDataShare.Instance.rcvLogin.game.Coins >= cost;
    }
}
