// Stand-in for the game's server: POST /api/messages takes a JSON array of {type, data} (access token
// in the query string) and answers a JSON array of {type, data}, as GameHttpService sends and decodes.
// State is kept in memory; money is counted in cents and sent in yuan.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;

record Reply(string type, object data);

class User
{
    public long Id;
    public string Token;
    public long Cents;
    public int Opened;
    public Dictionary<int, string> Packets = new Dictionary<int, string>();
    public List<object> Orders = new List<object>();
    public List<string> Reports = new List<string>();
}

static class Program
{
    static readonly Dictionary<string, User> byAccount = new Dictionary<string, User>();
    static readonly Dictionary<string, User> byToken = new Dictionary<string, User>();
    static readonly Dictionary<string, string> options = new Dictionary<string, string> { { "1501", "1" } };
    // Withdrawal options; the first is the new-user option, after the first order at least moreX is asked.
    static readonly long[] opts = { 30, 2000, 5000 };
    const long moreX = 2000;
    static readonly Random rng = new Random();
    static long nextOrderId = 1;

    static void Main(string[] args)
    {
        string port = args.Length > 0 ? args[0] : "8095";
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Say("listening on http://127.0.0.1:" + port + "/api/messages");
        while (true)
        {
            Serve(listener.GetContext());
        }
    }

    static void Say(string line)
    {
        Console.WriteLine(line);
        Console.Out.Flush();
    }

    static void Serve(HttpListenerContext ctx)
    {
        List<Reply> replies = new List<Reply>();
        int status = 200;
        try
        {
            if (ctx.Request.HttpMethod != "POST" || ctx.Request.Url.AbsolutePath != "/api/messages")
            {
                status = 404;
                replies.Add(Error("100404", "no such path"));
                Say(ctx.Request.HttpMethod + " " + ctx.Request.Url.AbsolutePath + " -> system_error 100404");
            }
            else
            {
                string token = ctx.Request.QueryString["accessToken"];
                JsonElement msgs = JsonDocument.Parse(new StreamReader(ctx.Request.InputStream).ReadToEnd()).RootElement;
                foreach (JsonElement m in msgs.EnumerateArray())
                {
                    string type = Str(m, "type");
                    Reply r = Handle(type, Get(m, "data"), token);
                    replies.Add(r);
                    Say(type + " -> " + r.type + (r.type == "system_error" ? " " + ((Dictionary<string, string>)r.data)["code"] : ""));
                }
            }
        }
        catch (Exception e)
        {
            status = 400;
            replies = new List<Reply> { Error("100400", "bad request: " + e.Message) };
            Say("? -> system_error 100400");
        }
        byte[] body = JsonSerializer.SerializeToUtf8Bytes(replies);
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = "application/json; charset=utf-8";
        ctx.Response.ContentLength64 = body.Length;
        ctx.Response.OutputStream.Write(body, 0, body.Length);
        ctx.Response.Close();
    }

    static Reply Error(string code, string message)
    {
        return new Reply("system_error", new Dictionary<string, string> { { "code", code }, { "message", message } });
    }

    static JsonElement Get(JsonElement e, string name)
    {
        JsonElement v;
        return e.ValueKind == JsonValueKind.Object && e.TryGetProperty(name, out v) ? v : default;
    }

    static string Str(JsonElement e, string name)
    {
        JsonElement v = Get(e, name);
        return v.ValueKind == JsonValueKind.String ? v.GetString() : null;
    }

