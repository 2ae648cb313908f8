// Stand-in for the game's servers (remote config on cdn.example, share codes and WeChat status on api.example / share.example) and the maker's (PELTARO) account, game-save (COPRA) and redeem servers: plain HTTP on 127.0.0.1 only, data kept as files in one folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace StandIn
{
    /// <summary>
    /// Routes (the account API replies JSON with code (0 = success), info and its fields; the COPRA game-save API
    /// replies JSON with Code, a ReturnCode name):
    ///   /account/{signin, presignin, signup, accounts/me, accounts/me/idcard, accounts/me/bindings,
    ///             accounts/me/bindings/unbind, accounts/me/link, logout}  (session in Authorization)
    ///   /gamesave/{profile/get, profile/lock, profile/saveurl, account/get, account/bind, account/bindortransfer,
    ///              account/unbind, account/transfer, account/signup, fcm/check, fcm/update}  (POST JSON)
    ///   PUT /gamesave/upload/{accountId}?ticket=..   GET /gamesave/save/{accountId}/{serial}  (the save blob)
    ///   POST /gamesave/persistent/{upload, download, friend}  (PersistentService: replies an APIResult, bytes in Base64)
    ///   POST /redeem/v2/code  (answers unsigned: no key is made up)
    ///   POST /iap/{IAP_CreatePELTAROOrder, midas/pay, midas/balance}  (the store: every order refused, none paid)
    ///   POST /share.ashx, GET /share.ashx?id=..   GET /api/wechat/status/unionid/{unionId}   GET /ts/time (Unix seconds)
    ///   GET any other path: the file of that name under cdn/ (remoteCfgNew.androidChina.txt is written at first start).
    /// Folder: accounts/, profiles/, saves/, persistent/, share/, wechat/, redeem/codes.json, cdn/.
    /// </summary>
    public sealed class StandInServer : IDisposable
    {
        public const string SHARE_KEY = "API_KEY_PLACEHOLDER";   // the key GenAvatarQRCmd signs share posts with
        const int ER_SESSION = 8401, ER_AUTH = 8403, ER_NOT_FOUND = 8404, ER_TAKEN = 8409, ER_BAD_ID = 8542;

        readonly TcpListener m_listener;
        readonly object m_lock = new object();
        public int Port { get; private set; }
        public string DataFolder { get; private set; }

        StandInServer(int port, string folder)
        {
            DataFolder = Path.GetFullPath(folder);
            foreach (var sub in new[] { "accounts", "profiles", "saves", "persistent", "share", "wechat", "redeem", "cdn" })
                Directory.CreateDirectory(Path.Combine(DataFolder, sub));
            string cfg = Path.Combine(DataFolder, "cdn", "remoteCfgNew.androidChina.txt");
            if (!File.Exists(cfg)) File.WriteAllText(cfg, "m_minVersion:\"1.0.0\"\r\nm_downloadUrl:\"\"\r\n");
            string codes = Path.Combine(DataFolder, "redeem", "codes.json");
            if (!File.Exists(codes)) File.WriteAllText(codes, "{\"GIFT2024\":{\"type\":\"2\",\"content\":\"[{\\\"m_rewardType\\\":3,\\\"m_count\\\":100}]\"}}");
            m_listener = new TcpListener(IPAddress.Loopback, port);
            m_listener.Start();
            Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
        }

        /// <summary>Starts listening on 127.0.0.1:port (0 = any free port) with its data in folder.</summary>
        public static StandInServer Start(int port, string folder)
        {
            var server = new StandInServer(port, folder);
            Task.Run(server.AcceptLoop);
            return server;
        }

        public string BaseUrl { get { return "http://127.0.0.1:" + Port; } }

        public void Dispose()
        {
            m_listener.Stop();
        }

        async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = await m_listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(client));
            }
        }

        // ---------------------------------------------------------------- HTTP
        class Request
        {
            public string Method, Path, Host;
            public Dictionary<string, string> Query = new Dictionary<string, string>();
            public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public byte[] Body = new byte[0];
            public JsonObject Json()
            {
                try { return JsonNode.Parse(Encoding.UTF8.GetString(Body)) as JsonObject ?? new JsonObject(); }
                catch (Exception) { return new JsonObject(); }
            }
            public string Header(string name) { string v; return Headers.TryGetValue(name, out v) ? v : null; }
        }

        class Reply
        {
            public int Status = 200;
            public string ContentType = "application/json";
            public byte[] Body = new byte[0];
            public static Reply Json(JsonNode node, int status = 200)
            {
                return new Reply { Status = status, Body = Encoding.UTF8.GetBytes(node.ToJsonString()) };
            }
            public static Reply Text(int status, string text)
            {
                return new Reply { Status = status, ContentType = "text/plain", Body = Encoding.UTF8.GetBytes(text) };
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                try
                {
                    var req = ReadRequest(stream);
                    if (req == null) return;
                    Reply reply;
                    try
                    {
                        lock (m_lock) reply = Route(req);
                    }
                    catch (Exception e)
                    {
                        reply = Reply.Text(500, e.Message);
                    }
                    // Every reply carries Connection: close, so each connection serves exactly one
                    // request, whereas HTTP/1.1 keeps a connection open for further requests by
                    // default.
                    string head = "HTTP/1.1 " + reply.Status + " " + ((HttpStatusCode)reply.Status) + "\r\nContent-Type: " + reply.ContentType +
                        "\r\nContent-Length: " + reply.Body.Length + "\r\nConnection: close\r\n\r\n";
                    var bytes = Encoding.ASCII.GetBytes(head);
                    stream.Write(bytes, 0, bytes.Length);
                    stream.Write(reply.Body, 0, reply.Body.Length);
                }
                catch (IOException) { }
            }
        }

        static string ReadLine(Stream s)
        {
            var sb = new StringBuilder();
            int b;
            while ((b = s.ReadByte()) != -1)
            {
                if (b == '\n') return sb.ToString().TrimEnd('\r');
                sb.Append((char)b);
            }
            return sb.Length == 0 ? null : sb.ToString();
        }

        static byte[] ReadExactly(Stream s, int count)
        {
            var buf = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = s.Read(buf, read, count - read);
                if (n <= 0) throw new IOException("connection closed");
                read += n;
            }
            return buf;
        }

        static Request ReadRequest(Stream s)
        {
            string first = ReadLine(s);
            if (string.IsNullOrEmpty(first)) return null;
            var parts = first.Split(' ');
            var req = new Request { Method = parts[0].ToUpperInvariant() };
            string target = parts.Length > 1 ? parts[1] : "/";
            if (target.Contains("://")) target = new Uri(target).PathAndQuery;
            int q = target.IndexOf('?');
            req.Path = Uri.UnescapeDataString(q < 0 ? target : target.Substring(0, q));
            if (q >= 0)
                foreach (var pair in target.Substring(q + 1).Split('&'))
                {
                    var kv = pair.Split(new[] { '=' }, 2);
                    if (kv[0].Length > 0) req.Query[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : "";
                }
            string line;
            while (!string.IsNullOrEmpty(line = ReadLine(s)))
            {
                int c = line.IndexOf(':');
                if (c > 0) req.Headers[line.Substring(0, c).Trim()] = line.Substring(c + 1).Trim();
            }
            req.Host = req.Header("Host") ?? "127.0.0.1";
            if ("100-continue".Equals(req.Header("Expect"), StringComparison.OrdinalIgnoreCase))
            {
                var cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                s.Write(cont, 0, cont.Length);
            }
            if ("chunked".Equals(req.Header("Transfer-Encoding"), StringComparison.OrdinalIgnoreCase))
            {
                var body = new MemoryStream();
                int size;
                while ((size = Convert.ToInt32(ReadLine(s).Split(';')[0].Trim(), 16)) > 0)
                {
                    body.Write(ReadExactly(s, size), 0, size);
                    ReadLine(s);
                }
                ReadLine(s);
                req.Body = body.ToArray();
            }
            else if (req.Header("Content-Length") != null)
                req.Body = ReadExactly(s, int.Parse(req.Header("Content-Length")));
            return req;
        }

        Reply Route(Request req)
        {
            string path = req.Path;
            if (path.StartsWith("/account/")) return Account(req, path.Substring("/account/".Length).TrimEnd('/'));
            if (path.StartsWith("/gamesave/")) return GameSave(req, path.Substring("/gamesave/".Length).TrimEnd('/'));
            if (path == "/redeem/v2/code" && req.Method == "POST") return Redeem(req);
            if (path.Equals("/share.ashx", StringComparison.OrdinalIgnoreCase)) return Share(req);
            if (path == "/ts/time") return Reply.Text(200, DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
            if (path.StartsWith("/api/wechat/status/unionid/")) return WechatStatus(path.Substring("/api/wechat/status/unionid/".Length));
            // The store's order and Midas routes: a billing stand-in takes no payment, so each is a refused order.
            if (path == "/iap/IAP_CreatePELTAROOrder") return Reply.Json(new JsonObject { ["result"] = "Failed", ["message"] = "order refused: no payment" });
            if (path == "/iap/midas/pay")   // Midas's refusal for want of balance (its err_code 1034...)
                return Reply.Json(new JsonObject { ["success"] = false, ["error"] = new JsonObject { ["remote"] = new JsonObject { ["err_code"] = "1034", ["msg"] = "refused: no payment" } } });
            if (path == "/iap/midas/balance") return Reply.Json(new JsonObject { ["success"] = false, ["error"] = "refused: no payment" });
            if (req.Method == "GET")
            {
                string file = SafePath("cdn", path.TrimStart('/'));
                if (file != null && File.Exists(file))
                    return new Reply { ContentType = "text/plain; charset=utf-8", Body = File.ReadAllBytes(file) };
            }
            return Reply.Text(404, "not found");
        }

        // ---------------------------------------------------------------- files
        string SafePath(string sub, string name)
        {
            if (string.IsNullOrEmpty(name) || name.Contains("..") || name.IndexOfAny(new[] { '\\', ':' }) >= 0) return null;
            return Path.Combine(DataFolder, sub, name);
        }

        static string FileName(string id)
        {
            // Ids become file names: keep letters, digits, '-' and '_', hex-encode anything else.
            var sb = new StringBuilder();
            foreach (char ch in id ?? "")
                if (char.IsLetterOrDigit(ch) && ch < 128 || ch == '-' || ch == '_') sb.Append(ch);
                else sb.Append('%').Append(((int)ch).ToString("X4"));
            return sb.ToString();
        }

        JsonObject Load(string sub, string id)
        {
            string file = Path.Combine(DataFolder, sub, FileName(id) + ".json");
            return File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)) as JsonObject : null;
        }

        void Store(string sub, string id, JsonObject obj)
        {
            File.WriteAllText(Path.Combine(DataFolder, sub, FileName(id) + ".json"), obj.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }

        static string NewToken(int bytes = 16)
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();
        }

        static string Str(JsonNode node, string key)
        {
            var v = node is JsonObject o ? o[key] : null;
            return v == null ? null : v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString();
        }

        // ---------------------------------------------------------------- accounts
        IEnumerable<JsonObject> Accounts()
        {
            foreach (var file in Directory.GetFiles(Path.Combine(DataFolder, "accounts"), "*.json"))
                yield return JsonNode.Parse(File.ReadAllText(file)) as JsonObject;
        }

        JsonObject AccountById(string userId) { return string.IsNullOrEmpty(userId) ? null : Load("accounts", userId); }

        void SaveAccount(JsonObject acc) { Store("accounts", Str(acc, "userId"), acc); }

        static JsonArray Auths(JsonObject acc) { return acc["auths"] as JsonArray; }

        static JsonObject FindAuth(JsonObject acc, string type, string id)
        {
            return Auths(acc).OfType<JsonObject>().FirstOrDefault(a => Str(a, "type") == type && (id == null || Str(a, "id") == id));
        }

        JsonObject AccountByAuth(string type, string id)
        {
            return Accounts().FirstOrDefault(a => FindAuth(a, type, id) != null);
        }

        JsonObject AccountBy(string field, string value)
        {
            return string.IsNullOrEmpty(value) ? null : Accounts().FirstOrDefault(a => Str(a, field) == value);
        }

        JsonObject AccountBySession(Request req)
        {
            string key = req.Header("Authorization");
            if (string.IsNullOrEmpty(key)) return null;
            return Accounts().FirstOrDefault(a => (a["sessions"] as JsonArray).OfType<JsonObject>().Any(s => Str(s, "key") == key));
        }

        JsonObject NewAccount(string deviceId)
        {
            var acc = new JsonObject
            {
                ["userId"] = NewToken(8), ["deviceId"] = deviceId, ["trackingId"] = null, ["created"] = DateTime.UtcNow.ToString("o"),
                ["auths"] = new JsonArray(), ["sessions"] = new JsonArray(), ["transfer"] = null, ["linkcode"] = null,
                ["fcm"] = new JsonObject { ["validated"] = false, ["age"] = 0, ["name"] = null, ["idNumber"] = null },
            };
            return acc;
        }

        static JsonObject AuthEntry(JsonObject auth, string fallbackId)
        {
            string id = Str(auth, "id");
            return new JsonObject
            {
                ["type"] = Str(auth, "type"), ["id"] = string.IsNullOrEmpty(id) ? fallbackId : id,
                ["token"] = Str(auth, "token"), ["provider"] = Str(auth, "provider"),
            };
        }

        static JsonObject Fcm(JsonObject acc)
        {
            var f = acc["fcm"] as JsonObject;
            bool validated = f["validated"].GetValue<bool>();
            return new JsonObject { ["isIDValid"] = validated, ["isRequired"] = !validated, ["age"] = f["age"].GetValue<int>() >= 18 ? 1 : 0 };
        }

        static Reply Code(int code, string info, JsonObject fields = null)
        {
            var o = fields ?? new JsonObject();
            o["code"] = code;
            o["info"] = info;
            return Reply.Json(o);
        }

        Reply SessionReply(JsonObject acc, JsonObject usedAuth, bool isNew)
        {
            string key = NewToken();
            (acc["sessions"] as JsonArray).Add(new JsonObject { ["key"] = key, ["authType"] = Str(usedAuth, "type"), ["authId"] = Str(usedAuth, "id") });
            SaveAccount(acc);
            return Code(0, "ok", new JsonObject
            {
                ["sessionKey"] = key, ["isNew"] = isNew, ["fcm"] = Fcm(acc),
                ["data"] = new JsonObject { ["userId"] = Str(acc, "userId") },
            });
        }

        Reply Account(Request req, string op)
        {
            var body = req.Json();
            string deviceId = Str(body, "deviceId") ?? req.Header("DEVICEID");
            switch (op)
            {
                case "signin":
                case "signup":
                {
                    string transtoken = Str(body, "transtoken");
                    var auth = body["auth"] as JsonObject;
                    if (op == "signin" && auth == null)
                    {
                        // Sign-in with a transfer code: the account moves to this device; the code is used up.
                        var moved = AccountBy("transfer", transtoken);
                        if (moved == null) return Code(ER_NOT_FOUND, "transfer code not found");
                        moved["transfer"] = null;
                        moved["deviceId"] = deviceId;
                        return SessionReply(moved, new JsonObject { ["type"] = "transfer", ["id"] = deviceId }, false);
                    }
                    if (auth == null || string.IsNullOrEmpty(Str(auth, "type"))) return Code(ER_AUTH, "auth missing");
                    // An SMS auth names the phone its code verified (id: the phone, token: zone, code and phone): without them, no sign-in.
                    if (Str(auth, "type") == "sms" && (string.IsNullOrEmpty(Str(auth, "id")) || string.IsNullOrEmpty(Str(auth, "token"))))
                        return Code(ER_AUTH, "phone not verified");
                    var entry = AuthEntry(auth, deviceId);
                    var acc = AccountByAuth(Str(entry, "type"), Str(entry, "id"));
                    bool isNew = false;
                    if (op == "signup")
                    {
                        if (acc != null) return Code(ER_TAKEN, "account exists");
                        acc = NewAccount(deviceId);
                        Auths(acc).Add(entry);
                        isNew = true;
                    }
                    else if (acc == null)
                    {
                        if (Str(entry, "type") == "username") return Code(ER_NOT_FOUND, "no such user");
                        acc = NewAccount(deviceId);
                        Auths(acc).Add(entry);
                        isNew = true;
                    }
                    else if (Str(entry, "type") == "username" && Str(FindAuth(acc, "username", Str(entry, "id")), "token") != Str(entry, "token"))
                        return Code(ER_AUTH, "wrong password");
                    if (Str(body, "trackingId") != null) acc["trackingId"] = Str(body, "trackingId");
                    // A passport auth signs in through the other one and is bound to the account.
                    var passport = body["passportAuth"] as JsonObject;
                    if (passport != null)
                    {
                        var pentry = AuthEntry(passport, deviceId);
                        var owner = AccountByAuth(Str(pentry, "type"), Str(pentry, "id"));
                        if (owner != null && Str(owner, "userId") != Str(acc, "userId")) return Code(ER_TAKEN, "auth bound to another account");
                        if (owner == null) Auths(acc).Add(pentry);
                    }
                    return SessionReply(acc, entry, isNew);
                }
                case "presignin":
                {
                    var auth = body["auth"] as JsonObject;
                    var entry = auth == null ? null : AuthEntry(auth, deviceId);
                    var acc = entry == null ? null : AccountByAuth(Str(entry, "type"), Str(entry, "id"));
                    if (acc == null) return Code(ER_NOT_FOUND, "no account");
                    var r = new JsonObject { ["userId"] = Str(acc, "userId") };
                    if (Str(acc, "transfer") != null) r["transfer"] = Str(acc, "transfer");
                    return Code(0, "ok", r);
                }
            }
            var me = AccountBySession(req);
            if (me == null) return Code(ER_SESSION, "session invalid");
            switch (op)
            {
                case "accounts/me":
                {
                    if (req.Method == "POST" && Str(body, "trackingId") != null)
                    {
                        me["trackingId"] = Str(body, "trackingId");
                        SaveAccount(me);
                    }
                    var session = (me["sessions"] as JsonArray).OfType<JsonObject>().First(s => Str(s, "key") == req.Header("Authorization"));
                    var auths = new JsonArray();
                    foreach (var a in Auths(me).OfType<JsonObject>())
                        auths.Add(new JsonObject { ["type"] = Str(a, "type"), ["id"] = Str(a, "id"), ["provider"] = Str(a, "provider") });
                    return Code(0, "ok", new JsonObject
                    {
                        ["userId"] = Str(me, "userId"), ["trackingId"] = Str(me, "trackingId"), ["auths"] = auths,
                        ["session"] = new JsonObject { ["authType"] = Str(session, "authType"), ["authId"] = Str(session, "authId") },
                        ["fcm"] = Fcm(me),
                    });
                }
                case "accounts/me/idcard":
                {
                    var fcm = me["fcm"] as JsonObject;
                    string idNumber = Str(body, "id");
                    if (fcm["validated"].GetValue<bool>()) return Code(8540, "already verified");
                    if (Accounts().Any(a => Str(a["fcm"], "idNumber") == idNumber && Str(a, "userId") != Str(me, "userId")))
                        return Code(8541, "id used by another account");
                    int age = IdAge(idNumber);
                    if (age < 0 || string.IsNullOrEmpty(Str(body, "name"))) return Code(ER_BAD_ID, "id invalid");
                    SetFcm(me, Str(body, "name"), idNumber, age);
                    return Code(0, "ok", new JsonObject { ["success"] = true });
                }
                case "accounts/me/bindings":
                {
                    var r = new JsonObject { ["data"] = new JsonObject { ["userId"] = Str(me, "userId") } };
                    var auth = (body["passportAuth"] ?? body["auth"]) as JsonObject;
                    if (auth != null)
                    {
                        var entry = AuthEntry(auth, deviceId);
                        var owner = AccountByAuth(Str(entry, "type"), Str(entry, "id"));
                        if (owner != null && Str(owner, "userId") != Str(me, "userId"))
                            return Code(ER_TAKEN, "auth bound to another account", r);
                        if (owner == null) Auths(me).Add(entry);
                        r["auth"] = new JsonObject { ["type"] = Str(entry, "type"), ["id"] = Str(entry, "id") };
                    }
                    if (body["transtoken"] != null && body["transtoken"].GetValueKind() == JsonValueKind.True)
                    {
                        me["transfer"] = NewToken(4).ToUpperInvariant();
                        r["transfer"] = Str(me, "transfer");
                    }
                    SaveAccount(me);
                    return Code(0, "ok", r);
                }
                case "accounts/me/bindings/unbind":
                {
                    var auth = body["auth"] as JsonObject;
                    var found = auth == null ? null : FindAuth(me, Str(auth, "type"), Str(auth, "id"));
                    if (found == null) return Code(ER_NOT_FOUND, "auth not bound");
                    Auths(me).Remove(found);
                    SaveAccount(me);
                    return Code(0, "ok");
                }
                case "accounts/me/link":
                {
                    if (Str(body, "action") == "create")
                    {
                        me["linkcode"] = NewToken(3).ToUpperInvariant();
                        SaveAccount(me);
                        return Code(0, "ok", new JsonObject { ["linkcode"] = Str(me, "linkcode") });
                    }
                    var linked = AccountBy("linkcode", Str(body, "linkcode"));
                    if (linked == null) return Code(ER_NOT_FOUND, "link code not found");
                    linked["linkcode"] = null;
                    linked["transfer"] = NewToken(4).ToUpperInvariant();
                    SaveAccount(linked);
                    return Code(0, "ok", new JsonObject { ["transfer"] = Str(linked, "transfer") });
                }
                case "logout":
                {
                    var sessions = me["sessions"] as JsonArray;
                    sessions.Remove(sessions.OfType<JsonObject>().First(s => Str(s, "key") == req.Header("Authorization")));
                    SaveAccount(me);
                    return Code(0, "ok");
                }
            }
            return Code(ER_NOT_FOUND, "no such call");
        }

        /// <summary>Age in years from a mainland 18-character id number's birth date, or -1 when it is not one.</summary>
        static int IdAge(string id)
        {
            DateTime birth;
            if (id == null || id.Length != 18 || !id.Substring(0, 17).All(char.IsDigit) ||
                !DateTime.TryParseExact(id.Substring(6, 8), "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out birth))
                return -1;
            var today = DateTime.Today;
            int age = today.Year - birth.Year;
            if (birth.AddYears(age) > today) age--;
            return age;
        }

        void SetFcm(JsonObject acc, string name, string idNumber, int age)
        {
            acc["fcm"] = new JsonObject { ["validated"] = true, ["age"] = age, ["name"] = name, ["idNumber"] = idNumber };
            SaveAccount(acc);
        }

        // ---------------------------------------------------------------- COPRA game save
        static Reply Copra(string code, JsonObject fields = null)
        {
            var o = fields ?? new JsonObject();
            o["Code"] = code;
            return Reply.Json(o);
        }

        static JsonObject AccountTable(JsonObject acc)
        {
            var providers = new JsonObject();
            foreach (var a in Auths(acc).OfType<JsonObject>()) providers[Str(a, "type")] = new JsonObject { ["Id"] = Str(a, "id") };
            return new JsonObject { ["ProviderData"] = providers };
        }

        Reply GameSave(Request req, string op)
        {
            if (req.Method == "PUT" && op.StartsWith("upload/")) return Upload(req, op.Substring("upload/".Length));
            if (req.Method == "GET" && op.StartsWith("save/"))
            {
                var parts = op.Split('/');
                var meta = parts.Length == 3 ? Load("profiles", parts[1]) : null;
                string blob = Path.Combine(DataFolder, "saves", FileName(parts.Length == 3 ? parts[1] : "") + ".bin");
                if (meta == null || Str(meta, "serial") != parts[2] || !File.Exists(blob)) return Reply.Text(404, "no save");
                return new Reply { ContentType = "application/octet-stream", Body = File.ReadAllBytes(blob) };
            }
            if (op.StartsWith("persistent/")) return Persistent(req, op.Substring("persistent/".Length));
            var body = req.Json();
            string accountId = Str(body, "accountId");
            if (op == "account/signup")
            {
                string type = Str(body, "providerType"), data = Str(body, "providerData");
                if (AccountByAuth(type, data) != null) return Copra("ER_SocialAccountNotAvaliable");
                var created = NewAccount(req.Header("DEVICEID"));
                Auths(created).Add(new JsonObject { ["type"] = type, ["id"] = data, ["token"] = null, ["provider"] = null });
                SaveAccount(created);
                return Copra("success", new JsonObject { ["account"] = AccountTable(created), ["accountId"] = Str(created, "userId") });
            }
            var acc = AccountById(accountId);
            if (acc == null) return Copra("ER_RecordNotFound");
            var profile = Load("profiles", accountId) ?? new JsonObject();
            switch (op)
            {
                case "profile/get":
                {
                    if (Str(profile, "serial") == null) return Copra("success", new JsonObject { ["profile"] = null });
                    string url = "http://" + req.Host + "/gamesave/save/" + Uri.EscapeDataString(accountId) + "/" + Str(profile, "serial");
                    return Copra("success", new JsonObject { ["profile"] = new JsonObject { ["S3_Uni_URL"] = url } });
                }
                case "profile/lock":
                {
                    // Taking the lock hands out a new profile token: the token an earlier device holds stops matching.
                    profile["lockToken"] = NewToken();
                    profile["lockDevice"] = req.Header("DEVICEID");
                    Store("profiles", accountId, profile);
                    return Copra("success", new JsonObject { ["token"] = Str(profile, "lockToken") });
                }
                case "profile/saveurl":
                {
                    string token = Str(body, "profileToken");
                    if (string.IsNullOrEmpty(token)) return Copra("ER_PleaseRelogin");
                    if (token != Str(profile, "lockToken")) return Copra("ER_ProfileTokenNotMatched");
                    profile["ticket"] = NewToken();
                    Store("profiles", accountId, profile);
                    string url = "http://" + req.Host + "/gamesave/upload/" + Uri.EscapeDataString(accountId) + "?ticket=" + Str(profile, "ticket");
                    return Copra("success", new JsonObject { ["url"] = url, ["headers"] = new JsonObject { ["Content-Type"] = "application/octet-stream" } });
                }
                case "account/get":
                    return Copra("success", new JsonObject { ["account"] = AccountTable(acc) });
                case "account/bind":
                case "account/bindortransfer":
                {
                    string type = Str(body, "providerType"), data = Str(body, "providerData");
                    var owner = AccountByAuth(type, data);
                    if (owner != null && Str(owner, "userId") != accountId)
                    {
                        if (op == "account/bind") return Copra("ER_SocialAccountNotAvaliable");
                        // Already another account's: hand over that account with a transfer token to sign in to it.
                        owner["transfer"] = NewToken(4).ToUpperInvariant();
                        SaveAccount(owner);
                        return Copra("success", new JsonObject { ["account"] = AccountTable(owner), ["token"] = Str(owner, "transfer") });
                    }
                    if (owner == null)
                    {
                        var old = FindAuth(acc, type, null);
                        if (old != null) Auths(acc).Remove(old);
                        Auths(acc).Add(new JsonObject { ["type"] = type, ["id"] = data, ["token"] = null, ["provider"] = null });
                        SaveAccount(acc);
                    }
                    return Copra("success", new JsonObject { ["account"] = AccountTable(acc), ["token"] = null });
                }
                case "account/unbind":
                {
                    var found = FindAuth(acc, Str(body, "providerType"), null);
                    if (found == null) return Copra("ER_RecordNotFound");
                    Auths(acc).Remove(found);
                    SaveAccount(acc);
                    return Copra("success");
                }
                case "account/transfer":
                {
                    var from = AccountBy("transfer", Str(body, "providerToken"));
                    if (from == null) return Copra("ER_AccountTransferTokenExpire");
                    if (Str(from, "userId") == accountId) return Copra("ER_AccountTransferConflict");
                    from["transfer"] = null;
                    SaveAccount(from);
                    return Copra("success", new JsonObject { ["account"] = AccountTable(from) });
                }
                case "fcm/check":
                case "fcm/update":
                {
                    // Only a change needs the save's lock; the check is asked with whatever token the client holds (often none).
                    if (op == "fcm/update")
                    {
                        if (Str(body, "profileToken") != Str(profile, "lockToken")) return Copra("ER_ProfileTokenNotMatched");
                        int age = IdAge(Str(body, "sid"));
                        if (age >= 0 && !string.IsNullOrEmpty(Str(body, "sname"))) SetFcm(acc, Str(body, "sname"), Str(body, "sid"), age);
                    }
                    var fcm = acc["fcm"] as JsonObject;
                    bool validated = fcm["validated"].GetValue<bool>();
                    return Copra("success", new JsonObject { ["validated"] = validated, ["age"] = fcm["age"].GetValue<int>(), ["required"] = !validated });
                }
            }
            return Copra("ER_ProtocolValidateFail");
        }

        Reply Upload(Request req, string accountId)
        {
            accountId = Uri.UnescapeDataString(accountId);
            var profile = Load("profiles", accountId);
            string ticket;
            if (profile == null || !req.Query.TryGetValue("ticket", out ticket) || ticket != Str(profile, "ticket"))
                return Reply.Text(403, "upload ticket not valid");
            if (req.Body.Length == 0) return Reply.Text(400, "empty save");
            File.WriteAllBytes(Path.Combine(DataFolder, "saves", FileName(accountId) + ".bin"), req.Body);
            profile["ticket"] = null;
            // The blob's address changes with each upload, so a download never gets a stale copy.
            profile["serial"] = FileName(req.Header("X-Copra-Profile-Serial") ?? "") + "-" + NewToken(4);
            profile["device"] = req.Header("X-Copra-Profile-Device");
            profile["forceOverride"] = req.Header("X-Copra-Profile-ForceOverride") == "1";
            profile["updated"] = DateTime.UtcNow.ToString("o");
            Store("profiles", accountId, profile);
            return Reply.Text(200, "ok");
        }

        // ---------------------------------------------------------------- PersistentService (cloud save by data type)
        static Reply ApiResult(JsonNode data, int errorCode = 0, string message = null)
        {
            if (errorCode == 0) return Reply.Json(new JsonObject { ["success"] = true, ["data"] = data });
            return Reply.Json(new JsonObject { ["success"] = false, ["error"] = new JsonObject { ["code"] = errorCode, ["message"] = message, ["rawcode"] = 0 } });
        }

        Reply Persistent(Request req, string op)
        {
            // One file per user and data type: the main save and its patch (Base64); a main upload clears the patch.
            var body = req.Json();
            string user = op == "upload" ? Str(body, "userId") : op == "friend" ? Str(body, "friendId") : req.Header("UserId");
            if (string.IsNullOrEmpty(user)) return ApiResult(null, -10013, "no user");
            string id = user + "_" + Str(body, "dataType");
            var save = Load("persistent", id);
            if (op == "upload")
            {
                string data = Str(body, "data");
                if (string.IsNullOrEmpty(data)) return ApiResult(null, -10009, "data empty");
                bool isMain = body["isMain"] != null && body["isMain"].GetValueKind() == JsonValueKind.True;
                save = save ?? new JsonObject();
                save[isMain ? "mainData" : "patchData"] = data;
                if (isMain) save["patchData"] = null;
                save[isMain ? "mainSign" : "patchSign"] = Str(body, "sign");
                save["updated"] = DateTime.UtcNow.ToString("o");
                Store("persistent", id, save);
                return ApiResult(Str(save, "updated"));
            }
            if (op != "download" && op != "friend") return ApiResult(null, -10003, "no such call");
            if (save == null) return ApiResult(null, -10003, "no save");
            return ApiResult(new JsonObject { ["mainData"] = Str(save, "mainData"), ["patchData"] = Str(save, "patchData"), ["forceUpdate"] = false });
        }

        // ---------------------------------------------------------------- redeem, share, wechat
        Reply Redeem(Request req)
        {
            string code = Str(req.Json(), "codestring");
            string userId = req.Header("UserId");
            string file = Path.Combine(DataFolder, "redeem", "codes.json");
            var codes = JsonNode.Parse(File.ReadAllText(file)) as JsonObject;
            var entry = code == null ? null : codes[code] as JsonObject;
            if (entry == null)
                return Reply.Json(new JsonObject { ["success"] = false, ["error"] = new JsonObject { ["code"] = 100, ["message"] = "code not found" } });
            var used = entry["usedBy"] as JsonArray ?? new JsonArray();
            // Type 2 codes are for everyone once each; the other types once in all.
            bool spent = Str(entry, "type") == "2" ? used.Any(u => u.GetValue<string>() == userId) : used.Count > 0;
            if (spent)
                return Reply.Json(new JsonObject { ["success"] = false, ["error"] = new JsonObject { ["code"] = 102, ["message"] = "code used" } });
            used.Add(userId);
            entry["usedBy"] = used;
            File.WriteAllText(file, codes.ToJsonString());
            return Reply.Json(new JsonObject
            {
                ["success"] = true,
                ["data"] = new JsonObject
                {
                    ["guid"] = NewToken(),
                    ["code"] = new JsonObject
                    {
                        ["code"] = code, ["type"] = Str(entry, "type"), ["content"] = Str(entry, "content"), ["validFrom"] = 0,
                        ["validTo"] = 0, ["duration"] = 0, ["group"] = Str(entry, "group"), ["userId"] = userId,
                    },
                },
            });
        }

        Reply Share(Request req)
        {
            if (req.Method == "GET")
            {
                string id;
                var stored = req.Query.TryGetValue("id", out id) && id.Length > 0 ? Load("share", id.Trim().ToUpperInvariant()) : null;
                if (stored == null) return Reply.Text(404, "no such code");
                return Reply.Json(new JsonObject { ["data"] = Str(stored, "data") });
            }
            var body = req.Json();
            string ts = Str(body, "ts"), device = Str(body, "device"), data = Str(body, "data");
            string sign = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(SHARE_KEY + ts + device + data))).ToLowerInvariant();
            if (data == null || Str(body, "sign") != sign) return Reply.Text(403, "bad sign");
            string code;
            do code = NewToken(3).ToUpperInvariant(); while (Load("share", code) != null);
            Store("share", code, new JsonObject { ["device"] = device, ["ts"] = ts, ["data"] = data });
            return Reply.Json(new JsonObject { ["id"] = code });
        }

        Reply WechatStatus(string unionId)
        {
            // A union id the folder does not list has not followed the official account.
            var status = Load("wechat", unionId) ?? new JsonObject { ["isSubscribed"] = false, ["assignmentId"] = null };
            return Reply.Json(status);
        }
    }
}
