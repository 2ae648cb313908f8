using System;
using RuntimePlatform = PELTARO.SDKRuntimePlatform; // the SDK's platform bits, not UnityEngine's enum
using System.Collections;
using System.Collections.Generic;
namespace PELTARO
{
	[Beebyte.Obfuscator.Skip]
	public abstract class SMSSDKInfo : BaseSDKInfo<SMSSDKEnum>
	{
		public string template;
		[Newtonsoft.Json.JsonIgnore]
		public virtual string ProviderName{ get; set;}
		public virtual string DefaultTemplate{get;set;}
		public int Priority = 10;

		public SMSSDKInfo(SMSSDKEnum sdkenum, bool active=false):base(sdkenum,active)
		{
		}
	
		public virtual void Init()
		{
			
		}

		public virtual void SendSMS(string zone, string phone,string template,Hashtable extra, Action<CISSMSRetCode, string> callback)
		{
			// Providers that don't override this always fail with "Not Impl". The callback must be
			// non-null, or the invoke throws.
			callback.Invoke(CISSMSRetCode.ER_SMS_SEND_FAIL,"Not Impl");
		}

		public virtual List<string> GetCountryCode()
		{
			// A new empty list is returned on each call.
			return new List<string>();
		}
	}

	[System.Serializable]
	public  class DummySMSSDKInfo:SMSSDKInfo
	{
		public DummySMSSDKInfo():base(SMSSDKEnum.DummySMSSDKInfo,false)
		{
			AvailablePlatform = RuntimePlatform.OSXEditor | RuntimePlatform.WindowsEditor;
			AvailableType = SDKType.INSTALL_TO_OTHER;
		}

		/// <summary>
		/// Only the getter is overridden, so a value assigned to ProviderName is never returned
		/// here.
		/// </summary>
		public override string ProviderName {
			get {
				return "shenhe";
			}
		}

		public override void Init()
		{
			SMSManager.Log("Dummy SMSsdk init");
		}

		public override void SendSMS(string zone, string phone,string template,Hashtable extra, Action<CISSMSRetCode, string> callback)
		{
			// Success is reported only when the zone is exactly "0000"; any other zone, including
			// null, gets ER_SMS_SEND_FAIL with "invalid zone".
			if(zone == "0000")
				callback.Invoke(CISSMSRetCode.SUCCESS,null);
			else
				callback.Invoke(CISSMSRetCode.ER_SMS_SEND_FAIL,"invalid zone");
		}
	}

	[System.Serializable]
	[CISiOSSDK("PELTAROMobSMS")]
	[PELTAROAndroidSDK("com.peltaro.mob.PELTAROMobSDK",true)]
	[SDKBuildConfig("mobsms_sdk")]
	public class MobSMSSDKInfo:SMSSDKInfo
	{
		[SDKInfoField]
		public string SMS_ID;
		[SDKInfoField]
		public string SMS_TOKEN;

		public MobSMSSDKInfo():base(SMSSDKEnum.MobSMSSDKInfo,false)
		{
			AvailablePlatform = RuntimePlatform.OSXEditor | RuntimePlatform.WindowsEditor;
			AvailableType = SDKType.INSTALL_TO_OTHER;
		}

		public override string ProviderName {
			get {
				return "sharesdk";
			}
		}

		public override string DefaultTemplate {
			get {
				return "";
			}
		}
	}
}
