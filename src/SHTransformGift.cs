/*
 * Transport for the friend-life requests. Each public method stores the caller's callback. If
 * SHDataShare reports that a login is needed, it parks the request data and starts a login;
 * otherwise it starts the request coroutine at once. When login finishes, parked requests are
 * refilled with the new user and session values and sent, or answered with failed results. Each
 * coroutine posts form fields to its endpoint, parses the reply, then calls and clears its
 * delegate. There is one delegate slot per request kind, so a second call before the first reply
 * overwrites the first caller's callback.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;

public class SHTransformGift : SHTransform {
	/// <summary>
	/// Requests parked while a login is in progress; null means nothing is waiting for that kind.
	/// </summary>
	private SHSendAskLife askLifeData;
	private SHSendLife sendLifeData;
	private SHSendConfirmLife confirmLifeData;
	private SHSend lifeRequestsData;
	private SHSend lifeReceivesData;
	private SHSendLife sendFBLifeData;
	
	private askLifeDidFinish askLifeDelegate;					//ask life back
	private sendLifeDidFinish sendLifeDelegate;					//send life back
	private confirmLifeDidFinish confirmLifeDelegate; 			//accept life back
	private lifeRequestsDidFinish lifeRequestsDelegate;			//received some request back
	private lifeReceivesDidFinish lifeReceivesDelegate;			//received some gift back
	private sendFBLifeDidFinish sendFBLifeDelegate;				//send facebook friend some mail to ask for life

	/// <summary>
	/// Detaches the login handler so a later login event does not reach this destroyed component.
	/// </summary>
	void OnDestroy()
	{
		SHDataShare.loginEvent -= loginDidFinishCallback;
	}
	
	private void loginDidFinishCallback(SHInterface net, SHRcvLogin result)
	{
		// Refills each parked request before sending, so it picks up the user ID and session ID
		// from the fresh login.
		if (SHStatus.statusSuccess == result.status) {
			if (null != askLifeData) {
				askLifeData.fillData();
				StartCoroutine(_askLife(askLifeData));
			}
			if (null != sendLifeData) {
				sendLifeData.fillData();
				StartCoroutine(_sendLife(sendLifeData));
			}
			if (null != confirmLifeData) {
				confirmLifeData.fillData();
				StartCoroutine(_confirmLife(confirmLifeData));
			}
			if (null != lifeRequestsData) {
				lifeRequestsData.fillData();
				StartCoroutine(_lifeRequests(lifeRequestsData));
			}
			if (null != lifeReceivesData) {
				lifeReceivesData.fillData();
				StartCoroutine(_lifeReceives(lifeReceivesData));
			}
			if (null != sendFBLifeData) {
				sendFBLifeData.fillData();
				StartCoroutine(_sendFBLife(sendFBLifeData));
			}
		} else {
			// Answers each parked request with a new result whose status defaults to failed, then
			// clears the delegate so a late reply cannot call it again.
			if (null != askLifeData) {
				askLifeDelegate(null, new SHRcv());
				askLifeDelegate = null;
			}
			if (null != sendLifeData) {
				sendLifeDelegate(null, new SHRcv());
				sendLifeDelegate = null;
			}
			if (null != confirmLifeData) {
				confirmLifeDelegate(null, new SHRcvLifeConfirms());
				confirmLifeDelegate = null;
			}
			if (null != lifeRequestsData) {
				lifeRequestsDelegate(null, new SHRcvLives());
				lifeRequestsDelegate = null;
			}
			if (null != lifeReceivesData) {
				lifeReceivesDelegate(null, new SHRcvLives());
				lifeReceivesDelegate = null;
			}
			if (null != sendFBLifeData) {
				sendFBLifeDelegate(null, new SHRcv());
				sendFBLifeDelegate = null;
			}
		}
		
		// Clears all parked requests, so a repeated login callback does not send them twice.
		askLifeData = null;
		sendLifeData = null;
		confirmLifeData = null;
		lifeRequestsData = null;
		lifeReceivesData = null;
		sendFBLifeData = null;
	}
	
	/// <summary>
	/// The callback is stored before branching so both the direct path and the post-login path
	/// report to it.
	/// </summary>
	public void askLife(SHSendAskLife data, askLifeDidFinish callback)
	{
		askLifeDelegate = callback;
		if (SHDataShare.Instance.isNeedLogin()) {
			askLifeData = data;
			SHDataShare.Instance.Login(loginDidFinishCallback);
		} else {
			// On the direct path the data is posted as given; fillData is not called here.
			askLifeData = null;
			StartCoroutine(_askLife(data));
		}
	}
	
	/// <summary>
	/// The remaining public methods follow the same park-or-send pattern as askLife, each with its
	/// own data and delegate slot.
	/// </summary>
	public void sendLife(SHSendLife data, sendLifeDidFinish callback)
	{
		sendLifeDelegate = callback;
		if (SHDataShare.Instance.isNeedLogin()) {
			sendLifeData = data;
			SHDataShare.Instance.Login(loginDidFinishCallback);
		} else {
			sendLifeData = null;
			StartCoroutine(_sendLife(data));
		}
	}
	
	public void confirmLife(SHSendConfirmLife data, confirmLifeDidFinish callback)
	{
		confirmLifeDelegate = callback;
		if (SHDataShare.Instance.isNeedLogin()) {
			confirmLifeData = data;
			SHDataShare.Instance.Login(loginDidFinishCallback);
		} else {
			confirmLifeData = null;
			StartCoroutine(_confirmLife(data));
		}
	}
	
	public void lifeRequests(SHSend data, lifeRequestsDidFinish callback)
	{
		lifeRequestsDelegate = callback;
		if (SHDataShare.Instance.isNeedLogin()) {
			lifeRequestsData = data;
			SHDataShare.Instance.Login(loginDidFinishCallback);
		} else {
			lifeRequestsData = null;
			StartCoroutine(_lifeRequests(data));
		}
	}
	
	public void lifeReceives(SHSend data, lifeReceivesDidFinish callback)
	{
		lifeReceivesDelegate = callback;
		if (SHDataShare.Instance.isNeedLogin()) {
			lifeReceivesData = data;
			SHDataShare.Instance.Login(loginDidFinishCallback);
		} else {
			lifeReceivesData = null;
			StartCoroutine(_lifeReceives(data));
		}
	}
	
	public void sendFBLife(SHSendLife data, sendFBLifeDidFinish callback)
	{
		sendFBLifeDelegate = callback;
		if (SHDataShare.Instance.isNeedLogin()) {
			sendFBLifeData = data;
			SHDataShare.Instance.Login(loginDidFinishCallback);
		} else {
			sendFBLifeData = null;
			StartCoroutine(_sendFBLife(data));
		}
	}
	
	/*
	 * MARK: corountine
	 */
	IEnumerator _askLife(SHSendAskLife data)
	{
		string url = SHURL.URL_ROOT + SHURL.URL_ASKFOR_LIFE;
		string fields = string.Format(SHURL.URL_FIELDS_ASKFOR_LIFE, 
		                               data.friendsJson);
		// Request-specific fields come first, then the shared fields, joined with "&".
		fields = fields + "&" + SHURL.commonPostFields(data);

		byte[] postData = Encoding.UTF8.GetBytes (fields);
		
		// Passing a byte body makes WWW send a POST; the yield resumes the coroutine once the
		// request completes.
		WWW request = new WWW(url ,postData);
		yield return request;
		// If the delegate was cleared or never set, the reply is discarded unparsed. Clearing it
		// after the call makes each callback fire at most once.
		if (null != askLifeDelegate) {
			SHRcv result = new SHRcv();
			SHJsonParser.parseResult(request.text, result);
			askLifeDelegate(null, result);
			askLifeDelegate = null;
		}
	}

	IEnumerator _sendLife(SHSendLife data)
	{
		string url = SHURL.URL_ROOT + SHURL.URL_SEND_LIFE;
		string fields = string.Format(SHURL.URL_FIELDS_SEND_LIFE, 
		                               data.friendsJson);
		fields = fields + "&" + SHURL.commonPostFields(data);
		
		byte[] postData = Encoding.UTF8.GetBytes (fields);
		
		WWW request = new WWW(url ,postData);
		yield return request;
		if (null != sendLifeDelegate) {
			SHRcv result = new SHRcv();
			SHJsonParser.parseResult(request.text, result);
			sendLifeDelegate(null, result);
			sendLifeDelegate = null;
		}
	}

	IEnumerator _confirmLife(SHSendConfirmLife data)
	{
		string url = SHURL.URL_ROOT + SHURL.URL_ACCEPT_LIFE;
		string fields = string.Format(SHURL.URL_FIELDS_ACCEPT_LIFE, 
		                               data.friendsJson);
		fields = fields + "&" + SHURL.commonPostFields(data);
		
		byte[] postData = Encoding.UTF8.GetBytes (fields);
		
		WWW request = new WWW(url ,postData);
		yield return request;
		if (null != confirmLifeDelegate) {
			SHRcvLifeConfirms result = null;
			// The parser creates the result through the out parameter, instead of filling a
			// pre-made object.
			SHJsonParser.parseLifeConfirms(request.text, out result);
			confirmLifeDelegate(null, result);
			confirmLifeDelegate = null;
		}
	}

	IEnumerator _lifeRequests(SHSend data)
	{
		string url = SHURL.URL_ROOT + SHURL.URL_LIFE_REQUEST;
		// This list request sends only the shared fields.
		string fields = SHURL.commonPostFields(data);
		
		byte[] postData = Encoding.UTF8.GetBytes (fields);
		
		WWW request = new WWW(url ,postData);
		yield return request;
		if (null != lifeRequestsDelegate) {
			SHRcvLives result = null;
			SHJsonParser.parseLifeReceives(request.text, out result);
			lifeRequestsDelegate(null, result);
			lifeRequestsDelegate = null;
		}
	}

	IEnumerator _lifeReceives(SHSend data)
	{
		string url = SHURL.URL_ROOT + SHURL.URL_RECEIVE_LIFE;
		string fields = SHURL.commonPostFields(data);
		
		byte[] postData = Encoding.UTF8.GetBytes (fields);
		
		WWW request = new WWW(url ,postData);
		yield return request;
		if (null != lifeReceivesDelegate) {
			SHRcvLives result = null;
			SHJsonParser.parseLifeReceives(request.text, out result);
			lifeReceivesDelegate(null, result);
			lifeReceivesDelegate = null;
		}
	}

	IEnumerator _sendFBLife(SHSendLife data)
	{
		string url = SHURL.URL_ROOT + SHURL.URL_FB_SEND_LIFE;
		string fields = string.Format(SHURL.URL_FIELDS_FB_SEND_LIFE, 
		                               data.friendsJson);
		fields = fields + "&" + SHURL.commonPostFields(data);
		
		byte[] postData = Encoding.UTF8.GetBytes (fields);
		
		WWW request = new WWW(url ,postData);
		yield return request;
		if (null != sendFBLifeDelegate) {
			SHRcv result = new SHRcv();
			SHJsonParser.parseResult(request.text, result);
			sendFBLifeDelegate(null, result);
			sendFBLifeDelegate = null;
		}
	}
}
