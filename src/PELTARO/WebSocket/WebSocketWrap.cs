using PELTARO.Service;
using System;
using System.Collections.Generic;
using UnityEngine;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace PELTARO.WebSocket
{
    public class WebSocketWrap
    {
        private WebSocketServer m_server;
        private WebSocketProcessor m_processor;
        private int m_port;
        private string m_wsstr;
        private string m_ipaddr;

        // 方法来接收来自 WebSocketProcessor 的消息
        public System.Action<string> OnReceiveCallback { get; set; }
        public System.Action OnOpened { get; set; }

        /// <summary>
        /// On a WebSocketException for the first address it tries port + 1 once. A second failure
        /// propagates to the caller.
        /// </summary>
        public WebSocketWrap(string ipaddr, int port)
        {
            m_port = port;
            m_ipaddr = ipaddr;
            try
            {

                m_wsstr = getSocketAddress();
                m_server = new WebSocketServer(m_wsstr);
                Debug.Log("DevTool: " + m_wsstr);
            }
            catch (WebSocketException)
            {
                m_port += 1;
                m_wsstr = getSocketAddress();
                Debug.Log("DevTool: " + m_wsstr);
                m_server = new WebSocketServer(m_wsstr);
            }

        }
        private string getSocketAddress()
        {
            return string.Format("ws://{0}:{1}", m_ipaddr, m_port);

        }
        public void Start()
        {
            if (m_server == null)
                return;
            if (m_server.IsListening)
                return;

            if (m_processor == null)
                m_processor = new WebSocketProcessor();
            // Callbacks are copied at Start, so assigning the wrapper's properties afterwards does
            // not reach a running processor.
            m_processor.OnReceiveCallback = OnReceiveCallback;
            m_processor.OnClosed = OnRemoteClose;
            m_processor.OnSocketOpened = OnOpened;
            TryStartServer();
        }

        private void TryStartServer()
        {
            // Each failed attempt moves to the next port, so starting at 9000 the attempts use
            // 9000 to 9009. After ten failures a server for 9010 is built but never started.
            for (int i = 0; i < 10; i++)
            {
                try
                {
                    // 创建 WebSocket 服务器并传入 WebSocketProcessor 的实例
                    m_server.RemoveWebSocketService("/");
                    // The factory returns the same processor for every session, so all clients
                    // share one set of callbacks and one pending queue.
                    m_server.AddWebSocketService<WebSocketProcessor>("/", () => m_processor);
                    m_server.Start();
                    PELTARONative.ShowToast("PELTARODevTool WebSocket", getSocketAddress());
                    break;
                }
                catch (Exception e)
                {
                    m_port += 1;
                    m_wsstr = getSocketAddress();
                    Debug.Log("DevTool: " + m_wsstr + " " + e.Message);
                    // Changing the port cannot fix an address that is not local, so it gives up
                    // with a null server, and Start then returns immediately.
                    if (e.Message.Contains("is not a local IP address"))
                    {
                        m_server = null;
                        break;
                    }
                    try
                    {
                        m_server = new WebSocketServer(m_wsstr);
                    }
                    catch (Exception e2)
                    {
                        Debug.Log("Create WS: " + e2.Message);
                        m_server = null;
                        break;
                    }
                }
            }
        }

        public void Close()
        {
            if (m_server == null)
                return;

            // Only a listening server is torn down. Otherwise the processor and its callbacks stay
            // in place.
            if (m_server.IsListening)
            {
                Debug.Log("Socket close server");
                m_server.Stop();
                m_server.RemoveWebSocketService("/");
                m_processor.OnReceiveCallback = null;
                m_processor.OnClosed = null;
                m_processor.OnSocketOpened = null;
                m_processor = null;
            }
        }
        private void OnRemoteClose()
        {
            Close();
            Debug.Log("Socket restart");
        }

        public void SendMessage(string msg)
        {
            if (string.IsNullOrEmpty(msg))
                return;
            // Sending before Start creates the processor, whose messages queue until a client
            // opens. Start then reuses it.
            if (m_processor == null)
                m_processor = new WebSocketProcessor();
            m_processor.SendMessage(msg);
        }

        // 自定义 WebSocketBehavior 类来处理 WebSocket 连接
        class WebSocketProcessor : WebSocketSharp.Server.WebSocketBehavior
        {
            public System.Action<string> OnReceiveCallback;
            public System.Action OnSocketOpened;
            public System.Action OnClosed;
            /// <summary>
            /// Messages sent while no client is open. OnOpen sends them in order and clears the
            /// list.
            /// </summary>
            private List<string> m_pendingMsg = new List<string>();
            private bool m_opened;
            // 处理客户端连接
            protected override void OnOpen()
            {
                this.m_opened = true;
                Debug.Log("Socket on open");
                OnSocketOpened?.Invoke();

                if (m_pendingMsg != null && m_pendingMsg.Count > 0)
                {
                    foreach (var msg in m_pendingMsg)
                    {
                        this.Send(msg);
                    }
                    m_pendingMsg.Clear();
                }
            }
            // 处理客户端断开连接
            protected override void OnClose(CloseEventArgs e)
            {
                Debug.Log("Socket close:" + e.Reason + " code:" + e.Code);
                this.m_opened = false;
                OnClosed?.Invoke();
            }

            // 处理接收到的消息
            protected override void OnMessage(MessageEventArgs e)
            {
                OnReceiveCallback?.Invoke(e.Data);
            }

            protected override void OnError(ErrorEventArgs e)
            {
                Debug.Log("Socket onerror" + e.Message + " " + e.Exception);
            }
            public void SendMessage(string msg)
            {
                if (m_opened)
                {
                    this.Send(msg);
                }
                else
                {
                    m_pendingMsg.Add(msg);
                }
            }
        }

    }
}
