/*
 * Facade for the friend-life requests: asking for, giving, accepting and listing lives. Each
 * public method forwards its data to an SHTransformGift component added to the shared network
 * object, passing a private callback. That callback relays the result to the matching public
 * delegate, with this facade as the sender, because the transport reports a null sender. Any
 * delegate left unset means that result is dropped.
 */
using UnityEngine;

public class SHInterfaceGift : SHInterface {
	private SHTransformGift transform;
	
	public askLifeDidFinish askLifeDelegate;
	public sendLifeDidFinish sendLifeDelegate;
	public confirmLifeDidFinish confirmLifeDelegate;
	public lifeRequestsDidFinish lifeRequestsDelegate;
	public lifeReceivesDidFinish lifeReceivesDelegate;
	public sendFBLifeDidFinish sendFBLifeDelegate;
	
	public SHInterfaceGift()
	{
		transform = NetworkGameObject.AddComponent<SHTransformGift>();
	}
	
	/// <summary>
	/// Runs when the facade is garbage-collected. It flags the component so SHTransform removes it
	/// on its next FixedUpdate.
	/// </summary>
	~SHInterfaceGift()
	{
		transform.Unused = true;
	}
	
	public void askLife(SHSendAskLife data)
	{
		transform.askLife(data, askLifeDidFinishCallback);
	}
	
	public void sendLife(SHSendLife data)
	{
		transform.sendLife(data, sendLifeDidFinishCallback);
	}
	
	public void confirmLife(SHSendConfirmLife data)
	{
		transform.confirmLife(data, confirmLifeDidFinishCallback);
	}
	
	public void lifeRequests(SHSend data)
	{
		transform.lifeRequests(data, lifeRequestsDidFinishCallback);
	}
	
	public void lifeReceives(SHSend data)
	{
		transform.lifeReceives(data, lifeReceivesDidFinishCallback);
	}
	
	/// <summary>
	/// Takes the same SHSendLife type as sendLife, but the transport posts it to the Facebook life
	/// endpoint.
	/// </summary>
	public void sendFBLife(SHSendLife data)
	{
		transform.sendFBLife(data, sendFBLifeDidFinishCallback);
	}
	
	/// <summary>
	/// Each callback replaces the transport's null sender with this facade before invoking the
	/// caller's delegate.
	/// </summary>
	private void askLifeDidFinishCallback(SHInterface net, SHRcv result)
	{
		if (null != askLifeDelegate) {
			askLifeDelegate(this, result);
		}
	}
	
	private void sendLifeDidFinishCallback(SHInterface net, SHRcv result)
	{
		if (null != sendLifeDelegate) {
			sendLifeDelegate(this, result);
		}
	}
	
	private void confirmLifeDidFinishCallback(SHInterface net, SHRcvLifeConfirms result)
	{
		if (null != confirmLifeDelegate) {
			confirmLifeDelegate(this, result);
		}
	}
	
	private void lifeRequestsDidFinishCallback(SHInterface net, SHRcvLives result)
	{
		if (null != lifeRequestsDelegate) {
			lifeRequestsDelegate(this, result);
		}
	}
	
	private void lifeReceivesDidFinishCallback(SHInterface net, SHRcvLives result)
	{
		if (null != lifeReceivesDelegate) {
			lifeReceivesDelegate(this, result);
		}
	}
	
	private void sendFBLifeDidFinishCallback(SHInterface net, SHRcv result)
	{
		if (null != sendFBLifeDelegate) {
			sendFBLifeDelegate(this, result);
		}
	}
}
