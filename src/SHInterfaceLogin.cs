/*
 * Facade for login. It adds an SHTransformLogin component to the shared network object, forwards
 * login data to it, and relays the parsed result to loginDelegate with itself as sender.
 */
using UnityEngine;

public class SHInterfaceLogin : SHInterface {
	private SHTransformLogin transform;
	
	public loginDidFinish loginDelegate;
	
	public SHInterfaceLogin()
	{
		transform = NetworkGameObject.AddComponent<SHTransformLogin>();
	}
	
	/// <summary>
	/// Flags the component for removal once this facade is collected.
	/// </summary>
	~SHInterfaceLogin()
	{
		transform.Unused = true;
	}
	
	public void login(SHSendLogin data)
	{
		transform.login(data, loginDidFinishCallback);
	}
	
	private void loginDidFinishCallback(SHInterface net, SHRcvLogin result)
	{
		if (null != loginDelegate) {
			loginDelegate(this, result);
		}
	}
}
