/*
 * Gathers device, app, notification, dialog and media helpers behind static methods, most of which
 * forward to DDApplicationAndroid and from there to static Java methods. Device ID and model come
 * from Unity's SystemInfo instead, and isIpad is fixed. The three private methods receive instead
 * of sending: Unity can invoke them by name on the GameObject carrying this component. They turn
 * incoming string messages into quitting the app or into handing notification text and a token to
 * SHDataShare.Instance.
 */
using UnityEngine;

public class DDAplication : MonoBehaviour
{
    /**************************public func*****************************/
    //机型是否是ipad
    public static bool isIpad()
    {
        // Always false, with no device check.
        return false;
    }
    //获得设备唯一性标识
    public static string getDeviceID()
    {
        // Read from Unity's SystemInfo, not from the Java class that the other getters use.
        return SystemInfo.deviceUniqueIdentifier;
    }
    //获得设备名
    public static string getDeviceName()
    {
        return SystemInfo.deviceModel;
    }
    //app id号
    public static string getAppID()
    {
        return DDApplicationAndroid.getAppID();
    }
    //app 版本号
    public static string getAppVersion()
    {
        return DDApplicationAndroid.getAppVersion();
    }
    //悟空渠道设备mac地址
    public static string getDeviceMac()
    {
        return DDApplicationAndroid.getDeviceMac();
    }
    //国家区号ID
    public static string getCountryCode()
    {
        return DDApplicationAndroid.getCountryCode();
    }
    //设备语言
    public static string getLanguageCode()
    {
        return DDApplicationAndroid.getLanguageCode();
    }
    //设置应用badge 数字(all)
    public static void setApplicationBadge(uint count)
    {
        // The uint is cast to int before it reaches Java, so counts above int.MaxValue arrive as
        // negative numbers.
        DDApplicationAndroid.setApplicationBadge(count);
    }
    //设置本地通知(*ios下使用 content有空格时会通知不下去)
    public static void setLocalNotification(string content, int seconds, int notificationID, int badge = 1)
    {
        DDApplicationAndroid.setLocalNotification(content, seconds, notificationID, badge);
    }
    //删除id通知 (ios通知管理推送id唯一)
    public static void cancelLocalNotification(int notificationID)
    {
        DDApplicationAndroid.cancelLocalNotification(notificationID);
    }
    //AlertView显示标题和信息
    public static void showMessageBox(string title, string message)
    {
        DDApplicationAndroid.showMessageBox(title, message);
    }
    //显示确定否确定退出app
    public static void showExitConfirmDlg()
    {
        DDApplicationAndroid.showExitConfirmDlg();
    }

    //用于接收confirmExitApplicaton(String message)的返回值
    private void confirmExitApplicatonMsg(string message)
    {
        // The message text is never read, so any message that reaches this method quits the
        // application.
        Application.Quit();
    }


    //用于接收HandleRegistration 方法
    private void didReceiveRemoteNotifications(string message)
    {
        SHDataShare.Instance.showNotification(message);
    }
    //用于接收HandleRegistration 方法 获取deviceToken
    private void didReceiveRemoteNotificationsWithToken(string token)
    {
        SHDataShare.Instance.uploadToken(token);
    }

    /// <summary>
    /// 模式 AVAudioSessionCategoryPlayback 模式下消除 *.mp3循环播放时出现的杂音现象（check for detail）
    /// </summary>
    public static void setSoundPlayback()
    {
        DDApplicationAndroid.setSoundPlayback();
    }
    public static void savePicToAlbum(string filepath)
    {
        DDApplicationAndroid.savePicToAlbum(filepath);
    }
    public static void sendEmail(string address, string subject, string body, string picture)
    {
        DDApplicationAndroid.sendEmail(address, subject, body, picture);
    }
}
