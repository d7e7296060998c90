/*
 * Exchanges UDP datagrams for the game over two sockets. serverSocket receives on receivePort, and
 * client sends from sendPort to sendAddress:receivePort, where a peer listening on that port
 * receives the data. StartUdpWork sets the ports, then opens receiving and then sending; Send must
 * not be called before OpenSendSocket has created client. Each received datagram is copied and
 * appended, together with its sender IP, to msgDist's lists, and Update passes control to msgDist
 * every frame. SendByte frames a typeId and a protobuf body behind a 2-byte length prefix.
 */
using UnityEngine;

using System;
using System.Text;
using System.IO;
using System.Net;
using System.Net.Sockets;

using Net;
using ProtoBuf;


namespace LanvoNor
{
    public class ScpGameUdpManager : MonoBehaviour
    {

        private Socket serverSocket;
        private UdpClient client;
       
        /// <summary>
        /// Set in Awake; if several instances wake, the last one wins.
        /// </summary>
        public static ScpGameUdpManager Instance;     //静态实例

        [Header("本地端口")]
        [SerializeField]
        private int sendPort = 6666;

        [SerializeField]
        [Header("目标端口")]
        private int receivePort = 8888;

        // Where rooms are announced. Sent to a loopback address, both sockets bind to loopback too.
        public string sendAddress = "255.255.255.255";

        /// <summary>
        /// One receive buffer is reused for every datagram, so each datagram is copied out of it
        /// before the next receive is started.
        /// </summary>
        private byte[] ReceiveData = new byte[1024];

        private EndPoint epSender;
        private IPEndPoint endpoint;
        SocketFlags flags;
        IPPacketInformation ipinfo;

        /// <summary>
        /// 消息分发系统
        /// </summary>
        public MsgDistribution msgDist = new MsgDistribution();

        void Awake()
        {
            Instance = this;
        }

       

        public void StartUdpWork(int sendPort, int recevie)
        {
            this.sendPort = sendPort;
            this.receivePort = recevie;
            StartUdpReceive();
            OpenSendSocket();
        }

        #region UDP
        //开启udp
        public void StartUdpReceive()
        {
            serverSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

            serverSocket.Bind(new IPEndPoint(BindAddress(), receivePort));
            // EndReceiveFrom overwrites epSender with the real sender, so this starting value only
            // satisfies the ref parameter.
            epSender = new IPEndPoint(IPAddress.Parse("255.255.255.255"), sendPort);
            serverSocket.BeginReceiveFrom(ReceiveData, 0, ReceiveData.Length, SocketFlags.None, ref epSender, new AsyncCallback(ReceiveFromClients), epSender);
        }

        //开启发送端口
        public void OpenSendSocket()
        {
            client = new UdpClient(new IPEndPoint(BindAddress(), sendPort));
            endpoint = new IPEndPoint(IPAddress.Parse(sendAddress), receivePort);
        }

        IPAddress BindAddress()
        {
            return IPAddress.IsLoopback(IPAddress.Parse(sendAddress)) ? IPAddress.Loopback : IPAddress.Any;
        }

        IPEndPoint senderIpEndPoint;
        void ReceiveFromClients(IAsyncResult iar)
        {

            // A UDP socket is never Connected: receiving goes on until OnDestroy closes the socket.
            try
            {

                int receivedLength = serverSocket.EndReceiveFrom(iar, ref epSender);
                senderIpEndPoint = (IPEndPoint)epSender;
                byte[] buffer = new byte[receivedLength];
                // The copy is required because the receive re-armed just below reuses ReceiveData.
                Array.Copy(ReceiveData, buffer, receivedLength);

                msgDist.msgList.Add(buffer);
                msgDist.msgIpList.Add(senderIpEndPoint.Address.ToString());
                
                // Re-arming inside the callback keeps one receive pending at a time.
                serverSocket.BeginReceiveFrom(ReceiveData, 0, ReceiveData.Length, SocketFlags.None, ref epSender, new AsyncCallback(ReceiveFromClients), epSender);
            }
            catch (ObjectDisposedException)
            {
            }
            catch (SocketException)
            {
            }
        }

        /// <summary>
        /// Each frame calls msgDist.Update, which owns the lists that ReceiveFromClients fills.
        /// </summary>
        private void Update()
        {
            //执行消息
            msgDist.Update();
        }

        //UDP发送(string)
        public void Send(string dataStr)
        {
            Debug.Log("Unity ScpGameUdpManager Send(string dataStr): " + dataStr);
            byte[] str = System.Text.Encoding.UTF8.GetBytes(dataStr);
            // Sends the UTF-8 bytes raw, without the length prefix that SendByte adds.
            client.Send(str, str.Length, endpoint);
        }

        //UDP发送(byte)
        public void Send(byte[] dataStr)
        {
            
            byte[] bytepAccountData = dataStr;
            client.Send(bytepAccountData, bytepAccountData.Length, endpoint);
        }

        /// <summary>
        /// UDP发送(int, pbuf)
        /// </summary>
        /// <param name="typeId"></param>
        /// <param name="pbuf"></param>
        public void SendByte(int typeId, IExtensible pbuf)
        {
            byte[] protoBuf = PackCodec.Serialize<IExtensible>(pbuf);

            ByteBuffer oBuff = new ByteBuffer();
            oBuff.WriteInt(typeId);
            oBuff.WriteBytes(protoBuf);

            byte[] bytepAccountData = this.WriteMessage(oBuff.ToBytes());

            this.Send(bytepAccountData);
        }

        /// <summary>
        /// UDP发送(int, pbuf, cb)
        /// </summary>
        /// <param name="typeId"></param>
        /// <param name="pbuf"></param>
        /// <param name="cb"></param>
        public void SendByte(int typeId, IExtensible pbuf, MsgDistribution.Delegate cb)
        {
            byte[] protoBuf = PackCodec.Serialize<IExtensible>(pbuf);

            ByteBuffer oBuff = new ByteBuffer();
            oBuff.WriteInt(typeId);
            oBuff.WriteBytes(protoBuf);
            // The listener is registered before sending, so a reply that arrives afterward finds
            // cb already in place.
            msgDist.AddOnceListener(typeId, cb);

            byte[] bytepAccountData = this.WriteMessage(oBuff.ToBytes());

            this.Send(bytepAccountData);
        }

        //捆绑发送的string数据为更改包
        private byte[] WriteMessage(byte[] message)
        {
            MemoryStream ms = null;
            using (ms = new MemoryStream())
            {
                ms.Position = 0;
                BinaryWriter writer = new BinaryWriter(ms);
                // The cast keeps only the low 16 bits, so a 70000-byte body would be prefixed as
                // 4464.
                ushort msglen = (ushort)message.Length;

                // BinaryWriter writes little-endian, so a 10-byte body becomes 12 bytes: 0A 00
                // followed by the body.
                writer.Write(msglen);
                writer.Write(message);
                writer.Flush();
                return ms.ToArray();
            }
        }
        #endregion

        void OnDestroy()
        {
            if (serverSocket != null)
            {
                // Closing the socket ends the pending BeginReceiveFrom, and the callback's
                // ObjectDisposedException catch absorbs that.
                serverSocket.Close();
            }
            if (client != null)
            {
                client.Close();
            }
        }


    }
}
