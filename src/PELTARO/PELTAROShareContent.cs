using System.Collections;

namespace PELTARO
{
    /// <summary>
    /// 分享的内容
    /// </summary>
    public class PELTAROShareContent
    {
        public string title;                //分享的内容-标题
        public string text;                 // 正文
        public string site;                 // 正文摘要，详细内容请查看子类
        public string imagePath;            //分享的内容-图片路径
        /// <summary>
        /// Unlike BaseShareContent, this carries an image link and has no sdk field.
        /// </summary>
        public string imageURL;             //分享的内容-图片链接
        public string url;                  //分享的内容-网址
        public Hashtable extra;             //额外参数
    }
}
