/*
 * Sends an in-app purchase receipt for server verification and returns the parsed reply through a
 * callback. When SHDataShare reports that a login is needed, verify parks the request in a field
 * and starts a login. loginDidFinishCallback then fills in the request and sends it, or answers
 * with an empty result if the login failed. Otherwise the _verify coroutine posts the form at
 * once.
 */
using UnityEngine;
using System;
using System.Collections;
using LitJson;

// -----------------------------------------------------------------------------
// SHTransformShop
// -----------------------------------------------------------------------------
public class SHTransformShop : SHTransform
{
	private SHSendIapVerify verifyData;
    private verifyDidFinish verifyDelegate;

	/// MonoBehaviour Functions -------------->>

    private void OnDestroy()
    {
        // Unhooks the login handler from SHDataShare.loginEvent so a destroyed component is not
        // called back.
        SHDataShare.loginEvent -= loginDidFinishCallback;
    }
    
    /// SHDataShare Delegate Functions -------------->>

    private void loginDidFinishCallback(SHInterface net, SHRcvLogin result)
    {
		if (result.status == SHStatus.statusSuccess) {
			if (verifyData != null) {
                verifyData.fillData();
				StartCoroutine (this._verify (verifyData, verifyDelegate));
			}
		}
		else {
			if (verifyData != null) {
                // A failed login still answers the caller, with a null interface and a fresh
                // SHRcvIapVerify.
                verifyDelegate(null, new SHRcvIapVerify());
				verifyDelegate = null;
			}
		}
        
        // This is cleared on both paths, so a later login does not resend the request.
        verifyData = null;
    }
    
    /// Public Functions -------------->>
    
    // Data是端上传输发送给服务器的内容
    // Callback是回调函数，通过该函数传输服务器返回的数据
    // 【function】
    public void verify(SHSendIapVerify data, verifyDidFinish callback)
    {
        // The callback is kept for a login that verify starts; a request already sent carries its own.
        this.verifyDelegate = callback;

		if (SHDataShare.Instance.isNeedLogin ()) {
			this.verifyData = data;
			SHDataShare.Instance.Login(loginDidFinishCallback);
		}
		else {
			this.verifyData = null;
			StartCoroutine (this._verify (data, callback));
		}
	}

    /// Private Functions -------------->>
    
    // 【function】
    private IEnumerator _verify(SHSendIapVerify data, verifyDidFinish callback)
    {
        string url = "https://api.game-server.example/goods/androidverify/v1.0";
        
        // create form
        string receipt = WWW.EscapeURL(data.receipt);
        // The receipt is URL-escaped before it goes into the form, while type and orderID are
        // inserted as formatted.
        var fields = string.Format("receiptdata={0:s}&goodtype={1:d}&orderid={2:s}", receipt, data.type, data.orderID);
        fields += "&"+SHURL.commonPostFields(data);
        var postData = System.Text.Encoding.UTF8.GetBytes(fields);

        // send request
        WWW request = new WWW(url, postData);
        yield return request;

        // process callback
        if (callback != null) {
            SHRcvIapVerify result = null;
            // The reply object comes from the parser's out parameter, and the callback receives
            // whatever the parser produces.
            SHJsonParser.parseIapVerify(request.text, out result);
            callback(null, result);
        }
    }
}
