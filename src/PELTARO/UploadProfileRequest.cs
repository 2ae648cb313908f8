/*
 * Uploads a profile in two steps. It first asks the server for an upload URL and HTTP headers
 * using the account id and profile token. On success it adds serial, device and optional
 * force-override headers and posts the profile bytes to that URL. Other reply codes end the
 * request at once with err_relogin or err_sdkerr in provideInfo, and the upload's completion event
 * sets the final status.
 */
using System.Collections.Generic;
using System.Net;
using UnityEngine;

namespace PELTARO
{
    /// <summary>
    /// 通讯->存档->
    /// </summary>
    public class UploadProfileRequest : BaseRequest
    {
        public string providerId;
        public string returnUrl;
        public byte[] provideData;
        public string provideSerial;
        public string provideDeviceId;
        public string provideInfo;
        public string provideProfileToken;
        /// <summary>
        /// 是否强制覆盖存档
        /// </summary>
        private bool saveOveride = false;


        /// <summary>
        /// Holds the headers from the server reply, and on success the same dictionary also
        /// receives the extra profile headers.
        /// </summary>
        public Dictionary<string, string> returnHttpHeader;

        public UploadProfileRequest(string accountId, byte[] profile , string serial , string deviceid , string profileToken, bool forceOverride = false){
			providerId = accountId;
			provideData = profile;
			provideSerial = serial;
			provideDeviceId = deviceid;
			provideProfileToken = profileToken;
            saveOveride = forceOverride;
		}

		public override void Request (){
            base.Request();

			// Only the URL request is made here, and m_isDone stays false until a failed reply or
			// the upload event arrives.
			ClientProtocol.Instance.RequestSaveProfileUrl(providerId, provideProfileToken , RequestSaveUrlCallback, this);



		}

        void RequestSaveUrlCallback(string error,string url , Dictionary<string,string> httpheader)
        {
            var res = ParseError(error);


            returnUrl = url;
            returnHttpHeader = httpheader;

            if (res == ReturnCode.success.ToString())
            {


                // Dictionary.Add throws if the server already sent a header with this name, and
                // httpheader must not be null on a success reply.
                httpheader.Add("X-Copra-Profile-Serial", provideSerial);
                httpheader.Add("X-Copra-Profile-Device", provideDeviceId);

                if (saveOveride)
                {
                    Debug.Log("强制覆盖存档");
                    httpheader.Add("X-Copra-Profile-ForceOverride", "1");
                }

                // m_isDone is not set here but waits for onUploadDone, which runs when the
                // upload's completion event fires.
                ClientProtocol.UploadProfile(url, httpheader, provideData, onUploadDone);


            }
            else if (res == ReturnCode.ER_ProfileTokenNotMatched.ToString())
            {
                
                provideInfo = "err_relogin";
                m_isDone = true;
                m_isSuccess = false;
                Debug.Log("ER_ProfileTokenNotMatched relogin");
                return;
            }
            else if (res == ReturnCode.ER_PleaseRelogin.ToString())
            {
                
                provideInfo = "err_relogin";
                m_isDone = true;
                m_isSuccess = false;
                Debug.Log("ER_PleaseRelogin");
                return;
            }
            else {
                Debug.Log(res);
                provideInfo = "err_sdkerr";
                m_isDone = true;
                m_isSuccess = false;
                Debug.Log("upload error");
                return;
            }

        }

		/// <summary>
		/// A null Error on the completion args counts as success and any error gives err_sdkerr.
		/// Both paths set done.
		/// </summary>
		protected void onUploadDone(object sender, UploadDataCompletedEventArgs udcea)
		{
            if (udcea.Error == null)
            {

                provideInfo = "success";
                m_isSuccess = true;
                m_isDone = true;

                Debug.Log("存档上传成功");
            }
            else
            {

                provideInfo = "err_sdkerr".ToString();
                m_isSuccess = false;
                m_isDone = true;

                Debug.Log("存档上传失败:" + udcea.Error.Message);
            }

		}


    }
}
