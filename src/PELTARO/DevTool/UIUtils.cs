/*
 * Builds each dev tool frame as a flat list of draw commands, along with the event handlers and
 * one-shot actions tied to them. A page calls beginFrame, then element methods such as Button or
 * FormInput; each appends a UIDrawCmd and returns a UIDrawCmdBuilder that adds classes or style to
 * that same command. endFrame returns the finished frame. Interactive elements take ids from
 * per-type counters that reset every frame, so an element drawn in the same order keeps its id and
 * its handler entry is overwritten, not duplicated. dispatchEvent routes incoming events by id and
 * event name, and GetAllActionData drains queued toasts and queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PELTARO.DevTool
{
    public class UIStyle
    {
        public System.Collections.Hashtable data = new System.Collections.Hashtable();
        /// <summary>
        /// 设置样式
        /// </summary>
        public UIStyle attr(string key, object value)
        {
            // Hashtable.Add throws ArgumentException when the key is already present, so each
            // style key can be set only once per UIStyle.
            data.Add(key, value);
            return this;
        }
        /// <summary>
        /// 设置样式
        /// </summary>
        public UIStyle attr(CSS csstype, object value)
        {
            // Enum names can't hold hyphens, so underscores stand in for them: a name such as
            // background_color becomes the CSS key background-color.
            data.Add(csstype.ToString().Replace('_', '-'), value);
            return this;
        }

    }
    /// <summary>
    /// 绘制命令构造器
    /// </summary>
    public class UIDrawCmdBuilder
    {
        /// <summary>
        /// The builder edits this command in place. The same object already sits in the frame, so
        /// changes made after pushCmd still show in the frame.
        /// </summary>
        public UIDrawCmd cmd;
        public UIDrawCmdBuilder(UIDrawCmd cmd)
        {
            this.cmd = cmd;
        }
        /// <summary>
        /// 添加css类
        /// </summary>
        public UIDrawCmdBuilder classes(params string[] classdef)
        {
            // New classes come first, then any already present; nulls and repeats are dropped,
            // keeping the first one. For example, existing ["btn-primary"] plus classes("x",
            // "btn-primary") gives ["x", "btn-primary"].
            var c = new List<string>(classdef);
            // The stored value is merged only if it is a List<string>; anything else under "class"
            // is replaced.
            var temp = ParamGet("class") as List<String>;
            if (temp != null)
                c.AddRange(temp);
            ParamUpdateOrAdd("class", c.Where(s => s != null).Distinct().ToList());
            return this;
        }
        public UIDrawCmdBuilder theme(UIButtonTheme theme)
        {
            ParamUpdateOrAdd("theme", theme.ToString());
            return this;
        }
        public UIDrawCmdBuilder style(System.Collections.Hashtable css)
        {
            // Replaces any earlier style on the command rather than merging keys.
            ParamUpdateOrAdd("style", css);
            return this;
        }
        /// <summary>
        /// 设置样式
        /// </summary>
        public UIDrawCmdBuilder style(UIStyle style)
        {
            // Stores the UIStyle's hashtable itself, so later attr calls on that UIStyle also
            // change this command.
            ParamUpdateOrAdd("style", style.data);
            return this;
        }
        void ParamUpdateOrAdd(string key, object val)
        {
            // Commands made outside pushCmd can have null parameters, so the dictionary is created
            // on demand.
            if (cmd.parameters == null)
                cmd.parameters = new Dictionary<string, object>();
            var parameters = cmd.parameters;
            if (parameters.ContainsKey(key))
            {
                parameters[key] = val;
            }
            else
            {
                parameters.Add(key, val);
            }
        }
        object ParamGet(string key)
        {
            var prams = cmd.parameters;
            if(prams == null)
                return null;
            if (prams.ContainsKey(key))
                return prams[key];
            return null;
        }
    }

    public class UIContext
    {

        /// <summary>
        /// Handlers keyed first by element id, then by event name. beginFrame doesn't clear them,
        /// so they last until replaced, or until a "result" event removes them.
        /// </summary>
        Dictionary<string, Dictionary<string, Action<object>>> m_eventRegister = new Dictionary<string, Dictionary<string, Action<object>>>();
        /// <summary>
        /// Per-type counters for element ids; each value is reset to -1 at the start of every
        /// frame.
        /// </summary>
        Dictionary<UIDrawCmdType, int> m_idBuilder = new Dictionary<UIDrawCmdType, int>();
        /// <summary>
        /// Action counters never reset, so action ids keep growing for the life of the context.
        /// </summary>
        Dictionary<UIActionType, int> m_actionIds = new Dictionary<UIActionType, int>();
        UIFrameData m_data;
        List<UIActionData> m_actions = new List<UIActionData>();
        List<UIActionData> m_actionBuffered = new List<UIActionData>();
        public void Attatch(UIContext ctx)
        {
            // Shares the frame, handler table, element id counters and both action lists with the
            // other context by reference, so commands and actions pushed here land in its frame
            // and queue. The action id counters stay separate.
            m_data = ctx.m_data;
            m_eventRegister = ctx.m_eventRegister;
            m_idBuilder = ctx.m_idBuilder;
            m_actions = ctx.m_actions;
            m_actionBuffered = ctx.m_actionBuffered;
        }
        /* Events */
        public bool dispatchEvent(UIEventData evt)
        {
            // An event is handled only when a handler exists for both its id and its event name;
            // otherwise it returns false and nothing runs.
            if (!m_eventRegister.ContainsKey(evt.id))
                return false;
            var bindings = m_eventRegister[evt.id];
            if (bindings == null)
                return false;
            if (!bindings.ContainsKey(evt.evt))
                return false;
            var an = bindings[evt.evt];
            if (an != null)
            {
                an(evt.data);
                // A "result" event answers a one-shot query, so the whole id entry is dropped
                // after the handler runs.
                if(evt.evt == "result")
                {
                    m_eventRegister.Remove(evt.id);
                }
                return true;
            }
            return false;
        }
        public List<UIActionData> GetAllActionData()
        {
            // The two lists swap roles: the filled list is returned, and the other one is cleared
            // to collect new actions. The returned list is cleared on the next call that finds
            // actions, so callers must use it before then. Null means nothing is pending.
            if(m_actions.Count > 0)
            {
                var tmp = m_actions;
                m_actions = m_actionBuffered;
                m_actions.Clear();
                m_actionBuffered = tmp;
                return tmp;
            }
            return null;
        }
        /* Frame start end */
        public UIContext beginFrame()
        {
            // Each frame gets a new object; the earlier frame is left as it was for whoever took
            // it from endFrame.
            m_data = new UIFrameData();
            ClearIdBuilder();
            return this;
        }
        public UIDrawCmdBuilder pushCmd(UIDrawCmdType type, Dictionary<string, object> parameter = null)
        {
            var cmd = new UIDrawCmd();
            cmd.cmd = type;
            // Must follow beginFrame: m_data is null before the first frame, and adding a command
            // would throw.
            cmd.parameters = parameter ?? new Dictionary<string, object>();
            m_data.draw_commands.Add(cmd);
            return new UIDrawCmdBuilder(cmd);
        }
        public void pushEventListener(string id, string evt, Action<object> action)
        {
            if (action == null)
                return;
            var evtlist = new UIEventListener();
            evtlist.id = id;
            evtlist.type = evt;

            var register = m_eventRegister;
            if (!register.TryGetValue(id, out var bindings))
            {
                bindings = new Dictionary<string, Action<object>>();
                register.Add(id, bindings);
            }
            if (bindings.ContainsKey(evt))
            {
                bindings[evt] = action;
            }
            else
            {
                bindings.Add(evt, action);
            }
        }
        
        private void ClearIdBuilder()
        {
            // The keys are copied to a list, because a dictionary can't be written while it is
            // being enumerated.
            var keys = new List<UIDrawCmdType>(m_idBuilder.Keys);
            foreach (var type in keys)
            {
                // -1 makes the next generateItemId increment to 0, so the first element of each
                // type in every frame gets index 0.
                m_idBuilder[type] = -1;
            }
        }
        public UIFrameData endFrame()
        {
            return m_data;
        }
        string generateActionId(UIActionType type)
        {
            if (!m_actionIds.ContainsKey(type))
            {
                m_actionIds.Add(type, 0);
            }
            var cnt = m_actionIds[type];
            m_actionIds[type] = cnt + 1;
            // For example, the first toast gets "Toast-0" and the next "Toast-1".
            return $"{type.ToString()}-{cnt}";
        }
        string generateItemId(UIDrawCmdType type)
        {
            var idMap = m_idBuilder;
            var cnt = 0;
            // For Button, the first call ever adds 0 and returns "Button-0", and the next returns
            // "Button-1". After beginFrame resets the count to -1, the next call returns
            // "Button-0" again.
            if (idMap.ContainsKey(type))
            {
                cnt = idMap[type];
                cnt++;
                idMap[type] = cnt;
            }
            else
            {
                idMap.Add(type, 0);
            }
            return $"{type.ToString()}-{cnt}";
        }
        public UIDrawCmdBuilder HTML(string html)
        {
            // Trim throws on a null string, so html must not be null.
            return pushCmd(UIDrawCmdType.HTML, new Dictionary<string, object>
            {
                { "html",html.Trim() }
            });
        }
        public UIDrawCmdBuilder Element(string tag, string text)
        {
            var param = new Dictionary<string, object>
            {
                { "tag", tag }
            };
            // The text key is left out entirely when text is null or empty.
            if (!string.IsNullOrEmpty(text))
            {
                param.Add("text", text);
            }
            return pushCmd(UIDrawCmdType.Element, param);
        }
        public UIDrawCmdBuilder Button(string text, Action click = null)
        {
            return Button(text, UIButtonTheme.primary, click);
        }
        public UIDrawCmdBuilder Button(string text, UIButtonTheme theme = UIButtonTheme.primary, Action click = null)
        {
            var id = generateItemId(UIDrawCmdType.Button);
            // The wrapper ignores the event data. The "click" flag tells the client whether to
            // report clicks for this id.
            if (click != null)
                pushEventListener(id, "click", (data) => { click(); });
            // The theme becomes the class "btn-" plus the enum name, such as btn-primary.
            return pushCmd(UIDrawCmdType.Button, new Dictionary<string, object>{
                {"text", text},
                {"click", click != null },
                {"id", id}
            }).classes("btn-" + theme.ToString());
        }
        public UIDrawCmdBuilder Alert(string text, UIButtonTheme theme = UIButtonTheme.primary)
        {
            return pushCmd(UIDrawCmdType.Alert, new Dictionary<string, object> {
                { "text",text },
            });
        }
        public UIDrawCmdBuilder BeginGroup(string padding = "3px")
        {
            return pushCmd(UIDrawCmdType.BeginGroup, new Dictionary<string, object> {
                { "padding",padding }
            });
        }
        public UIDrawCmdBuilder EndGroup()
        {
            return pushCmd(UIDrawCmdType.EndGroup);
        }
        public UIDrawCmdBuilder Text(string text, string tag = "p")
        {
            return pushCmd(UIDrawCmdType.Text, new Dictionary<string, object> {
                { "text", text },
                { "tag", tag }
            });
        }
        public UIDrawCmdBuilder Input(string label, string text, Action<string> onfinish = null)
        {
            var id = generateItemId(UIDrawCmdType.Input);
            // The value comes in as object and is cast to string; a value that isn't a string
            // throws InvalidCastException inside the handler.
            if (onfinish != null)
                pushEventListener(id, "finish", (val) => { onfinish((string)val); });
            return pushCmd(UIDrawCmdType.Input, new Dictionary<string, object>{
                { "label",label },
                { "text",text },
                { "id",id },
                { "finish", onfinish != null}
            });
        }
        public UIDrawCmdBuilder SidebarBegin(string id, string text, Action<string> click = null)
        {
            // Here the caller supplies the id, not the counters, so reusing an id replaces that
            // id's earlier click handler. The handler gets the clicked item's key.
            if (click != null)
                pushEventListener(id, "click", (key) => { click((string)key); });
            return pushCmd(UIDrawCmdType.SidebarBegin, new Dictionary<string, object> {
                {"id", id },
                {"text", text},
                {"click", click != null }
            });
        }
        public UIDrawCmdBuilder SidebarEnd()
        {
            return pushCmd(UIDrawCmdType.SidebarEnd);
        }
        public UIDrawCmdBuilder SidebarItem(string key, string text)
        {
            return pushCmd(UIDrawCmdType.SidebarItem, new Dictionary<string, object> {
                { "key",key },
                { "text",text }
            });
        }
        public UIDrawCmdBuilder FlexBegin()
        {
            return pushCmd(UIDrawCmdType.FlexBegin);
        }
        public UIDrawCmdBuilder FlexEnd()
        {
            return pushCmd(UIDrawCmdType.FlexEnd);
        }
        public UIDrawCmdBuilder FlexItemBegin(string width = null, int? flex = null)
        {
            var args = new Dictionary<string, object>();
            // Options left null are not sent at all.
            if (width != null)
            {
                args.Add("width", width);
            }
            if (flex != null)
            {
                args.Add("flex", (int)flex);
            }
            return pushCmd(UIDrawCmdType.FlexItemBegin, args);
        }
        public UIDrawCmdBuilder FlexItemEnd()
        {
            return pushCmd(UIDrawCmdType.FlexItemEnd);
        }
        public UIDrawCmdBuilder Divider()
        {
            return pushCmd(UIDrawCmdType.Divider);
        }
        public UIDrawCmdBuilder CardBegin(string title)
        {
            return pushCmd(UIDrawCmdType.CardBegin, new Dictionary<string, object> {
                {"title",title }
            });
        }
        public UIDrawCmdBuilder CardEnd()
        {
            return pushCmd(UIDrawCmdType.CardEnd);
        }
        /// <summary>
        /// List
        /// </summary>
        public UIDrawCmdBuilder ListBegin(bool flush)
        {
            return pushCmd(UIDrawCmdType.ListBegin, new Dictionary<string, object> {
                {"flush",flush },
            });
        }
        public UIDrawCmdBuilder ListEnd()
        {
            return pushCmd(UIDrawCmdType.ListEnd);
        }
        public UIDrawCmdBuilder ListItemNext()
        {
            return pushCmd(UIDrawCmdType.ListItemNext);
        }
        /// <summary>
        /// TabBegin
        /// </summary>
        public UIDrawCmdBuilder TabBegin(Action<int> click, params string[] tabs)
        {
            var id = generateItemId(UIDrawCmdType.TabBegin);
            if (click != null)
                pushEventListener(id, "click", (val) => { click(Convert.ToInt32(val)); });
            return pushCmd(UIDrawCmdType.TabBegin, new Dictionary<string, object> {
                { "id",id },
                { "tabs",tabs}
            });
        }
        
        public UIDrawCmdBuilder TabEnd()
        {
            return pushCmd(UIDrawCmdType.TabEnd);
        }
        public UIDrawCmdBuilder CollapseBegin(string title)
        {
            // An id is made and sent, but no handler is registered for it.
            var id = generateItemId(UIDrawCmdType.CollapseBegin);
            return pushCmd(UIDrawCmdType.CollapseBegin, new Dictionary<string, object> {
                { "id", id },
                { "title",title },
            });
        }
        public UIDrawCmdBuilder CollapseEnd()
        {
            return pushCmd(UIDrawCmdType.CollapseEnd);
        }
        public UIDrawCmdBuilder FormBegin()
        {
            return pushCmd(UIDrawCmdType.FormBegin);
        }
        public UIDrawCmdBuilder FormEnd()
        {
            return pushCmd(UIDrawCmdType.FormEnd);
        }
        public UIDrawCmdBuilder FormInput(string label, string text, UIInputType type, Action<string> finish = null)
        {
            var id = generateItemId(UIDrawCmdType.FormInput);
            if (finish != null)
                pushEventListener(id, "finish", (val) => { finish((string)val ?? ""); });
            return pushCmd(UIDrawCmdType.FormInput, new Dictionary<string, object> {
                { "id",id },
                { "label",label },
                { "text",text },
                { "type",type.ToString() },
                { "finish",finish != null }
            });
        }
        public UIDrawCmdBuilder FormTextArea(string label, string text, int rows = 3, Action<string> finish = null)
        {
            var id = generateItemId(UIDrawCmdType.FormTextArea);
            if (finish != null)
                pushEventListener(id, "finish", (val) => { finish((string)val ?? ""); });
            return pushCmd(UIDrawCmdType.FormTextArea, new Dictionary<string, object> {
                { "id",id },
                { "label",label },
                { "text",text },
                {"rows" ,rows },
                { "finish",finish != null }
            });
        }
        public UIDrawCmdBuilder FormSelect(string label, Dictionary<string, string> items, Action<string> change = null)
        {
            var id = generateItemId(UIDrawCmdType.FormSelect);
            if (change != null)
                pushEventListener(id, "change", (val) => { change((string)val); });
            return pushCmd(UIDrawCmdType.FormSelect, new Dictionary<string, object> {
                {"id", id },
                { "items",items },
                {"label", label },
                {"change", change != null }
            });
        }
        static Dictionary<Type, Dictionary<string, string>> s_enumTypes = new Dictionary<Type, Dictionary<string, string>>();
        /// <summary>
        /// FormSelect
        /// </summary>
        public UIDrawCmdBuilder FormSelect<T>(string label, Action<T> change = null) where T : Enum
        {
            var type = typeof(T);
            Dictionary<string, string> itemMap = null;
            if (!s_enumTypes.ContainsKey(type))
            {
                itemMap = new Dictionary<string, string>();
                // Each enum name is used as both the item key and its display text.
                foreach (var n in type.GetEnumNames())
                {
                    itemMap.Add(n, n);
                }
            }
            else { 
                itemMap = s_enumTypes[type];
            }
            // The wrapper lambda is never null, so the command always asks the client for change
            // events, even when change is null. Enum.Parse turns the chosen name back into T and
            // throws if it matches no name.
            return FormSelect(label, itemMap, (val) =>
            {
                var v = (T)Enum.Parse(type, val);
                change?.Invoke(v);
            });
        }

        public void ActionToast(string title, string msg)
        {
            // A toast is queued with no listener; nothing comes back for it.
            var id = generateActionId(UIActionType.Toast);
            var action = new UIActionData(id, UIActionType.Toast, new Dictionary<string, string> { { "title", title }, { "msg", msg } });
            m_actions.Add(action);
        }
        public void ActionQuery(string title, string msg, Action<bool> result = null, string textConfirm = "Confirm", string textCancel = "Cancel")
        {
            var id = generateActionId(UIActionType.Query);
            var action = new UIActionData(id, UIActionType.Query, new Dictionary<string, object>{
                { "title", title },
                { "msg", msg },
                {"text_confirm",textConfirm },
                { "text_cancel",textCancel },
                { "result",result != null }
            });
            // The reply comes back as a "result" event under the action id, and its value is cast
            // to bool; dispatchEvent then drops the listener.
            if (result != null)
            {
                pushEventListener(id, "result", (val) =>
                {
                    result((bool)val);
                });
            }
            m_actions.Add(action);
        }
        /* HELPERS */
        public void DrawUIResult<T>(APIResult<T> result, string msg)
        {
            // A null result passes default(T) as the data and is drawn as pending.
            DrawUIResult(result, msg, result != null ? result.data : default(T));
        }
        public void DrawUIResult(APIResult result, string msg, object data = null)
        {
            if (result == null)
            {
                UIVerifyResult(msg + " - pending",UIVerifyStatus.Pending);
                return;
            }
            if (result.success)
            {
                // The data is shown as JSON, or as "null" when there is none.
                UIVerifyResult(msg + " - success data:" + (data == null ? "null" : JsonHelper.jsonEncode(data)), UIVerifyStatus.Success);
            }
            else
            {
                UIVerifyResult(msg + " - failed error:" + result.error.ToString(), UIVerifyStatus.Failed);
            }
        }

        public UIDrawCmdBuilder UIVerifyResult(string msg, UIVerifyStatus status)
        {
            string sc = null, ic = null;
            // The status picks a colour class and icon classes. A status outside these three
            // leaves both null, which gives empty class names in the HTML.
            switch (status)
            {
                case UIVerifyStatus.Success:
                    sc = "success";ic = "fa-check-circle";
                    break;
                case UIVerifyStatus.Failed:
                    sc = "danger"; ic = "fa-exclamation-circle";
                    break;
                case UIVerifyStatus.Pending:
                    sc = "warning"; ic = "fa-circle-o-notch fa-spin";
                    break;
            }
            // msg is HTML-encoded before it is inserted, so any markup in it shows as text and
            // doesn't change the layout.
            return HTML($"<div class=\"border rounded bg-{sc} text-white\"><span style=\"flex:1\">{System.Net.WebUtility.HtmlEncode(msg)}</span><i class=\"fa {ic} fa-lg\"></i></div>")
                .style(new System.Collections.Hashtable { { "padding", "4px" }, { "display", "flex" }, { "align-items", "center" }, { "margin", "3px" } });
        }
    }
}
