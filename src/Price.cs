/*
 * Stores an anti-cheat obscured amount with a unit code and formats it for display. ToString
 * rounds the amount to the nearest integer, converts it with ChineseNumberConvert, and appends
 * unit names. East Asian languages get no space and add a unit-name prefix before the gem and
 * butter names. Other languages get a space and the plain name.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class Price
{
	public ObscuredFloat _value;
	public int _unit;
	
	public Price(float value, int unit = 0)
	{
		_value = value;
		_unit = unit;
	}
	
	public override string ToString()
	{
		// Rounded, not truncated, so 2.6 displays as 3.
		int value = Mathf.RoundToInt((float)_value);
        if (LocalizeMgr.SharedInstance.IsEastAsiaLanguage)
        {
            switch (_unit)
            {
                // Unit 0, the constructor's default, is coin.
                case 0:
                    return ChineseNumberConvert.ToNumber(value, 0) + GameDefines.COIN_NAME;
                case PriceType.DIAMOND:
                    return ChineseNumberConvert.ToNumber(value, 0) + GameDefines.GEM_UNIT_NAME + GameDefines.GEM_NAME;
                case PriceType.BUTTER:
                    return ChineseNumberConvert.ToNumber(value, 0) + GameDefines.BUTTER_UNIT_NAME + GameDefines.BUTTER_NAME;
                // Any other unit code yields the bare number with no name.
                default:
                    return ChineseNumberConvert.ToNumber(value, 0);
            }
        }
        else
        {
            switch (_unit)
            {
                case 0:
                    return ChineseNumberConvert.ToNumber(value, 0) + " " + GameDefines.COIN_NAME;
                case PriceType.DIAMOND:
                    return ChineseNumberConvert.ToNumber(value, 0) + " " + GameDefines.GEM_NAME;
                case PriceType.BUTTER:
                    return ChineseNumberConvert.ToNumber(value, 0) + " " + GameDefines.BUTTER_NAME;
                default:
                    return ChineseNumberConvert.ToNumber(value, 0);
            }
        }
    }
}
