// Stand-in for the Android Java side (class com.cocos2d.fendetec.template.DDJni) that
// AndroidJavaClass reaches over JNI. It answers the getters from this machine or from values
// that the host sets, and records every call with its arguments for the host to read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;

public static class DDJni
{
    public const string ClassName = "com.cocos2d.fendetec.template.DDJni";
    public static string appID = "busparking";
    public static string appVersion = "1.0";
    public static readonly List<KeyValuePair<string, object[]>> calls = new List<KeyValuePair<string, object[]>>();

    static readonly string[] voidMethods = {
        "loadAD", "removeAD", "showAD", "moveAdTopLeft", "moveAdTopRight", "moveAdBottomLeft", "moveAdBottomRight",
        "showTJ", "showInterstitialAD", "cacheInterstitialAD", "flurryLogEvent", "setLocalNotification",
        "cancelLocalNotification", "showExitConfirmDlg", "showMessageDlg",
    };

    public static object Call(string className, string method, object[] args)
    {
        if (className != ClassName) throw new InvalidOperationException("java.lang.ClassNotFoundException: " + className);
        calls.Add(new KeyValuePair<string, object[]>(method, args));
        switch (method)
        {
            case "getAppID": return appID;
            case "getAppVersion": return appVersion;
            case "getLanguageCode": return CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            case "getCountryCode": return RegionInfo.CurrentRegion.TwoLetterISORegionName;
            case "getDeviceMac":
                NetworkInterface first = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault();
                return first == null ? "" : string.Join(":", first.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
            case "hasCachedInterstitialAD": return false;
        }
        if (!voidMethods.Contains(method)) throw new MissingMethodException(ClassName, method);
        return null;
    }

    public static void Reset()
    {
        calls.Clear();
        appID = "busparking";
        appVersion = "1.0";
    }
}
