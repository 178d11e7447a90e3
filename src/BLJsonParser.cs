using System;
using LitJson;

/// <summary>
/// Reads the server's JSON answers into the BLRcv classes; text that is empty or is not JSON
/// gives a result with the failure status, never null.
/// </summary>
public class BLJsonParser {
    public static void parseLogin(string text, out BLRcvLogin result) {
        result = parse<BLRcvLogin>(text);
    }

    public static void parseIapVerify(string text, out BLRcvIapVerify result) {
        result = parse<BLRcvIapVerify>(text);
    }

    public static void parseResult(string text, BLRcv result) {
        BLRcv read = parse<BLRcv>(text);
        result.status = read.status;
        result.message = read.message;
    }

    private static T parse<T>(string text) where T : BLRcv, new() {
        if(!string.IsNullOrEmpty(text)) {
            try {
                T result = JsonMapper.ToObject<T>(text);
                if(null != result) {
                    return result;
                }
            }catch(Exception) {
            }
        }
        T failure = new T();
        failure.status = BLStatus.statusFailure;
        return failure;
    }
}
