/*
 * Keeps a table of pending callbacks keyed by message id, so that a later reply carrying that id
 * can find and take the callback that was stored when the request went out. Requests go out
 * through the singleton APIDispatcher. Each entry is removed the first time it is resolved, so a
 * stored callback is handed out at most once per id. Dictionary.Add throws on an id that is
 * already pending, so ids must stay unique until they are resolved or removed.
 */
using System;
using System.Collections.Generic;

namespace PELTARO.API
{
    public class APICallbackResolver<T>
    {
        private Dictionary<long, T> m_invocations = new Dictionary<long, T>();

        public void SendWithCallback(APIMessage msg, T callback)
        {
            if (msg == null)
            {
                return;
            }

            if (callback != null)
            {
                m_invocations.Add(msg.MessageId, callback);
            }
            APIDispatcher.instance.send(msg);
        }

        public APIMessage CallWithCallback(APIMessage msg, T callback)

        {
            if (msg == null)
            {
                return null;
            }

            if (callback == null)
            {
                return APIDispatcher.instance.call(msg);
            }

            // The callback is stored before the synchronous call and removed again if the call
            // yields null, so a call with no response leaves no stale entry behind.
            m_invocations.Add(msg.MessageId, callback);
            var resp = APIDispatcher.instance.call(msg);
            if (resp == null)
            {
                m_invocations.Remove(msg.MessageId);
            }
            return resp;
        }

        public void RegisterCallback(long msgid, T callback)
        {
            if (callback == null)
            {
                return;
            }

            // A null callback is never stored, so ResolveCallback returning default cannot be told
            // apart from an id that was never registered.
            m_invocations.Add(msgid, callback);
        }

        public void RemoveCallback(long msgid)
        {
            m_invocations.Remove(msgid);
        }

        public bool Resolve(long msgId, Action<T> onResp) 
        {
            // For an unknown id this returns false without invoking onResp. A found entry is
            // removed even when onResp is null, so the callback is lost in that case.
            if (!m_invocations.ContainsKey(msgId))
            {
                return false;
            }

            var callback = m_invocations[msgId];
            m_invocations.Remove(msgId);

            if (callback != null && onResp != null)
            {
                onResp(callback);
            }
            return true;
        }

        public T ResolveCallback(long msgId)
        {
            if (!m_invocations.ContainsKey(msgId))
            {
                return default(T);
            }

            var callback = m_invocations[msgId];
            m_invocations.Remove(msgId);

            return callback;
        }
    }
}
