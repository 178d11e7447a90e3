using UnityEngine;

public class DDAplication:MonoBehaviour {
    public static bool isIpad() {
        return false;
    }
    public static string getDeviceID() {
        return SystemInfo.deviceUniqueIdentifier;
    }
    public static string getDeviceName() {
        return SystemInfo.deviceModel;
    }
    public static string getAppID() {
#if UNITY_ANDROID
        return DDApplicationAndroid.getAppID();
#endif
        return string.Empty;
    }

    public static string getAppVersion() {
#if UNITY_ANDROID
        return DDApplicationAndroid.getAppVersion();
#endif
        return string.Empty;
    }

    public static string getDeviceMac() {
#if UNITY_ANDROID
        return DDApplicationAndroid.getDeviceMac();
#endif
        return string.Empty;
    }
   
    public static string getCountryCode() {
#if UNITY_ANDROID
        return DDApplicationAndroid.getCountryCode();
#endif
        return string.Empty;
    }

    public static string getLanguageCode() {
#if UNITY_ANDROID
        return DDApplicationAndroid.getLanguageCode();
#endif
        return string.Empty;
    }

    public static void setApplicationBadge(uint count) {
#if UNITY_ANDROID
        DDApplicationAndroid.setApplicationBadge(count);         
#endif
    }

    public static void setLocalNotification(string content, int seconds, int notificationID, int badge = 1) {
#if UNITY_ANDROID
        DDApplicationAndroid.setLocalNotification(content, seconds, notificationID, badge);
        return;
#endif
    }

    public static void cancelLocalNotification(int notificationID) {
#if UNITY_ANDROID
        DDApplicationAndroid.cancelLocalNotification(notificationID);
        return;
#endif
    }
    public static void showMessageBox(string title, string message) {
#if UNITY_ANDROID
        DDApplicationAndroid.showMessageBox(title, message);
#endif
    }

    public static void showExitConfirmDlg() {
#if UNITY_ANDROID
        DDApplicationAndroid.showExitConfirmDlg();
#endif
    }

    void confirmExitApplicatonMsg(string message) {
        Application.Quit();
    }

    void didReceiveRemoteNotifications(string message) {
        BPDataShare.Instance.showNotification(message);
    }

    void didReceiveRemoteNotificationsWithToken(string token) {
        BPDataShare.Instance.uploadToken(token);
    }
}
