using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using ProtoBuf;
using Tournament.Protocol;

namespace LuaFramework.Manager
{
    /// <summary>
    /// The socket client to the game server at AppConst.SocketAddress:SocketPort. A packet is an int
    /// length (big-endian) and a ByteBuffer body: the message name, then its protobuf bytes. A request
    /// is named after its type (Spin, Reward, DelMail, TotalMail), a reply after the facade message
    /// the views listen for (ResSpin...). The socket's thread queues the connection events (Protocal
    /// codes) and the packets; Update hands each on, on the main thread, to "DispatchMessage", and a
    /// reply also as the facade message of its name with its decoded body.
    /// </summary>
    public class NetworkManager : AppView
    {
        /// <summary>
        /// The body type of each reply, by its name.
        /// </summary>
        static readonly Dictionary<string, Type> sReplies = new Dictionary<string, Type>
        {
            { NotiConst.NET_RES_SPIN, typeof(SpinResp) },
            { NotiConst.NET_RES_TOTALREWARD, typeof(TotalRewardResp) },
            { NotiConst.NET_RES_TOTALMAIL, typeof(TotalMailResp) },
            { NotiConst.NET_RES_DelMail, typeof(DelMailResp) },
        };

        private readonly Queue<object> mEvents = new Queue<object>();
        private TcpClient mClient;

        /// <summary>
        /// Whether the connection to the game server is up.
        /// </summary>
        public bool IsConnected { get; private set; }

        /// <summary>
        /// Connects on a thread of its own, which then receives until the connection ends.
        /// </summary>
        public void SendConnect()
        {
            mClient = new TcpClient();
            new Thread(Receive) { IsBackground = true }.Start(mClient);
        }

        void Receive(object state)
        {
            TcpClient client = (TcpClient)state;
            try
            {
                client.Connect(AppConst.SocketAddress, AppConst.SocketPort);
                AddEvent(Protocal.Connect);
                ByteBuffer packet;
                while ((packet = ReadPacket(client.GetStream())) != null)
                {
                    AddEvent(packet);
                }
                OnDisconnected(DisType.Disconnect);
            }
            catch (Exception)
            {
                OnDisconnected(DisType.Exception);
            }
        }

        void OnDisconnected(DisType dis)
        {
            AddEvent(dis == DisType.Exception ? Protocal.Exception : Protocal.Disconnect);
        }

        void AddEvent(object ev)
        {
            lock (mEvents)
            {
                mEvents.Enqueue(ev);
            }
        }

        void Update()
        {
            while (true)
            {
                object ev;
                lock (mEvents)
                {
                    if (mEvents.Count == 0) return;
                    ev = mEvents.Dequeue();
                }
                facade.SendMessageCommand(NotiConst.DISPATCH_MESSAGE, ev);
                ByteBuffer packet = ev as ByteBuffer;
                if (packet == null)
                {
                    IsConnected = (int)ev == Protocal.Connect;
                    if (IsConnected)
                    {
                        // The player's mails are fetched as soon as the server is reached.
                        TotalMail request = new TotalMail();
                        request.udid = PlayerInfoManager.Instance.PlayerInfo.Udid;
                        SendMessage(request);
                    }
                    continue;
                }
                string name = packet.ReadString();
                object body;
                using (MemoryStream ms = new MemoryStream(packet.ReadBytes()))
                {
                    body = Serializer.NonGeneric.Deserialize(sReplies[name], ms);
                }
                packet.Close();
                facade.SendMessageCommand(name, body);
            }
        }

        /// <summary>
        /// Sends a request, named after its type; nothing is sent while the connection is down.
        /// </summary>
        public void SendMessage(object message)
        {
            if (!IsConnected) return;
            try
            {
                WritePacket(mClient.GetStream(), message.GetType().Name, message);
            }
            catch (Exception)
            {
                // The receiving thread reports the broken connection.
            }
        }

        public static void WritePacket(Stream stream, string name, object message)
        {
            ByteBuffer body = new ByteBuffer();
            body.WriteString(name);
            using (MemoryStream ms = new MemoryStream())
            {
                Serializer.NonGeneric.Serialize(ms, message);
                body.WriteBytes(ms.ToArray());
            }
            byte[] bytes = body.ToBytes();
            body.Close();
            byte[] packet = new byte[4 + bytes.Length];
            BitConverter.GetBytes(Converter.GetBigEndian(bytes.Length)).CopyTo(packet, 0);
            bytes.CopyTo(packet, 4);
            stream.Write(packet, 0, packet.Length);
        }

        /// <summary>
        /// Reads one whole packet's body; null when the stream ends first.
        /// </summary>
        public static ByteBuffer ReadPacket(Stream stream)
        {
            byte[] head = new byte[4];
            if (stream.ReadAtLeast(head, 4, false) < 4) return null;
            byte[] body = new byte[Converter.GetBigEndian(BitConverter.ToInt32(head, 0))];
            if (stream.ReadAtLeast(body, body.Length, false) < body.Length) return null;
            return new ByteBuffer(body);
        }

        void OnDestroy()
        {
            if (mClient != null) mClient.Close();
        }
    }
}
