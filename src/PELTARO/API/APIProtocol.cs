/*
 * Routes API messages between C# receivers and a native Android dispatcher class reached through
 * JNI. Receivers register per protocol. For each receiver type, a reflection scan binds the
 * methods marked [APIMethod]. An incoming message's method name picks one of those methods, and
 * its parameters are filled from the message data by key and converted by APIHelper. Outgoing
 * sends reach the native side and then any receivers registered as remote. Synchronous calls try
 * native first and fall back to the remote receivers. A reply whose id matches a pending
 * SendWithReturn callback goes to that callback instead of normal dispatch. Static hooks can take
 * over the send, call and receive paths.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;

namespace PELTARO.API
{
    public class APIDispatcher : SingletonMonoBehaviourClass<APIDispatcher>
    {
        /// <summary>
        /// Maps each protocol to its local receivers; onReceive fans an incoming message out to
        /// every wrapper in the list, in registration order.
        /// </summary>
        Dictionary<string, List<IAPIReflectionWrap>> m_protocolRegisted = new Dictionary<string, List<IAPIReflectionWrap>>();
        /// <summary>
        /// Maps a category name to the protocol names registered under it by registReceiver, with
        /// no duplicate names per category.
        /// </summary>
        Dictionary<string, List<string>> m_protocolCategories = new Dictionary<string, List<string>>();
        /// <summary>
        /// Holds pending SendWithReturn callbacks keyed by message id; OnReceiveMsg_Impl checks
        /// this table before normal dispatch.
        /// </summary>
        APICallbackResolver<Action<APIMessage>> s_sendWithRetCallbacks = new APICallbackResolver<Action<APIMessage>>();
        /// <summary>
        /// Holds the id of the message whose handler is currently running, or 0 outside any
        /// handler; Emit sets it around each handler invocation.
        /// </summary>
        public static long ContextMsgId { get; private set; } = 0;
        /// <summary>
        /// Saves the outer ContextMsgId values, so nested dispatch restores the previous id on
        /// PopMsgId.
        /// </summary>
        static Stack<long> s_CtxMsgIdStack = new Stack<long>();
        /// <summary>
        /// Holds ids queued by SetNextMsgId; each send pops the most recently queued one, last in
        /// first out.
        /// </summary>
        static Stack<long> s_NextSendMsgId = new Stack<long>();


        /// <summary>
        /// Must be paired with PopMsgId; Emit does this in try/finally, so an exception in a
        /// handler still restores the outer id.
        /// </summary>
        public static void PushMsgId(long msgid) {
            s_CtxMsgIdStack.Push(ContextMsgId);
            ContextMsgId = msgid;
        }

        public static void SetNextMsgId(long msgid)
        {
            s_NextSendMsgId.Push(msgid);
        }
        
        public static void PopMsgId() {
            // An unbalanced pop is ignored rather than throwing on an empty stack, and it leaves
            // ContextMsgId unchanged.
            if (s_CtxMsgIdStack.Count == 0) return;
            ContextMsgId = s_CtxMsgIdStack.Pop();
        }

        public List<string> queryRemoteProtocols(string category)
        {
            // A null or empty category returns null instead of querying the native side.
            if (string.IsNullOrEmpty(category))
            {
                return null;
            }

            return QueryProtocols(category);
        }

        /// <summary>
        /// Registers a receiver for incoming messages of one protocol, optionally listing that
        /// protocol under categories; the protocol entry is created even when the receiver turns
        /// out to be a duplicate.
        /// </summary>
        public void registReceiver<T>(T receiver, string protocol, IList<string> categories = null) where T: IAPIReceiver
        {
            // A fresh wrapper is made on every call; duplicates are found through
            // APIReflectionWrap.Equals, which compares receivers, so registering the same receiver
            // twice for one protocol adds it only once.
            var reflectionWrap = new APIReflectionWrap<T>(receiver);
            List<IAPIReflectionWrap> protocols = null;

            if (m_protocolRegisted.ContainsKey(protocol))
            {
                protocols = m_protocolRegisted[protocol];
            }
            else
            {
                protocols = new List<IAPIReflectionWrap>();
                m_protocolRegisted.Add(protocol, protocols);
            }

            // Categories are recorded only for a new receiver; a duplicate registration skips both
            // the category update and the add.
            if (!protocols.Contains(reflectionWrap))
            {
                if (categories != null)
                {
                    foreach (var category in categories)
                    {
                        List<string> registed;
                        if (!m_protocolCategories.TryGetValue(category, out registed))
                        {
                            registed = new List<string>();
                            m_protocolCategories.Add(category, registed);
                        }

                        if (!registed.Contains(protocol))
                        {
                            registed.Add(protocol);
                        }
                    }
                }

                PELTAROFramework.Log($"CISAPI Protocol - regist  protocol:{protocol} instance:{receiver.ToString()} hash:{receiver.GetHashCode()}", false);
                protocols.Add(reflectionWrap);
            }
        }

        public void onReceive(APIMessage msg)
        {
            // msg must not be null, because its Protocol is read before any check; an unknown
            // protocol is logged and dropped.
            var protocol = msg.Protocol;
            if (!m_protocolRegisted.ContainsKey(protocol))
            {
                Debug.Log("[APIProtocol]Error receiver is null:" + protocol);
                return;
            }

            var receivers = m_protocolRegisted[protocol];
            // Every receiver of the protocol is offered the message; each wrapper ignores method
            // names its type did not bind.
            foreach (var receiver in receivers)
            {
                receiver.Emit(msg);
            }
        }

        public long send(APIMessage msg)
        {
            // An id queued by SetNextMsgId is consumed by exactly this send and applied through
            // setMsgId before any hook or dispatch sees the message.
            if (s_NextSendMsgId.Count > 0)
            {
                msg.setMsgId(s_NextSendMsgId.Pop());
            }

            // An installed hook replaces both native and remote delivery, and the message's id is
            // still returned.
            if (HOOK_SEND_MSG != null)
            {
                HOOK_SEND_MSG(msg);
                return msg.MessageId;
            }
            else
            {
                return send_Impl(msg);
            }
        }

        public long send_Impl(APIMessage msg)
        {
            // The native side receives the message first, then any receivers registered as remote
            // for the same protocol.
            OnSendMsg(msg);
            OnSendMsgRemote(msg);
            return msg.MessageId;
        }

        public void SendWithReturn(APIMessage msg, Action<APIMessage> callback)
        {
            if (msg == null)
            {
                return;
            }

            // The callback is registered after send because send may replace the message id, and
            // the reply is matched on the id that send returns.
            var msgid = send(msg);
            if (callback != null)
            {
                s_sendWithRetCallbacks.RegisterCallback(msgid, callback);
            }
        }

        public async Task<APIMessage> SendWithReturnAsync(APIMessage msg)
        {
            if (msg == null)
            {
                return null;
            }

            // The task completes only when a reply with the same id reaches OnReceiveMsg_Impl; if
            // no reply ever arrives, the awaited task never finishes.
            var source = new TaskCompletionSource<APIMessage>();
            SendWithReturn(msg, ret =>
            {
                Helper.SafeExec(() => { 
                    source.TrySetResult(ret); 
                });
            });
            return await source.Task;
        }

        private bool ResolveSendWithReturn(APIMessage msg)
        {
            if (msg == null)
            {
                return false;
            }

            // ResolveCallback removes the entry, so a second reply with the same id returns false
            // here and falls through to onReceive.
            var callback = s_sendWithRetCallbacks.ResolveCallback(msg.MessageId);
            if (callback == null)
            {
                return false;
            }

            callback(msg);
            return true;
        }

        /// <summary>
        /// Synchronous request: returns the response message, or null when neither the native side
        /// nor any remote receiver answers.
        /// </summary>
        public APIMessage call(APIMessage msg)
        {
            if (HOOK_SEND_CALL != null)
            {
                return HOOK_SEND_CALL(msg);
            }
            else
            {
                return call_Impl(msg);
            }
        }
        
        public APIMessage call_Impl(APIMessage msg)
        {
            // The native answer comes back as a JSON string; if parsing it yields null, the remote
            // receivers are asked instead.
            var MsgResp = APIMessage.ParseFromJson(OnSendMsgCall(msg));
            if (MsgResp == null)
            {
                MsgResp = OnSendMsgCallRemote(msg);
            }

            return MsgResp;
        }

        /// <summary>
        /// The first call returns 1, then 2, and so on; the counter is static and shared by every
        /// dispatcher.
        /// </summary>
        public static long genMsgId()
        {
            s_msgIdAccu++;
            return s_msgIdAccu;
        }

        // for native(C#) methods invoke
        static long s_msgIdAccu = 0;
        
        /// <summary>
        /// When set, each hook takes over its whole path: send skips send_Impl, call skips
        /// call_Impl and OnReceiveMsg skips OnReceiveMsg_Impl; a hook can call the _Impl method to
        /// keep the default behaviour.
        /// </summary>
        public static Action<APIMessage> HOOK_SEND_MSG;
        public static Func<APIMessage, APIMessage> HOOK_SEND_CALL;
        public static Action<string> HOOK_RECEIVE_MSG;
        [PELTARONativeCallback]
        public void OnReceiveMsg(string msgjson)
        {
            if (HOOK_RECEIVE_MSG != null)
            {
                HOOK_RECEIVE_MSG(msgjson);
            }
            else
            {
                OnReceiveMsg_Impl(msgjson);
            }
        }

        public void OnReceiveMsg_Impl(string msgjson)
        {
            var msg = APIMessage.ParseFromJson(msgjson);
            if (msg != null)
            {
                // A reply matching a pending SendWithReturn id goes only to that callback; any
                // other message is dispatched by its protocol.
                if (!ResolveSendWithReturn(msg)) {
                    onReceive(msg);
                }
            }
            else
            {
                Debug.LogError("[APIProtocol] parse message failed");
            }
        }

        // for C#(java) methods invoke
        static AndroidJavaClass _s_classDispatcher;
        /// <summary>
        /// A JNI handle to the native dispatcher class, created lazily on first use and then reused
        /// by every static call.
        /// </summary>
        static AndroidJavaClass s_classDispatcher
        {
            get
            {
                if (_s_classDispatcher == null)
                {
                    _s_classDispatcher = new AndroidJavaClass("com.peltaro.cisframework.PELTAROApiDispatcher");
                }
                return _s_classDispatcher;
            }
        }

        string OnSendMsgCall(APIMessage msg)
        {
            var msgjson = msg.serializeToJson();
            // A blocking JNI call whose returned string call_Impl parses as the response.
            return s_classDispatcher.CallStatic<string>("CISAPIProtocol_Receive_Call", new object[] { msgjson });
        }

        List<string> QueryProtocols(string category)
        {
            string msgsJson = "[]";
            // The initial "[]" is overwritten by the JNI result; an empty result, or a decode that
            // returns null, becomes an empty list.
            msgsJson = s_classDispatcher.CallStatic<string>("CISAPIProtocol_QueryProtocols", new object[] { category });
            List<string> protocols = string.IsNullOrEmpty(msgsJson)? null : JsonHelper.jsonDecode<List<string>>(msgsJson);
            if (protocols == null)
            {
                protocols = new List<string>();
            }

            // Every remote protocol name is appended whatever the category, after the native
            // names.
            protocols.AddRange(new List<string>(m_RemoteProtocolRegisted.Keys));
            return protocols;
        }

        void OnSendMsg(APIMessage msg)
        {
            var msgjson = msg.serializeToJson();
            // One-way JNI call; no value comes back from the native side here.
            s_classDispatcher.CallStatic("CISAPIProtocol_Receive", new object[] { msgjson });
        }



        /// <summary>
        /// Holds receivers registered as remote; they get outgoing sends and calls through this
        /// dispatcher, not messages arriving from the native side.
        /// </summary>
        Dictionary<string, List<IAPIReflectionWrap>> m_RemoteProtocolRegisted = new Dictionary<string, List<IAPIReflectionWrap>>();
        /// <summary>
        /// Maps categories to protocols for remote registrations, filled the same way as
        /// m_protocolCategories.
        /// </summary>
        Dictionary<string, List<string>>  m_RemoteProtocolCategories = new Dictionary<string, List<string>>();

        /// <summary>
        /// Follows the same registration and duplicate rules as registReceiver, but writes into the
        /// remote tables.
        /// </summary>
        public void RegistRemoteReceiver<T>(T receiver, string protocol, IList<string> categories = null) where T : IAPIReceiver
        {
            var reflectionWrap = new APIReflectionWrap<T>(receiver);
            List<IAPIReflectionWrap> protocols = null;

            if (m_RemoteProtocolRegisted.ContainsKey(protocol))
            {
                protocols = m_RemoteProtocolRegisted[protocol];
            }
            else
            {
                protocols = new List<IAPIReflectionWrap>();
                m_RemoteProtocolRegisted.Add(protocol, protocols);
            }

            if (!protocols.Contains(reflectionWrap))
            {
                if (categories != null)
                {
                    foreach (var category in categories)
                    {
                        List<string> registed;
                        if (!m_RemoteProtocolCategories.TryGetValue(category, out registed))
                        {
                            registed = new List<string>();
                            m_RemoteProtocolCategories.Add(category, registed);
                        }

                        if (!registed.Contains(protocol))
                        {
                            registed.Add(protocol);
                        }
                    }
                }

                Debug.Log($"CISAPI Remote Protocol - regist  protocol:{protocol} instance:{receiver.ToString()} hash:{receiver.GetHashCode()}");
                protocols.Add(reflectionWrap);
            }
        }

        private void OnSendMsgRemote(APIMessage msg)
        {
            if (msg == null)
            {
                return;
            }

            // Protocols with no remote receiver are skipped silently; native delivery has already
            // happened in send_Impl.
            if (!m_RemoteProtocolRegisted.ContainsKey(msg.Protocol))
            {
                return;
            }

            var receivers = m_RemoteProtocolRegisted[msg.Protocol];
            foreach (var receiver in receivers)
            {
                receiver.Emit(msg);
            }
        }

        private APIMessage OnSendMsgCallRemote(APIMessage msg)
        {
            if (msg == null)
            {
                return null;
            }

            if (!m_RemoteProtocolRegisted.ContainsKey(msg.Protocol))
            {
                return null;
            }

            var receivers = m_RemoteProtocolRegisted[msg.Protocol];
            // The first non-null response wins, in registration order, and later receivers are not
            // asked.
            foreach (var receiver in receivers)
            {
                APIMessage msgResp = receiver.EmitWithReturn(msg);
                if (msgResp != null)
                {
                    return msgResp;
                }
            }

            return null;
        }

        /// <summary>
        /// Type-erased view of APIReflectionWrap&lt;T&gt;, so receivers of different types can
        /// share one list.
        /// </summary>
        interface IAPIReflectionWrap
        {
            void Emit(APIMessage msg);
            APIMessage EmitWithReturn(APIMessage msg);
        }

        /// <summary>
        /// Binds one reflected method to message data: each parameter maps to a key, which is its
        /// APIParam key if it has one and its own name otherwise.
        /// </summary>
        class APIMethodWrap
        {
            MethodInfo m_methodInfo;
            List<string> m_paramMap = new List<string>();

            List<ParameterInfo> m_paramInfoMap = new List<ParameterInfo>();

            public APIMethodWrap(MethodInfo method) {
                // A null method leaves m_methodInfo null and both maps empty.
                if (method == null)
                {
                    return;
                }
                m_methodInfo = method;

                //param list init
                var prms = method.GetParameters();
                foreach (var prmInfo in prms)
                {
                    var attrPrm = System.Attribute.GetCustomAttribute(prmInfo, typeof(APIParamAttribute)) as APIParamAttribute;
                    m_paramInfoMap.Add(prmInfo);
                    if (attrPrm != null)
                    {
                        m_paramMap.Add(attrPrm.key);
                        continue;
                    }
                    m_paramMap.Add(prmInfo.Name);
                }
            }

            /// <summary>
            /// Builds the argument array in parameter order. For onMessageNative with data
            /// {str:"Hello", int:10}, the keys "str" and "int" give ["Hello", 10]. A missing key
            /// yields a new default instance for primitive types (0 for int) or null otherwise, and
            /// is logged.
            /// </summary>
            object[] formatParameter(Hashtable parameters)
            {
                var prmList = new List<object>();
                int count = m_paramMap.Count;
                for (int i = 0; i < count; i++)
                {
                    var key = m_paramMap[i];
                    var info = m_paramInfoMap[i];
                    if (parameters.ContainsKey(key))
                    {
                        // Values are turned into strings first and then parsed again, so 10
                        // becomes "10" and then goes through int.Parse; a null value reaches the
                        // converter as null.
                        object obj = APIHelper.TypeConvert(parameters[key]?.ToString(), info.ParameterType);
                        prmList.Add(obj);
                    }
                    else
                    {
                        if (info.ParameterType.IsPrimitive)
                        {
                            prmList.Add(Activator.CreateInstance(info.ParameterType));
                        }
                        else
                        {
                            prmList.Add(null);
                        }
                        PELTAROFramework.Log($"Invalid Method define:({m_methodInfo.Name}) param: ({key})", false);
                    }
                }

                return prmList.ToArray();
            }

            /// <summary>
            /// Static methods are invoked with a null target, so the same binding serves both
            /// static and instance handlers.
            /// </summary>
            public void EmitCall(IAPIReceiver instance, Hashtable parameters)
            {
                if (m_methodInfo.IsStatic)
                {
                    call(null, parameters);
                }
                else
                {
                    call(instance, parameters);
                }
            }
            
            /// <summary>
            /// The handler's return value is cast to T, so a handler reached through a call must
            /// return an APIMessage or null.
            /// </summary>
            public T EmitCallWithReturn<T>(IAPIReceiver instance, Hashtable parameters)
            {
                if (m_methodInfo.IsStatic)
                {
                    return call<T>(null, parameters);
                }
                else
                {
                    return call<T>(instance, parameters);
                }
            }
            
            #region runtime call type wrap

            public T call<T>(IAPIReceiver instance, Hashtable parameters)
            {
                return (T)m_methodInfo.Invoke(instance, formatParameter(parameters));
            }

            public void call(IAPIReceiver instance, Hashtable parameters)
            {
                var prms = formatParameter(parameters);
                m_methodInfo.Invoke(instance, prms);
            }

            public void callStatic(Hashtable parameters)
            {
                m_methodInfo.Invoke(null, formatParameter(parameters));
            }

            public T callStatic<T>(Hashtable parameters)
            {
                return (T)m_methodInfo.Invoke(null, formatParameter(parameters));
            }
            #endregion
        }
        
        /// <summary>
        /// Binding table per receiver type: the static constructor runs once for each T and fills
        /// s_apiBindingInfo from its methods.
        /// </summary>
        class APIReflectionWrap<T> : IAPIReflectionWrap where T : IAPIReceiver
        {
            T m_receiver;

            static Dictionary<string, APIMethodWrap> s_apiBindingInfo;

            static APIReflectionWrap()
            {
                s_apiBindingInfo = new Dictionary<string, APIMethodWrap>();
                //scaning methods
                var methods = typeof(T).GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
                var attrUserEvent = typeof(APIMethodAttribute);
                foreach (var method in methods)
                {
                    if (System.Attribute.IsDefined(method, attrUserEvent))
                    {
                        var wrap = new APIMethodWrap(method);
                        foreach (var attr in System.Attribute.GetCustomAttributes(method))
                        {
                            if (attr is APIMethodAttribute)
                            {
                                var attrVal = (attr as APIMethodAttribute).method;
                                // If two methods declare the same method name, the one met later
                                // in reflection order replaces the earlier binding.
                                if (s_apiBindingInfo.ContainsKey(attrVal))
                                {
                                    s_apiBindingInfo[attrVal] = wrap;
                                }
                                else
                                {
                                    s_apiBindingInfo.Add(attrVal, wrap);
                                }
                            }
                        }
                    }
                }
            }

            public APIReflectionWrap(T receiver) {
                // A null receiver leaves m_receiver unset.
                if (receiver == null)
                {
                    return;
                }
                m_receiver = receiver;
            }

            public void Emit(APIMessage msg)
            {
                // A method name that T has no binding for is ignored, which lets every receiver of
                // a protocol be offered every message.
                var method = msg.Method;
                var parameters = msg.DataToHashtable();
                if (s_apiBindingInfo.ContainsKey(method))
                {
                    PushMsgId(msg.MessageId);
                    try
                    {
                        s_apiBindingInfo[method].EmitCall(m_receiver, parameters);
                    }
                    finally
                    {
                        PopMsgId();
                    }
                }
            }

            public APIMessage EmitWithReturn(APIMessage msg)
            {
                var method = msg.Method;
                var parameters = msg.DataToHashtable();
                if (s_apiBindingInfo.ContainsKey(method))
                {
                    // Unlike Emit, this does not push ContextMsgId; an unbound method returns
                    // null, so OnSendMsgCallRemote moves on to the next receiver.
                    return  s_apiBindingInfo[method].EmitCallWithReturn<APIMessage>(m_receiver, parameters);
                }

                return null;
            }

            /// <summary>
            /// Equality depends only on the receiver; List.Contains in both registration methods
            /// relies on it to detect duplicates.
            /// </summary>
            public override bool Equals(object obj)
            {
                var objType = obj as APIReflectionWrap<T>;
                if (objType == null)
                {
                    return false;
                }
                return objType.m_receiver.Equals(m_receiver);
            }
        }
    }

    /// <summary>
    /// Converts string values from message data into handler parameter types.
    /// </summary>
    public static class APIHelper
    {
        static Dictionary<Type, Func<string, object>> s_converter;
        static APIHelper()
        {
            var map = new Dictionary<Type, Func<string, object>>();
            map.Add(typeof(bool), (obj) => {
                return bool.Parse(obj);
            });
            map.Add(typeof(byte), (obj) => {
                return byte.Parse(obj);
            });
            map.Add(typeof(uint), (obj) => {
                return uint.Parse(obj);
            });
            map.Add(typeof(ulong), (obj) => {
                return ulong.Parse(obj);
            });
            map.Add(typeof(float), (obj) => {
                return float.Parse(obj);
            });
            map.Add(typeof(double), (obj) => {
                return double.Parse(obj);
            });
            map.Add(typeof(int), (obj) => {
                return int.Parse(obj);
            });
            map.Add(typeof(long), (obj) => {
                return long.Parse(obj);
            });
            map.Add(typeof(string), (obj) => {
                return obj;
            });

            s_converter = map;
        }

        public static bool IsPrimitiveType(Type t)
        {
            // Only primitives and string count as simple; enums and structs such as DateTime take
            // the JSON path.
            return t.IsPrimitive || t == typeof(string);
        }

        public static object TypeConvert(string obj, Type tartype)
        {
            if (IsPrimitiveType(tartype))
            {
                // Simple types use the matching Parse from the table, e.g. "3.5" becomes the
                // double 3.5; anything else is deserialized as JSON into the target type.
                return s_converter[tartype].Invoke(obj);
            }
            return JsonConvert.DeserializeObject(obj, tartype);
        }
    }
}
