/*
 * Drives the save service from a developer-tool page: buttons initialise PersistentService, upload
 * the typed text as main or patch data, and download the player's own save or a friend's save.
 * Every upload and download uses data type 2 and writes its outcome into a string field from the
 * callback, and the page shows that field. Each handler first sets its field to "[none]", so an
 * old result is replaced before the request runs. FormatResultV2 turns a download result into
 * readable text.
 */
using PELTARO.DevTool;
using UnityEngine;

namespace PELTARO.Samples
{
    [PELTARO.DevTool.DevTooUI("存档服务","persistant_service")]
    public class DevSamplePersistantService : DevToolUIPage
    {
        private string m_downloadInfo;
        private string m_uploadInfo;
        private string m_uploadInfoPatch;

        private string m_saveData;

        private string m_friendId;

        private string m_friendSaveData;

        private System.Func<string, string> DataSignMehod;
        protected override void Init() 
        { 
        }

        public override void OnGUI()
        {
            Button("初始化存档服务", () =>
            {
                PersistentService.Init();
            });
            Input("存档数据", m_saveData, val => 
            {
                m_saveData = val;
                Debug.Log("update save data:" + m_saveData);
                IsDirty = true;
            });
            Button("上传存档Main NoCodeSign", () => 
            {
                m_uploadInfo = "[none]";
                // Empty text is sent as a null byte array rather than an empty one; any other text
                // is UTF-8 encoded.
                byte[] data = string.IsNullOrEmpty(m_saveData) ? null : System.Text.Encoding.UTF8.GetBytes(m_saveData);
                PersistentService.UploadDataV2(ServiceHelper.GetHeaderInfo().userid, data, true, 2, result =>
                {
                    m_uploadInfo = JsonHelper.jsonEncode(result);
                    IsDirty = true;
                });
            });
            Button("上传存档Main with HTP", () =>
            {
                m_uploadInfo = "[none]";
                byte[] data = string.IsNullOrEmpty(m_saveData) ? null : System.Text.Encoding.UTF8.GetBytes(m_saveData);
                // This is the same call as the previous button, with DataSignMehod passed as an
                // extra argument.
                PersistentService.UploadDataV2(ServiceHelper.GetHeaderInfo().userid, data, true, 2, result =>
                {
                    m_uploadInfo = JsonHelper.jsonEncode(result);
                    IsDirty = true;
                },DataSignMehod) ;
            });
            Text("上传存档结果:" + m_uploadInfo);
            Divider();
            Button("上传存档Patch", () =>
            {
                m_uploadInfoPatch = "[none]";
                byte[] data = string.IsNullOrEmpty(m_saveData) ? null : System.Text.Encoding.UTF8.GetBytes(m_saveData);
                // Differs from the main upload only in passing false as the third argument.
                PersistentService.UploadDataV2(ServiceHelper.GetHeaderInfo().userid, data, false, 2, result =>
                {
                    m_uploadInfoPatch = JsonHelper.jsonEncode(result);
                    IsDirty = true;
                });
            });
            Text("上传存档Patch结果:" + m_uploadInfoPatch);
            Divider();
            Button("下载存档", () =>
            {
                m_downloadInfo = "[none]";
                PersistentService.DownloadDataV2(dataType:2,result =>
                {
                    m_downloadInfo = FormatResultV2(result);
                    IsDirty = true;
                });
            });
            FormTextArea("下载存档数据", m_downloadInfo);

            Divider();
            Input("好友Id", m_friendId, val =>
            {
                m_friendId = val;
                IsDirty = true;
            });
            Button("下载好友存档", () =>
            {
                m_friendSaveData = "[none]";
                // Uses whatever friend id has been typed, including null or empty.
                PersistentService.DownloadFriendDataV2(dataType:2,m_friendId,result =>
                {
                    m_friendSaveData = FormatResultV2(result);
                    IsDirty = true;
                });
            });
            FormTextArea("好友存档数据", m_friendSaveData);
        }

        /// <summary>
        /// A failed result is returned as its JSON. A successful one combines the data's JSON with
        /// each payload's byte length and its UTF-8 text. A null payload gives a blank length and
        /// blank text, because null values print as empty in interpolation; a 5-byte main payload
        /// "hello" shows mainDataLength: 5 and MainDataDecrypted: hello.
        /// </summary>
        public static string FormatResultV2(APIResult<PersistentService.DownloadedData> result)
        {
            if (!result.success)
            {
                return JsonHelper.jsonEncode(result);
            }

            string mainDataDecrypted = result.data.mainData == null ? null : System.Text.Encoding.UTF8.GetString(result.data.mainData);
            string patchDataDecrypted = result.data.patchData == null ? null : System.Text.Encoding.UTF8.GetString(result.data.patchData);

            return $"{JsonHelper.jsonEncode(result.data)} \n mainDataLength: {result.data.mainData?.Length} -- MainDataDecrypted: {mainDataDecrypted} \n patchDataLen:{result.data.patchData?.Length} -- PatchDataDecrypted: {patchDataDecrypted} \n ForceUpdate: {result.data.forceUpdate}";
            
        }

        /// <summary>
        /// Logs the decoded main and patch payloads, then returns only the meta JSON and the two
        /// lengths; a null array prints an empty length.
        /// </summary>
        public string FormatResult(APIResult<PersistentService.DownloadDataInfo> result)
        {
            if (!result.success)
            {
                return JsonHelper.jsonEncode(result);
            }

            byte[] main = result.data.mainData;
            byte[] patch = result.data.patchData;
            Debug.Log(main == null ? null :  System.Text.Encoding.UTF8.GetString(main));
            Debug.Log(patch == null ? null : System.Text.Encoding.UTF8.GetString(patch));
 
            return $"{JsonHelper.jsonEncode(result.data.meta)} main:{result.data.mainData?.Length} patch:{result.data.patchData?.Length}";
        }
    }
}
