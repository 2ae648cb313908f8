/*
 * Adapts IAnalyticsSDKProvider calls to PELTAROGameAnalyticsEventLogger. InitSDK initialises the
 * logger with app_id and app_secret only when the GameGASDKInfo config is active, and reports that
 * flag back. Events become design events whose id joins category, action and label with colons,
 * and exceptions become errors graded by isFatal. Transactions become business events, and
 * sessions start and end under the tracking id.
 */
using System;
using System.Collections;
using PELTARO;
using PELTARO.SDK;

namespace PELTARO
{
    public class GameAnalyticsProvider : SingletonMonoBehaviourClass<GameAnalyticsProvider>, IAnalyticsSDKProvider 
    {
        public void InitSDK(Hashtable data, Action<GASDKEnum, bool, Hashtable> callback)
        {
            var info = (GameGASDKInfo)SingletonMonoBehaviourClass<AnalyticsManager>.instance.GetSDKInfo(GASDKEnum.GameGASDKInfo);
            if (info.IsActive)
            {
                PELTAROGameAnalyticsEventLogger.instance.Init(info.app_id, info.app_secret);
            }
            // Runs whether or not the SDK is active; the bool tells the caller which case applied.
            callback?.Invoke(GASDKEnum.GameGASDKInfo, info.IsActive, null);
        }

        public void LogEvent(string name, Hashtable data)
        {
            // A missing category or action falls back to the literal words "category" and
            // "action".
            var category = data.GetValue("category") ?? "category";
            var action = data.GetValue("action") ?? "action";
            var value = data.GetValue("value");
            var label = data.GetValue("label");

            // A null label formats as empty text. For example, category "shop", action "buy" and
            // no label give "shop:buy:", which the next step trims to "shop:buy".
            var event_id = string.Format("{0}:{1}:{2}", category, action, label);

            // Only one character is trimmed: category "a", an empty action and no label give
            // "a::", which becomes "a:".
            if (event_id.EndsWith(":"))
                event_id = event_id.Substring(0, event_id.Length - 1);

            // The value is parsed from its string form, so "3.5" sends 3.5. A missing or
            // non-numeric value logs the event with no value.
            float fValue = 0;
            if (value != null && float.TryParse(value.ToString(), out fValue))
            {
                PELTAROGameAnalyticsEventLogger.instance.LogDesignEvent(event_id, fValue);
            } else
            {
                PELTAROGameAnalyticsEventLogger.instance.LogDesignEvent(event_id);
            }
        }

        public void LogException(string desc, bool isFatal, string exceptType, string stackTrace, Hashtable data)
        {
            // isFatal maps to critical and anything else to error. exceptType, stackTrace and data
            // are not passed on.
            PELTAROGameAnalyticsEventLogger.instance.LogError(isFatal ? 
                PELTAROGameAnalyticsEventLogger.GameAnalyticsErrorSeverity.critical : 
                PELTAROGameAnalyticsEventLogger.GameAnalyticsErrorSeverity.error, desc);
        }

        public void LogSpecialEvent(AnalyticsSpecialEvent eventType, Hashtable data)
        {
            // not supported
        }

        /// <summary>
        /// LogTransaction
        /// </summary>
        /// <param name="itemName">商品名字</param>
        /// <param name="transId">订单id</param>
        /// <param name="sku">物品的id</param>
        /// <param name="price">价格</param>
        /// <param name="currencyCode">货币代码</param>
        /// <param name="data">data</param>
        public void LogTransaction(string itemName, string transId, string sku, double price, string currencyCode, Hashtable data)
        {
            // Only itemName, sku and currencyCode reach the logger, with a fixed 1 as the third
            // argument; price and transId are not passed.
            PELTAROGameAnalyticsEventLogger.instance.LogBusinessEvent(itemName, sku, 1, currencyCode, null);
        }
        
        public void LogUserData(int age, string gender, string userId, string version)
        {

        }
        
        public void RegistSuperProperty(Hashtable data)
        {
            
        }
        
        public void RegisterAccount(string userId)
        {
            // not supported
        }

        public void StartSession(string userId)
        {
            // Sessions are keyed by TrackingID.GetTrackingID(), not by the userId argument.
            PELTAROGameAnalyticsEventLogger.instance.StartSession(TrackingID.GetTrackingID());
        }

        public void EndSession(string userId)
        {
            PELTAROGameAnalyticsEventLogger.instance.EndSession(TrackingID.GetTrackingID());
        }
        
        public void UnregisterSuperProperty(string[] keys)
        {
            
        }

        public void FlushEvent()
        {
            PELTAROGameAnalyticsEventLogger.instance.SendPendingEvents();
        }
    }
}
