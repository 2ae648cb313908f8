/*
 * Drives a test page for social sharing. Init builds one share payload, starts the social SDKs
 * and, from the supported platform table, fills the platform and content selectors plus one result
 * slot per platform and content pair. OnGUI lets the tester pick a platform, then one of its
 * content types, and share; the callback stores its result in the matching slot and appends a line
 * to the log. A preview image is fetched in the background, or drawn when the fetch fails, and
 * saved as a PNG whose path goes into the payload. The payload is static, so edits and platform
 * extras carry over between shares.
 */
using PELTARO;
using PELTARO.DevTool;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;

using UnityEngine;

namespace PELTARO.Samples
{
    [DevTooUI("分享测试", "socialShare")]
    public class DevSampleSocialShare : PELTARO.DevTool.DevToolUIPage
    {
        private const string MONSTER_CHEF_WEB_URL = "https://www.studio.example/game/monster_chef";

        private const string MONSTER_CHEF_IMG_URL = "https://www.studio.example/media/image/website/show/15570503852790123.jpg";


        /// <summary>
        /// Recreated by each Init; the image input, the MaxSize input, the WeChat branch and
        /// InitShareImage all write into this one object.
        /// </summary>
        static PELTAROShareContent sharedContent;

        string m_shareResult = "未分享";

        int maxSize = 1024;

        /// <summary>
        /// Keyed by platform name, a fixed separator and content type name; Init gives every pair a
        /// null slot, which is drawn as empty until a share for that pair reports.
        /// </summary>
        Dictionary<string, APIResult> resultBox = new Dictionary<string, APIResult>();

        /// <summary>
        /// Maps selector ids to labels; the Unknown entry is only shown until Init replaces the
        /// whole table.
        /// </summary>
        Dictionary<string, string> integratedSKDShwoDict = new Dictionary<string, string>() { { "Unknown", "Unknown" } } ;

        /// <summary>
        /// Per platform, the content types it offers as selector entries; only platforms present
        /// here get the content selector and share button.
        /// </summary>
        Dictionary<PELTAROSocialType, Dictionary<string, string>> shareTypeShowDict = new Dictionary<PELTAROSocialType, Dictionary<string, string>>
        {
            {PELTAROSocialType.Unknown,new Dictionary<string, string>(){ { "Unknown","Unknown" } } }
        };

        SocialType shareSocial_type = SocialType.QQ;
        string[] channel_way = new string[] { "QQ", "Bp" };

        PELTAROSocialType selectedSocialType;

        PELTAROShareType selectedShareType;

        StringBuilder logInfo = new StringBuilder();

        /// <summary>
        /// These tables replace the payload's extras for WeChat image shares and for structure or
        /// link shares; the same instances are reused on every such share.
        /// </summary>
        readonly Hashtable WeChatBigPhotoExtra = new Hashtable() { { "mediaAction", "WECHAT_SNS_JUMP_URL" }, { "mediaTagName", "MSG_INVITE" }, { "messageExt", "" } };

        readonly Hashtable WeChatStructAndLinkExtra = new Hashtable() { { "mediaTagName", "MSG_INVITE" }, { "messageExt", "" } };
        protected override void Init()
        {
            sharedContent = new PELTAROShareContent()
            {
                title = "我是标题",
                text = string.Format("这是一条分享的测试内容", DateTime.Now),
                imagePath = null,
                site = "黑暗料理王",
                url = MONSTER_CHEF_WEB_URL,
                extra = new Hashtable() { { "MaxSize", maxSize} }
            };

            // Each SDK reports its init result separately through InitCallback.
            PELTAROSocial.Init(InitCallback);

            resultBox = new Dictionary<string, APIResult>();
            integratedSKDShwoDict = new Dictionary<string, string>() { { "none", "none" } };
            foreach (var item in PELTAROSocial.PELTAROSocialImpl.s_supportedSocialType)
            {
                integratedSKDShwoDict.Add(item.Key.ToString(), item.Key.ToString());
            }

            shareTypeShowDict = new Dictionary<PELTAROSocialType, Dictionary<string, string>>();
            Array CISshareTypeList = Enum.GetValues(typeof(PELTAROShareType));
            foreach (var item in PELTAROSocial.PELTAROSocialImpl.s_supportedSocialType)
            {
                var SocialShareTypeShowDict = new Dictionary<string, string>() { { "none", "none" } };

                foreach (var type in PELTAROSocial.GetSocialShareType(item.Key))
                {
                    SocialShareTypeShowDict.Add(type.ToString(), type.ToString());
                    // This key must match the one built at share time, e.g. WeChat with Image
                    // gives "WeChat -+-+-+-+-+-+-+- Image".
                    resultBox.Add(item.Key.ToString() + " -+-+-+-+-+-+-+- " + type.ToString(), null);
                }
                shareTypeShowDict.Add(item.Key, SocialShareTypeShowDict);
            }
            // Started without awaiting, so imagePath stays null until the download or the fallback
            // drawing and the file write have finished.
            _ = InitShareImage();
        }

        private void InitCallback(SocialSDKEnum sdk, bool success, Hashtable extra)
        {
            // extra is serialized to JSON so whatever the SDK returned can be read in the log.
            logInfo.Append(string.Format("Init {0} result: {1} extra: {2}\n", sdk, success, JsonConvert.SerializeObject(extra)));
            IsDirty = true;
        }

