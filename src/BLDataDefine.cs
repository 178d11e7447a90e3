/*
 * Defines the data kept on the device and exchanged with the game server. BLUserGame and
 * BLChartboostConfig each save themselves to their own XML file under
 * Application.persistentDataPath with XmlSerializer, and read that file back. The BLRcv classes
 * describe server answers, and BLRcvLogin bundles the user's game record, version info, config
 * blocks and session ID. The enums hold the numeric codes that these answers and requests carry.
 * XmlSerializer writes only public fields, so any field that must persist has to stay public.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;

public class BLUserGame {
    public uint    uid;
    public uint    level;
    public ulong    exp;
    public ulong    coins;
    public ulong    gems;
    public ulong    maxCoins;
    public uint    nWin;
    public uint    nPlay;
    /// <summary>
    /// These initialisers are the values a new player gets. deserialize returns a fresh instance
    /// with them when no file exists, and XmlSerializer keeps them for any element missing from a
    /// saved file.
    /// </summary>
    public uint    busID = BPConstant.defaultBusID;
    public uint  avatartID = 1;
    public string    nick = "user";

    /// <summary>
    /// Each call overwrites BLUserGame.xml with the whole record. A null game writes nothing and
    /// leaves any earlier file in place.
    /// </summary>
    public static void serialize(BLUserGame game) {
        if (null == game) {
            return;
        }
        string path = Application.persistentDataPath + "/BLUserGame" + ".xml";
        XmlSerializer ser = new XmlSerializer(typeof(BLUserGame));
        StreamWriter streamer = new StreamWriter(path);
        ser.Serialize(streamer, game);
        streamer.Close();
    }
    /// <summary>
    /// Returns true with the saved record when the file exists, and otherwise false with a new
    /// default record, so game is never null after a normal return. A malformed file makes
    /// Deserialize throw instead of falling back to defaults.
    /// </summary>
    public static bool deserialize(out BLUserGame game) {
        string path = Application.persistentDataPath + "/BLUserGame" + ".xml";
        if (File.Exists(path)) {
            XmlSerializer ser = new XmlSerializer(typeof(BLUserGame));
            using (StreamReader streamer = new StreamReader(path)) {
                game = (BLUserGame)ser.Deserialize(streamer);
            }
            return true;
        }
        game = new BLUserGame();
        return false;
    }
}

public class BLAppVersion {
    public bool            bNeedUpdate;
    public bool            bForceUpdate;
    public BLTypeDevice    type;
    public string    version;
    public string    downloadURL;
}

public class BLChartboostConfig {
    public uint switches = 1;
    public uint openApps = 1;
    public float frozenSwitches = 1.0f;
    public float frozenOpenApps = 1.0f;

    /// <summary>
    /// Uses the same save scheme as BLUserGame.serialize but its own file name, so the two saves
    /// never overwrite each other.
    /// </summary>
    public static void serialize(BLChartboostConfig cfg) {
        if (null == cfg) {
            return;
        }
        string path = Application.persistentDataPath + "/BLChartboostConfig" + ".xml";
        XmlSerializer ser = new XmlSerializer(typeof(BLChartboostConfig));
        StreamWriter streamer = new StreamWriter(path);
        ser.Serialize(streamer, cfg);
        streamer.Close();
    }
    /// <summary>
    /// The fallback returns the initialiser values: 1 for both counts and 1.0 for both float
    /// fields.
    /// </summary>
    public static bool deserialize(out BLChartboostConfig cfg) {
        string path = Application.persistentDataPath + "/BLChartboostConfig" + ".xml";
        if (File.Exists(path)) {
            XmlSerializer ser = new XmlSerializer(typeof(BLChartboostConfig));
            using (StreamReader streamer = new StreamReader(path)) {
                cfg = (BLChartboostConfig)ser.Deserialize(streamer);
            }
            return true;
        }
        cfg = new BLChartboostConfig();
        return false;
    }
}

public class BLUserInfo
{
}

public class BLAD
{
}

public class BLStageInfo
{
}

public class BLTapjoyConfig
{
}

public class BLRcv
{
	public string		message;
	public BLStatus		status;
}

/// <summary>
/// BLSend.fillData copies uid and sessionID from this answer into every later request.
/// </summary>
public class BLRcvLogin : BLRcv
{
	public bool		   bUnderMaintain;
	public uint		   secondsPerLife;
	public BLUserGame  game;
	public BLAppVersion	version;
	public BLChartboostConfig chartboost;
	public BLAD			 ad;
	public BLStageInfo	 stage;
	public BLTapjoyConfig   tapjoy;
	public BLUserInfo	   user;
	public string		   sessionID;
}

public class BLRcvIapVerify : BLRcv
{
	public BLTypeIapVerify	result;
}

/// <summary>
/// Answer status; 0 is no answer or a failure, so an empty BLRcv is never a success.
/// </summary>
public enum BLStatus
{
	statusFailure = 0,
	statusSuccess = 1,
}

/// <summary>
/// This is the only value, and BLSend.fillData always sends it; commonPostFields prints it as its
/// number, 1.
/// </summary>
public enum BLTypeDevice
{
	deviceAndroid = 1,
}

/// <summary>
/// Receipt verify result; 0 means not paid.
/// </summary>
public enum BLTypeIapVerify
{
	verifyNotPaid = 0,
	verifyPaid = 1,
}

public enum BLTypeIapGoods
{
	goodsUnlockBus = 1,
}
