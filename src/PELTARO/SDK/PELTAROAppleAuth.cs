/*
 * Passes Apple sign-in results from the native side unchanged to onSigninResult. When a
 * credential-state check comes back invalid, it logs out the login SDK info passed to Init, so
 * Init must run before that check.
 */
using PELTARO.API;

namespace PELTARO.SDK
{
	public class PELTAROAppleAuth : PELTAROAppleAuthProtocol<PELTAROAppleAuth>, IAPIReceiver
	{
		public delegate void DelSigninResult(bool success, string userid, string token, int code, string email);

		public DelSigninResult onSigninResult;

		private AppleLoginSDKInfo m_sdkinfo;

		public void Init(AppleLoginSDKInfo sdkinfo)
		{
			m_sdkinfo = sdkinfo;
		}

		public override void Receive_OnSigninResult(bool success, string userid, string token, int code, string email)
		{
			onSigninResult?.Invoke(success, userid, token, code, email);
		}

		public override void Receive_GetCredentialStateResult(bool valid)
		{
			LoginManager.Log("AppleAuth validate result:" + valid);
			if (!valid)
			{
				SingletonMonoBehaviourClass<LoginManager>.instance.OnSDKLogout(m_sdkinfo);
			}
		}
	}
}
