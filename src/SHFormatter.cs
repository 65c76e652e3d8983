using UnityEngine;
using System.Globalization;

/// <summary>
/// Number and time texts for labels.
/// </summary>
public class SHFormatter {
	private static readonly string[] units = { "K", "M", "B", "T" };

	/// <summary>
	/// Groups thousands ("12,500"). When the digits are more than length, whole thousands are
	/// shown with a unit instead, e.g. 12500 with length 4 gives "12K". A length of 0 or less never
	/// shortens.
	/// </summary>
	public static string CurrencyFormat(long value, int length) {
		long shown = value;
		int unit = -1;
		while (length > 0 && unit + 1 < units.Length && System.Math.Abs(shown).ToString().Length > (unit < 0 ? length : length - 1)) {
			shown /= 1000;
			unit++;
		}
		string text = shown.ToString("#,0", CultureInfo.InvariantCulture);
		return unit < 0 ? text : text + units[unit];
	}

	/// <summary>
	/// "m:ss", or "h:mm:ss" from an hour on; e.g. 75 gives "1:15".
	/// </summary>
	public static string TimeFormat(int seconds) {
		if (seconds < 0) {
			seconds = 0;
		}
		int hours = seconds / 3600;
		int minutes = seconds / 60 % 60;
		int secs = seconds % 60;
		if (hours > 0) {
			return string.Format("{0}:{1:D2}:{2:D2}", hours, minutes, secs);
		}
		return string.Format("{0}:{1:D2}", minutes, secs);
	}
}
