/*
 * Owns the socket to the game server and serves as its data and error sink. Each socket callback
 * is wrapped in an action and queued under a lock. Update, called by Main every frame, then runs
 * the actions in order on the main thread. The connect and failure handlers go to the login scene
 * while it exists; otherwise they trigger a relogin or show an error tip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VALBEZA;

/// <summary>
/// 游戏服务器连接。收包线程上报的帧和事件先排队, 由 Main.Update 调用 Update 在主线程处理。
/// </summary>
public class NetService : IAnalysisData, INetWorkSocketException
{
    public static string host;
    public static int port;

    private NetSocket socket;
    private Queue<Action> events = new Queue<Action>();

    public void Connect()
    {
        // Any previous socket is closed first, so a reconnect drops the old socket before opening
        // a new one.
        Close();
        socket = new NetSocket(this, this);
        socket.Connect(host, port, () => _post(_connected));
    }

    public void Close()
    {
        if (socket != null)
        {
            socket.Close();
            socket = null;
        }
    }

    /// <summary>
    /// 0 局域网/WiFi, 2 移动数据, -1 无网络
    /// </summary>
    public int CheckNetworkState()
    {
        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                return 0;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                return 2;
            default:
                return -1;
        }
    }

    public void Send(int cmd, object msg)
    {
        if (socket == null)
        {
            // Uses the same queued failure path as socket errors, so the caller sees the error on
            // the next Update rather than at once.
            OnSendDataException("not connected");
            return;
        }
        // Counts only the sends that reach the socket.
        Main.data.cmdCount++;
        socket.Send(cmd, msg);
    }

    public void Update()
    {
        while (true)
        {
            Action action;
            lock (events)
            {
                // The lock covers only the dequeue. Actions run unlocked and may queue more
                // actions, which this same loop then drains.
                if (events.Count == 0) return;
                action = events.Dequeue();
            }
            action();
        }
    }

    private void _post(Action action)
    {
        lock (events)
        {
            events.Enqueue(action);
        }
    }

    private void _connected()
    {
        // While the login scene exists, a connection completes login; otherwise it calls ReLogin.
        if (Main.scene.login != null)
        {
            Main.scene.login.ConnectComplete();
        }
        else
        {
            Main.cmd.login.ReLogin();
        }
    }

    private void _fail(string msg)
    {
        Debug.Log("net error: " + msg);
        if (Main.scene.login != null)
        {
            Main.scene.login.ConnectFail(msg);
        }
        else
        {
            int lang = (int)MonoTool.languageType;
            // Both tip texts come from the list for the current language number, at entries 0 and
            // 3.
            Main.tips.AlertTipNetError(ChineseConfig.Tips[lang][0], ChineseConfig.Tips[lang][3]);
        }
    }

    public void AnalySisData(byte[] data)
    {
        _post(() => Main.cmd.Receive(data));
    }

    public void OnNetWorkUnknowException(string errorMsg)
    {
        _post(() => _fail(errorMsg));
    }

    public void OnConnectServiceException(string errorMsg)
    {
        _post(() => _fail(errorMsg));
    }

    public void OnSendDataException(string errorMsg)
    {
        _post(() => _fail(errorMsg));
    }

    public void OnReceviedDataException(string errorMsg)
    {
        _post(() => _fail(errorMsg));
    }

    public void OnIPParseException(string errorMsg)
    {
        _post(() => _fail(errorMsg));
    }
}
