/*
 * Runs a dev tool server that trades UI data with a remote client. UI events come in through the
 * server's MessageEventData callback and are queued under a lock. Once per Update, a hidden
 * singleton behaviour drains that queue, passes each event to DevToolUIMain and sends the redrawn
 * frame back. Actions queued by the UI are sent before any events are handled. start must run
 * before the frame loop, because SendFrameData and SendAction use the server it creates.
 */
using PELTARO.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PELTARO.DevTool
{
    public static class DevToolService
    {
        static UISourceServer s_server;
        static PELTAROTimer s_timer;

        public static bool DevToolEnable { get { return s_inited; } }
        /// <summary>
        /// Unity runs this on load, and the service starts only if the native layer reports the dev
        /// tool as enabled.
        /// </summary>
        [RuntimeInitializeOnLoadMethod]
        static void InitService()
        {
            if (PELTARONative.GetDevToolStatus())
            {
                start();
            }
        }
        public static void start()
        {
            // Repeated calls return early, so only one server and one updater are ever made.
            if (s_inited)
            {
                return;
            }
            s_inited = true;
            s_server = new UISourceServer();
            s_server.MessageEventData = OnEventData;
            s_server.StartServer();
            // The updater exists only in play mode, so outside play mode nothing here drives
            // FrameLoop.
            if (Application.isPlaying)
            {
                DevToolUpdater.instance.Init();
            }
            DevToolUIMain.Init();
            s_server.sendFrameData(DevToolUIMain.RefreshFrame());
        }
        private static void FrameLoop()
        {
            if(s_server != null)
            {
                s_server.StartServer();
            }
            
            // Pending actions go out first, then events are dispatched. A frame is sent when any
            // event was handled or the UI reports itself dirty; otherwise nothing is sent this
            // frame.
            var acts = DevToolUIMain.GetAllActions();
            if (acts != null)
            {
                foreach(var act in acts)
                {
                    SendAction(act);
                }
            }
            var eventDatas = safeGetUIEvent();
            if (eventDatas != null)
            {
                foreach (var item in eventDatas)
                {
                    DevToolUIMain.dispatch(item);
                }
                SendFrameData(DevToolUIMain.RefreshFrame());
            }
            else
            {
                if(!DevToolUIMain.IsUIDirty())
                    return;
                SendFrameData(DevToolUIMain.RefreshFrame());
            }
        }
        static Queue<UIEventData> eventQueue = new Queue<UIEventData>();
        static Queue<UIEventData> eventQueueBuffered = new Queue<UIEventData>();
        static object m_lock = new object();
        static int m_eventCount = 0;
        public static Queue<UIEventData> safeGetUIEvent()
        {
            // The count is read without the lock as a cheap early exit. Clearing the spare queue
            // drops the events handed out on the previous call, so callers must finish with the
            // returned queue before calling again.
            if (m_eventCount == 0)
                return null;
            eventQueueBuffered.Clear();
            lock (m_lock)
            {
                var temp = eventQueue;
                eventQueue = eventQueueBuffered;
                eventQueueBuffered = temp;
                m_eventCount = 0;
            }
            return eventQueueBuffered;
        }
        public static void SendFrameData(UIFrameData data)
        {
            s_server.sendFrameData(data);
        }
        public static void SendAction(UIActionData data)
        {
            s_server.SendActionData(data);
        }
        static void OnEventData(UIEventData evt)
        {
            if (evt == null)
                return;
            lock (m_lock)
            {
                eventQueue.Enqueue(evt);
                // The count mirrors the queue size so the reader can skip taking the lock when
                // nothing is pending.
                m_eventCount = eventQueue.Count;
            }
        }
        private static bool s_inited = false;
        class DevToolUpdater : SingletonMonoBehaviourClass<DevToolUpdater>
        {
            public void Init()
            {
                
            }
            public void Update()
            {
                FrameLoop();
            }

            public void OnDestroy()
            {
                // The server is stopped when the updater object is destroyed.
                s_server?.StopServer();
            }
        }
    }
}
