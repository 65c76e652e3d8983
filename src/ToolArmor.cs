/*
 * Shows the armor upgrade track. The next level's cost comes from
 * SHDataShare.Instance.armor.levels and the progress bar from LevelArmor. The upgrade button is
 * enabled only when a next level exists and Gems cover its price.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToolArmor : MonoBehaviour {
    public UILabel costLabel;
    public UISlider progressBar;

    public UIImageButton upgradeButton;

    public int costLabelLength = 5;

    public double NextLevelCost() {
        int level = (int)SHDataShare.Instance.rcvLogin.game.LevelArmor;
        List<ValuePrice> levels = SHDataShare.Instance.armor.levels;

        // Returns the price of level+1, or the last entry's price at the top level; e.g. with 4
        // levels and LevelArmor 3 it returns levels[3].price.
        return level + 1 < levels.Count ? levels[level + 1].price : levels[levels.Count - 1].price;
    }

    public void UpgradeToNextLevel() {
        SHDataShare.Instance.rcvLogin.game.LevelArmor += 1;
        SHDataShare.Instance.SaveGame();

        UpdateUI();
    }

	void Start () {
        UpdateUI();
	}

    void OnEnable() {
        UpdateButtonState();
        // Subscribed on enable and removed on disable, so an inactive panel gets no callbacks and
        // handlers do not pile up.
        SHLabelDataSource.dataChangedEvent += DataChangedCallback;
    }

    void OnDisable() {
        SHLabelDataSource.dataChangedEvent -= DataChangedCallback;
    }

    private void DataChangedCallback(string datasourceID) {
        UpdateButtonState();
    }

    private void UpdateUI() {
        double cost = NextLevelCost();
        uint level = SHDataShare.Instance.rcvLogin.game.LevelArmor;

        // Level 1 maps to 0.34 and any other level to level*0.33, so 2 gives 0.66 and 3 gives
        // 0.99.
        progressBar.value = level == 1 ? 0.34f : (level * 0.33f);
        costLabel.text = SHFormatter.CurrencyFormat((long)cost, costLabelLength);
    }

    private void UpdateButtonState() {
        double cost = NextLevelCost();
        uint maxLevel = (uint) SHDataShare.Instance.armor.levels.Count;
        uint level = SHDataShare.Instance.rcvLogin.game.LevelArmor;
        upgradeButton.isEnabled = (level + 1 < maxLevel && SHDataShare.Instance.rcvLogin.game.Gems >= cost);
    }
}
