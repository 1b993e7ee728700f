/*
 * Carries protobuf messages over TCP in frames of a big-endian length, a big-endian command and
 * the body. Connect resolves the host and connects on a background thread, calls connected there,
 * then reads frames and hands each one, command included, to the analysis handler until the stream
 * ends or fails. Send packs and writes from the caller's thread under a lock. The volatile closed
 * flag, set by Close, stops the receive thread from reporting or dispatching anything further.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ProtoBuf;

namespace VALBEZA
{
    /// <summary>
    /// TCP连接: 帧为大端 int 长度(其后字节数)、大端 int 指令号、protobuf 消息体。
    /// 收到的每一帧(指令号+消息体)交给 IAnalysisData, 失败交给 INetWorkSocketException, 都在收包线程上调用。
    /// </summary>
    public class NetSocket
    {
        private IAnalysisData analysis;
        private INetWorkSocketException listener;
        private TcpClient client;
        private NetworkStream stream;
        private volatile bool closed;

        public NetSocket(IAnalysisData _analysis, INetWorkSocketException _listener)
        {
            analysis = _analysis;
            listener = _listener;
        }

        /// <summary>
        /// 在后台线程解析地址、连接, 成功后调用 connected 并开始收包
        /// </summary>
        public void Connect(string host, int port, Action connected)
        {
            Thread thread = new Thread(() => _run(host, port, connected));
            thread.IsBackground = true;
            thread.Start();
        }

        private void _run(string host, int port, Action connected)
        {
            IPAddress[] address;
            try
            {
                address = Dns.GetHostAddresses(host);
            }
            catch (Exception e)
            {
                if (!closed) listener.OnIPParseException(e.Message);
                return;
            }
            try
            {
                client = new TcpClient(address[0].AddressFamily);
                client.Connect(address, port);
                stream = client.GetStream();
            }
            catch (Exception e)
            {
                if (!closed) listener.OnConnectServiceException(e.Message);
                return;
            }
            // Catches a Close that ran before the connect finished, so connected is not called and
            // no reading starts.
            if (closed)
            {
                client.Close();
                return;
            }
            connected();
            try
            {
                byte[] frame;
                // ReadFrame runs before closed is checked, so a frame that arrives after Close is
                // read but never handed on.
                while ((frame = ReadFrame(stream)) != null && !closed)
                {
                    analysis.AnalySisData(frame);
                }
                // Reached when the server ends the stream at a frame boundary; an end inside a
                // frame throws instead.
                if (!closed) listener.OnReceviedDataException("connection closed by server");
            }
            catch (Exception e)
            {
                if (!closed) listener.OnReceviedDataException(e.Message);
            }
        }

        public void Send(int cmd, object msg)
        {
            try
            {
                byte[] data = Pack(cmd, msg);
                // The lock keeps frames sent from different threads from interleaving.
                lock (this)
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            catch (Exception e)
            {
                // Any failure, including a send before the stream exists, is reported here rather
                // than thrown, whatever closed says.
                listener.OnSendDataException(e.Message);
            }
        }

        /// <summary>
        /// 关闭后不再报告任何事件
        /// </summary>
        public void Close()
        {
            closed = true;
            if (client != null) client.Close();
        }

        /// <summary>
        /// 打包一帧; msg 为 null 时消息体为空
        /// </summary>
        public static byte[] Pack(int cmd, object msg)
        {
            MemoryStream ms = new MemoryStream();
            ms.Write(new byte[8], 0, 8);
            if (msg != null) Serializer.NonGeneric.Serialize(ms, msg);
            byte[] data = ms.ToArray();
            // The length counts all bytes after itself: a 10-byte body makes an 18-byte frame with
            // length 14.
            _putInt(data, 0, data.Length - 4);
            _putInt(data, 4, cmd);
            return data;
        }

        /// <summary>
        /// 读一帧(长度之后的字节); 连接正常结束时返回 null
        /// </summary>
        public static byte[] ReadFrame(Stream s)
        {
            byte[] head = _read(s, 4);
            if (head == null) return null;
            // A length of 0 gives an empty frame without reading; a negative length throws when
            // the buffer is allocated.
            byte[] frame = _read(s, GetInt(head, 0));
            if (frame == null) throw new IOException("frame cut short");
            return frame;
        }

        public static int GetCmd(byte[] frame)
        {
            return GetInt(frame, 0);
        }

        public static T Read<T>(byte[] frame)
        {
            // Skips the 4-byte command; a frame shorter than 4 bytes throws here.
            return Serializer.Deserialize<T>(new MemoryStream(frame, 4, frame.Length - 4));
        }

        public static int GetInt(byte[] b, int i)
        {
            // Big-endian: bytes 00 00 01 02 give 258.
            return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];
        }

        private static void _putInt(byte[] b, int i, int v)
        {
            b[i] = (byte)(v >> 24);
            b[i + 1] = (byte)(v >> 16);
            b[i + 2] = (byte)(v >> 8);
            b[i + 3] = (byte)v;
        }

        private static byte[] _read(Stream s, int count)
        {
            byte[] b = new byte[count];
            int n = 0;
            while (n < count)
            {
                int r = s.Read(b, n, count - n);
                // A Read of zero bytes means end of stream; the bytes read so far are dropped.
                if (r <= 0) return null;
                n += r;
            }
            return b;
        }
    }
}
