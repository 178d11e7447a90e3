using UnityEngine;

public class DDAD:MonoBehaviour {
    public static void loadAD() {
#if UNITY_ANDROID
        DDADAndroid.loadAD();
#endif
    }
    public static void removeAD() {
#if UNITY_ANDROID
        DDADAndroid.removeAD();
#endif
    }
    public static void showAD(bool show) {
#if UNITY_ANDROID 
        DDADAndroid.showAD(show);
#endif
    }
    public static void moveAdTopLeft() {
#if UNITY_ANDROID
        DDADAndroid.moveAdTopLeft();
#endif
    }
    public static void moveAdTopRight() {
#if UNITY_ANDROID
        DDADAndroid.moveAdTopRight();
#endif
    }
    public static void moveAdBottomLeft() {
#if UNITY_ANDROID
        DDADAndroid.moveAdBottomLeft();
#endif
    }
    public static void moveAdBottomRight() {
#if UNITY_ANDROID
        DDADAndroid.moveAdBottomRight();
#endif
    }
    public static void showTJ() {
#if UNITY_ANDROID
        DDADAndroid.showTJ();
#endif
    }
    public static bool hasCachedInterstitialAD() {
#if UNITY_ANDROID
        return DDADAndroid.hasCachedInterstitialAD();
#endif
        return false;
    }
    public static void showInterstitialAD() {
#if UNITY_ANDROID
        DDADAndroid.showInterstitialAD();
#endif
    }
    public static void cacheInterstitialAD() {
#if UNITY_ANDROID
        DDADAndroid.cacheInterstitialAD();
#endif
    }
    void giftsFromTJ(string message) {

    }
}
