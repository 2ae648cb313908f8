/*
 * Declares a channel enum with explicit values 0 to 24, which do not line up with the implicit
 * SUBCHANNELS ordinals.
 */
namespace PELTARO
{
    /// <summary>
    /// 产品渠道
    /// </summary>
    public enum GameChannel
    {
        iOS = 0,
        GooglePlay = 1,
        Tencent = 2,
        OPPO = 3,
        VIVO = 4,
        XiaoMi = 5,
        MuZhiWan = 6,
        Meizu = 7,
        ChinaTelecom = 8,
        ChinaUnicom = 9,
        WanDouJia = 10,
        ChuiZi = 11,
        JinLi = 12,
        KuPai = 13,
        ChinaMobile = 14,
        DouYu = 15,
        HuaWei = 16,
        UC = 17,
        Lenovo = 18,
        iQiYi = 19,
        YinYongBao = 20,
        GameWorksLogin = 21,
        GameWorks = 22,
        TapTap = 23,
        /// <summary>
        /// The underscore is needed because a C# identifier cannot start with a digit; here the
        /// value is 24, while in SUBCHANNELS the same name is 3.
        /// </summary>
        _4399 = 24,
    }
}
