/*
 * Lookup table of icon names for reward types, read by RewardVO.GetIcon. Each index is a reward
 * type code, and each entry is an "Atlas:Sprite" pair or an empty string for a type with no icon.
 * GetIcon splits an entry on ':' and shows an unknown-reward fallback for empty entries or types
 * past the end.
 */
using UnityEngine;

public class RewardTextHelper
{
	/// <summary>
	/// Holds 87 entries, indices 0 through 86, so TYPE_POPULAR_CHOCOLATE (86) is the last type that
	/// can get an icon. A new reward type needs an entry at its own index and a larger size, or
	/// GetIcon falls back. Index and code must stay aligned, e.g. index 1 is icon_money for
	/// TYPE_COIN and index 3 is can for TYPE_GEM.
	/// </summary>
	public static string[] AtlasAndSprite = new string[87]
	{
		"", "UIAtlas:icon_money", "UIAtlas:icon_butter", "UIAtlas:can", "", "UIAtlas:lock2", "", "", "UIAtlas:icon_doctor_limit", "", 
		"UIAtlas:ticket_zpq", "UIAtlas:ticket_xsq", "UIAtlas:ticket_dsq", "UIAtlas:ticket_shq", "UIAtlas:ticket_xunshiq", "UIAtlas:ticket_meq", "UIAtlas:ticket_qgq", "UIAtlas:icon_removeAD", "UIAtlas:icon_adUp", "EastWorldAtlas:doctor_sp",
		"UIAtlas:make", "UIAtlas:lock2", "UIAtlas:lock2", "UIAtlas:lock2", "UIAtlas:lock2", "UIAtlas:make", "", "UIAtlas:ticket_csq", "UIAtlas:ticket_gmq", "",
		"UIAtlas:ticket_fzq", "", "", "", "UIAtlas:piaozi_small", "UIAtlas3:book_sw_1", "UIAtlas3:book_sw_2", "UIAtlas3:book_sw_3", "UIAtlas3:book_IQ_1", "UIAtlas3:book_IQ_2",
		"UIAtlas3:book_IQ_3", "UIAtlas3:book_HP_1", "UIAtlas3:book_HP_2", "UIAtlas3:book_HP_3", "UIAtlas3:声望果实", "UIAtlas3:智力果实", "UIAtlas3:体力果实", "UIAtlas3:ticket_fzq", "", "",
		"UIAtlas3:HairyCrabs", "UIAtlas3:OsmanthusSpirits", "UIAtlas3:MoonCake", "EastWorldAtlas:3", "EastWorldAtlas:3", "EastWorldAtlas:Community", "EastWorldAtlas:doctor_unlock", "EastWorldAtlas:ticket_assist1", "EastWorldAtlas:ticket_assist2", "EastWorldAtlas:ticket_assist3",
		"EastWorldAtlas:buleprint1", "EastWorldAtlas:buleprint2", "EastWorldAtlas:buleprint3", "EastWorldAtlas:buleprint4", "EastWorldAtlas:buleprint5", "EastWorldAtlas:buleprint6", "EastWorldAtlas:material_rock", "EastWorldAtlas:material_wood", "EastWorldAtlas:material_metal", "EastWorldAtlas:material_marble",
		"EastWorldAtlas:material_nanmu", "EastWorldAtlas:material_jewelry", "EastWorldAtlas:material_tentacle", "EastWorldAtlas:material_hair", "EastWorldAtlas:material_mucus", "EastWorldAtlas:material_glass", "EastWorldAtlas:material_paint1", "EastWorldAtlas:material_paint2", "EastWorldAtlas:material_paint3", "EastWorldAtlas:material_paint4",
		"EastWorldAtlas:material_paint5", "UIAtlas3:snow", "UIAtlas3:mistletoe", "UIAtlas3:turkey", "", "EastWorldAtlas:Community", "UIAtlas3:chocolate"
	};
}
