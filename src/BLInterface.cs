/*
 * Sends login, purchase-verification and push-token requests to a game server. Each wrapper class
 * adds its matching MonoBehaviour component to one shared, persistent GameObject, and that
 * component runs the HTTP POST as a coroutine. A caller sets the wrapper's public delegate field
 * and then calls the request method. The component calls the wrapper's private callback with a
 * null sender, and the wrapper passes the result on with itself as sender. The shop and upload
 * components hold their request back while BPDataShare reports that a login is needed, and send or
 * fail it once the login event fires. When a wrapper is finalized it flags its component Unused,
 * and the component removes itself on the next FixedUpdate.
 */
using UnityEngine;
using System.Collections;

public delegate void loginDidFinish(BLInterface net, BLRcvLogin result);
public delegate void verifyDidFinish(BLInterface net, BLRcvIapVerify result);
public delegate void uploadTokenDidFinish(BLInterface net, BLRcv result);

public class BLInterface {
    /// <summary>
    /// Created lazily by NetworkGameObject and kept across scene loads; the components of every
    /// wrapper instance are added to this one object.
    /// </summary>
    private static GameObject networkObject = null;
    public int RequestID {
        get;
        set;
    }

    public static GameObject NetworkGameObject {
        get {
            if(null == networkObject) {
                networkObject = new GameObject("NetworkGameObject");
                GameObject.DontDestroyOnLoad(networkObject);
            }
            return networkObject;
        }
    }
}

public class BLInterfaceLogin : BLInterface {
    private BLTransformLogin transform;
    public loginDidFinish loginDelegate = null;

    /// <summary>
    /// Each wrapper instance adds its own component, so several live wrappers mean several
    /// components on the shared object.
    /// </summary>
    public BLInterfaceLogin() {
        transform = BLInterface.NetworkGameObject.AddComponent<BLTransformLogin>();
    }

    /// <summary>
    /// Runs whenever the garbage collector finalizes the wrapper, which can be long after its last
    /// use; it only marks the component, and the component destroys itself later.
    /// </summary>
    ~BLInterfaceLogin() {
        transform.Unused = true;
    }

    public void login(BLSendLogin data) {
        transform.login(data, new loginDidFinish(loginDidFinishCallback));
    }

    /// <summary>
    /// The transform reports a null sender; this replaces it with the wrapper, so subscribers see
    /// which interface finished.
    /// </summary>
    private void loginDidFinishCallback(BLInterface net, BLRcvLogin result) {
        if(loginDelegate != null) {
            loginDelegate(this, result);
        }
    }
}

public class BLInterfaceShop : BLInterface {
    private BLTransformShop    transform;
    public verifyDidFinish  verifyDelegate = null;
    public BLInterfaceShop() {
        transform = BLInterface.NetworkGameObject.AddComponent<BLTransformShop>();
    }

    ~BLInterfaceShop() {
        transform.Unused = true;
    }

    public void verify(BLSendIapVerify data) {
        transform.verify(data, new verifyDidFinish(verifyDidFinishCallback));
    }
    private void verifyDidFinishCallback(BLInterface net, BLRcvIapVerify result) {
        if(verifyDelegate != null) {
            verifyDelegate(this, result);
        }
    }
}

public class BLInterfaceUpload : BLInterface {
    private BLTransformUpload transform;
    public uploadTokenDidFinish uploadTokenDelegate = null;

    public BLInterfaceUpload() {
        transform = BLInterface.NetworkGameObject.AddComponent<BLTransformUpload>();
    }

    ~BLInterfaceUpload() {
        transform.Unused = true;
    }

    public void uploadToken(BLSendToken data) {
        transform.uploadToken(data, new uploadTokenDidFinish(uploadTokenDidFinishCallback));
    }

    private void uploadTokenDidFinishCallback(BLInterface net, BLRcv result) {
        if(uploadTokenDelegate != null) {
            uploadTokenDelegate(this, result);
        }
    }
}

/// <summary>
/// Base for the request components; setting Unused makes the next FixedUpdate destroy this
/// component only, not the shared GameObject.
/// </summary>
public class BLTransform : MonoBehaviour {
    private bool    m_bUnused = false;
    public bool Unused {
        get {
            return m_bUnused;
        }
        set {
            m_bUnused = value;
        }
    } 

    void FixedUpdate() {
        if(m_bUnused) {
            Destroy(this);
        }
    }
}

public class BLTransformLogin : BLTransform {
    /// <summary>
    /// Holds one callback at a time, and the coroutine clears it after calling it, so a callback
    /// fires at most once, and the first request to finish uses it.
    /// </summary>
    private loginDidFinish loginDelegate = null;

    public void login(BLSendLogin data, loginDidFinish callback) {
        loginDelegate = callback;
        StartCoroutine(_login(data));
    }

    void OnDestroy() {
        
    }

    IEnumerator _login(BLSendLogin data) {
        // The nickname is cut to its first 20 characters before URL escaping, so the escaped value
        // sent can be longer than 20; a 25-character name loses its last 5.
        string limitedNick = data.nickName.Length > 20 ? data.nickName.Substring(0, 20) : data.nickName;
        string nick = WWW.EscapeURL(limitedNick);
        string mac = WWW.EscapeURL(data.macAddress);
        string url = "https://game-api.example/user/login/v1.0";
        
        string fields = string.Format("country={0:s}&deviceid={1:d}&mac={2:s}&nickname={3:s}", 
                data.countryCode,
                data.deviceID,
                mac,
                nick
                );

        // Shared fields are joined after the request-specific ones with an '&' separator.
        fields = fields + "&" + BLURL.commonPostFields(data);
        
        byte[] postData = System.Text.Encoding.UTF8.GetBytes(fields);
        WWW request = new WWW(url, postData);
        yield return request;
        if(loginDelegate != null) {
            BLRcvLogin result;
            BLJsonParser.parseLogin(request.text, out result);
            // The sender is null here; BLInterfaceLogin substitutes itself before calling user
            // code.
            loginDelegate(null, result);
            loginDelegate = null;
        }
    }
}

