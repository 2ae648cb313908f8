/*
 * Downloads the stored profile for an account through ClientProtocol.GetProfile and exposes the
 * parsed reply code and the profile table.
 */
using UnityEngine;

namespace PELTARO
{
    /// <summary>
    /// 通讯->存档->4
    /// </summary>
    public class GetProfileRequest : BaseRequest
    {
        public string returnInfo;

        public  _profileDBTable_ returnProfile;

        public  string providerId;

        public GetProfileRequest(string accountId)
        {
            providerId = accountId;
        }


		public override void Request ()
		{

            base.Request();

            ClientProtocol.Instance.GetProfile(providerId, Callback,this);




            Debug.Log("获取存档请求");
		}

		/// <summary>
		/// 下载动作完成之后收到回调
		/// </summary>
		/// <param name="info">Info.</param>
		void Callback(string info, _profileDBTable_ profile){
            
            Debug.Log("GetProfileRequest :" + info);

			// returnInfo is the parsed code and IsSuccess comes from ParseError. The profile is
			// stored as received even when the code is not success.
			returnInfo = ParseError(info);
			returnProfile = profile ;
		    m_isDone = true;
		}
    }
}
