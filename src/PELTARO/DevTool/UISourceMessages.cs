/*
 * Plain data types traded with the UI client: draw commands grouped into frames, incoming events
 * and listeners, outgoing actions, eval requests and replies, and a typed message envelope with an
 * optional timestamp.
 */
using System;
using System.Collections.Generic;

namespace PELTARO.DevTool
{
    public class UIDefineData
    {
        public string key;
        public UIDefineType type;
        public object value;
        public UIDefineData(UIDefineType type, string key, object value)
        {
            this.key = key;
            this.type = type;
            this.value = value;
        }
    }

    public class UIEvalData
    {
        public int id;
        public string code;
        public bool ret;
        public UIEvalData(int id, string code, bool ret)
        {
            this.id = id;
            this.code = code;
            this.ret = ret;
        }
    }
    public class UIEvalRetData
    {
        public int id;
        public object ret;

        public UIEvalRetData(int id, object ret)
        {
            this.id = id;
            this.ret = ret;
        }
    }


    public class UIActionData
    {
        /// <summary>
        /// Made by UIContext as the action type name plus a counter, such as "Toast-0"; a query's
        /// reply event uses this id to find its listener.
        /// </summary>
        public string id;
        public UIActionType action;
        public object data;

        public UIActionData(string id, UIActionType action, object data)
        {
            this.id = id;
            this.action = action;
            this.data = data;
        }
    }


    public class UIMessage
    {
        public UIMessageType type;
        /// <summary>
        /// Stays 0 until attachTs is called; after that it holds the Unix time in whole seconds.
        /// </summary>
        public long ts;
        public UIMessage(UIMessageType type)
        {
            this.type = type;
        }
        public void attachTs()
        {
            ts = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
    public class UIMessage<T> : UIMessage
    {
        public T data;
        public UIMessage(UIMessageType type, T data) : base(type)
        {
            this.data = data;
        }
    }

    public class UIFrameData
    {
        public int frameid;
        /// <summary>
        /// Starts as an empty list, so commands can be added at once.
        /// </summary>
        public List<UIDrawCmd> draw_commands = new List<UIDrawCmd>();
    }
    public class UIDrawCmd
    {
        public UIDrawCmdType cmd;
        /// <summary>
        /// May be null; UIDrawCmdBuilder creates the dictionary on its first write.
        /// </summary>
        public Dictionary<string, object> parameters;
    }

    public class UIEventData
    {
        public string id;
        /// <summary>
        /// Event name, such as "click", "finish", "change" or "result", matched against the
        /// handlers registered in UIContext.
        /// </summary>
        public string evt;
        public object data;
    }


    public class UIEventListener
    {
        public string id;
        public string type;
    }
}
