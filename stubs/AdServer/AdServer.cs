// Stand-in for the ad service the ad code (src/TortaZa) talks to: an HTTP server on 127.0.0.1 that answers
// launch with the campaigns of its data file, serves each campaign's video (a blank placeholder) and
// prints every report it receives with its fields.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

public class AdServer : IDisposable
{
    // Length of the placeholder video files.
    public const int VideoBytes = 150000;

    public readonly string Url;
    readonly HttpListener listener = new HttpListener();
    readonly JsonElement data;

    public static void Main(string[] args)
    {
        int port = 8090;
        string file = Path.Combine(AppContext.BaseDirectory, "campaigns.json");
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--data") file = args[i + 1];
        }
        using (AdServer server = new AdServer(port, File.ReadAllText(file)))
        {
            Console.WriteLine("Ad server stand-in on " + server.Url + " (campaigns from " + file + "); Ctrl+C stops");
            Thread.Sleep(Timeout.Infinite);
        }
    }

    // campaigns: {"firstAdPlay": n, "nxtAdPlay": n, "campaigns": [{"id", "adType", "displayRate"}, ...]}
    public AdServer(int port, string campaigns)
    {
        Url = "http://127.0.0.1:" + port + "/";
        data = JsonDocument.Parse(campaigns).RootElement.Clone();
        listener.Prefixes.Add(Url);
        listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            _ = Task.Run(() => Answer(context));
        }
    }

    void Answer(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath.TrimStart('/');
        NameValueCollection form;
        using (StreamReader reader = new StreamReader(context.Request.InputStream))
            form = HttpUtility.ParseQueryString(reader.ReadToEnd());
        byte[] body = new byte[0];
        int status = 200;
        switch (path)
        {
            case "api/launch":
                body = Encoding.UTF8.GetBytes(Launch());
                break;
            case "api/ad/play":
                body = Encoding.UTF8.GetBytes("{\"startTime\": " + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + "}");
                break;
            case "api/ad/skip": case "ad/play/firstQ": case "ad/play/midP": case "ad/play/thirdQ":
            case "ad/play/complete": case "api/ad/close": case "api/hover":
                break;
            default:
                if (path.StartsWith("videos/") && Campaign(Path.GetFileNameWithoutExtension(path)))
                    body = new byte[VideoBytes];
                else
                    status = 404;
                break;
        }
        Console.WriteLine("AD SERVER: " + context.Request.HttpMethod + " /" + path + " -> " + status + Fields(form));
        context.Response.StatusCode = status;
        context.Response.ContentLength64 = body.Length;
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }

    // One entry a campaign, each carrying the session values (the client reads them from the first).
    string Launch()
    {
        string session = Guid.NewGuid().ToString("N");
        List<Dictionary<string, object>> entries = new List<Dictionary<string, object>>();
        foreach (JsonElement c in data.GetProperty("campaigns").EnumerateArray())
        {
            entries.Add(new Dictionary<string, object> {
                { "sessionID", session },
                { "firstAdPlay", data.GetProperty("firstAdPlay").GetInt32() },
                { "nxtAdPlay", data.GetProperty("nxtAdPlay").GetInt32() },
                { "id", c.GetProperty("id").GetString() },
                { "videoURL", Url + "videos/" + c.GetProperty("id").GetString() + ".mp4" },
                { "adType", c.GetProperty("adType").GetString() },
                { "displayRate", c.GetProperty("displayRate").GetInt32() } });
        }
        return JsonSerializer.Serialize(entries);
    }

    bool Campaign(string id)
    {
        foreach (JsonElement c in data.GetProperty("campaigns").EnumerateArray())
            if (c.GetProperty("id").GetString() == id)
                return true;
        return false;
    }

    // The posted fields; eye tracking samples (joined by '|') are counted and the first shown.
    static string Fields(NameValueCollection form)
    {
        StringBuilder s = new StringBuilder();
        foreach (string key in form.AllKeys)
        {
            if (key == null) continue;
            string value = form[key];
            if (key == "eyeTrackingData" && value != "null")
            {
                string[] samples = value.Split('|');
                value = samples.Length + " samples, first " + samples[0];
            }
            s.Append(' ').Append(key).Append('=').Append(value);
        }
        return s.ToString();
    }

    public void Dispose()
    {
        listener.Close();
    }
}
