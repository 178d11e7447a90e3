using UnityEngine;

/// <summary>
/// Game state shared across scenes, and the login that the network requests wait for.
/// </summary>
public class BPDataShare
{
	private static BPDataShare instance = null;

	public int stageIndex;
	public int levelIndex;
	public bool showLevelDialog;
	public float groundY;
	public BLRcvLogin rcvLogin = new BLRcvLogin();

	private loginDidFinish loginEvents = null;
	// Kept while a login is under way, so a second registration does not start another.
	private BLInterfaceLogin loginInterface = null;
	private BLInterfaceUpload uploadInterface = null;

	public static BPDataShare Instance
	{
		get
		{
			if (null == instance)
			{
				instance = new BPDataShare();
			}
			return instance;
		}
	}

	private BPDataShare()
	{
		// The game saved by the last login is known before any new login.
		BLUserGame.deserialize(out rcvLogin.game);
		AudioListener.volume = PlayerPrefs.GetInt(BPConstant.kSoundOn, 1);
	}

	public bool isNeedLogin()
	{
		return string.IsNullOrEmpty(rcvLogin.sessionID);
	}

	public void registerLoginEvent(loginDidFinish callback)
	{
		loginEvents += callback;
		if (null == loginInterface)
		{
			BLSendLogin data = new BLSendLogin();
			data.fillData();
			loginInterface = new BLInterfaceLogin();
			loginInterface.loginDelegate = new loginDidFinish(loginDidFinishCallback);
			loginInterface.login(data);
		}
	}

	public void unRegisterLoginEvent(loginDidFinish callback)
	{
		loginEvents -= callback;
	}

	void loginDidFinishCallback(BLInterface net, BLRcvLogin result)
	{
		loginInterface = null;
		if (result.status == BLStatus.statusSuccess)
		{
			rcvLogin = result;
			BLUserGame.serialize(result.game);
			if (null != result.chartboost)
			{
				BLChartboostConfig.serialize(result.chartboost);
			}
		}
		if (null != loginEvents)
		{
			loginEvents(net, result);
		}
	}

	public void uploadToken(string token)
	{
		BLSendToken data = new BLSendToken();
		data.token = token;
		data.fillData();
		uploadInterface = new BLInterfaceUpload();
		uploadInterface.uploadToken(data);
	}

	public void showNotification(string message)
	{
		BPMessageBox.ShowMessageBox(Localization.instance.Get("Tips"), message, Localization.instance.Get("OK"));
	}
}
