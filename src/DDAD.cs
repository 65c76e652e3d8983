using UnityEngine;

/// <summary>
/// Static front for the ad plugin; the instance method giftsFromTJ takes messages sent from the
/// native side by name, so this component must sit on the GameObject that side targets.
/// </summary>
public class DDAD : MonoBehaviour
{
    //	reward event
    public static event TapjoyRewardReceived tapjoyEvent;
    /**************************public func*****************************/
    //load AD
    public static void loadAD()
    {
        DDADAndroid.loadAD();
    }
    //删除AD
    public static void removeAD()
    {
        DDADAndroid.removeAD();
    }
    //是否显示AD
    /// <summary>
    /// Shows the AD.
    /// </summary>
    /// <param name="show">If set to <c>true</c> show.</param>
    public static void showAD(bool show)
    {
        DDADAndroid.showAD(show);
    }
    //move ad 到屏幕左上角
    public static void moveAdTopLeft()
    {
        DDADAndroid.moveAdTopLeft();
    }
    //move ad 到屏幕右上角
    public static void moveAdTopRight()
    {
        DDADAndroid.moveAdTopRight();
    }
    //move ad 到屏幕左下角
    public static void moveAdBottomLeft()
    {
        DDADAndroid.moveAdBottomLeft();
    }
    //move ad 到屏幕右下角
    public static void moveAdBottomRight()
    {
        DDADAndroid.moveAdBottomRight();
    }

    //显示tapjo墙
    public static void showTJ()
    {
        DDADAndroid.showTJ();
    }

    /// Determines whether a interstitial ad is ready to be displayed.this method must be called before showinterstitialAD
    /// <summary>
    /// Determines whether a interstitial ad is ready to be displayed.
    /// </summary>
    /// <returns><c>true</c> if this instance has cached interstitial ad; otherwise, <c>false</c>.</returns>
    public static bool hasCachedInterstitialAD()
    {
        return DDADAndroid.hasCachedInterstitialAD();
    }

    /// <summary>
    /// Shows the interstitial AD.
    /// </summary>
    public static void showInterstitialAD()
    {
        DDADAndroid.showInterstitialAD();
    }

    /// Cachees the interstitial AD.
    /// <summary>
    /// Cachees the interstitial AD.
    /// </summary>
    public static void cacheInterstitialAD()
    {
        DDADAndroid.cacheInterstitialAD();
    }

    //教程：http://help.tapjoy.com/integration-options/unity/
    //获取tapjoy积分 通过名为 giftsFromTJ 函数接收tapjoy积分
    private void giftsFromTJ(string message)
    {
        if (tapjoyEvent != null)
        {
            int value = 0;
            // A message that does not parse as an int is dropped without raising the event, and
            // nothing is parsed at all when no handler is subscribed.
            if (int.TryParse(message, out value))
            {
                tapjoyEvent(value);
            }
        }



    }
}
