/*
 * Builds and reads client-to-server messages whose whole payload lives in one JObject, Data.
 * Protocol, method and message id are kept twice: once as inherited properties and once as keys
 * inside Data, so the text from serializeToJson carries them. Create and the set methods write
 * both copies, and ParseFromJson fills the properties back from Data. Other fields go in through
 * the chainable property overloads or propertyTable. They come out through getProperty, which
 * converts the stored token's text to the requested type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace PELTARO.API
{
    /// <summary>
    /// 客户端请求服务器的消息结构 
    /// </summary>

    /// Data JSON样式
    //    {
    //     "protocol": "", 
    //     "method": "",
    //     "data": { 
    //       }
    //    } 
    public sealed class APIMessage : APIMessageBase
    {
        public JObject Data { get; private set; }

        /// <summary>
        /// Private, so instances come only from Create or ParseFromJson, which both set Data; every
        /// other member dereferences Data.
        /// </summary>
        private APIMessage() { }

        /// <summary>
        /// Create the specified protocol, method and parameters.
        /// 创建一条消息
        /// </summary>
        /// <param name="protocol">Protocol.</param>
        /// <param name="method">Method.</param>
        /// <param name="parameters">Parameters.</param>
        public static APIMessage Create(string protocol, string method,
            Hashtable parameters = null)
        {
            var msgId = APIDispatcher.genMsgId();
            // The parameter table is merged last. A parameter whose key equals KEY_PROTOCOL,
            // KEY_METHOD or KEY_MSGID therefore overwrites that entry in Data, while the Protocol,
            // Method and MessageId properties keep the arguments.
            return new APIMessage
            {
                MessageId = msgId,
                Data = new JObject(),
                Protocol = protocol,
                Method = method,
            }.property(KEY_PROTOCOL, protocol).property(KEY_METHOD, method).property(KEY_MSGID, msgId).propertyTable(parameters);
        }

        public APIMessage setProtocol(string protocol)
        {
            this.Protocol = protocol;
            this.property(KEY_PROTOCOL, protocol);
            return this;
        }

        public APIMessage setMsgId(long msgid)
        {
            this.MessageId = msgid;
            this.property(KEY_MSGID, msgid);
            return this;
        }

        /// <summary>
        /// Same as setMsgId, but the id is a fresh one from APIDispatcher.genMsgId.
        /// </summary>
        public APIMessage genNewMsgId()
        {
            var msgId = APIDispatcher.genMsgId();
            this.MessageId = msgId;
            this.property(KEY_MSGID, msgId);
            return this;
        }
        /// <summary>
        /// Serializes to json.
        /// 将消息转换成Json字符串
        /// </summary>
        /// <returns>The to json.</returns>
        public string serializeToJson()
        {
            // JToken.ToString() uses indented formatting, so the text spans several lines and
            // includes every key in Data, the header keys among them.
            return Data.ToString();
        }

        /// <summary>
        /// 解析Json字符串成消息
        /// </summary>
        /// <returns>The from json.</returns>
        /// <param name="json">Json.</param>
        public static APIMessage ParseFromJson(string json)
        {
            // Null or empty input yields null rather than an empty message, so callers must check
            // the result.
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            var apiMsg = new APIMessage
            {
                Data = JsonHelper.jsonDecode<JObject>(json),
            };

            // A header key absent from the JSON leaves MessageId at 0, or Protocol and Method at
            // null, through getProperty's default.
            apiMsg.MessageId = apiMsg.getProperty<long>(KEY_MSGID);
            apiMsg.Protocol = apiMsg.getProperty<string>(KEY_PROTOCOL);
            apiMsg.Method = apiMsg.getProperty<string>(KEY_METHOD);
            return apiMsg;
        }

        /// <summary>
        /// 将Data JOjbect 转换成Hashtable
        /// </summary>
        /// <returns></returns>
        public Hashtable DataToHashtable()
        {
            return Data.ToObject<Hashtable>();
        }

        public T getProperty<T>(string key)
        {
            var token = Data.Property(key);
            if (token == null)
            {
                return default(T);
            }
            // The token's text form is what gets converted, so a nested object or array reaches
            // TypeConvert as its JSON text.
            return (T)APIHelper.TypeConvert(token.Value.ToString(), typeof(T));
        }

        public T getProperty<T>(string key, T defaultval)
        {
            var token = Data.Property(key);
            if (token == null)
            {
                // Only a missing key returns defaultval; a key that is present, even with a JSON
                // null value, goes through the conversion below.
                return defaultval;
            }
            return (T)APIHelper.TypeConvert(token.Value.ToString(), typeof(T));
        }

        public APIMessage property<T>(string key, T obj)
        {
            Type t = typeof(T);
            // A null reference value is skipped, leaving any existing entry for the key as it was
            // rather than clearing it.
            if (t.IsClass && obj == null)
            {
                return this;
            }
            if (t.IsArray)
            {
                Data[key] = JArray.FromObject(obj);
            }
            else if (t.IsEnum)
            {
                Data[key] = JToken.FromObject(obj);
            }
            else if (t.IsPrimitive)
            {
                // Calls whose static type is string, int, long, float, double or bool bind to the
                // non-generic overloads below. This branch therefore handles other primitives such
                // as short, byte or char, and stores the result of JsonHelper.jsonEncode instead
                // of the raw value.
                Data[key] = JsonHelper.jsonEncode(obj);
            }
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Data[key] = JArray.FromObject(obj);
            }
            else
            {
                // Anything else is converted with JObject.FromObject, which only accepts values
                // that serialize to a JSON object.
                Data[key] = JObject.FromObject(obj);
            }
            return this;
        }

        public APIMessage property(string key, string obj)
        {
            if (obj == null)
            {
                return this;
            }
            Data[key] = obj;
            return this;
        }

        public APIMessage property(string key, long obj)
        {
            Data[key] = obj;
            return this;
        }

        public APIMessage property(string key, float obj)
        {
            Data[key] = obj;
            return this;
        }

        public APIMessage property(string key, int obj)
        {
            Data[key] = obj;
            return this;
        }

        public APIMessage property(string key, bool obj)
        {
            Data[key] = obj;
            return this;
        }

        public APIMessage property(string key, double obj)
        {
            Data[key] = obj;
            return this;
        }

        public APIMessage propertyTable(Hashtable table)
        {
            if (table == null)
            {
                return this;
            }

            // Keys go to JObject's object-keyed indexer, which requires them to be strings.
            foreach (var k in table.Keys)
            {
                var tmp = table[k];
                if (tmp == null)
                {
                    // Unlike the property overloads, a null table value writes an explicit JSON
                    // null under its key.
                    Data[k] = null;
                }
                else if (tmp is string)
                {
                    Data[k] = (string)tmp;
                }
                else
                {
                    // Non-string values are stored as the result of JsonHelper.jsonEncode, not as
                    // the value itself.
                    Data[k] = JsonHelper.jsonEncode(tmp);
                }
            }
            return this;
        }

    }
}
