/*
 * Android side of the app queries, notifications and dialogs. Each public method forwards to a
 * private helper that calls a static method by name on the Java class, and getters return the Java
 * string result. setApplicationBadge has an empty body, so badge counts have no effect here.
 */
using System;
using UnityEngine;

public class DDApplicationAndroid {
    const string JniCL = "com.cocos2d.fendetec.template.DDJni";

    static private string _getAppID() {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
            // Returning from inside the using block still disposes the class handle after the
            // string is fetched.
            return jc.CallStatic<string>("getAppID");
        }
    }
    static private string _getAppVersion() {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
            return jc.CallStatic<string>("getAppVersion");
        }
    }

    static private string _getDeviceMac() {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
            return jc.CallStatic<string>("getDeviceMac");
        }
    }

   
    static private string _getCountryCode() {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
            return jc.CallStatic<string>("getCountryCode");
        }
    }

    static private string _getLanguageCode() {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
            return jc.CallStatic<string>("getLanguageCode");
        }
    }

    /// <summary>
    /// The badge argument is not forwarded; Java receives notificationID, an empty string, content
    /// and seconds in that order, which must match the Java method's parameters.
    /// </summary>
    static private void _setLocalNotification(string content, int seconds, int notificationID, int badge) {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
            jc.CallStatic("setLocalNotification", notificationID, String.Empty, content, seconds);
        }
    }

    static private void _cancelLocalNotification(int notificationID) {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
            jc.CallStatic("cancelLocalNotification", notificationID);
        }
    }
   
    static private void _showExitConfirmDlg() {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
            jc.CallStatic("showExitConfirmDlg");
        }
    }

    static private void _showMessageBox(string title, string message) {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
            // The C# name showMessageBox maps to the Java method showMessageDlg.
            jc.CallStatic("showMessageDlg", title, message);
        }
    }
    public static string getAppID() {
        return _getAppID();
    }

    public static string getAppVersion() {
        return _getAppVersion();
    }

    public static string getDeviceMac() {
        return _getDeviceMac();
    }
  
    public static string getCountryCode() {
        return _getCountryCode();
    }

    public static string getLanguageCode() {
        return _getLanguageCode();
    }
    public static void setApplicationBadge(uint count) {
    }

    public static void setLocalNotification(string content, int seconds, int notificationID, int badge) {
        _setLocalNotification(content, seconds, notificationID, badge);
    }

    public static void cancelLocalNotification(int notificationID) {
        _cancelLocalNotification(notificationID);
    }

    public static void showExitConfirmDlg() {
        _showExitConfirmDlg();
    }
    public static void showMessageBox(string title, string message) {
        _showMessageBox(title, message);             
    }

   
}
