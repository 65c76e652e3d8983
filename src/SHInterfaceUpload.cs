/*
 * Facade for uploading a push token and binding a Facebook account. Both requests go through one
 * SHTransformUpload component, and each result goes to its own delegate with this facade as
 * sender.
 */
using UnityEngine;

public class SHInterfaceUpload : SHInterface {
	private SHTransformUpload transform;
	
	public uploadTokenDidFinish uploadTokenDelegate;
	public bindFacebookDidFinish bindFacebookDelegate;
	
	public SHInterfaceUpload()
	{
		transform = NetworkGameObject.AddComponent<SHTransformUpload>();
	}
	
	~SHInterfaceUpload()
	{
		transform.Unused = true;
	}
	
	public void uploadToken(SHSendToken data)
	{
		transform.uploadToken(data, uploadTokenDidFinishCallback);
	}
	
	public void bindFacebook(SHSendFacebookBind data)
	{
		transform.bindFacebook(data, bindFacebookDidFinishCallback);
	}
	
	private void uploadTokenDidFinishCallback(SHInterface net, SHRcv result)
	{
		if (null != uploadTokenDelegate) {
			uploadTokenDelegate(this, result);
		}
	}
	
	/// <summary>
	/// The bind result also carries the user's game record and friend list.
	/// </summary>
	private void bindFacebookDidFinishCallback(SHInterface net, SHRcvFacebookBind result)
	{
		if (null != bindFacebookDelegate) {
			bindFacebookDelegate(this, result);
		}
	}
}
