/*
 * Base shape for API messages: a serialized session id, plus message id, protocol and method,
 * which JSON ignores and only subclasses can set. The constants hold the @-prefixed key names, and
 * "@MID" is also the key that APIParamMID binds.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace PELTARO.API
{
    public abstract class APIMessageBase
    {
        public const string KEY_PROTOCOL = "@PRTO";
        public const string KEY_METHOD = "@MET";
        public const string KEY_MSGID = "@MID";
        public const string KEY_DATA = "@DATA";
        public int SessionId { get; set; }

        [JsonIgnore]
        public long MessageId { get; protected set; }

        [JsonIgnore]
        public string Protocol { get; protected set; }

        [JsonIgnore]
        public string Method { get; protected set; }
    }
}
