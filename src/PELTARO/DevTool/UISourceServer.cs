/*
 * Serves the developer panel's frame data over a WebSocket on port 5566 and passes panel events
 * back through MessageEventData. Before the client sends an init message, sendFrameData only
 * caches the newest frame, which is sent when init arrives, and SendActionData drops actions.
 * m_lastFrameData is sent again each time a connection opens, so a client that connects later
 * still gets the most recent frame. StartServer and StopServer only start and close the wrapped
 * socket.
 */
using PELTARO.WebSocket;
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using UnityEngine;

namespace PELTARO.DevTool
{
    public class UISourceServer
    {
        WebSocketWrap m_socket;
        bool m_initd = false;
        UIFrameData m_framedataCache;
        UIFrameData m_lastFrameData;

        public Action<UIEventData> MessageEventData = (UIEventData a) => { };

        public UISourceServer()
        {
            IPAddress ip;
            // Off the phones (this build's player) the panel listens on this machine only.
            if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
            {
                ip = IPAddress.Loopback;
            }
            else if (NetworkInterface.GetIsNetworkAvailable())
            {
                var result = Dns.GetHostEntry(Dns.GetHostName()).AddressList.Where(a => a.AddressFamily == AddressFamily.InterNetwork);
                // Prefers an IPv4 address in the 192.168 range and otherwise takes the first IPv4
                // one; with none at all, it listens on any address.
                ip = result.FirstOrDefault(_ip => _ip.ToString().StartsWith("192.168")) ?? result.FirstOrDefault() ?? IPAddress.Any;
            }
            else
            {
                ip = IPAddress.Any;
            }
            m_socket = new WebSocketWrap(ip.ToString(), 5566) { OnReceiveCallback = OnReceiveMsg,
                OnOpened = ()=> {
                    // Sends the most recent frame to a newly opened connection, whether or not
                    // init has been received yet.
                    SendData(m_lastFrameData);
                }
            };
        }

        public void StartServer()
        {
            m_socket?.Start();
        }

        public void StopServer()
        {
            m_socket?.Close();
        }

        void OnReceiveMsg(string msg)
        {
            try {
                // The message is decoded twice: first as a plain UIMessage to read its type, then,
                // for events, as UIMessage<UIEventData> to get the typed payload. Any exception
                // from decoding or from a handler is logged and the message is dropped.
                var obj = JsonHelper.jsonDecode<UIMessage>(msg);
                if (obj == null) return;
                switch (obj.type)
                {
                    case UIMessageType.init:
                        // Once set, m_initd stays true for this server's lifetime, so later frames
                        // are sent directly.
                        m_initd = true;
                        if (m_framedataCache != null)
                        {
                            Debug.Log("send init msg");
                            SendData(m_framedataCache);
                            m_framedataCache = null;
                        }
                        break;
                    case UIMessageType.evt:
                        var evt = JsonHelper.jsonDecode<UIMessage<UIEventData>>(msg);
                        MessageEventData?.Invoke(evt.data);
                        break;
                    default:
                        break;
                }
            } catch (System.Exception e) {
                Debug.Log(e.Message);
            }
        }

        public void sendFrameData(UIFrameData data) {
            if (data == null) return;
            // Every non-null frame is kept for replay on the next connection open, even while it
            // is only cached.
            m_lastFrameData = data;
            if (!m_initd) {
                // Only the latest frame is kept: three frames sent before init leave just the
                // third to be sent.
                m_framedataCache = data;
                return;
            }
            SendData(data);
        }

        void SendData(UIFrameData data) {
            var message = new UIMessage<UIFrameData>(UIMessageType.frame, data);
            message.attachTs();
            m_socket.SendMessage(JsonHelper.jsonEncode(message));
        }

        public void SendActionData(UIActionData data) {
            // Actions are not cached the way frames are, so any sent before init are lost.
            if (!m_initd) return;
            if (data == null) return;
            var message = new UIMessage<UIActionData>(UIMessageType.action, data);
            message.attachTs();
            m_socket.SendMessage(JsonHelper.jsonEncode(message));
        }
    }
}
