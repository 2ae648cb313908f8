/*
 * Keeps a table of currency codes mapped to float values and exposes it through CurrencyData. Init
 * runs once: it restores a table from shared prefs, falls back to a bundled text resource, and
 * then starts an asynchronous fetch of the remote table through RuntimeConfigAPI. A table is
 * accepted only if it is non-empty and contains a "CNY" key. Each table accepted from the resource
 * or the remote source is written back to shared prefs, so the next launch starts from it.
 * RefreshCurrencyCode is async void, so Init returns before the remote table arrives and
 * CurrencyData can change later.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json.Linq;

using UnityEngine;


namespace PELTARO.Service
{
    public static class CurrencyTool
    {
        /// <summary>
        /// Stays null until a table passes validation, so readers of CurrencyData must handle null
        /// when the prefs, the resource and the remote source have all failed so far.
        /// </summary>
        private static Dictionary<string, float> m_currencyData;
        public static Dictionary<string, float> CurrencyData => m_currencyData;
        private const string KEY_SPREF_CURRENCY = "spref.peltaro.currency";

        private static bool s_inited;
        public static void Init()
        {
            // The flag is set only after the steps below return, so an exception thrown by one of
            // them leaves Init callable again.
            if (s_inited) return;
            RuntimeConfigAPI.Init();
            LoadDefaultCurrencyData();
            // Returns at its first await, so the remote refresh completes after Init has already
            // returned.
            RefreshCurrencyCode();
            s_inited = true;
        }

        private static void LoadDefaultCurrencyData()
        {
            //fetch from spref 
            var storedJson = PELTARONative.GetSharedPref(KEY_SPREF_CURRENCY);
            if (!string.IsNullOrEmpty(storedJson))
            {
                try
                {
                    var ret = JsonHelper.jsonDecode<Dictionary<string, float>>(storedJson);
                    // The stored table must pass the same non-empty and "CNY" check as
                    // SaveCurrencyData. It is used as it is and not written back.
                    if (ret.Count > 0 && ret.ContainsKey("CNY"))
                    {
                        m_currencyData = ret;
                        return;
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError(e.Message);
                }
            }


            // Reached when the prefs are empty, fail to decode or fail validation. A missing
            // resource leaves the table unset.
            try
            {
                var curency = Resources.Load<TextAsset>("peltaro.tools.util.currency");
                if (curency == null)
                    return;
                var text = curency.text;
                if (!string.IsNullOrEmpty(text))
                {
                    // SaveCurrencyData both validates and persists, so a valid bundled table
                    // becomes the stored one for later launches.
                    if (SaveCurrencyData(JsonHelper.jsonDecode<Dictionary<string, float>>(text)))
                    {
                        Debug.Log("currencyTool Load localData success");
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError("currencyTool Load localData error:" + e.Message);
            }
        }

        /// <summary>
        /// Returns false and leaves the current table and prefs untouched for a null or empty
        /// table, or one without "CNY". Otherwise it replaces the table in memory and in prefs.
        /// </summary>
        private static bool SaveCurrencyData(Dictionary<string, float> data)
        {
            if (data == null || data.Count == 0)
                return false;

            if (!data.ContainsKey("CNY"))
                return false;

            m_currencyData = data;
            PELTARONative.SetSharedPref(KEY_SPREF_CURRENCY, JsonHelper.jsonEncode(data));
            return true;
        }


        private async static void RefreshCurrencyCode()
        {
            var toolcurrency = RuntimeConfigAPI.ToolsUtilCurrency;
            if (toolcurrency != null)
            {
                var result = await toolcurrency.APIgetConfigWithCache();
                if (result == null || !result.success)
                    return;

                // The payload is read two levels down and then from its "data" key. If jdata is
                // null, the GetValue call below throws inside the try, and the catch logs it.
                JObject jdata = result?.data?.data;
                try
                {
                    if (SaveCurrencyData(jdata.GetValue("data")?.ToObject<Dictionary<string, float>>()))
                    {
                        Debug.Log("currencyTool load remote data success");
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError("parse currencyData failed: " + e.Message);
                }
            }
        }
    }
}
