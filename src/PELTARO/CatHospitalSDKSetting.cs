/*
 * Defines SDK info types for the CatHospital group: a base class keyed by CatHospitalSDKEnum and
 * two concrete entries, dummy and Prime31. Both concrete entries mark themselves usable on iOS and
 * Android as third-party SDKs.
 */
using System;
using UnityEngine;
using Beebyte.Obfuscator;

using PlatformInfoAttribute = PELTARO.PELTAROPlatformInfoAttribute;
using PELTAROAndroidSDKAttribute = PELTARO.PELTAROAndroidSDKAttribute;
using CISiOSSDKAttribute = PELTARO.CISiOSSDKAttribute;
using CISiOSSDKDataAttribute = PELTARO.CISiOSSDKDataAttribute;
using PELTAROAndroidSDKDataAttribute = PELTARO.PELTAROAndroidSDKDataAttribute;
using SDKBuildConfigAttribute = PELTARO.SDKBuildConfigAttribute;

namespace PELTARO
{
	[Serializable]
	[Skip]
	public class CatHospitalSDKInfo : BaseSDKInfo<CatHospitalSDKEnum>
	{
		/// <summary>
		/// Passes the enum value and active flag straight to BaseSDKInfo, so an entry starts
		/// inactive unless the caller passes true.
		/// </summary>
		public CatHospitalSDKInfo (CatHospitalSDKEnum sdkenum, bool active = false) : base (sdkenum, active)
		{
		}
	}

    [Serializable]
	public class DummyCatHospitalSDKInfo : CatHospitalSDKInfo
	{
		public DummyCatHospitalSDKInfo () : base (CatHospitalSDKEnum.DummyCatHospitalSDKInfo)
		{
			// Platform flags are OR-ed into one bit mask, so a single int holds both iOS and
			// Android.
			AvailablePlatform = (int)PlatformInfoAttribute.PLATFORM.IOS | (int)PlatformInfoAttribute.PLATFORM.ANDROID;
			AvailableType = (int)SDKAvailadeType.THIRDPARTY;
		}
	}

	[Serializable]
	public class Prime31CatHospitalSDKInfo : CatHospitalSDKInfo
	{
		public Prime31CatHospitalSDKInfo () : base (CatHospitalSDKEnum.Prime31CatHospitalSDKInfo)
		{
			AvailablePlatform = (int)PlatformInfoAttribute.PLATFORM.IOS | (int)PlatformInfoAttribute.PLATFORM.ANDROID;
			AvailableType = (int)SDKAvailadeType.THIRDPARTY;
		}
	}
}
