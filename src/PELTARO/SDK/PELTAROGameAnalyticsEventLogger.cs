/*
 * Collects analytics events for the GameAnalytics REST API v2 and uploads them in batches. Init
 * restores events cached by an earlier run and builds the HMAC-SHA256 signer. It also sets up the
 * shared device and session fields and the URLs, posts a signed init request, and starts a
 * coroutine that calls SendPendingEvents every ten real-time seconds. The Log methods go through
 * LogEvent, which merges the shared fields into each event and queues it in m_pendingEvents.
 * Sending and quitting both take that list and swap in an empty one. Uploads are skipped while
 * reachability is NotReachable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using HTTP;
using System.Text.RegularExpressions;

namespace PELTARO.SDK {
    public class PELTAROGameAnalyticsEventLogger : SingletonMonoBehaviourClass<PELTAROGameAnalyticsEventLogger> {

        /// <summary>
        /// Fields attached to every queued event; v and sdk_version are fixed values.
        /// </summary>
        public class GameAnalyticsSharedData{

            public string device;
            public int v = 2;
            public string user_id;
            public long client_ts;
            public string sdk_version = "rest api v2";
            public string os_version;
            public string manufacturer;
            public string platform;
            public string session_id;
            public int    session_num;

            /// <summary>
            /// Builds a new dictionary on each call, so LogEvent can add keys without touching this
            /// instance.
            /// </summary>
            public Dictionary<string,object> toDict(){
                var data = new Dictionary<string,object>();
                data["device"] = device;
                data["v"] = v;
                data["user_id"] = user_id;
                data["client_ts"] = client_ts;
                data["sdk_version"] = sdk_version;
                data["os_version"] = os_version;
                data["manufacturer"] = manufacturer;
                data["platform"] = platform;
                data["session_id"] = session_id;
                data["session_num"] = session_num;
                return data;
            }
        }

        /// <summary>
        /// Member names are sent verbatim through ToString as the "category" value, so renaming a
        /// member changes what the server receives.
        /// </summary>
        public enum GameAnalyticsEventType{
            user,
            session_end,
            business,
            progression,
            resource,
            design,
            error
        }

        /// <summary>
        /// Sent by name as the "severity" value in LogError.
        /// </summary>
        public enum GameAnalyticsErrorSeverity{
            debug,
            info,
            warning,
            error,
            critical
        }

        private const string KEY_SESSION_NUM = "GameGA.SessionNum";
        private const string KEY_TRANSACTION_NUM = "GameGA.TransactionNum";
        /// <summary>
        /// Holds a JSON array of events not yet uploaded, carried from quit to the next Init.
        /// </summary>
        private const string KEY_PENDING_DATA = "GameGA.PendingData";
        private const string BASE_URL = "https://api.gameanalytics.com";

        private System.Text.UTF8Encoding m_utf8Encoder = new System.Text.UTF8Encoding();
        /// <summary>
        /// Null until Init, so hmacHash, SendInit and SendPendingEvents depend on Init having run.
        /// </summary>
        private HMACSHA256          m_hmacsha256;

        private bool        m_inited = false;
        private GameAnalyticsSharedData m_sharedData; 
        private int             m_transactionNum;
        private string          m_urlEvent;
        private string          m_urlAPI;
        private long            m_sessionStartTime;
        /// <summary>
        /// Replaced with a new list, never cleared, when a batch is sent or cached, so the taken
        /// batch stays separate from new events.
        /// </summary>
        private List<Dictionary<string, object>>    m_pendingEvents = new List<Dictionary<string, object>>();

        /// <summary>
        /// Starts as Unknown; only NotReachable blocks an upload.
        /// </summary>
        private PELTARONetworkStatus     m_networkStaus = PELTARONetworkStatus.Unknown;

        public void Init(string gameId, string secretKey){
            
            if(m_inited){
                return;
            }
            
            // LoadPendingData assigns m_pendingEvents outright, so it must run before any event is
            // queued. The Log methods return early until m_inited is set, so nothing is lost here.
            LoadPendingData();

            m_sessionStartTime = BasisHelper.TimeStampNow();
            
            NetworkManager.instance.evtNetworkReachabilityChanged += Instance_evtNetworkReachabilityChanged;

            var secretData = m_utf8Encoder.GetBytes(secretKey);
            m_hmacsha256   = new HMACSHA256(secretData);
            CreateSharedData();

            m_urlAPI = BASE_URL + "/v2/"+gameId+"/init";
            m_urlEvent = BASE_URL + "/v2/"+gameId+"/events";
            UnityEngine.Debug.Log("GameGA URL:" + m_urlEvent);

            int sessionNum = PrefHelper.GetInt(KEY_SESSION_NUM);
            // A stored count of zero or less is reset to 1 and saved.
            if(sessionNum <= 0){
                sessionNum = 1;
                PrefHelper.SetInt(KEY_SESSION_NUM,sessionNum);
            }
            m_transactionNum = PrefHelper.GetInt(KEY_TRANSACTION_NUM);

            m_sharedData.session_num = sessionNum;
            m_inited = true;

            UnityEngine.Debug.Log("GameGA init");
            // The init request is fire-and-forget; its reply is only logged.
            SendInit();

            StartCoroutine(StartSender());
        }

        protected override void OnApplicationQuit() {
            base.OnApplicationQuit();
    
            // Events still queued at quit are written to prefs and picked up by LoadPendingData on
            // the next Init.
            CachePendingData();
        }

        /// <summary>
        /// Does nothing when the queue is empty. Otherwise it detaches the list and stores it as
        /// JSON under KEY_PENDING_DATA.
        /// </summary>
        private void CachePendingData(){
            if(m_pendingEvents.Count == 0){
                return;
            }
            
            Debug.Log(string.Format("GameGA cache pending data: {0}",m_pendingEvents.Count));
            var list = m_pendingEvents;
            m_pendingEvents = new List<Dictionary<string, object>>();
            
            var str = JsonHelper.jsonEncode(list); 

            PrefHelper.SetString(KEY_PENDING_DATA,str);
        }

        /// <summary>
        /// On both success and a decode exception the prefs key is cleared, so the same cached
        /// batch is not restored twice and a bad blob is dropped.
        /// </summary>
        private void LoadPendingData(){
            var data = PrefHelper.GetString(KEY_PENDING_DATA,null);
            if(string.IsNullOrEmpty(data)){
                return;
            }

            try
            {
                var list = JsonHelper.jsonDecode<List<Dictionary<string, object>>>(data);
                if(list != null){
                    this.m_pendingEvents = list;
                }
                Debug.Log(string.Format("GameGA load pending data count: {0}",list.Count));
                PrefHelper.SetString(KEY_PENDING_DATA,null);
            }
            catch(Exception e){
                Debug.LogError("GameGA load data error:" + e.Message);
                PrefHelper.SetString(KEY_PENDING_DATA,null);
            }
        }
        
        private void Instance_evtNetworkReachabilityChanged(PELTARONetworkStatus obj)
        {
            m_networkStaus = obj;
        }

        /// <summary>
        /// The Authorization header is the Base64 HMAC of the exact JSON bytes posted, so the body
        /// must be hashed and sent from the same json string.
        /// </summary>
        private void SendInit(){
            Dictionary<string,object> requestData = new Dictionary<string, object>()
            {
                {"platform",UnityEngine.Application.platform.ToString()},
                {"os_version",ApplicationHelper.OS_VERSION},
                {"sdk_version","rest api v2"}
            };
            var json = JsonHelper.jsonEncode(requestData);
            
            var postData = m_utf8Encoder.GetBytes(json);

            var authorization = hmacHash(json);

            Dictionary<string,string> headers = new Dictionary<string,string>();
            headers.Add("Authorization",authorization );
            headers.Add("Content-Type","application/json");

            PELTAROHttpRequest.MakeNormalRequest("GameGA","POST",m_urlAPI, postData, headers, 30f, (string result, Response resp) =>
            {
                Debug.Log("GameGA init result: " + result);
            }, null);
        }

        private IEnumerator StartSender(){
            while(true){
                // Real-time waiting keeps the upload interval independent of Time.timeScale.
                yield return new WaitForSecondsRealtime(10);

                SendPendingEvents();
            }
        }

        /// <summary>
        /// Runs as async void from the coroutine and returns at the first await.
        /// </summary>
        public async void SendPendingEvents(){
            if(m_networkStaus == PELTARONetworkStatus.NotReachable){
                Debug.Log("GameGA network not reachable - skip upload");
                return;
            }
            var pendingList = m_pendingEvents;
            if(pendingList == null || pendingList.Count == 0){
                return;
            }
            // The queue is swapped before the await, so events logged during the request land in
            // the new list. A batch that gets a non-200 reply is not put back; only an error is
            // logged.
            m_pendingEvents = new List<Dictionary<string, object>>();
            
            var json = JsonHelper.jsonEncode(pendingList);
            string authorization = hmacHash(json);

            Dictionary<string,string> headers = new Dictionary<string,string>();
            headers.Add("Authorization",authorization );
            headers.Add("Content-Type","application/json");
            
            var resp = await PELTAROWebRequest.Create("POST",m_urlEvent,json,headers,30).sendAsync();
            if(resp.responseCode != 200){
                Debug.LogError((string.Format("GameGA event Error: {0} count:{1} msg:{2}",resp.responseCode,pendingList.Count,resp.Text)));
            }
            else{
                Debug.Log(string.Format("GameGA event count:{0}",pendingList.Count));
            }
        }

        private void CreateSharedData(){
            var data = new GameAnalyticsSharedData();
            data.device = UnityEngine.SystemInfo.deviceModel;
            data.user_id = TrackingID.GetTrackingID();
            data.client_ts = BasisHelper.TimeStampNow();
            data.manufacturer = "unknown";

            var runtimePlatform = UnityEngine.Application.platform;
            // Any platform other than iPhone or Android is reported as "windows".
            string runtimePlatformStr = "windows";
            switch(runtimePlatform){
                case RuntimePlatform.IPhonePlayer: 
                    runtimePlatformStr =  "ios";
                break;
                case RuntimePlatform.Android:
                    runtimePlatformStr =  "android";
                break;
            } 

            // Takes the first run of digits in the OS string. For example, "iOS 14.4" matches "14"
            // and gives "ios 14"; with no digits the number defaults to "1".
            Regex regex = new Regex("([\\d]+)");
            string osVersion = UnityEngine.SystemInfo.operatingSystem;
            var match = regex.Match(osVersion);

            string osVersionNum = match.Success ? match.Groups[0].Captures[0].Value : "1";

            data.os_version = (runtimePlatformStr+" "+osVersionNum).ToLower();
            Debug.Log("GameGA os_version :" + data.os_version);
            data.platform = runtimePlatformStr;
            // Generated once per Init. StartSession bumps session_num but keeps this id.
            data.session_id = Guid.NewGuid().ToString();
            m_sharedData = data;
        }

        /// <summary>
        /// Sets client_ts on the shared instance itself, then returns a new dictionary stamped with
        /// the current time.
        /// </summary>
        public Dictionary<string,object> getSharedData(){
            var data = m_sharedData;
            data.client_ts = BasisHelper.TimeStampNow();

            return data.toDict();
        }

        /// <summary>
        /// Increments and saves the session counter, then queues a "user" event. With a stored
        /// count of 1, the first StartSession sends session_num 2.
        /// </summary>
        public void StartSession(string trackingId){
            if(!m_inited){
                return;
            }

            m_sessionStartTime = BasisHelper.TimeStampNow();
            m_sharedData.user_id = trackingId;
            m_sharedData.session_num ++;
            PrefHelper.SetInt(KEY_SESSION_NUM,m_sharedData.session_num);
            Dictionary<String,object> session = new Dictionary<string, object>();
            session.Add("category",GameAnalyticsEventType.user.ToString());

            LogEvent(session);
        }

        public void EndSession(string trackingId){
            if(!m_inited){
                return;
            }

            // Measured from the last StartSession, or from Init if no session was started, in
            // TimeStampNow's units.
            long session_length = (BasisHelper.TimeStampNow() - m_sessionStartTime);
            Dictionary<String,object> session = new Dictionary<string, object>();
            session.Add("category",GameAnalyticsEventType.session_end.ToString());
            session.Add("length",session_length);
            LogEvent(session);
        }

        /// <summary>
        /// The event id joins type and id with a colon, so "gem" and "pack1" give "gem:pack1". The
        /// transaction counter is incremented and saved before queueing, so it keeps rising across
        /// runs.
        /// </summary>
        public void LogBusinessEvent(string itemType, string itemId, int amount, string currency, string receipt_info = null) {
            if(!m_inited){
                return;
            }

            Dictionary<String,object> business = new Dictionary<string, object>();
            business.Add("category",GameAnalyticsEventType.business.ToString());
            business.Add("event_id",itemType + ":" + itemId);
            business.Add("amount",amount);
            business.Add("currency",currency);
            m_transactionNum ++;
            PrefHelper.SetInt(KEY_TRANSACTION_NUM,m_transactionNum);
            business.Add("transaction_num",m_transactionNum);
            LogEvent(business);
        }

        public void LogDesignEvent(string eventId) {
            if(!m_inited){
                return;
            }

            Dictionary<String,object> design = new Dictionary<string, object>();
            design.Add("category",GameAnalyticsEventType.design.ToString());
            design.Add("event_id",eventId);
            LogEvent(design);
        }

        /// <summary>
        /// Same as the single-argument overload, plus a numeric "value" field and a debug log line.
        /// </summary>
        public void LogDesignEvent(string eventId, float value) {
            if(!m_inited){
                return;
            }
            UnityEngine.Debug.Log("GameGA log designed event: " + eventId);

            Dictionary<String,object> design = new Dictionary<string, object>();
            design.Add("category",GameAnalyticsEventType.design.ToString());
            design.Add("event_id",eventId);
            design.Add("value",value);
            LogEvent(design);
        }

        public void LogError(GameAnalyticsErrorSeverity serverity, string msg) {
            if(!m_inited){
                return;
            }

            Dictionary<String,object> errorData = new Dictionary<string, object>();
            errorData.Add("category",GameAnalyticsEventType.error.ToString());
            errorData.Add("severity",serverity.ToString());
            errorData.Add("message",msg);
            LogEvent(errorData);
        }

        /// <summary>
        /// Shared fields take precedence: an event key that is already a shared key, such as
        /// "platform", is ignored. The merged event waits in the queue until the next sender tick
        /// or quit.
        /// </summary>
        public void LogEvent(Dictionary<string,object> data) {
            if(!m_inited){
                return;
            }
            Dictionary<string,object> allData = getSharedData();
            foreach(var key in data.Keys){
                if(!allData.ContainsKey(key))
                    allData.Add(key,data[key]);
            }

            m_pendingEvents.Add(allData);
        }

        public string hmacHash(string json){
            return hmacHash(m_utf8Encoder.GetBytes(json));
        }

        /// <summary>
        /// Signs raw bytes with the key from Init and returns the digest as Base64, the form the
        /// headers carry.
        /// </summary>
        public string hmacHash(byte[] json){
            byte[] hmacBytes = m_hmacsha256.ComputeHash(json);
            return Convert.ToBase64String(hmacBytes);
        }
    }
}
