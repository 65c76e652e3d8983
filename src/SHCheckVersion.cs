/*
 * Shows an update prompt when the stored login result succeeded and reports a new version,
 * checking on enable and after each login event. With runOnlyOnce set, the static isChecked flag
 * allows one check per run across all such components. A forced update offers only OK and reopens
 * after each press.
 */
using UnityEngine;

public class SHCheckVersion : MonoBehaviour {
	
	public bool runOnlyOnce = true;
	private static bool isChecked = false;
	
	void OnEnable(){
		SHDataShare.loginEvent += loginDidFinish;
		CheckVersion();
	}
	
	void OnDisable(){
		SHDataShare.loginEvent -= loginDidFinish;
	}
	
	private void CheckVersion(){
		SHRcvLogin result = SHDataShare.Instance.rcvLogin;
		if(result.status != SHStatus.statusSuccess){
			return;	
		}
		if(!runOnlyOnce || (runOnlyOnce && !isChecked)){
			// Set before the version is read, so a login with no update pending still uses up the
			// single check.
			isChecked = true;
			if(result.version != null && result.version.bNeedUpdate){
				if(result.version.bForceUpdate){
					SHMessageBox.ShowMessageBox(Localization.instance.Get("Update"), Localization.instance.Get("The new version is released, please update!"),
						Localization.instance.Get("OK"), null, ForceUpdateAppCallBack, (uint)SHButton.Yes);		
				}else{
					SHMessageBox.ShowMessageBox(Localization.instance.Get("Update"), Localization.instance.Get("The new version is released, please update!"),
						Localization.instance.Get("OK"), Localization.instance.Get("Cancel"), UpdateAppCallBack, (uint)(SHButton.Yes | SHButton.No));					
				}
			}
		}
	}
	
	private void loginDidFinish(SHInterface net, SHRcvLogin result){
		CheckVersion();
	}
	
	private void UpdateAppCallBack(SHButton button){
		if(button == SHButton.Yes){
			Application.OpenURL(SHDataShare.Instance.rcvLogin.version.downloadURL);		
		}
	}
	
	private void ForceUpdateAppCallBack(SHButton button){
		Application.OpenURL(SHDataShare.Instance.rcvLogin.version.downloadURL);
		// Showing the same box again keeps a forced update from being dismissed.
		SHMessageBox.ShowMessageBox(Localization.instance.Get("Update"), Localization.instance.Get("The new version is released, please update!"),
					Localization.instance.Get("OK"), null, ForceUpdateAppCallBack, (uint)SHButton.Yes);
	}
}