public class BLTransformShop : BLTransform {
    /// <summary>
    /// A non-null value means a verification is waiting for login to finish.
    /// </summary>
    private BLSendIapVerify   verifyData= null;
    private verifyDidFinish verifyDelegate = null;

    /// <summary>
    /// Delegates compare equal by target and method, so this fresh instance equals the one handed
    /// to registerLoginEvent in verify.
    /// </summary>
    void OnDestroy() {
        BPDataShare.Instance.unRegisterLoginEvent(new loginDidFinish(loginDidFinishCallback));
    }

    /// <summary>
    /// After a successful login the stored data gets fillData before sending; after a failure the
    /// caller gets an empty BLRcvIapVerify. The stored data is cleared in both cases.
    /// </summary>
    void loginDidFinishCallback(BLInterface net, BLRcvLogin result) {
        if(result.status == BLStatus.statusSuccess) {
            if(null != verifyData) {
                verifyData.fillData();
                StartCoroutine(_verify(verifyData));
            }
        }else {
            if(verifyData != null) {
                // Only verifyData guards this call, so it assumes verify already set
                // verifyDelegate.
                verifyDelegate(null, new BLRcvIapVerify());
                verifyDelegate = null;
            }
        }
        verifyData = null;
    } 

    /// <summary>
    /// Either the data is stored until login finishes, or it is sent now and any stored data is
    /// dropped; each deferred call registers another listener.
    /// </summary>
    public void verify(BLSendIapVerify data, verifyDidFinish callback) {
        verifyDelegate = callback;
        if(BPDataShare.Instance.isNeedLogin()) {
            verifyData = data;
            BPDataShare.Instance.registerLoginEvent(new loginDidFinish(loginDidFinishCallback));
        }else {
            verifyData = null;
            StartCoroutine(_verify(data));
        }
    }

    IEnumerator _verify(BLSendIapVerify data) {
        string url = "https://game-api.example/goods/androidverify/v1.0";
        string receipt = WWW.EscapeURL(data.receipt);
        string fields = string.Format("receiptdata={0:s}&goodtype={1:d}&orderid={2:s}", 
                receipt, data.type, data.orderID);
        fields = fields + "&" + BLURL.commonPostFields(data); 
        byte[] postData = System.Text.Encoding.UTF8.GetBytes(fields);
        WWW request = new WWW(url, postData);
        yield return request;
        // The callback is cleared after use, so a response arriving after the login-failure path
        // has already answered calls nothing.
        if(verifyDelegate != null) {
            BLRcvIapVerify result;
            BLJsonParser.parseIapVerify(request.text, out result);
            verifyDelegate(null, result);
            verifyDelegate = null;
        }
    }
}

public class BLTransformUpload : BLTransform {
    private BLSendToken tokenData = null;
    /// <summary>
    /// Public here, unlike the private callback fields of the other two components.
    /// </summary>
    public uploadTokenDidFinish uploadTokenDelegate = null;
    void OnDestroy() {
        BPDataShare.Instance.unRegisterLoginEvent(new loginDidFinish(loginDidFinishCallback));
    }

    /// <summary>
    /// Same flow as the shop component: on success fill and send the stored token, on failure
    /// answer with an empty BLRcv, then clear the stored data.
    /// </summary>
    void loginDidFinishCallback(BLInterface net, BLRcvLogin result) {
        if(result.status == BLStatus.statusSuccess) {
            if(null != tokenData) {
                tokenData.fillData();
                StartCoroutine(_uploadToken(tokenData));
            }
        }else {
            if(tokenData != null) {
                uploadTokenDelegate(null, new BLRcv());
                uploadTokenDelegate = null;
            }
        }
        tokenData = null;
    } 

    /// <summary>
    /// Defers until login when BPDataShare reports one is needed, otherwise posts at once.
    /// </summary>
    public void uploadToken(BLSendToken data, uploadTokenDidFinish callback) {
        uploadTokenDelegate = callback;
        if(BPDataShare.Instance.isNeedLogin()) {
            tokenData = data;
            BPDataShare.Instance.registerLoginEvent(new loginDidFinish(loginDidFinishCallback));
        }else {
            tokenData = null;
            StartCoroutine(_uploadToken(data));
        }
    }   

    IEnumerator _uploadToken(BLSendToken data) {
        string url = "https://game-api.example/user/iospush/create/v1.0";
        string token = WWW.EscapeURL(data.token);
        string fields = string.Format("token={0:s}&deviceid={1:s}", 
                token, data.deviceID);

        fields = fields + "&" + BLURL.commonPostFields(data);
        
        byte[] postData = System.Text.Encoding.UTF8.GetBytes(fields);
        WWW request = new WWW(url, postData);
        yield return request;
        if(uploadTokenDelegate != null) {
            // Unlike login and verify, the result object is created here and filled in place by
            // parseResult.
            BLRcv result = new BLRcv();
            BLJsonParser.parseResult(request.text, result);
            uploadTokenDelegate(null, result);
            uploadTokenDelegate = null;
        }
    }
}
