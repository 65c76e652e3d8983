/*
 * Transport for login. It stores one callback, posts the login fields plus the shared fields to
 * the login endpoint, parses the reply into SHRcvLogin, and hands it to the callback once.
 */
using UnityEngine;
using System.Collections;

public class SHTransformLogin : SHTransform {
	private loginDidFinish loginDelegate;
	
	public void login(SHSendLogin data, loginDidFinish callback)
	{
		loginDelegate = callback;
		StartCoroutine(_login(data));
	}
	
	/*
	 * MARK: corountine
	 */
	IEnumerator _login(SHSendLogin data)
	{
		#region limit nickname length at 20
		// Keeps at most the first 20 characters; a 25-character name is sent as its first 20.
		string limitedNick = data.nickName.Length > 20 ? data.nickName.Substring(0, 20) : data.nickName;
		#endregion

		// The nickname and MAC are URL-escaped because they are placed directly in the form body.
		string nick = WWW.EscapeURL(limitedNick);
		string mac = WWW.EscapeURL(data.macAddress); 

		string url = SHURL.URL_ROOT + SHURL.URL_LOGIN;
		string fields = string.Format(SHURL.URL_FIELDS_LOGIN, 
		                              data.countryCode, data.deviceID, mac, nick);
		fields = fields + "&" + SHURL.commonPostFields(data);
		
		byte[] postData = System.Text.Encoding.UTF8.GetBytes (fields);
		
		WWW request = new WWW(url ,postData);
		yield return request;
		
		// Clearing the delegate after the call means a later reply cannot reach a stale caller.
		if (null != loginDelegate) {
			SHRcvLogin result = null;
			SHJsonParser.parseLogin(request.text, out result);
			loginDelegate(null, result);
			loginDelegate = null;
		}
	}
}
