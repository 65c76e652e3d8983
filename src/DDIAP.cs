using UnityEngine;
using LitJson;

/// <summary>
/// Static front for in-app billing. One purchase callback is kept; the native side answers by name
/// on the GameObject "DDIAP", which the first call creates when the scene has none.
/// </summary>
public class DDIAP : MonoBehaviour
{
	private const string ReceiverName = "DDIAP";
	private static purchaseDidFinished purchaseDelegate;

	/**************************public func*****************************/
	//购买可消耗商品, 结果经 didFinishPurchase 返回 (error 为空即已付款)
	public static void startConsumptionPurchase(string key, purchaseDidFinished callback)
	{
		purchaseDelegate = callback;
		if (null == GameObject.Find(ReceiverName)) {
			GameObject receiver = new GameObject(ReceiverName);
			receiver.AddComponent<DDIAP>();
			DontDestroyOnLoad(receiver);
		}
		DDIAPAndroid.startConsumptionPurchase(key);
	}

	private void didFinishPurchase(string message)
	{
		JsonData data = JsonMapper.ToObject(message);
		purchaseDidFinished callback = purchaseDelegate;
		purchaseDelegate = null;
		if (null != callback) {
			callback((string)data["error"], (string)data["receipt"], (string)data["order"]);
		}
	}
}
