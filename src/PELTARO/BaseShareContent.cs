/*
 * Plain data holders for a share request: a base class with the common share fields, and two
 * subclasses that each add a capitalized Title field next to the inherited lowercase title.
 */
using System.Collections;
using UnityEngine;

namespace PELTARO
{
    /// <summary>
    /// 分享内容基类
    /// </summary>
    public abstract class BaseShareContent
    {
        public string title;                //分享的内容-标题
        public string text;                 // 正文
        public string site;                 // 正文摘要，详细内容请查看子类
        public string imagePath;            //分享的内容-图片路径
        public string url;                  //分享的内容-网址
        public SocialSDKEnum? sdk;          //指定使用的sdk，如果不指定，则使用默认sdk
        public Hashtable extra;             //额外参数
    }

    public class ShareStructureContent : BaseShareContent
    {

        /// <summary>
        /// A separate field from the inherited title, so setting one leaves the other unchanged.
        /// </summary>
        public string Title;
    }

    public class ShareLinkContent : BaseShareContent
    {
        public string Title;
    }
}
