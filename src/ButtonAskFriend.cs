/*
 * Handles the ask-friends button. It logs an analytics event, then sends a Facebook app request at
 * once if the saved bind flag is set and the session is open. Otherwise it shows a loading box and
 * logs in first. The login callback clears the box, then either sends the request on success or
 * shows an error box. A non-empty friend list returned by the request is passed to
 * SHLifeRequest.AskLives.
 */
using UnityEngine;

public class ButtonAskFriend : MonoBehaviour {
	void OnClick()
    {
		DDAnalytics.FlurryLogEvent("Facebook_AskFriends", string.Empty);
		
        bool isBind = (0 != PlayerPrefs.GetInt("kFacebookBind", 0));
		if (isBind && DDFacebook.isSessionOpen())
		{
			SendAppRequest();
		}
		else
		{
			SHLoadingBox.ShowLoadingBox(Localization.instance.Get("Connecting"), Localization.instance.Get("Connecting to facebook.."), 10f, null, false);
			SHFacebook.Instance.login(new FBLoginDelegate(FBLoginDelegateCallback));
		}
    }
	
	void OnDestroy()
	{
		// Removes the login handler from SHFacebook's event when this button is destroyed.
		SHFacebook.Instance.loginEvent -= new FBLoginDelegate(FBLoginDelegateCallback);
	}
    
    private void SendAppRequest()
    {
		DDFacebook.sendRequest(string.Empty, string.Empty, string.Empty, Localization.instance.Get("I'm out of missile, could you please send me one?"), string.Empty, new FBSendRequstDelegate(FBSendRequstDelegateCallback));
	}
    
    private void FBLoginDelegateCallback(string error, string uid, string nick, string avatar, string gender, string accessToken, double expirationDate)
    {
		SHLoadingBox.DestroyLoadingBox();
        if (string.IsNullOrEmpty(error))
        {
            SendAppRequest();
        }
        else
        {
            SHMessageBox.ShowMessageBox(Localization.instance.Get("Connect facebook failed!"), Localization.instance.Get("Error occurs while facebook's authorization, please retry."), Localization.instance.Get("OK"), null, null, (uint)(SHButton.Yes | SHButton.Close));
        }
    }
	
	
	
    
    private void FBSendRequstDelegateCallback(string error, string friendsJsonArray)
    {
        // Skips errors and empty results, including the literal empty JSON array "[]".
        if (string.IsNullOrEmpty(error) && !string.IsNullOrEmpty(friendsJsonArray) && friendsJsonArray != "[]")
        {
			SHLifeRequest.Instance.AskLives(friendsJsonArray);
        }
    }
}
