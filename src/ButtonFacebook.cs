/*
 * Facebook connect button that destroys itself on enable if the account is already bound and the
 * session is open. A click logs analytics, hides the ad when kNoAD is 0, shows a loading box and
 * starts login. The callback clears the box and restores the ad. On success it destroys the button
 * and shows a success message; on failure it shows an error message.
 */
using UnityEngine;

public class ButtonFacebook : MonoBehaviour {
	
	void OnEnable()
	{
		bool isBind = (0 != PlayerPrefs.GetInt ("kFacebookBind", 0));
		if (isBind && DDFacebook.isSessionOpen()) {
			Destroy (this.gameObject);
		}
	}
	
	void OnDestroy()
	{
		SHFacebook.Instance.loginEvent -= new FBLoginDelegate (FBLoginDelegateCallback);
	}

	void OnClick()
	{
		DDAnalytics.FlurryLogEvent ("Facebook_Login", string.Empty);
		// The ad is hidden here and shown again in the login callback, so the two kNoAD checks
		// must stay paired.
		if (PlayerPrefs.GetInt ("kNoAD") == 0) {
			DDAD.showAD (false);
		}
		SHLoadingBox.ShowLoadingBox (Localization.instance.Get ("Connecting"), Localization.instance.Get ("Connecting to facebook.."), 10f, null, false);
		SHFacebook.Instance.login (new FBLoginDelegate(FBLoginDelegateCallback));
	}
	
	private void FBLoginDelegateCallback(string error, string uid, string nick, string avatar, string gender, string accessToken, double expirationDate)
	{
		SHLoadingBox.DestroyLoadingBox();

		if (PlayerPrefs.GetInt ("kNoAD") == 0) {
			DDAD.showAD (true);
		}

		if (string.IsNullOrEmpty(error))
		{
			Destroy (this.gameObject);
			
			SHMessageBox.ShowMessageBox(Localization.instance.Get("Success!"), Localization.instance.Get("Successfully connected to Facebook!"), Localization.instance.Get("OK"), null, null, (uint)(SHButton.Yes | SHButton.Close));
		}
		else
		{
			SHMessageBox.ShowMessageBox(Localization.instance.Get("Connect facebook failed!"), Localization.instance.Get("Error occurs while facebook's authorization, please retry."), Localization.instance.Get("OK"), null, null, (uint)(SHButton.Yes | SHButton.Close));
		}
	}
	
}
