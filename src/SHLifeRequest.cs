/*
 * Polls the server for friends' life requests and received lives, and sends ask, send and accept
 * actions, including sending through a Facebook request dialog. One component, created on the
 * shared game object by Instance, runs two timers in Update while polling is on. A poll reply that
 * carries friends stops polling, stores the reply in SHDataShare and raises arrivedEvent. Polling
 * restarts after the user sends or accepts lives, or after a successful Facebook login. Polling
 * starts at launch only if the Facebook bind flag is set and a session is open.
 */
using System;
using UnityEngine;

public class SHLifeRequest : MonoBehaviour {
	public event LifeRequestsArrived arrivedEvent;
	public event LifeRequestsArrived processedEvent;

	private bool polling = false;
	private float timePastSend = 0.0f;
	private float timePastRequest = 0.0f;
	
	/// <summary>
	/// Interval constants in seconds between the two kinds of poll.
	/// </summary>
	private const float kRequestTimeout = SHConstant.pollSpanRequest;
	private const float kSendTimeout = SHConstant.pollSpanSend;

	private SHLifeRequest() {}
	
	private static SHLifeRequest m_instance;
	
	public static SHLifeRequest Instance {
		get {
			if (null == m_instance) {
				// The component is attached by type name to the shared game object, so it lives
				// and dies with that object.
				m_instance = SHDataShare.ShareGameObject.AddComponent("SHLifeRequest") as SHLifeRequest;
			}
			return m_instance;
		}
	}
	
	public void BeginPoll() {
		polling = true;
		// Timers start at their full interval so the very next UpdatePoll sends both polls at once
		// instead of waiting a whole interval.
		timePastSend = kSendTimeout;
		timePastRequest = kRequestTimeout;
	}
	
	public void StopPoll() {
		polling = false;
		timePastSend = 0.0f;
		timePastRequest = 0.0f;
	}
	
	public void AskLives(string json) {
		SHInterfaceGift sender = new SHInterfaceGift();
		SHSendAskLife send = new SHSendAskLife();
		send.fillData();
		send.friendsJson = json;
		sender.askLifeDelegate = AskLifeDidFinish;
		sender.askLife(send);
	}
	
	public void SendLives(string json) {
		SHInterfaceGift sender = new SHInterfaceGift();
		SHSendLife send = new SHSendLife();
		send.fillData();
		send.friendsJson = json;
		sender.sendLifeDelegate = SendLifeDidFinish;
		sender.sendLife(send);
	}

	public void SendFBLives(string json) {
		// Opens the Facebook request dialog; the server is told only later, in
		// FBSendRequstDelegateCallback, once friends were chosen.
		DDFacebook.sendRequest(string.Empty, json, "Help your friends by sending extra missiles", Localization.instance.Get("Here's an extra missile, have fun!"), string.Empty, FBSendRequstDelegateCallback);	
	}
	
	private void _SendFBLives(string json) {
		SHInterfaceGift sender = new SHInterfaceGift();
		SHSendLife send = new SHSendLife();
		send.fillData();
		send.friendsJson = json;
		sender.sendFBLifeDelegate = SendFBLifeDidFinish;
		sender.sendFBLife(send);
	}
	
	public void AcceptLives(string json) {
		SHInterfaceGift sender = new SHInterfaceGift();
		SHSendConfirmLife send = new SHSendConfirmLife();
		send.fillData();
		send.friendsJson = json;
		sender.confirmLifeDelegate = ConfirmLifeDidFinish;
		sender.confirmLife(send);
	}
	
	#region monobehaviour
	void Start() {
		// A stored nonzero kFacebookBind means the account is bound; the default 0 means unbound.
		bool isFbidBinded = !(0 == PlayerPrefs.GetInt("kFacebookBind", 0));
		if (isFbidBinded && DDFacebook.isSessionOpen()) {
			BeginPoll();
		} else {
			// Without a bound, open session, polling waits for a successful login through
			// FBLoginDelegate.
			SHFacebook.Instance.loginEvent += this.FBLoginDelegate;
		}
	}
	
	/// <summary>
	/// OnEnable runs before Start, so both may call BeginPoll; a second call only resets the timers
	/// to fire again at once.
	/// </summary>
	void OnEnable() {
		bool isFbidBinded = !(0 == PlayerPrefs.GetInt("kFacebookBind", 0));
		if (isFbidBinded && DDFacebook.isSessionOpen()) {
			BeginPoll();
		}
	}
	
	void OnDestroy() {
		SHFacebook.Instance.loginEvent -= this.FBLoginDelegate;
	}
	
	void Update () {
		if (polling) {
			UpdatePoll();
		}
	}
	#endregion
	
	#region UpdatePoll
	void UpdatePoll() {
		timePastSend += Time.deltaTime;
		timePastRequest += Time.deltaTime;
		if (timePastSend >= kSendTimeout) {
			// Subtracting the interval keeps leftover time. With a 10 s interval and 10.3 s
			// elapsed, the next poll comes 9.7 s later.
			timePastSend -= kSendTimeout;
			SendLifeReceives();
		}
		if (timePastRequest >= kRequestTimeout) {
			timePastRequest -= kRequestTimeout;
			SendLifeRequests();
		}
	}
	
