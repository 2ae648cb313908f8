/*
 * Developer-tool page for driving the analytics API by hand. Its buttons initialise the SDKs,
 * flush, and log events, user data, exceptions, transactions, special events and super properties,
 * using fixed or user-edited values. Init fetches device info through an API message and fills the
 * special-event select from the enum names. Two Hashtables are edited in place through
 * DrawHashtable, which writes each change into the shared stringBuilder log at the bottom of the
 * page. The same log also receives a line from each SDK init callback.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine.Rendering;
using System.Collections.Generic;
using PELTARO;
using PELTARO.API;
using PELTARO.DevTool;
using UnityEngine;

namespace PELTARO.Samples
{
    [DevTooUI("统计模块", "analytics")]
    public class DevSampleAnalytics : DevToolUIPage
    {
        private StringBuilder                stringBuilder   = new StringBuilder();
        /// <summary>
        /// Maps each AnalyticsSpecialEvent name to itself, so the select both shows and returns
        /// enum names.
        /// </summary>
        private Dictionary<string, string>   m_specialEvtMap = new Dictionary<string, string>();
        private Hashtable                    superProperties = new Hashtable();
        private Hashtable                    specialEventData = new Hashtable();
        /// <summary>
        /// Holds the enum's default value until a name is picked in the select.
        /// </summary>
        private AnalyticsSpecialEvent        m_specialEvent;
        string                               m_transactionSKU      = "com.peltaro.test";
        float                                m_transactionPrice    = 1;
        string                               m_transactionCurrency = "CNY";
        string                               m_transId             = "TestTransId";
        string deviceInfo;

        protected override void Init()
        {
            // If the call returns null, deviceInfo stays null.
            APIMessage msg = APIDispatcher.instance.call(APIMessage.Create("com.peltaro.umeng", "GetDeviceInfo", null));
            if (msg != null)
            {
                deviceInfo = msg.getProperty<string>("device_info_json");
            }
            
            // Filled once here; Add would throw on a repeated name, and Enum.GetNames yields each
            // name once.
            foreach (var name in Enum.GetNames(typeof(AnalyticsSpecialEvent)))
            {
                m_specialEvtMap.Add(name,name);
            }
        }
        
        public override void OnGUI()
        {
            Input("deviceInfo",deviceInfo);
            Button("初始化", UIButtonTheme.primary, () =>
            {
                // SDK init runs right after ServiceHelper.Init in the same click, and LogInitedSDK
                // receives its callbacks.
                ServiceHelper.Init("PELTARO-TEST-USER-ID","");
                PELTAROAnalytics.InitSDKs(LogInitedSDK);
            });
            
            Button("Flush", () =>
            {
                PELTAROAnalytics.FlushEvents();
            });
            Button("Log Event", () =>
            {
                 Hashtable hashtable = new Hashtable();
                 hashtable.Add("TestKey","TestVal");
                 PELTAROAnalytics.LogEvent("TestCategory","TestAction","TestLable",hashtable);
                 // The second call uses the overload that takes a numeric value (10), with the
                 // same table.
                 PELTAROAnalytics.LogEvent("TestCategory2","TestAction2","TestLable2",10,hashtable);
            });
            Button("LogUserData", () =>
            {
                PELTAROAnalytics.LogUserData(20,"Male","TestUserId","0.0.1");
                // Sends null gender, user id and version together with the same age.
                PELTAROAnalytics.LogUserData(20,null,null,null);
            });

            Button("LogException", () =>
            {
                PELTAROAnalytics.LogException("TestException",true,"TestExcept","null stacktrace");
                PELTAROAnalytics.LogException(null,true,null,null);
            });
            
            Input("SKU",m_transactionSKU,(string val) =>
            {
                m_transactionSKU = val;
            });
            
            Input("Currency",m_transactionCurrency,(string val) =>
            {
                m_transactionCurrency = val;
            });
            Input("Price",m_transactionPrice.ToString(), (string val) =>
            {
                float priceFloatVal = m_transactionPrice;
                // A value that fails to parse, such as "1,5x", leaves the previous price
                // unchanged; IsDirty is set in either case.
                if (float.TryParse(val,out priceFloatVal))
                {
                    m_transactionPrice = priceFloatVal;
                }
                IsDirty = true;
            });
            
            Button("RandTransId:"+m_transId, () =>
            {
                m_transId = "TestTrans_"+Guid.NewGuid().ToString();
            });
            // The label is rebuilt on each draw, so it shows the current SKU, price and currency.
            Button($"Log Transaction {m_transactionSKU} {m_transactionPrice} {m_transactionCurrency}",()=>{
                
                PELTAROAnalytics.LogTransaction("TestItem",m_transId,m_transactionSKU,m_transactionPrice,m_transactionCurrency);
                
            });
            
            Button("Log Transaction withData",()=>{
                Hashtable transactionData = new Hashtable();
                transactionData.PutValue("paymentType","testAlipay");
                // Uses the fixed id "TestTransId" rather than m_transId, and attaches a
                // paymentType entry.
                PELTAROAnalytics.LogTransaction("TestItem","TestTransId",m_transactionSKU,m_transactionPrice,m_transactionCurrency,transactionData);
                
            });
            
            Button("Log Transaction ExceptionSDKs", () =>
            {
                Hashtable transactionData = null;
                // Passes a null data table and an exclusion list built from the UMeng and Adjust
                // entries.
                PELTAROAnalytics.LogEvent("TestExceptionSDKs","TestAction","TestLable",10,transactionData, PELTAROAnalytics.GetExcludeSDKs(new List<string>(){Delegater.ExceptSDK.UMengGA,Delegater.ExceptSDK.AdjustGA}));
            });
            Button("Log RegisterAccount",()=>{
                PELTAROAnalytics.RegisterAccount("testAccountID");
            });

            Divider();

            FormSelect("SepecialEvent",m_specialEvtMap,(string val) =>
            {
                AnalyticsSpecialEvent e;
                // The value comes from m_specialEvtMap, so it is an enum name; a failed parse
                // leaves the previous selection.
                if (Enum.TryParse<AnalyticsSpecialEvent>(val,out e))
                {
                    m_specialEvent = e;
                }
            });
            CardBegin("Special Event Data");
            DrawHashtable(specialEventData);
            CardEnd();
            
            Button("Log SepecialEvent:"+m_specialEvent, () =>
            {
                PELTAROAnalytics.LogSpecialEvent(m_specialEvent,specialEventData);
            });
            
            CardBegin("Custom super properties");
            DrawHashtable(superProperties);
            CardEnd();
            Button("RegistSuperProperty", () =>
            {
                PELTAROAnalytics.RegistSuperProperty(superProperties);
                // The filled table is registered first, then null is passed in a second call.
                PELTAROAnalytics.RegistSuperProperty(null);
            });
            FormTextArea("记录",stringBuilder.ToString(),5);
        }

        /// <summary>
        /// Appends one line per callback; success and extra are not used.
        /// </summary>
        void LogInitedSDK(GASDKEnum sdk, bool success, Hashtable extra)
        {
            stringBuilder.Append(sdk + " Inited \n");
        }

        void DrawHashtable(Hashtable data)
        {
            // Keys are copied into a string array, so every key must be a string or CopyTo throws;
            // removing an entry from a handler then cannot disturb this loop.
            var keys = new string[data.Count];
            data.Keys.CopyTo(keys,0);
            for (int i = 0; i < keys.Length; i++)
            {
                // A copy is made for each iteration because the handlers run later, and capturing
                // the shared loop variable i would make every handler see its final value.
                string key = keys[i];
                // Values are shown with ToString, so a null value in the table would throw here.
                Input(keys[i].ToString(),data[keys[i]].ToString(),(string val)=>
                {
                    data[key] = val;
                    stringBuilder.Append(data.AllToString()+"\n");
                    IsDirty = true;
                });
                Button("删除:"+keys[i],UIButtonTheme.danger,()=>
                {
                    data.Remove(key);
                    stringBuilder.Append(data.AllToString()+"\n");
                    IsDirty = true;
                });
                
            }

            Input("New Key",newKeyString,(string val)=>
            {
                newKeyString = val;
                IsDirty = true;
            });
            Input("New Value",newValueString,(string val)=>
            {
                newValueString = val;
                IsDirty = true;
            });
            Button("Add",UIButtonTheme.primary,()=>
            {
                // Only the value is checked for emptiness, so an empty key is accepted: key ""
                // with value "x" is added once and then rejected as a duplicate.
                if (string.IsNullOrEmpty(newValueString))
                {
                    return;
                }

                // A duplicate key shows a toast and leaves the table and the log unchanged.
                if (data.ContainsKey(newKeyString))
                {
                    ActionToast("Error","EnvType already added: " + newKeyString);
                    return;
                }
                data.Add(newKeyString,newValueString);
                stringBuilder.Append(data.AllToString()+"\n");

                IsDirty = true;
            });
        }
        /// <summary>
        /// Shared by both DrawHashtable calls, so the New Key and New Value fields show the same
        /// text in the special-event and super-property cards, and Add uses them for whichever
        /// card's button is pressed.
        /// </summary>
        private string newKeyString="";
        private string newValueString="";
    }
}
