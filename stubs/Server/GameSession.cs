// Stand-in for one client connection of the game server (GameServer).
using System;
using System.Net.Sockets;
using VALBEZA;

public class GameSession
{
    public readonly TcpClient client;
    public readonly NetworkStream stream;
    /// <summary>The logged-in player, null before login.</summary>
    public GamePlayer player;

    public GameSession(TcpClient client)
    {
        this.client = client;
        stream = client.GetStream();
    }

    public void Send(int cmd, object msg)
    {
        byte[] data = NetSocket.Pack(cmd, msg);
        try
        {
            lock (this)
            {
                stream.Write(data, 0, data.Length);
            }
        }
        catch (Exception)
        {
            client.Close();
        }
    }
}
