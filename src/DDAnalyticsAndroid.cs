/*
 * Passes an analytics event name and its JSON parameter string to the Java class's static
 * flurryLogEvent, opening and disposing the class handle on each call.
 */
using UnityEngine;

public class DDAnalyticsAndroid {
    const string JniCL = "com.cocos2d.fendetec.template.DDJni";
    public static void FlurryLogEvent(string eventName, string jsonParam) {
        _flurryLogEvent(eventName, jsonParam);
    }
    static private void _flurryLogEvent(string eventName, string jsonParam) {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
            jc.CallStatic("flurryLogEvent", eventName, jsonParam);
        }
    }
}
