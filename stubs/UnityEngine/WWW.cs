// Stand-in for Unity's WWW, WWWForm and AssetBundle (no Unity here): real HTTP through HttpClient in the background; hosts listed in the setting UNITY_HOSTS go to the given local address over plain http.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<(string name, byte[] data, string file)> parts = new List<(string, byte[], string)>();

        public void AddField(string fieldName, string value) { parts.Add((fieldName, Encoding.UTF8.GetBytes(value ?? ""), null)); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { parts.Add((fieldName, contents, fileName ?? fieldName + ".dat")); }
    }

    /// <summary>GET, or a multipart POST when a form is given. error is null on success, else the failure or the HTTP status.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient();
        volatile bool done;
        long total, received;
        byte[] data;
        string err;
        AssetBundle bundle;

        public string url { get; }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Task.Run(() => Fetch(form));
        }

        async Task Fetch(WWWForm form)
        {
            try
            {
                HttpRequestMessage req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, MapHost(url));
                if (form != null)
                {
                    MultipartFormDataContent mp = new MultipartFormDataContent();
                    foreach ((string name, byte[] d, string file) in form.parts)
                    {
                        if (file == null) mp.Add(new StringContent(Encoding.UTF8.GetString(d)), name);
                        else mp.Add(new ByteArrayContent(d), name, file);
                    }
                    req.Content = mp;
                }
                using (HttpResponseMessage res = await http.SendAsync(req, HttpCompletionOption.ResponseHeadersRead))
                {
                    total = res.Content.Headers.ContentLength ?? 0;
                    MemoryStream ms = new MemoryStream();
                    using (Stream s = await res.Content.ReadAsStreamAsync())
                    {
                        byte[] buf = new byte[16384];
                        int n;
                        while ((n = await s.ReadAsync(buf, 0, buf.Length)) > 0)
                        {
                            ms.Write(buf, 0, n);
                            received += n;
                        }
                    }
                    data = ms.ToArray();
                    if (!res.IsSuccessStatusCode) err = (int)res.StatusCode + " " + res.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                err = e.InnerException?.Message ?? e.Message;
                data = new byte[0];
            }
            done = true;
        }

        /// <summary>UNITY_HOSTS = host[:port]=127.0.0.1:port,... : a listed host is sent to that address over http.</summary>
        static Uri MapHost(string url)
        {
            Uri u = new Uri(url);
            foreach (string entry in (Environment.GetEnvironmentVariable("UNITY_HOSTS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                string[] kv = entry.Split('=', 2);
                if (kv.Length < 2) continue;
                string key = kv[0];
                bool match = key.Contains(':') ? string.Equals(key, u.Host + ":" + u.Port, StringComparison.OrdinalIgnoreCase) : string.Equals(key, u.Host, StringComparison.OrdinalIgnoreCase);
                if (match) return new Uri("http://" + kv[1] + u.PathAndQuery);
            }
            return u;
        }

        public bool isDone { get { return done; } }
        public float progress { get { return done ? 1 : total > 0 ? Math.Min(1, (float)received / total) : 0; } }
        public string error { get { return done ? err : null; } }
        public byte[] bytes { get { return done ? data : new byte[0]; } }

        public string text
        {
            get
            {
                if (!done) return "";
                using (StreamReader r = new StreamReader(new MemoryStream(data), Encoding.UTF8, true)) return r.ReadToEnd();
            }
        }

        /// <summary>A blank texture named after the file in the url.</summary>
        public Texture2D texture { get { return new Texture2D(0, 0) { name = FileName() }; } }

        public AssetBundle assetBundle { get { return done && bundle == null ? bundle = new AssetBundle { name = FileName() } : bundle; } }

        string FileName() { return Path.GetFileName(new Uri(url).AbsolutePath); }

        public void Dispose() { }
    }

    /// <summary>A downloaded bundle: each asset asked for is a blank placeholder of that type and name (the same one when asked again).</summary>
    public class AssetBundle : Object
    {
        readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public T LoadAsset<T>(string name) where T : Object
        {
            string key = typeof(T).FullName + ":" + name;
            // Any name gives a blank object here, unlike Unity, where LoadAsset returns null for a
            // name that is not in the bundle.
            if (!assets.TryGetValue(key, out Object o) || o == null) assets[key] = o = EngineHost.Blank(typeof(T), name);
            return (T)o;
        }
    }
}
