/// <summary>
/// Enumerates twenty-eight channels numbered implicitly from zero, so _4399 is 3 here but 24 in
/// GameChannel.
/// </summary>
public enum SUBCHANNELS
{
	iOS ,
	GooglePlay ,
	Tencent ,
	_4399 ,
	OPPO ,
	VIVO ,
	XiaoMi ,
	MuZhiWan ,
	Meizu ,
	ChinaTelecom ,
	ChinaUnicom ,
	WanDouJia ,
	ChuiZi ,
	JinLi ,
	KuPai ,
	ChinaMobile ,
	DouYu ,
	HuaWei ,
	UC ,
	Lenovo ,
	iQiYi ,
	YinYongBao ,
	GameWorksLogin ,
	GameWorks ,
	YouPinWei ,
	TapTap ,
	Youku ,
	MiguCloud ,
}