	void SendLifeRequests() {
		SHInterfaceGift sender = new SHInterfaceGift();
		sender.lifeRequestsDelegate = LifeRequestsCallback;
		SHSend send = new SHSend();
		send.fillData();
		sender.lifeRequests(send);
	}
	
	void SendLifeReceives() {
		SHInterfaceGift sender = new SHInterfaceGift();
		sender.lifeReceivesDelegate = LifeReceivesCallback;
		SHSend send = new SHSend();
		send.fillData();
		sender.lifeReceives(send);
	}
	
	private void LifeRequestsCallback(SHInterface net, SHRcvLives result) {
		if (result.status.Equals(SHStatus.statusSuccess)
		    && null != result.friends
		    && result.friends.Length > 0
		    ) {
			// Polling stays off while pending requests wait to be handled; SendLifeDidFinish or
			// ConfirmLifeDidFinish turn it back on.
			StopPoll();
			SHDataShare.Instance.rcvAskLives = result;
			if (null != arrivedEvent) {
				arrivedEvent();
			}
		}
	}
	
	private void LifeReceivesCallback(SHInterface net, SHRcvLives result) {
		if (result.status.Equals(SHStatus.statusSuccess)
		    && null != result.friends
		    && result.friends.Length > 0
		    ) {
			StopPoll();
			SHDataShare.Instance.rcvSendLives = result;
			// Both poll callbacks raise the same arrivedEvent; listeners tell the lists apart
			// through rcvAskLives and rcvSendLives.
			if (null != arrivedEvent) {
				arrivedEvent();
			}
		}
	}
	
	private void AskLifeDidFinish(SHInterface net, SHRcv result) {
		if (!result.status.Equals(SHStatus.statusSuccess)) {
			SHMessageBox.ShowMessageBox(Localization.instance.Get("Network error"), Localization.instance.Get("Please try it again later."), Localization.instance.Get("OK"));
		}
	}
	
	private void SendLifeDidFinish(SHInterface net, SHRcv result) {
		if (result.status.Equals(SHStatus.statusSuccess)) {
			// Polling resumes and processedEvent fires only when getSendLiveUsers returns null, so
			// a remaining pending list keeps polling stopped.
			SHDataShare.Instance.rcvAskLives = null;
			if (null == SHDataShare.Instance.getSendLiveUsers()) {
				if (null != processedEvent) {
					processedEvent();
				}
				BeginPoll();
			}
			SHMessageBox.ShowMessageBox(Localization.instance.Get("Congratulations"), Localization.instance.Get("Request has been sent"), Localization.instance.Get("OK"));
		} else {
			SHMessageBox.ShowMessageBox(Localization.instance.Get("Network error"), Localization.instance.Get("Please try it again later."), Localization.instance.Get("OK"));
		}
	}

	private void SendFBLifeDidFinish(SHInterface net, SHRcv result) {
		if (result.status.Equals(SHStatus.statusSuccess)) {
			// Stores the current Unix time, narrowed to int, under kDailySent after a successful
			// Facebook send.
			int now = (int)SHUtility.ConvertToUnixTimestamp(DateTime.Now);
			PlayerPrefs.SetInt("kDailySent", now);
			PlayerPrefs.Save();
			SHMessageBox.ShowMessageBox(Localization.instance.Get("Congratulations"), Localization.instance.Get("Request has been sent"), Localization.instance.Get("OK"));
		} else {
			SHMessageBox.ShowMessageBox(Localization.instance.Get("Network error"), Localization.instance.Get("Please try it again later."), Localization.instance.Get("OK"));
		}
	}
	
	private void ConfirmLifeDidFinish(SHInterface net, SHRcvLifeConfirms result) {
		if (result.status.Equals(SHStatus.statusSuccess)) {
			SHDataShare.Instance.rcvSendLives = null;
			if (null == SHDataShare.Instance.getAskLivesUsers()) {
				if (null != processedEvent) {
					processedEvent();
				}
				BeginPoll();
			}
			// Lives are added after the pending list is cleared and polling may restart;
			// result.lives is the SUCCESS count from the reply.
			SHUtility.addLife((int)result.lives);
			string text = string.Format(Localization.instance.Get("You have got {0} missiles"), (int)result.lives);
			SHMessageBox.ShowMessageBox(Localization.instance.Get("Congratulations"), text, Localization.instance.Get("OK"));
		}
		else {
			SHMessageBox.ShowMessageBox(Localization.instance.Get("Network error"), Localization.instance.Get("Please try it again later."), Localization.instance.Get("OK"));
		}
	}
	
	private void FBLoginDelegate(string error, string uid, string nick, string avatar, string gender, string accessToken, double expirationDate) {
		if (string.IsNullOrEmpty(error)) {
			BeginPoll();
		}
	}
	
	private void FBSendRequstDelegateCallback(string error, string friendsJsonArray) {
		// The selection goes to the server only if there is no error and the returned array is
		// non-empty and not "[]"; cancelling the dialog sends nothing and shows nothing.
		if (string.IsNullOrEmpty(error) && !string.IsNullOrEmpty(friendsJsonArray) && !friendsJsonArray.Equals("[]")) {
			_SendFBLives(friendsJsonArray);
		}
		if (!string.IsNullOrEmpty(error)) {
			SHMessageBox.ShowMessageBox(Localization.instance.Get("Network error"), error, Localization.instance.Get("OK"));
		}
	}
	#endregion
}
