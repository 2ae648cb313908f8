/*
 * Forwards custom analytics events through the API dispatcher. Init registers this singleton as
 * the receiver for its protocol, only once. RecordEvent wraps an event name and the caller's data
 * into a "RecordEvent" message and sends it.
 */
using PELTARO.API;
using System.Collections.Generic;
using UnityEngine;

namespace PELTARO.SDK
{
    /// <summary>
    /// 头条GA
    /// </summary>
    [PELTARO.API.APIProtocol("com.peltaro.toutiaoga")]
    public class PELTAROToutiaoGA : SingletonClass<PELTAROToutiaoGA>,PELTARO.API.IAPIReceiver
    {
        public const string PROTOCOL = "com.peltaro.toutiaoga";
        private bool _isInit;

        public void Init()
        {
            if (_isInit)
                return;
            APIDispatcher.instance.registReceiver<PELTAROToutiaoGA>(this, PROTOCOL, null);
            _isInit = true;
		}

        /// <param name="data">自定义数据</param>
        public void RecordEvent(string eventName,Dictionary<string, object> data)
        {
            var msg = APIMessage.Create(PROTOCOL, "RecordEvent", null);
            msg.property("event", eventName);
            // The dictionary is passed as given, with no conversion of values to strings.
            msg.property("data", data);
            APIDispatcher.instance.send(msg);
        }
    }
}
