/*
 * Sends analytics events through the API dispatcher under this class's protocol. Init stores the
 * report source id and registers this singleton as the protocol's receiver, and does so only once.
 * ReportEvent then builds a "ReportEvent" message with that id, the event name and the data, and
 * sends it. Until Init runs, reportSrcId stays 0 and that value is sent.
 */
using System.Collections.Generic;

namespace PELTARO.SDK
{
    [PELTARO.API.APIProtocol("com.peltaro.tdmsdk")]
    public class CISTDMAPI : SingletonClass<CISTDMAPI>,PELTARO.API.IAPIReceiver
    {
        public const string PROTOCOL = "com.peltaro.tdmsdk";

        private bool isInit;
        private int reportSrcId;

        public void Init(int srcId, bool testEnv = false)
        {
            if(isInit){
                return;
            }
            this.reportSrcId = srcId;
            PELTARO.API.APIDispatcher.instance.registReceiver<CISTDMAPI>(this,PROTOCOL,null);
            isInit = true;
        }

        /// <summary>
        /// Data values are flattened to their ToString text before sending, so an int 3 goes out as
        /// "3". A null data dictionary is passed through as null.
        /// </summary>
        public void ReportEvent(string eventName, Dictionary<string, object> data)
        {
            var msg = PELTARO.API.APIMessage.Create(PROTOCOL,"ReportEvent",null);
            msg.property("srcId",reportSrcId);
            msg.property("event",eventName);
            if(data != null){
                var d = new Dictionary<string,string>();
                foreach(var kv in data){
                    d.Add(kv.Key,kv.Value.ToString());
                }
                msg.property("data",d);
            }
            else{
                msg.property("data",data);
            }
            PELTARO.API.APIDispatcher.instance.send(msg);
        }
    }
}
