using UnityEngine;

/// <summary>
/// A label showing the player's coins, golds or missiles. When the value changes it updates the
/// text and raises dataChangedEvent with its datasourceID, so that buttons can check again what
/// the player can afford.
/// </summary>
public class SHLabelDataSource : MonoBehaviour {
	public const string kMissiles = "kMissiles";

	public static event DataChanged dataChangedEvent;

	/// <summary>
	/// SHConstant.kCoins, SHConstant.kGolds or kMissiles.
	/// </summary>
	public string datasourceID = SHConstant.kCoins;
	public int labelLength = 0;
	public UILabel label;

	private ulong shownValue;
	private bool isShown = false;

	void Start() {
		if (null == label) {
			label = GetComponent<UILabel>();
		}
	}

	void Update() {
		ulong value = CurrentValue();
		if (isShown && value == shownValue) {
			return;
		}
		label.text = SHFormatter.CurrencyFormat((long)value, labelLength);
		// The first text shown is no change.
		bool changed = isShown;
		isShown = true;
		shownValue = value;
		if (changed && null != dataChangedEvent) {
			dataChangedEvent(datasourceID);
		}
	}

	private ulong CurrentValue() {
		SHUserGame game = SHDataShare.Instance.rcvLogin.game;
		if (SHConstant.kGolds == datasourceID) {
			return game.Gems;
		}
		if (kMissiles == datasourceID) {
			return game.Missiles;
		}
		return game.Coins;
	}
}
