/*
 * Facade for purchase receipt verification. It forwards data to an SHTransformShop component and
 * relays the verification result to verifyDelegate with itself as sender.
 */
using UnityEngine;

public class SHInterfaceShop : SHInterface {
	private SHTransformShop transform;
	
	public verifyDidFinish verifyDelegate;
	
	public SHInterfaceShop()
	{
		transform = NetworkGameObject.AddComponent<SHTransformShop>();
	}
	
	/// <summary>
	/// Flags the component for removal once this facade is collected.
	/// </summary>
	~SHInterfaceShop()
	{
		transform.Unused = true;
	}
	
	public void verify(SHSendIapVerify data)
	{
		transform.verify(data, verifyDidFinishCallback);
	}
	
	private void verifyDidFinishCallback(SHInterface net, SHRcvIapVerify result)
	{
		if (null != verifyDelegate) {
			verifyDelegate(this, result);
		}
	}
}
