/*
 * Builds a share payload for the player's avatar doctor and shows it in the QR view. Execute packs
 * the doctor, the device id and a UTC expiry into a SwapAvatarInfoVO. When QR codes are allowed it
 * shows that VO's text directly; otherwise getDoctorShortCode posts a body signed by makePostBody.
 * The response callback then turns the returned id into a prefixed short code for the same view.
 */
using System;
using PELTARO;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class GenAvatarQRCmd : PureMVC.Patterns.SimpleCommand
{

	public override void Execute (PureMVC.Interfaces.INotification notification)
	{
		ProfileProxy profileProxy = Facade.RetrieveProxy (ProfileProxy.NAME) as ProfileProxy;
		DoctorProxy doctorProxy = Facade.RetrieveProxy (DoctorProxy.NAME) as DoctorProxy;
		SaveDataProxy saveDataProxy = Facade.RetrieveProxy (SaveDataProxy.NAME) as SaveDataProxy;
		BridgeProxy bridgeProxy = Facade.RetrieveProxy (BridgeProxy.NAME) as BridgeProxy;

		DoctorVO DOC_VO = doctorProxy.GetDoctorById (profileProxy.PROFILE_VO.m_avatarDoctor);
		// The body must be a boxed DateTime. NET_TIME stores this local value, while the VO keeps
		// its UTC form.
		DateTime NOW = (DateTime)notification.Body;

		SwapAvatarInfoVO saiv = new SwapAvatarInfoVO ();
		saiv.m_doctor = DOC_VO;
		saiv.m_deviceId = profileProxy.PROFILE_VO.m_deviceID;
		saiv.m_expireTime = NOW.ToUniversalTime ();
		string content = saiv.ToText ();

		bridgeProxy.NET_TIME = NOW;

		if (GameDefines.CAN_USE_QRCODE) 
		{

			SendNotification (NotifysConst.ANNOUNCE_SHOW_QR_VIEW, DOC_VO, content);
		}
		else
		{
			// The request timestamp is taken from the current clock, not from the notification
			// time.
			getDoctorShortCode(DOC_VO, saiv,  BasisHelper.TimeStampNow());
		}

	}

	protected void getDoctorShortCode(DoctorVO avatar, SwapAvatarInfoVO saiv, long timeStamp)
	{
		string remoteUrl = "https://api.example/share.ashx";

		string postBody = this.makePostBody (saiv, timeStamp);

		SendNotification (NotifysConst.ANNOUNCE_SHOW_LOADING);

		PELTAROHttpRequest.MakeNormalRequest ("onGenAvatarQRCmd", PELTAROHttpRequest.POST, 
			remoteUrl, postBody, null, 30, delegate(string result, HTTP.Response response)
		{
			SendNotification(NotifysConst.ANNOUNCE_HIDE_LOADING);
			// A null response only hides the loading view. A non-200 response is logged, and no QR
			// view is shown.
			if(response != null && response.status == 200 )
		{
			StoreResponse resData = JsonConvert.DeserializeObject<StoreResponse>(response.Text);

			string content = QRShowMediator.CODE_ONLY_PREFIX + resData.id;

			ThreadMgr.SharedInstance.SendNotification (NotifysConst.ANNOUNCE_SHOW_QR_VIEW, avatar, content);

			UnityEngine.Debug.Log(content);
		}
		else if( response != null )
		{
			UnityEngine.Debug.Log(response.status.ToString());

			UnityEngine.Debug.Log(JsonConvert.SerializeObject(response));
		}
				
		},
		null);
	}

	protected string makePostBody(SwapAvatarInfoVO saiv, long timeStamp)
	{
		string dataTxt = saiv.ToText ();
		// The signature is the lowercased MD5 of key, timestamp, device id and data text joined in
		// that order, so the receiver must rebuild it in the same order.
		string s1 = PELTARO.Helper.CalculateMD5Hash ("API_KEY_PLACEHOLDER" + timeStamp.ToString () + saiv.m_deviceId + dataTxt).ToLower ();

		JObject obj = new JObject ();

		obj.Add ("ts", timeStamp );
		obj.Add ("device", saiv.m_deviceId);
		obj.Add ("data", dataTxt);
		obj.Add ("sign", s1);

		return obj.ToString ();
	}

	/// <summary>
	/// JSON shape of a successful store reply; only its id is used, to form the short code.
	/// </summary>
	public class StoreResponse
	{
		public string id{ get; set;}
	}

	public class FetchResponse
	{
		public string data{ get; set;}
	}
}