        public override void OnGUI()
        {
            Divider();

            Input("ImageUrl", sharedContent.imagePath, v => sharedContent.imagePath = v);
            // int.Parse throws on non-numeric text; the value goes into whichever table extra
            // refers to at that moment, which after a WeChat image, structure or link share is one
            // of the WeChat tables.
            Input("MaxSize:", maxSize.ToString(),(v)=> { sharedContent.extra["MaxSize"] = int.Parse(v); });

            FormSelect("切换分享类型", integratedSKDShwoDict, (id) =>
            {
                // A failed parse, such as the none entry, sets the platform to the enum's zero
                // value instead of keeping the previous choice.
                Enum.TryParse(id, out selectedSocialType);
                IsDirty = true;
            });

            if (shareTypeShowDict.ContainsKey(selectedSocialType))
            {
                FormSelect("切换内容类型", shareTypeShowDict[selectedSocialType], (id) =>
                {
                    Enum.TryParse(id, out selectedShareType);
                    IsDirty = true;
                });

                Button("分享:" + selectedShareType, () =>
                {
                    // Clearing the slot first makes the row look pending until the callback fills
                    // it; the indexer adds the key if the pair had no slot.
                    resultBox[selectedSocialType.ToString() + " -+-+-+-+-+-+-+- " + selectedShareType.ToString()] = null;
                    m_shareResult = string.Format("等待结果中");
                    // Only WeChat targets get platform extras; every other case keeps whatever
                    // extra the payload already holds, including a WeChat table left by an earlier
                    // share.
                    if (selectedSocialType == PELTAROSocialType.WeChat || selectedSocialType == PELTAROSocialType.WeChatMoments)
                    {
                        if (selectedShareType == PELTAROShareType.Image)
                        {
                            sharedContent.extra = WeChatBigPhotoExtra;
                        }
                        else if (selectedShareType == PELTAROShareType.Structure || selectedShareType == PELTAROShareType.Link)
                        {
                            sharedContent.extra = WeChatStructAndLinkExtra;
                        }
                    }

                    PELTAROSocial.ShareContent(selectedSocialType, selectedShareType, sharedContent, (APIResult result) =>
                    {
                        // The callback reads the selection fields when it runs, so if the
                        // selection changed in the meantime the result is filed under the new
                        // pair.
                        resultBox[selectedSocialType.ToString() + " -+-+-+-+-+-+-+- " + selectedShareType.ToString()] = result;
                        string err;
                        if (result.success)
                        {
                            err = "Success";
                        }
                        else
                        {
                            // The numeric code is converted to its name by parsing the text; a
                            // value outside PELTAROSocialRetCode leaves retCode at its default.
                            Enum.TryParse(result.error.code.ToString(), out PELTAROSocialRetCode retCode);
                            err = string.Format("Failed.\n Error code is ({0})[{1}]. Message is {2}.", retCode, result.error.rawcode, result.error.message);
                        }
                        logInfo.Append(string.Format("{0} Share Result: {1}. \n", selectedSocialType, err));
                        IsDirty = true;
                    });
                });
            }
            foreach (var item in resultBox)
            {
                // Every slot is drawn on every pass; a null slot passes null data through the
                // null-conditional.
                DrawUIResult(item.Value, item.Key, item.Value?.data);
            }
            
            Text("分享结果: \n" + m_shareResult);

            Divider();

            FormTextArea("Log Info", logInfo.ToString(), 10);
        }
        /// <summary>
        /// Fetches a JSON document, takes its url field, swaps the 1920x1080 part for 240x240 to
        /// request a small image, and downloads that; a non-200 first answer or any exception
        /// yields null, while the second answer's data is returned unchecked.
        /// </summary>
        private async Task<byte[]> GetImageData()
        {
            try
            {
                string url = $"https://bing.biturl.top/?resolution=1920&format=json&index=0&mkt=zh-CN";
                PELTAROWebResponse response = await PELTAROWebRequest.Create("GET", url, (byte[])null, null, 30).sendAsync();
                if (response.responseCode == 200)
                {
                    string downloadUrl = JsonHelper.jsonDecode<Dictionary<string, string>>(response.Text)["url"];
                    downloadUrl = downloadUrl.Replace("1920x1080", "240x240");
                    PELTAROWebResponse resp = await PELTAROWebRequest.Create("GET", downloadUrl, (byte[])null, null, 30).sendAsync();
                    return resp.Data;
                }
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
                return null;
            }
            return null;
        }

        private async Task InitShareImage()
        {
            byte[] imageData = await GetImageData();
            // LoadImage replaces this size with the decoded image's own size; the 240 by 240 size
            // is used only by the fallback drawing.
            Texture2D tex2d = new Texture2D(240, 240);
            if (imageData != null)
            {
                tex2d.LoadImage(imageData);
            }
            else
            {
                for (int i = 0; i < 240; ++i)
                {
                    for (int j = 0; j < 240; ++j)
                    {
                        // Fallback gradient: red grows with x and blue with y, e.g. pixel (120,
                        // 60) gets red 120/255 ≈ 0.47 and blue 60/255 ≈ 0.24; the loop stops at
                        // 239, so neither channel reaches 1.
                        tex2d.SetPixel(i, j, new Color(i / 255f, 0, j / 255f));
                    }
                }
                // SetPixel changes are not uploaded to the texture until Apply, while LoadImage
                // uploads on its own.
                tex2d.Apply();
            }

            string testImagePath = Application.temporaryCachePath + "/TestShareImage.png";

            // The same file name is overwritten on each Init; EncodeToPNG works for both the
            // loaded texture and the drawn one.
            File.WriteAllBytes(testImagePath, tex2d.EncodeToPNG());

            sharedContent.imagePath = testImagePath;
            Debug.Log("imagePath" + testImagePath);
        }
    }
}
