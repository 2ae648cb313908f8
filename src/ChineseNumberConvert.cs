using System;
using System.Globalization;

/// <summary>
/// Short number texts: in Chinese with 万 (10^4) and 亿 (10^8), in other languages with K, M and
/// B. The shortened part keeps up to decimals digits after the point (trailing zeros dropped).
/// </summary>
public static class ChineseNumberConvert
{
	public static string ToNumber(double value, int decimals = 1)
	{
		double size = Math.Abs(value);
		if (LocalizeMgr.SharedInstance.IsChinese)
		{
			if (size >= 1e8)
			{
				return Format(value / 1e8, decimals) + "亿";
			}
			if (size >= 1e4)
			{
				return Format(value / 1e4, decimals) + "万";
			}
		}
		else
		{
			if (size >= 1e9)
			{
				return Format(value / 1e9, decimals) + "B";
			}
			if (size >= 1e6)
			{
				return Format(value / 1e6, decimals) + "M";
			}
			if (size >= 1e3)
			{
				return Format(value / 1e3, decimals) + "K";
			}
		}
		return Format(value, decimals);
	}

	/// <summary>A count, shortened like ToNumber with one decimal.</summary>
	public static string Convert(double value)
	{
		return ToNumber(value, 1);
	}

	private static string Format(double value, int decimals)
	{
		// Truncated rather than rounded, so a short text never shows more than the value; a float's
		// binary error (19.99f is 19.98999...) is rounded off first.
		double scale = Math.Pow(10, Math.Max(0, decimals));
		double cut = Math.Truncate(Math.Round(value * scale, 3)) / scale;
		return cut.ToString("0." + new string('#', Math.Max(0, decimals)), CultureInfo.InvariantCulture);
	}
}
