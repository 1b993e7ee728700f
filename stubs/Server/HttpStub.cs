// Stand-in for the HTTP servers the game asks (login portal, resource files, WeChat sign-in API, charge server):
// plain answers computed from the request and the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public class HttpStub
{
    private readonly HttpListener listener = new HttpListener();
    private readonly int httpPort, gamePort;
    private readonly string dataDir;
    private int orderCount;

    /// <summary>The portal's status: 0 open, 1-5 the index of the server tip shown instead.</summary>
    public int Status;

    public HttpStub(int httpPort, int gamePort, string dataDir, int status)
    {
        this.httpPort = httpPort;
        this.gamePort = gamePort;
        this.dataDir = Path.GetFullPath(dataDir);
        Status = status;
        listener.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
    }

    public void Start()
    {
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                try
                {
                    HttpListenerContext ctx = listener.GetContext();
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        try
                        {
                            Answer(ctx);
                        }
                        catch (Exception)
                        {
                            // stopped, or the client went away, while answering
                        }
                    });
                }
                catch (Exception)
                {
                    return;
                }
            }
        }) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener.Close();
    }

    private void Answer(HttpListenerContext ctx)
    {
        HttpListenerRequest req = ctx.Request;
        string path = req.Url.AbsolutePath;
        string q(string key) => req.QueryString[key] ?? string.Empty;
        byte[] body = null;
        int code = 200;
        switch (path)
        {
            case "/login":
                body = Json("status", Status.ToString(), "host", "127.0.0.1", "port", gamePort.ToString(),
                    "xml0", "http://127.0.0.1:" + httpPort + "/xml/", "xml1", "http://127.0.0.1:" + httpPort,
                    "resVersion", Version("res").ToString(), "loginType", "0", "xmlVersion", Version(".").ToString());
                break;
            case "/sns/oauth2/access_token":
                // Any code gets a token here, and its openid is made from the code itself; appid
                // and secret are not read. WeChat instead checks them and answers an invalid or
                // already used code with an errcode and errmsg.
                body = Token("o" + q("code"));
                break;
            case "/sns/oauth2/refresh_token":
                body = Token(q("refresh_token").Substring(3));
                break;
            case "/sns/userinfo":
                // The access_token parameter is not read, so any token, or none, gets this
                // profile. WeChat instead refuses an invalid or expired token with an errcode
                // answer.
                body = Json("openid", q("openid"), "nickname", "wx_" + q("openid"), "headimgurl", string.Empty, "unionid", "u" + q("openid"));
                break;
            case "/createorder.php":
                body = Json("server_order_id", q("account_id") + "_" + q("buy_id") + "_" + Interlocked.Increment(ref orderCount));
                break;
            case "/google/callback.php":
                // The store stand-in never pays, so every order stays unpaid.
                body = Json("result", "unpaid");
                break;
            default:
                string file = Path.GetFullPath(Path.Combine(dataDir, path.StartsWith("/xml/") ? path.Substring(5) : "-"));
                if (file.StartsWith(dataDir + Path.DirectorySeparatorChar) && File.Exists(file))
                {
                    body = File.ReadAllBytes(file);
                }
                else
                {
                    code = 404;
                    body = Encoding.UTF8.GetBytes("not found");
                }
                break;
        }
        Console.WriteLine("http " + code + " " + req.Url.PathAndQuery);
        ctx.Response.StatusCode = code;
        ctx.Response.OutputStream.Write(body, 0, body.Length);
        ctx.Response.Close();
    }

    /// <summary>WeChat's token answer for one user (expires_in is a number, as WeChat sends it).</summary>
    private static byte[] Token(string openid)
    {
        return Encoding.UTF8.GetBytes("{\"access_token\":\"AT." + openid + "\",\"expires_in\":7200,\"refresh_token\":\"RT." + openid
            + "\",\"openid\":\"" + openid + "\",\"scope\":\"snsapi_userinfo\"}");
    }

    private static byte[] Json(params string[] pairs)
    {
        List<string> list = new List<string>();
        for (int i = 0; i < pairs.Length; i += 2)
        {
            list.Add("\"" + pairs[i] + "\":\"" + pairs[i + 1].Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"");
        }
        return Encoding.UTF8.GetBytes("{" + string.Join(",", list) + "}");
    }

    /// <summary>A version number of the files of a folder of the data: it changes when they change.</summary>
    private int Version(string folder)
    {
        string dir = Path.Combine(dataDir, folder);
        int hash = 17;
        if (Directory.Exists(dir))
        {
            string[] files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string f in files)
            {
                foreach (byte b in Encoding.UTF8.GetBytes(Path.GetFileName(f)))
                {
                    hash = hash * 31 + b;
                }
                foreach (byte b in File.ReadAllBytes(f))
                {
                    hash = hash * 31 + b;
                }
            }
        }
        return (hash & 0x7fffffff) % 1000000 + 1;
    }
}
