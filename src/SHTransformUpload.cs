/*
 * Uploads a push token and binds a Facebook account through two form posts, each reporting its
 * parsed reply through a public delegate field. Each public call stores its delegate, then either
 * sends right away or, when SHDataShare says a login is needed, parks its data and starts a login.
 * One loginDidFinishCallback serves both. On success it fills and sends whichever request is
 * parked, on failure it answers each parked request with an empty reply, and then it clears both.
 */
using UnityEngine;
using System;
using System.Collections;
using LitJson;

// -----------------------------------------------------------------------------
// SHTransformUpload
// -----------------------------------------------------------------------------
public class SHTransformUpload : SHTransform
{
    private SHSendToken tokenData;
    private SHSendFacebookBind facebookData;

    public uploadTokenDidFinish uploadTokenDelegate;
    public bindFacebookDidFinish bindFacebookDelegate;

	/// MonoBehaviour Functions -------------->>

    private void OnDestroy()
    {
        // Removes the handler from SHDataShare.loginEvent so a destroyed component gets no login
        // callback.
        SHDataShare.loginEvent -= loginDidFinishCallback;
    }
    
    /// SHDataShare Delegate Functions -------------->>

    private void loginDidFinishCallback(SHInterface net, SHRcvLogin result)
    {
        if (result.status == SHStatus.statusSuccess) {
            if (tokenData != null) {
                // fillData runs only after a successful login, just before the request is sent.
                tokenData.fillData();
                StartCoroutine(this._uploadToken(tokenData));
            }
            if (facebookData != null) {
                facebookData.fillData();
                StartCoroutine(this._bindFacebook(facebookData));
            }
        }
        else {
            if (tokenData != null) {
                SHRcv rcv = new SHRcv();
                uploadTokenDelegate(null, rcv);
                // Each delegate is set to null after it fires, so a parked request is answered at
                // most once.
                uploadTokenDelegate = null;
            }
            if (facebookData != null) {
                SHRcvFacebookBind rcv = new SHRcvFacebookBind();
                bindFacebookDelegate(null, rcv);
                bindFacebookDelegate = null;
            }
        }
        
        tokenData = null;
        facebookData = null;
    }
    
    /// Public Functions -------------->>
    
    // Data是端上传输发送给服务器的内容。
    // Callback是回调函数，通过该函数传输服务器返回的数据。
    // 【function】
    public void uploadToken(SHSendToken data, uploadTokenDidFinish callback)
    {
        this.uploadTokenDelegate = callback;

		if (SHDataShare.Instance.isNeedLogin ()) {
			// A second call before the login finishes replaces the parked token, and Login is
			// called again.
			this.tokenData = data;
			SHDataShare.Instance.Login(loginDidFinishCallback);
		}
		else {
			// Sending directly also drops any token still parked behind a pending login.
			this.tokenData = null;
			StartCoroutine (this._uploadToken (data));
		}
	}

    // Data是端上传输发送给服务器的内容
    // Callback是回调函数，通过该函数传输服务器返回的数据
    // 【function】
    public void bindFacebook(SHSendFacebookBind data, bindFacebookDidFinish callback)
    {
        // The delegate is kept in the field rather than passed to the coroutine. A newer call
        // therefore replaces the callback that an earlier send will read when its reply arrives.
        this.bindFacebookDelegate = callback;

		if (SHDataShare.Instance.isNeedLogin ()) {
			this.facebookData = data;
			SHDataShare.Instance.Login(loginDidFinishCallback);
		}
		else {
			this.facebookData = null;
			StartCoroutine (this._bindFacebook (data));
		}
    }
    
    /// Private Functions -------------->>
    
    // 【function】
    private IEnumerator _uploadToken(SHSendToken data)
    {
        string url = "https://api.game-server.example/user/iospush/create/v1.0";
        
        // create form
        string token = WWW.EscapeURL(data.token);
        // The token is URL-escaped but deviceID goes in unescaped, and SHURL.commonPostFields adds
        // the shared fields after an ampersand.
        var fields = string.Format("token={0:s}&deviceid={1:s}", token, data.deviceID);
        fields += "&"+SHURL.commonPostFields(data);
        var postData = System.Text.Encoding.UTF8.GetBytes(fields);
        
        // send request
        WWW request = new WWW(url, postData);
        yield return request;
        
        // process callback
        if (uploadTokenDelegate != null) {
            SHRcv result = new SHRcv();
            // parseResult writes into the SHRcv created here, unlike the bind path, whose parser
            // hands back its own object through out.
            SHJsonParser.parseResult(request.text, result);
            uploadTokenDelegate(null, result);
            uploadTokenDelegate = null;
        }
    }

    // 【function】
    private IEnumerator _bindFacebook(SHSendFacebookBind data)
    {
        string url = "https://api.game-server.example/friend/bind/facebook/v1.0";
        
        // create form
        string token = WWW.EscapeURL(data.accessToken);
        string nick = WWW.EscapeURL(data.facebookNick);
        // The access token and nickname are escaped; facebookID and friendsJson are not. {2:f}
        // prints expireDate with two decimals and a dot, whatever the device's locale.
        var fields = string.Format(System.Globalization.CultureInfo.InvariantCulture, "facebookuid={0:s}&accesstoken={1:s}&expirationdate={2:f}" +
                                    "&fbuids={3:s}&nickname={4:s}", 
                        data.facebookID, token, data.expireDate, data.friendsJson, nick);
        fields += "&"+SHURL.commonPostFields(data);
        // The whole form, the Facebook fields plus the common ones, is sent as UTF-8 bytes in a
        // POST.
        var postData = System.Text.Encoding.UTF8.GetBytes(fields);
        
        // send request
        WWW request = new WWW(url, postData);
        yield return request;
        
        // process callback
        if (bindFacebookDelegate != null) {
            SHRcvFacebookBind result = null;
            SHJsonParser.parseFacebookBind(request.text, out result);
            bindFacebookDelegate(null, result);
            bindFacebookDelegate = null;
        }
    }
}
