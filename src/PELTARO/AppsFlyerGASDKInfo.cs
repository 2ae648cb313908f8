/*
 * Describes the AppsFlyer analytics SDK entry. The class attributes name the Android class and iOS
 * module to load, plus a build config key, and the constructor registers the entry for iOS and
 * Android as a third-party SDK.
 */
using System;

using PlatformInfoAttribute = PELTARO.PELTAROPlatformInfoAttribute;
using PELTAROAndroidSDKAttribute = PELTARO.PELTAROAndroidSDKAttribute;
using CISiOSSDKAttribute = PELTARO.CISiOSSDKAttribute;
using CISiOSSDKDataAttribute = PELTARO.CISiOSSDKDataAttribute;
using PELTAROAndroidSDKDataAttribute = PELTARO.PELTAROAndroidSDKDataAttribute;
using SDKBuildConfigAttribute = PELTARO.SDKBuildConfigAttribute;

namespace PELTARO
{
	[Serializable]

	[PELTAROAndroidSDK("com.peltaro.appsflyer.PELTAROAppsFlyer", true)]
	[CISiOSSDK("PELTAROAppsFlyer")]
	[SDKBuildConfig("appsflyer_sdk")]
	public class AppsFlyerGASDKInfo : GASDKInfo
	{
		/// <summary>
		/// AppKey carries both the iOS and Android data attributes; AppID carries only the iOS one.
		/// </summary>
		[CISiOSSDKDataAttribute]
		[PELTAROAndroidSDKDataAttribute]
		public string AppKey;

		[CISiOSSDKDataAttribute]
		public string AppID;

		public AppsFlyerGASDKInfo() : base(GASDKEnum.AppsFlyerGASDKInfo)
		{
			AvailablePlatform = (int)PlatformInfoAttribute.PLATFORM.IOS | (int)PlatformInfoAttribute.PLATFORM.ANDROID;
			AvailableType = (int)SDKAvailadeType.THIRDPARTY;
		}
	}
}
