using UnityEngine;

/// <summary>
/// Every method builds and disposes its own AndroidJavaClass for JniCL, so it is Android only and
/// holds no state between calls.
/// </summary>
public class DDApplicationAndroid
{
    private const string JniCL = "com.cocos2d.fendetec.template.DDJni"; //类绝对路径

    // native (jni) 函数区
    /// <summary>
    /// 获得设备唯一性标识
    /// </summary>
    /// <returns>The device I.</returns>
    private static string _getDeviceID()
    {
        // The empty start value is returned only if the call never assigns; whatever the Java side
        // returns, null included, is returned as is.
        string id = "";
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL))
        {
            id = jc.CallStatic<string>("getDeviceID");
        }
        return id;
    }
    /// <summary>
    /// 获得设备名
    /// </summary>
    /// <returns>The device name.</returns>
    private static string _getDeviceName()
    {
        string name = "";
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL))
        {
            name = jc.CallStatic<string>("getDeviceName");
        }
        return name;
    }
    /// <summary>
    /// 获得应用包名
    /// </summary>
    /// <returns>The ap pid.</returns>
    private static string _getAppID()
    {
        string appid = "";
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL))
        {
            appid = jc.CallStatic<string>("getAppID");
        }
        return appid;
    }
    /// <summary>
    /// 获得应用版本
    /// </summary>
    /// <returns>The ap pid.</returns>
    private static string _getAppVersion()
    {
        string appversion = "";
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL))
        {
            appversion = jc.CallStatic<string>("getAppVersion");
        }
        return appversion;
    }

    /// <summary>
    /// 悟空渠道设备mac地址
    /// </summary>
    /// <returns>The device mac.</returns>
    private static string _getDeviceMac()
    {
        string devicemac = "";
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL))
        {
            devicemac = jc.CallStatic<string>("getDeviceMac");
        }
        return devicemac;
    }
    /// <summary>
    /// 国家区号ID
    /// </summary>
    /// <returns>The country I.</returns>
    private static string _getCountryID()
    {
        string countryid = "";
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL))
        {
            // The Java method is named getCountryID while the public name is getCountryCode; the
            // native side must keep that name.
            countryid = jc.CallStatic<string>("getCountryID");
        }
        return countryid;

    }
    /// <summary>
    /// 获得设备语言
    /// </summary>
    /// <returns>The language.</returns>
    private static string _getLanguage()
    {
        string language = "";
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL))
        {
            // Called as getLanguage on the Java side, though exposed as getLanguageCode.
            language = jc.CallStatic<string>("getLanguage");
        }
        return language;
    }
    /// <summary>
    /// 设置应用badge 数字(all)
    /// </summary>
    /// <param name="BadgeCount">Badge count.</param>
    private static void _setApplicationBadge(uint BadgeCount)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL))
        {
            // JNI has no unsigned types: the count goes to the Java method as an int.
            jc.CallStatic("setApplicationBadge", (int)BadgeCount);
        }
    }
    /// <summary>
    /// 设置本地通知(*ios下使用 content有空格时会通知不下去)
    /// </summary>
    /// <param name="content">Content.</param>
    /// <param name="seconds">Seconds.</param>
    /// <param name="notificationID">Notification I.</param>
    private static void _setLocalNotification(string content, int seconds, int notificationID, int badge)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL))
        {
            // Argument order content, seconds, notificationID, badge must match the Java method
            // signature exactly.
            jc.CallStatic("setLocalNotification", content, seconds, notificationID, badge);
        }
    }
    /// <summary>
    /// 删除id通知 (ios通知管理推送id唯一)
    /// </summary>
    /// <param name="notificationID">Notification I.</param>
    private static void _cancelLocalNotification(int notificationID)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL))
        {
            // notificationID should be the same ID used when the notification was set so the right
            // one is removed.
            jc.CallStatic("cancelLocalNotification", notificationID);
        }
    }
    /// <summary>
    /// /AlertView显示标题和信息
    /// </summary>
    /// <param name="title">Title.</param>
    /// <param name="message">Message.</param>
    private static void _showMessageBox(string title, string message)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL))
        {
            jc.CallStatic("showMessageBox", title, message);
        }
    }

    /// <summary>
    /// AlertView显示退出app提示并在确定退出后调用 DDAplication::confirmExitApplication 函数接收退出信息
    /// </summary>
    private static void _showExitConfirmDlg()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL))
        {
            // The user's answer comes back asynchronously through confirmExitApplicatonMsg on
            // DDAplication, not as a return value.
            jc.CallStatic("showExitConfirmDlg");
        }
    }
    /// <summary>
    /// 模式 AVAudioSessionCategoryPlayback 模式下消除 *.mp3循环播放时出现的杂音现象（check for detail）
    /// </summary>
    private static void _setSoundPlayback()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL))
        {
            jc.CallStatic("setSoundPlayback");
        }
    }

    // save screen picture to iphone album (savePicToAlbum)
    private static void _savePicToAlbum(string filepath)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL))
        {
            jc.CallStatic("savePicToAlbum", filepath);
        }
    }

    // sned a email with iphone mail editer
    private static void _sendEmail(string address, string subject, string body, string picture)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL))
        {
            // All four arguments are strings, picture included, and are passed as given.
            jc.CallStatic("sendEmail", address, subject, body, picture);
        }
    }
    //end native (jni) function


    /**************************public func*****************************/

    public static string getDeviceID()
    {
        return _getDeviceID();
    }
    /// <summary>
    /// 获得设备名
    /// </summary>
    /// <returns>The device name.</returns>
    public static string getDeviceName()
    {
        return _getDeviceName();
    }
    /// <summary>
    /// 应用包名
    /// </summary>
    /// <returns>The app I.</returns>
    public static string getAppID()
    {
        return _getAppID();
    }
    /// <summary>
    /// 应用版本
    /// </summary>
    /// <returns>The app version.</returns>
    public static string getAppVersion()
    {
        return _getAppVersion();
    }
    /// <summary>
    /// 悟空渠道设备mac地址
    /// </summary>
    /// <returns>The device mac.</returns>
    public static string getDeviceMac()
    {
        return _getDeviceMac();
    }
    /// <summary>
    /// 国家区号ID
    /// </summary>
    /// <returns>The country I.</returns>
    public static string getCountryCode()
    {
        // Public name differs from the private one; callers use getCountryCode.
        return _getCountryID();
    }
    /// <summary>
    /// 获得设备语言
    /// </summary>
    /// <returns>The language code.</returns>
    public static string getLanguageCode()
    {
        return _getLanguage();
    }
    /// <summary>
    /// 设置应用badge 数字(all)
    /// </summary>
    /// <param name="count">Count.</param>
    public static void setApplicationBadge(uint count)
    {
        _setApplicationBadge(count);
    }
    /// <summary>
    /// 设置本地通知(*ios下使用 content有空格时会通知不下去)
    /// </summary>
    /// <param name="content">Content.</param>
    /// <param name="seconds">Seconds.</param>
    /// <param name="notificationID">Notification I.</param>
    public static void setLocalNotification(string content, int seconds, int notificationID, int badge = 1)
    {
        _setLocalNotification(content, seconds, notificationID, badge);
    }
    /// <summary>
    /// 删除id通知 (ios通知管理推送id唯一)
    /// </summary>
    /// <param name="notificationID">Notification I.</param>
    public static void cancelLocalNotification(int notificationID)
    {
        _cancelLocalNotification(notificationID);
    }
    // AlertView显示标题和信息
    public static void showMessageBox(string title, string message)
    {
        _showMessageBox(title, message);
    }

    // AlertView 弹出是否确认退出提示语句
    public static void showExitConfirmDlg()
    {
        _showExitConfirmDlg();
    }

    // sound play not delay before in mp3
    public static void setSoundPlayback()
    {
        _setSoundPlayback();
    }

    // save screen picture to iphone album (savePicToAlbum)
    public static void savePicToAlbum(string filepath)
    {
        _savePicToAlbum(filepath);
    }

    // sned a email with iphone mail editer
    public static void sendEmail(string address, string subject, string body, string picture)
    {
        _sendEmail(address, subject, body, picture);
    }

}
