/*
 * Defines SMS provider records: an abstract base with a fallback send that reports failure and an
 * empty zone list, a Dummy record that answers SMS API calls locally, and a Mob record that holds
 * credentials and fixed names. For the Dummy record, Init registers one static receiver with
 * APIDispatcher under the SMS category. Requests reaching DummySMSImpl read the current message id
 * and hand verification to the record's SendSMS, whose callback sends the result under that id.
 * Init must run before any SMS message can reach the Dummy receiver.
 */
using System;
using RuntimePlatform = PELTARO.SDKRuntimePlatform; // the SDK's platform bits, not UnityEngine's enum
using System.Collections;
using System.Collections.Generic;
using PELTARO.API;
namespace PELTARO
{
	[Beebyte.Obfuscator.Skip]
	public abstract class SMSSDKInfo : BaseSDKInfo<SMSSDKEnum>
	{
		public string template;
		/// <summary>
		/// Kept out of JSON output; subclasses supply it as a fixed getter.
		/// </summary>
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
			// Subclasses that don't override report ER_SMS_SEND_FAIL synchronously, so the
			// caller's callback still runs once.
			callback.Invoke(CISSMSRetCode.ER_SMS_SEND_FAIL,"Not Impl");
		}

		public virtual List<string> GetCountryCode()
		{
			// Empty list: the base record offers no zones.
			return new List<string>();
		}
	}

	[System.Serializable]
	public  class DummySMSSDKInfo:SMSSDKInfo
	{
		public DummySMSSDKInfo():base(SMSSDKEnum.DummySMSSDKInfo,false)
		{
			// Editor-only platforms, combined as bit flags.
			AvailablePlatform = RuntimePlatform.OSXEditor | RuntimePlatform.WindowsEditor;
			AvailableType = SDKType.INSTALL_TO_OTHER;
		}

		public override string ProviderName {
			get {
				return "shenhe";
			}
		}

		/// <summary>The one zone SendSMS serves.</summary>
		public override List<string> GetCountryCode()
		{
			return new List<string> { "0000" };
		}

		/// <summary>Static so the receiver is registered once, like LeanSMSSDKInfo's.</summary>
		private static DummySMSImpl s_dummySMSImpl;

		public override void Init()
		{
			SMSManager.Log("Dummy SMSsdk init");
			// Only the first Init on any instance creates and registers the receiver; later
			// instances don't replace it, so info stays bound to the first record.
			if (s_dummySMSImpl == null)
			{
				s_dummySMSImpl = new DummySMSImpl { info = this };
				APIDispatcher.instance.RegistRemoteReceiver(s_dummySMSImpl, DummySMSImpl.PROTOCOL_SDK,
					new List<string>() { ProtocolCategory.SMS.ToString() });
			}
		}

		/// <summary>The SDK side of the Dummy record (as LeanSMSImpl is of LeanSMSSDKInfo): it answers the SMS calls with SendSMS.</summary>
		[APIProtocol(PROTOCOL_SDK)]
		public class DummySMSImpl : CISSMSSDKImpl, IAPIReceiver
		{
			public const string PROTOCOL_SDK = "com.peltaro.dummysms";
			public DummySMSSDKInfo info;

			public override APIMessage Receive_GetSDKId(ProtocolCategory category)
			{
				// Id taken from the dispatcher context while this call is handled, then stamped on
				// the reply.
				long msgId = APIDispatcher.ContextMsgId;
				APIMessage result = Ret_GetSDKId(msgId, PROTOCOL_SDK, "DummySMSSDKInfo");
				result.setMsgId(msgId);
				return result;
			}

			public override void Receive_SDKInit(Hashtable data, ProtocolCategory category)
			{
				Send_SDKInitResult(APIDispatcher.ContextMsgId, PROTOCOL, "DummySMSSDKInfo", true);
			}

			public override APIMessage Receive_GetSupportedVerifyType()
			{
				return Ret_GetSupportedVerifyType(APIDispatcher.ContextMsgId, PROTOCOL_SDK, new List<CISSMSVerifyType>() { CISSMSVerifyType.SMS });
			}

			public override void Receive_RefreshSMSCountryCode()
			{
				// Each zone string from GetCountryCode is wrapped as a CISSMSCountryCode; for this
				// record that is one entry, zone "0000".
				Send_RefreshSMSCountryCodeResult(APIDispatcher.ContextMsgId, PROTOCOL, info.GetCountryCode().ConvertAll(z => new CISSMSCountryCode() { zone = z }));
			}

			public override void Receive_RequestVerification(CISSMSVerifyType type, string zone, string phone, string template, Hashtable extra)
			{
				// Captured before the send so the reply carries the request's id even if the
				// callback runs after the dispatcher context has moved on.
				long msgId = APIDispatcher.ContextMsgId;
				info.SendSMS(zone, phone, template, extra, (code, msg) =>
				{
					// Success echoes zone, phone, provider name and verify type; any other code
					// becomes an error carrying the code as a long and the message.
					if (code == CISSMSRetCode.SUCCESS)
						Send_RequestVerificationResult(msgId, PROTOCOL, APIResult<CISSMSVerificationResult>.Success(new CISSMSVerificationResult() { zone = zone, phone = phone, provider = info.ProviderName, usedType = type }));
					else
						Send_RequestVerificationResult(msgId, PROTOCOL, APIResult<CISSMSVerificationResult>.Error((long)code, msg));
				});
			}
		}

		public override void SendSMS(string zone, string phone,string template,Hashtable extra, Action<CISSMSRetCode, string> callback)
		{
			// Exact string match: "0000" succeeds with a null message; every other zone, null
			// included, fails with "invalid zone".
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

		/// <summary>
		/// Empty default template; this record has no SendSMS of its own, so sends fall through to
		/// the base failure.
		/// </summary>
		public override string DefaultTemplate {
			get {
				return "";
			}
		}
	}
}
