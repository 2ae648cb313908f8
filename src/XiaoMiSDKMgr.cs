/*
 * Bridges Unity C# and an Android activity for payment, exit, login and real-name verification.
 * Outgoing calls fetch the current UnityPlayer activity and queue a Java method on the Android UI
 * thread through runOnUiThread. Results come back as callbacks on this object. Purchase outcomes
 * go to the static validate and cancel events, while login and verification outcomes go to the
 * LoginCallback and realNameVerifyCallBack delegates. A callback does nothing beyond logging when
 * no one has subscribed.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using UnityEngine;

public class XiaoMiSDKMgr : XiaoMiSDKMgrBase<XiaoMiSDKMgr>
{
	/// <summary>
	/// Receives a success flag, uid and session id; every call in this class passes null as the
	/// Hashtable.
	/// </summary>
	public Action<bool, string, string, Hashtable> LoginCallback;

	public Action<bool> realNameVerifyCallBack = null;

	public void XiaoMiBuyItem(string sku, int _price, bool useProductCode, string peltaroOrderId, int count = 1)
	{
		Debug.Log("sku: " + sku + ", Price:" + _price);
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// Fetched again on each call and stored in the inherited field; the runnable reads that
		// field when it executes.
		m_XiaoMiActivity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
        PELTARO.ServiceHelper.Header header = PELTARO.ServiceHelper.GetHeaderInfo();
        int uin; int.TryParse(header.userid, out uin);
        // Returns without waiting for the payment, because the Java call only runs later on the
        // Android UI thread.
        m_XiaoMiActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            // Arguments are positional and must match the Java method's parameter order and types.
            m_XiaoMiActivity.Call("XiaoMiPay", useProductCode, sku, _price, peltaroOrderId, count);
        }));
	}

	public void XiaoMiExit()
	{
		Debug.Log("XiaoMi Exit!");
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		m_XiaoMiActivity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		m_XiaoMiActivity.Call("runOnUiThread", new AndroidJavaRunnable(delegate
		{
			m_XiaoMiActivity.Call("XiaoMiExit",m_XiaoMiActivity);
		}));
	}

	public static event Action validateCurrTransactionEvent;

	public static event Action cancelCurrTransactionEvent;

	// Native-to-C# callbacks.
	[PELTARO.PELTARONativeCallback]
	[Beebyte.Obfuscator.Skip]
	public void BuyItemSuccess()
	{
		// Success raises the validate event, but failure and cancel both raise
		// cancelCurrTransactionEvent, so subscribers cannot tell those two apart.
		if(validateCurrTransactionEvent != null)
		{
			validateCurrTransactionEvent();
		}
		Debug.Log("XiaoMi Pay SUCCESS");
	}

	[PELTARO.PELTARONativeCallback]
	[Beebyte.Obfuscator.Skip]
	public void BuyItemFailed()
	{
		if(cancelCurrTransactionEvent != null)
		{
			cancelCurrTransactionEvent();
		}
		Debug.Log("XiaoMi Pay FAILED");
	}

	[PELTARO.PELTARONativeCallback]
	[Beebyte.Obfuscator.Skip]
	public void BuyItemCancel()
	{
		if(cancelCurrTransactionEvent != null)
		{
			cancelCurrTransactionEvent();
		}
		Debug.Log("XiaoMi Pay CANCELED");
	}

	public void XiaoMiLoginDone(string s)
	{
		Debug.Log("In XiaoMi Login Done Func.");
		if (LoginCallback != null)
		{
			string uid = "";
			string sessionid = "";
	
			// When s is null, the callback still reports success, with empty uid and session id.
			if(s != null)
			{
				// Keys are case-sensitive, and the casts throw if either value is not a string.
				Hashtable t = JsonConvert.DeserializeObject<Hashtable>(s);
				uid = (string)t["uid"];
				sessionid = (string)t["sessionID"];
			}
			LoginCallback(true, uid, sessionid, null);
		}
	}

	public void XiaoMiLoginFailed(string error)
	{
		Debug.Log("XiaoMi Login Failed:" + error);
		if (LoginCallback != null)
		{
			// The error text is only logged; subscribers get false and null ids.
			LoginCallback(false, null, null, null);
		}
	}

	public void XiaoMiRealNameVerifySuccess(string res)
	{
		// res is not inspected; only the success or failure method that was called decides the
		// flag.
		if (realNameVerifyCallBack != null)
		{
			realNameVerifyCallBack(true);
		}
	}

	public void XiaoMiRealNameVerifyFailed(string res)
	{
		if(realNameVerifyCallBack != null)
		{
			realNameVerifyCallBack(false);
		}
	}

	public void Logout()
	{
		
	}
}
