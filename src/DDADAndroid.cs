/*
 * Calls static methods of one Java class through Unity's AndroidJavaClass, with no state kept in
 * C#. Each public method forwards to a private helper. The helper opens the class, calls one
 * static method by name, and disposes the handle. The method names given to CallStatic must match
 * static methods on the Java side.
 */
using UnityEngine;

public class DDADAndroid {
    /// <summary>
    /// Fully qualified Java class name; every call in this file targets it.
    /// </summary>
    const string JniCL = "com.cocos2d.fendetec.template.DDJni";
    public static void loadAD() {
        _loadAD();
    }
    public static void removeAD() {
        _removeAD();
    }
    public static void showAD(bool show) {
        _showAD(show);
    }
    public static void moveAdTopLeft() {
        _moveAdTopLeft();
    }
    public static void moveAdTopRight() {
        _moveAdTopRight();
    }
    public static void moveAdBottomLeft() {
        _moveAdBottomLeft();
    }
    public static void moveAdBottomRight() {
        _moveAdBottomRight();
    }
    public static void showTJ() {
        _showTJ();
    }
    public static bool hasCachedInterstitialAD() {
        return _hasCachedInterstitialAD();
    }
    public static void showInterstitialAD() {
        _showInterstitialAD();
    }
    public static void cacheInterstitialAD() {
        _cacheInterstitialAD();
    }
    static private void _loadAD() {
        // The using block disposes the Java class handle after each call, so no handle is cached
        // between calls.
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
            jc.CallStatic("loadAD");
        }
    }
    static private void _removeAD() {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
            jc.CallStatic("removeAD");
        }
    }
    static private void _showAD(bool show) {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
            // The flag is passed to Java as a boolean argument.
            jc.CallStatic("showAD", show);
        }
    }
    static private void _moveAdTopLeft() {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
            jc.CallStatic("moveAdTopLeft");
        }
    }
    static private void _moveAdTopRight() {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
            jc.CallStatic("moveAdTopRight");
        }
    }
    static private void _moveAdBottomLeft() {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
            jc.CallStatic("moveAdBottomLeft");
        }
    }
    static private void _moveAdBottomRight() {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
            jc.CallStatic("moveAdBottomRight");
        }
    }
    static private void _showTJ() {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
            jc.CallStatic("showTJ");
        }
    }
    /// <summary>
    /// ret starts false but is overwritten by the Java return value; if the call throws, the
    /// exception propagates rather than yielding false.
    /// </summary>
    static private bool _hasCachedInterstitialAD() {
        bool ret = false;
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
            ret = jc.CallStatic<bool>("hasCachedInterstitialAD");
        }
        return ret;
    }
    static private void _showInterstitialAD() {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
            jc.CallStatic("showInterstitialAD");
        }
    }
    static private void _cacheInterstitialAD() {
        using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
            jc.CallStatic("cacheInterstitialAD");
        }
    }
}
