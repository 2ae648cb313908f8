/*
 * Keeps per-provider ad tracking key-value data in memory, saves it as JSON in preferences, and
 * notifies listeners when it changes. At runtime load, a nested receiver is registered once with
 * the API dispatcher. Each dispatched onTrackingDataChanged call updates the map, raises
 * onDataChanged, then rewrites the stored JSON. The receiver loads any cached JSON when the static
 * instance is created, so TrackingData can hold data before any message arrives. It stays null if
 * nothing valid was stored.
 */
using System.Collections.Generic;
using PELTARO.API;
using UnityEngine;

namespace PELTARO
{
    public static class PELTAROAdTracking
    {
        /// <summary>
        /// Handlers get the changed provider name and the whole map. TrackingData returns the
        /// receiver's own dictionary, not a copy, so a handler that edits it changes the stored
        /// state.
        /// </summary>
        public delegate void PELTAROAdTrackingDataChange(string provider, Dictionary<string, Dictionary<string, string>> allData); 
        
        private static PELTAROAdTrackingImpl s_impl = new PELTAROAdTrackingImpl();

        public static event PELTAROAdTrackingDataChange onDataChanged = (_,__) => { };

        public static Dictionary<string, Dictionary<string, string>> TrackingData => s_impl.TrackingData;

        private static bool s_inited = false;
        [RuntimeInitializeOnLoadMethod]
        public static void Init()
        {
            // Stops repeated calls from registering the receiver twice.
            if (s_inited) return;
            s_inited = true;
            APIDispatcher.instance.registReceiver(s_impl, PELTAROAdTrackingImpl.PROTOCOL);
        }

        private static void InvokeDataChange(string provider)
        {
            onDataChanged?.Invoke(provider, TrackingData);
        }

        [APIProtocol(PROTOCOL)]
        class PELTAROAdTrackingImpl : IAPIReceiver
        {
            public const string PROTOCOL = "com.peltaro.adtracking"; 
            public const string KEY_TRACKING_DATA = "peltaro.adtracing.data";
            public Dictionary<string, Dictionary<string, string>> TrackingData { get; private set; }

            public PELTAROAdTrackingImpl()
            {
               LoadCache(); 
            }
            
            /// <summary>
            /// 广告数据发生改变
            /// </summary>

            [APIMethod("onTrackingDataChanged")]
            void onTrackingDataChanged(string provider, Dictionary<string, string> data)
            {
                // Null data or an empty provider is ignored: no event is raised and nothing is
                // saved.
                if (data == null || string.IsNullOrEmpty(provider)) return;

                if (TrackingData == null)
                {
                    TrackingData = new Dictionary<string, Dictionary<string, string>>();
                }
                // The provider's inner dictionary is replaced as a whole, not merged. Receiving
                // {x:1} and then {y:2} for one provider leaves only {y:2}.
                if (TrackingData.ContainsKey(provider))
                {
                    TrackingData[provider] = data;
                }
                else
                {
                    TrackingData.Add(provider, data);
                }
                
                // The event fires before saving, so a handler that throws stops the save for this
                // change.
                InvokeDataChange(provider);
                Save();
            }

            private void LoadCache()
            {
                var json = PrefHelper.GetString(KEY_TRACKING_DATA);
                // If the stored JSON is missing or fails to parse, TrackingData keeps its value,
                // which is null at construction. A parse error is only logged.
                if (string.IsNullOrEmpty(json))
                {
                    return;
                }

                try
                {
                    TrackingData = JsonHelper.jsonDecode<Dictionary<string, Dictionary<string, string>>>(json);
                }
                catch (System.Exception e)
                {
                    Debug.Log($"PELTAROAdTracking parse data failed:" + e.Message);
                }
            }

            private void Save()
            {
                PrefHelper.SetString(KEY_TRACKING_DATA, JsonHelper.jsonEncode(TrackingData));
            }
        }
    }
}
