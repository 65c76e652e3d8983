/*
 * Shows two missile upgrade tracks, cooldown and slots. Each has its own level in the saved game,
 * its own price list in SHDataShare.Instance.missile, and its own progress bar, cost label and
 * button. Both buttons need Coins to cover the price and a next level to exist. They are refreshed
 * on enable and on every SHLabelDataSource data change while the panel is enabled. An upgrade
 * raises the level, saves, and redraws the labels and bars; the caller pays.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToolMissile : MonoBehaviour {
    public UILabel costSlotsLabel;
    public UILabel costCdLabel;
    public UISlider cdProgress;
    public UISlider slotsProgress;

    public UIImageButton upgradeCdButton;
    public UIImageButton upgradeSlotsButton;

    public int costLabelLength = 5;

    public double NextSlotsCost() {
        int level = (int)SHDataShare.Instance.rcvLogin.game.LevelMissileSlots;
        List<ValuePrice> slots = SHDataShare.Instance.missile.slots;

        // At the top level this returns the last entry's price again; e.g. 3 slot entries with
        // level 2 give slots[2].price.
        return level + 1 < slots.Count ? slots[level + 1].price : slots[slots.Count - 1].price;
    }

    public double NextCdCost() {
        int level = (int)SHDataShare.Instance.rcvLogin.game.LevelMissileCD;
        List<ValuePrice> cooldown = SHDataShare.Instance.missile.cooldown;

        return level + 1 < cooldown.Count ? cooldown[level + 1].price : cooldown[cooldown.Count - 1].price;
    }

    public void UpgradeToNextSlots() {
        SHDataShare.Instance.rcvLogin.game.LevelMissileSlots += 1;
        SHDataShare.Instance.SaveGame();

        // UpdateUI redraws the bars and labels only; button state is refreshed separately in
        // UpdateButtonState.
        UpdateUI();
    }

    public void UpgradeToNextCD() {
        SHDataShare.Instance.rcvLogin.game.LevelMissileCD += 1;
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
        UpdateButtonState();
    }

    private void UpdateUI() {
        double cdCost = NextCdCost();
        double slotsCost = NextSlotsCost();
        uint cdLevel = SHDataShare.Instance.rcvLogin.game.LevelMissileCD;
        uint slotsLevel = SHDataShare.Instance.rcvLogin.game.LevelMissileSlots;

        // Example: cdLevel 2 gives 0.66, and level 0 gives 0.
        cdProgress.value = cdLevel == 1 ? 0.34f : (cdLevel * 0.33f);
        slotsProgress.value = slotsLevel == 1 ? 0.34f : (slotsLevel * 0.33f);
        costCdLabel.text = SHFormatter.CurrencyFormat((long)cdCost, costLabelLength);
        costSlotsLabel.text = SHFormatter.CurrencyFormat((long)slotsCost, costLabelLength);
    }

    private void UpdateButtonState() {
        double cdCost = NextCdCost();
        double slotsCost = NextSlotsCost();
        uint cdLevel = SHDataShare.Instance.rcvLogin.game.LevelMissileCD;
        uint slotsLevel = SHDataShare.Instance.rcvLogin.game.LevelMissileSlots;
        List<ValuePrice> slots = SHDataShare.Instance.missile.slots;
        List<ValuePrice> cd = SHDataShare.Instance.missile.cooldown;

        // Level 2 with 3 cooldown entries disables the button, since 3 < 3 is false.
        upgradeCdButton.isEnabled = cdLevel + 1 < (uint)cd.Count && SHDataShare.Instance.rcvLogin.game.Coins >= cdCost;
        upgradeSlotsButton.isEnabled = slotsLevel + 1 < (uint)slots.Count && SHDataShare.Instance.rcvLogin.game.Coins >= slotsCost;
    }
}
