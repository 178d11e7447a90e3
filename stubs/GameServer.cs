// Stand-in for the game's server, reached in process through WWW. It answers the three requests
// that BLInterface.cs sends, from their form fields. A receipt is always answered as not paid,
// since no billing service is rebuilt here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public static class GameServer
{
    static readonly Dictionary<string, uint> uids = new Dictionary<string, uint>();
    static readonly Dictionary<uint, string> sessions = new Dictionary<uint, string>();
    public static readonly Dictionary<uint, string> tokens = new Dictionary<uint, string>();
    // While false, the server can't be reached: every request gets an error and no text.
    public static bool online = true;

    public static string Post(string url, string form, out string error)
    {
        Dictionary<string, string> fields = form.Split('&').Select(p => p.Split('=', 2))
            .ToDictionary(p => p[0], p => p.Length > 1 ? Uri.UnescapeDataString(p[1].Replace('+', ' ')) : "");
        error = online ? null : "Could not resolve host";
        if (!online) return "";
        switch (new Uri(url).AbsolutePath)
        {
            case "/user/login/v1.0":
                string device = fields.GetValueOrDefault("deviceid", "");
                if (!uids.TryGetValue(device, out uint uid)) uids[device] = uid = (uint)uids.Count + 1;
                string session = Guid.NewGuid().ToString("N");
                sessions[uid] = session;
                return Answer(1, "", new { sessionID = session, game = new { uid = uid, nick = fields.GetValueOrDefault("nickname", ""), busID = 1 } });
            case "/goods/androidverify/v1.0":
                if (!SignedIn(fields, out _)) return Answer(0, "invalid session", null);
                return Answer(1, "", new { result = 0 });
            case "/user/iospush/create/v1.0":
                if (!SignedIn(fields, out uint user)) return Answer(0, "invalid session", null);
                tokens[user] = fields.GetValueOrDefault("token", "");
                return Answer(1, "", null);
        }
        error = "404 Not Found";
        return "";
    }

    static bool SignedIn(Dictionary<string, string> fields, out uint uid)
    {
        return uint.TryParse(fields.GetValueOrDefault("userid", ""), out uid)
            && sessions.TryGetValue(uid, out string session) && session == fields.GetValueOrDefault("sessionid", "");
    }

    static string Answer(int status, string message, object body)
    {
        var answer = new Dictionary<string, object> { ["status"] = status, ["message"] = message };
        if (body != null) foreach (var p in body.GetType().GetProperties()) answer[p.Name] = p.GetValue(body);
        return JsonSerializer.Serialize(answer);
    }

    public static void Reset()
    {
        uids.Clear();
        sessions.Clear();
        tokens.Clear();
        online = true;
    }
}