    static int Int(JsonElement e, string name)
    {
        JsonElement v = Get(e, name);
        int i;
        return v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out i) ? i : 0;
    }

    static Reply Handle(string type, JsonElement d, string token)
    {
        if (type == "account_sign_in_social")
        {
            return SignIn(type, d);
        }
        User u;
        if (token == null || !byToken.TryGetValue(token, out u))
        {
            return Error("100401", "unknown accessToken");
        }
        switch (type)
        {
            case "system_keep_alive":
                return new Reply(type, new { clientTimeMillis = Str(d, "clientTimeMillis"), serverTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString() });
            case "system_client_report":
                u.Reports.Add(d.GetRawText());
                return new Reply(type, new { key = Str(d, "key"), value = Str(d, "value"), value2 = Str(d, "value2"), value3 = Str(d, "value3"), value4 = Str(d, "value4"), value5 = Str(d, "value5") });
            case "system_getGameOptionValue":
                string optionId = Str(d, "optionId");
                string value;
                return new Reply(type, new { appVersion = Str(d, "appVersion"), optionId, value = optionId != null && options.TryGetValue(optionId, out value) ? value : "0" });
            case "redPacket_getWallet":
                return new Reply(type, new { wallet = Wallet(u) });
            case "redPacket_getRedPacketState":
                return PacketState(type, d, u);
            case "redPacket_openRedPacket":
                return OpenPacket(type, d, u);
            case "redPacket_withdraw":
                return Withdraw(type, d, u);
            case "redPacket_getWithdrawalOrders":
                return new Reply(type, new { orders = u.Orders.Take(15).ToList() });
        }
        return Error("100404", "unknown message type " + type);
    }

    static Reply SignIn(string type, JsonElement d)
    {
        string providerId = Str(d, "providerId"), providerUserId = Str(d, "providerUserId");
        if (string.IsNullOrEmpty(providerId) || string.IsNullOrEmpty(providerUserId))
        {
            return Error("100400", "providerId and providerUserId are required");
        }
        User u;
        if (!byAccount.TryGetValue(providerId + "/" + providerUserId, out u))
        {
            u = new User { Id = byAccount.Count + 1, Token = Guid.NewGuid().ToString("N") };
            byAccount[providerId + "/" + providerUserId] = u;
            byToken[u.Token] = u;
        }
        // A new client session holds no red packet tokens.
        u.Packets.Clear();
        return new Reply(type, new { accessToken = u.Token, userId = u.Id });
    }

    static object Wallet(User u)
    {
        bool firstOrder = u.Orders.Count == 0;
        return new
        {
            balance = u.Cents / 100.0,
            withdrawalRecordFlag = firstOrder ? 0 : 1,
            minWithdrawalAmount = opts[0] / 100.0,
            moreXWithdrawalAmount = moreX / 100.0,
            withdrawalOpts = opts.Select((c, i) => new { amount = c / 100.0, type = i == 0 && firstOrder ? 1 : 0 }).ToList()
        };
    }

    // Types 1 (combo) and 2 (stay time). A request while a token of that type is pending is refused and
    // drops that token, as the client clears its own on a refusal.
    static Reply PacketState(string type, JsonElement d, User u)
    {
        int t = Int(d, "redPacketType");
        if (u.Packets.Remove(t) || (t != 1 && t != 2))
        {
            return new Reply(type, new { stateCode = 1, redPacketType = t, redPacketToken = "" });
        }
        u.Packets[t] = Guid.NewGuid().ToString("N");
        return new Reply(type, new { stateCode = 0, redPacketType = t, redPacketToken = u.Packets[t] });
    }

    // The first packet a user opens holds the new-user withdrawal amount, later ones 0.01 to 0.20.
    static Reply OpenPacket(string type, JsonElement d, User u)
    {
        string token = Str(d, "redPacketToken");
        int giveUpFlag = Int(d, "giveUpFlag");
        int[] hit = u.Packets.Where(p => p.Value == token).Select(p => p.Key).ToArray();
        if (hit.Length == 0)
        {
            return Error("103011", "no pending red packet for this token");
        }
        u.Packets.Remove(hit[0]);
        long cents = 0;
        if (giveUpFlag != 1)
        {
            cents = u.Opened++ == 0 ? opts[0] : rng.Next(1, 21);
            u.Cents += cents;
        }
        return new Reply(type, new { resultCode = 0, redPacketAmount = cents / 100.0, wallet = Wallet(u), giveUpFlag });
    }

    static Reply Withdraw(string type, JsonElement d, User u)
    {
        JsonElement a = Get(d, "amount");
        decimal amount;
        long cents = a.ValueKind == JsonValueKind.Number && a.TryGetDecimal(out amount) ? opts.FirstOrDefault(c => c / 100m == amount) : 0;
        string account = Str(d, "alipayAccount"), name = Str(d, "realName"), phone = Str(d, "mobilePhone");
        if (cents == 0 || cents > u.Cents || cents < (u.Orders.Count == 0 ? opts[0] : moreX)
            || string.IsNullOrWhiteSpace(account) || string.IsNullOrWhiteSpace(name) || phone == null || phone.Length != 11 || !phone.All(char.IsAsciiDigit))
        {
            return Error("103021", "withdrawal refused");
        }
        u.Cents -= cents;
        string now = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
        object order = new
        {
            id = nextOrderId++, createdAt = now, updatedAt = now, dataVersion = 1.0, userId = (int)u.Id, stateCode = 1,
            amount = (cents / 100m).ToString(CultureInfo.InvariantCulture), alipayAccount = account, realName = name, mobilePhone = phone
        };
        u.Orders.Insert(0, order);
        return new Reply(type, new { withdrawalOrder = order, wallet = Wallet(u) });
    }
}
