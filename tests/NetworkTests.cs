/*
 * Covers the server and platform bridge. Shop verification logs in first when no session exists
 * and passes failure on when the server is offline. Push tokens and notifications arrive as
 * messages to DDAplication. JSON parsing is checked on good and bad replies, and the saved game
 * and config round-trip through storage. DDJni records platform calls with their arguments in call
 * order.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class NetworkTests : GameTest
{
    [Fact]
    public void VerifyLogsInFirstAndIsAnsweredUnpaid()
    {
        // A fresh save has no session.
        Assert.True(BPDataShare.Instance.isNeedLogin());
        BLRcvIapVerify answer = null;
        var shop = new BLInterfaceShop();
        shop.verifyDelegate = (net, result) => answer = result;
        var data = new BLSendIapVerify { receipt = "receipt data", type = BLTypeIapGoods.goodsUnlockBus, orderID = "order-1" };
        // Without a session, verify logs in first; three frames let the login and then the verify
        // request finish.
        shop.verify(data);
        Host.Run(3);

        Assert.False(BPDataShare.Instance.isNeedLogin());
        Assert.Equal(BLStatus.statusSuccess, answer.status);
        Assert.Equal(BLTypeIapVerify.verifyNotPaid, answer.result);
        BLUserGame game = BPDataShare.Instance.rcvLogin.game;
        // The server's first user gets uid 1 and the device model as its nick.
        Assert.Equal(1u, game.uid);
        Assert.Equal(SystemInfo.deviceModel, game.nick);
        // The login fills the request's uid and session before it is sent.
        Assert.Equal(game.uid, data.uid);
        Assert.Equal(BPDataShare.Instance.rcvLogin.sessionID, data.sessionID);

        // Signed in, the request goes straight out.
        answer = null;
        var filled = new BLSendIapVerify { receipt = "r", orderID = "o" };
        // The request copies the current session, so one frame is enough for a reply.
        filled.fillData();
        shop.verify(filled);
        Host.Step();
        Assert.Equal(BLStatus.statusSuccess, answer.status);
    }

    [Fact]
    public void AFailedLoginReachesTheCallerAsAFailure()
    {
        // With the server offline, the login fails, and that failure reaches the verify callback
        // while login is still required.
        GameServer.online = false;
        BLRcvIapVerify answer = null;
        var shop = new BLInterfaceShop();
        shop.verifyDelegate = (net, result) => answer = result;
        shop.verify(new BLSendIapVerify { receipt = "r", orderID = "o" });
        Host.Run(3);
        Assert.Equal(BLStatus.statusFailure, answer.status);
        Assert.True(BPDataShare.Instance.isNeedLogin());
    }

    [Fact]
    public void TheJavaSideUploadsTokensShowsNotificationsAndQuits()
    {
        StartLobby();
        GameObject app = Scenes.Find("DDAplication");
        app.SendMessage("didReceiveRemoteNotificationsWithToken", "push token");
        Host.Run(3);
        // The token is stored under the signed-in user's uid, so the upload follows a login.
        Assert.Equal("push token", GameServer.tokens[BPDataShare.Instance.rcvLogin.game.uid]);

        app.SendMessage("didReceiveRemoteNotifications", "Your bus is ready");
        Host.Step();
        Assert.Equal("Your bus is ready", Get<UILabel>("MessageBox(Clone)/BgDlg/ContentLabel").text);

        Assert.False(Host.QuitRequested);
        // The exit confirmation message asks the host to quit.
        app.SendMessage("confirmExitApplicatonMsg", "");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void ParserGivesFailureForEmptyOrBrokenText()
    {
        BLRcvLogin login;
        // Empty text and non-JSON text both leave a failure status instead of throwing.
        BLJsonParser.parseLogin("", out login);
        Assert.Equal(BLStatus.statusFailure, login.status);
        BLJsonParser.parseLogin("<html>", out login);
        Assert.Equal(BLStatus.statusFailure, login.status);
        BLJsonParser.parseLogin("{\"status\":1,\"sessionID\":\"s\",\"game\":{\"uid\":7,\"busID\":3},\"chartboost\":{\"switches\":2,\"frozenOpenApps\":0.5}}", out login);
        Assert.Equal(BLStatus.statusSuccess, login.status);
        Assert.Equal(7u, login.game.uid);
        Assert.Equal(0.5f, login.chartboost.frozenOpenApps);
        var upload = new BLRcv();
        BLJsonParser.parseResult("{\"status\":0,\"message\":\"invalid session\"}", upload);
        Assert.Equal("invalid session", upload.message);
        // A new reply defaults to failure until a parsed status changes it.
        Assert.Equal(BLStatus.statusFailure, new BLRcv().status);
    }

    [Fact]
    public void SavedGameAndChartboostConfigComeBackWhole()
    {
        // The coin value exceeds 32 bits, so the round trip checks that the full unsigned 64-bit
        // value is kept.
        BLUserGame.serialize(new BLUserGame { uid = 9, busID = 5, coins = 1234567890123, nick = "driver" });
        BLUserGame game;
        Assert.True(BLUserGame.deserialize(out game));
        Assert.Equal(new object[] { 9u, 5u, 1234567890123ul, "driver" }, new object[] { game.uid, game.busID, game.coins, game.nick });
        BLChartboostConfig config;
        // Before anything is saved, deserialize reports false.
        Assert.False(BLChartboostConfig.deserialize(out config));
        BLChartboostConfig.serialize(new BLChartboostConfig { switches = 3, frozenSwitches = 2.5f });
        Assert.True(BLChartboostConfig.deserialize(out config));
        Assert.Equal(3u, config.switches);
        Assert.Equal(2.5f, config.frozenSwitches);

        // The game that a login saved is the one that the next start reads.
        BPDataShare.Instance.registerLoginEvent((net, result) => { });
        Host.Step();
        typeof(BPDataShare).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        Assert.Equal(1u, BPDataShare.Instance.rcvLogin.game.uid);
        Assert.Equal(1u, BPDataShare.Instance.rcvLogin.game.busID);
        // The saved game comes back, but the session does not, so login is needed again.
        Assert.True(BPDataShare.Instance.isNeedLogin());
    }

    [Fact]
    public void PlatformCallsReachTheJavaSide()
    {
        DDJni.appID = "app-7";
        DDAD.showAD(true);
        DDAD.moveAdBottomRight();
        DDAnalytics.FlurryLogEvent("event", "{}");
        DDAplication.setLocalNotification("Come back", 60, 7);
        DDAplication.cancelLocalNotification(7);
        DDAplication.showMessageBox("Title", "Text");
        DDAplication.showExitConfirmDlg();
        Assert.Equal("app-7", DDAplication.getAppID());
        Assert.False(DDAD.hasCachedInterstitialAD());
        // The notification arguments reach the bridge in the order id, an empty string, the text,
        // then the delay.
        Assert.Equal(new object[] { 7, "", "Come back", 60 }, DDJni.calls.Single(c => c.Key == "setLocalNotification").Value);
        Assert.Equal(new object[] { "Title", "Text" }, DDJni.calls.Single(c => c.Key == "showMessageDlg").Value);
        Assert.Equal(new[] { "showAD", "moveAdBottomRight", "flurryLogEvent", "setLocalNotification", "cancelLocalNotification", "showMessageDlg", "showExitConfirmDlg", "getAppID", "hasCachedInterstitialAD" },
            DDJni.calls.Select(c => c.Key));
        // DDJni.calls keeps one entry per call, in call order, and showAD's entry holds its true
        // argument.
        Assert.Equal(new object[] { true }, DDJni.calls[0].Value);
    }
}
