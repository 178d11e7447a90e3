using UnityEngine;

public class DDAnalytics:MonoBehaviour {
    public static void FlurryLogEvent(string eventName, string jsonParam = "") {
#if UNITY_ANDROID
        DDAnalyticsAndroid.FlurryLogEvent(eventName, jsonParam);
#endif
    }
}
