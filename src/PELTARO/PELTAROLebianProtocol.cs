/*
 * Sends a tagged QueryUpdate request over a given protocol through the dispatcher singleton;
 * subclasses override the empty handler bound to the QueryUpdateRet reply.
 */
using PELTARO.API;
using UnityEngine;
using UnityEngine.Profiling;

namespace PELTARO
{
    /*V公共协议--------------------------------------------------*/

    public class PELTAROLebianProtocol<T> : SingletonClass<T> where T : new()
    {
        public const string PROTOCOL = "com.peltaro.lebian";
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static long Send_QueryUpdate(string _protocol, string tag)
        {
            var peltaroMsgBase = APIMessage.Create(_protocol, "QueryUpdate", null);
            // nameof(tag) keys the property as "tag", so renaming the parameter changes the key
            // sent.
            peltaroMsgBase.property(nameof(tag), tag);
            return SingletonMonoBehaviourClass<APIDispatcher>.instance.send(peltaroMsgBase);
        }

        /// <summary>
        /// The base body is a no-op unless overridden.
        /// </summary>
        [APIMethod("QueryUpdateRet")]
        public virtual void Receive_QueryUpdateRet(APIResult<QueryUpdateResult> result)
        {
        }
    }
}
