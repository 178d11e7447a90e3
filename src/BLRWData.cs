/*
 * Builds request payloads for the server. Each subclass first calls the base fillData, which fills
 * the shared identity fields from the device and from the login answer held in BPDataShare, and
 * then adds its own fields. The base fillData reads BPDataShare.Instance.rcvLogin.game, so a login
 * answer with a game record must be stored before any request is filled.
 */
using UnityEngine;

public class BLSend
{
    public uint                uid;
    public string              version;
    public string              sessionID;
    public string              languageCode;
    public BLTypeDevice        deviceType;

	public virtual void fillData() {
        version      = DDAplication.getAppVersion();
        languageCode = DDAplication.getLanguageCode();
        uid          = BPDataShare.Instance.rcvLogin.game.uid;
        // A missing session is sent as an empty string.
        sessionID    = (null == BPDataShare.Instance.rcvLogin.sessionID) ?
            "" : BPDataShare.Instance.rcvLogin.sessionID;
        deviceType   = BLTypeDevice.deviceAndroid;
	}
}

public class BLSendToken : BLSend
{
	public string		token;
	public string		deviceID;

    /// <summary>
    /// Adds the device ID on top of the shared fields. token is not filled here, and the caller has
    /// to set it.
    /// </summary>
    public override void fillData() {
        base.fillData();
		deviceID = DDAplication.getDeviceID();
	}
}

public class BLSendLogin : BLSend
{
	public string		nickName;
	public string		deviceID;
	public string		macAddress;
	public string		countryCode;

    public override void fillData() {
		base.fillData();
		// The stored value is read before anything else, so the check at the end can tell whether
		// this run found nothing stored.
		string macAddress_ios_storage = PlayerPrefs.GetString("kDeviceMac");
		deviceID = DDAplication.getDeviceID();
		nickName = DDAplication.getDeviceName();
		macAddress = string.IsNullOrEmpty(macAddress_ios_storage) ?
			DDAplication.getDeviceMac() : macAddress_ios_storage;
		countryCode = DDAplication.getCountryCode();
		// Whichever identifier is available ends up in both fields, device ID first. With an empty
		// device ID and a MAC of M, both become M. With a device ID of D, both become D, even if a
		// MAC was stored.
		if (!string.IsNullOrEmpty(deviceID)) {
			macAddress = deviceID;
        } else if (!string.IsNullOrEmpty(macAddress)) {
			deviceID = macAddress;
		}
		// Stores a value only on a run that found nothing under the key. The stored value may be
		// the device ID copied in above, and later runs read it back as the MAC.
		if (string.IsNullOrEmpty(macAddress_ios_storage) &&
			!string.IsNullOrEmpty(macAddress)) {
			PlayerPrefs.SetString("kDeviceMac", macAddress);
            PlayerPrefs.Save();
		}
	}
}

/// <summary>
/// This class has no override, so fillData sets only the shared fields, and the caller sets
/// receipt, type and orderID.
/// </summary>
public class BLSendIapVerify : BLSend
{
    public string               receipt;
    public BLTypeIapGoods       type;
    public string               orderID;
}
