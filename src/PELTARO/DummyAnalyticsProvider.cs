/*
 * Placeholder provider that accepts every analytics call and reports success to InitSDK's
 * callback. Each logging method formats its arguments into a message for the private Log, whose
 * body is empty, so nothing is recorded. The remaining methods are empty.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;

namespace PELTARO
{
	public class DummyAnalyticsProvider : SingletonClass<DummyAnalyticsProvider>, IAnalyticsSDKProvider
	{
		public void InitSDK(Hashtable data, System.Action<GASDKEnum, bool, Hashtable> callback)
		{
			Log("place holder sdk init.");
			// Reports success with the dummy enum value; a null callback is skipped.
			if (callback != null) callback(GASDKEnum.DummyGASDKInfo, true, null);
		}

		public void LogEvent(string name, Hashtable data)
		{
			// A Hashtable formats through ToString, which gives its type name rather than its
			// contents. The same holds for the string array below.
			Log(string.Format("log event : {0} : {1}", name, data));
		}
		public void LogTransaction(string itemName, string transId, string sku, double price, string currencyCode, Hashtable data)
		{
			Log(string.Format("log transection : {0} : {1} : {2} : {3} : {4}", transId, sku, price, currencyCode, data));
		}
		public void LogException(string desc, bool isFatal, string exceptType, string stackTrace, Hashtable data)
		{
			Log($"log exception {desc} : {isFatal} : {exceptType} : {stackTrace} : {data}");
		}
		public void LogSpecialEvent(AnalyticsSpecialEvent eventType, Hashtable data)
		{
			Log($"log special event {eventType} : {data}");
		}

		public void LogUserData(int age, string gender, string userId, string version)
		{
			Log($"log userdata {userId} : {gender} : {age} : {version}");
		}

	    public void RegistSuperProperty(Hashtable data)
	    {
	        Log($"RegistSuperProperty: {data}");
	    }

	    public void UnregisterSuperProperty(string[] keys)
	    {
			Log($"UnregisterSuperProperty: {keys}");
		}

	    /// <summary>
	    /// The empty body discards every message built above.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.AggressiveInlining)]
		private void Log(string msg)
		{
		}

	    public void RegisterAccount(string userId)
	    { }

	    public void StartSession(string userId)
	    { }

	    public void EndSession(string userId)
	    { }

	    public void FlushEvent()
	    { }
	}
}
