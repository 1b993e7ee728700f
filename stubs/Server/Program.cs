// Stand-in servers (no real login portal, resource server, WeChat API, charge server or game server here):
// `dotnet run --project stubs/Server -- --http 18080 --game 18081 --data data/xml [--status N] [--version TEXT]`, 127.0.0.1 only.
using System;
using System.Threading;

public static class Program
{
    public static void Main(string[] args)
    {
        int http = 18080, game = 18081, status = 0;
        string data = "data/xml", version = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--http": http = int.Parse(args[i + 1]); break;
                case "--game": game = int.Parse(args[i + 1]); break;
                case "--data": data = args[i + 1]; break;
                case "--status": status = int.Parse(args[i + 1]); break;
                case "--version": version = args[i + 1]; break;
            }
        }
        GameServer server = new GameServer(game, data);
        if (version != null) server.Version = version;
        server.Start();
        new HttpStub(http, game, data, status).Start();
        Console.WriteLine("stand-in servers: http 127.0.0.1:" + http + ", game 127.0.0.1:" + game);
        Thread.Sleep(Timeout.Infinite);
    }
}
