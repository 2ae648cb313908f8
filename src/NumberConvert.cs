using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>Numbers in base 62 (digits 0-9, a-z, A-Z) and numbers found inside text.</summary>
public static class NumberConvert
{
	private const string DIGITS = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";

	/// <summary>The whole part of value in base 62, padded with leading zeros to at least minLength digits.</summary>
	public static string ConvertTo62(decimal value, int minLength)
	{
		bool negative = value < 0;
		decimal rest = decimal.Truncate(negative ? -value : value);
		StringBuilder sb = new StringBuilder();
		do
		{
			sb.Insert(0, DIGITS[(int)(rest % 62)]);
			rest = decimal.Truncate(rest / 62);
		}
		while (rest > 0);
		while (sb.Length < minLength)
		{
			sb.Insert(0, '0');
		}
		return negative ? "-" + sb : sb.ToString();
	}

	/// <summary>Reads a base-62 number written by ConvertTo62; throws on a character that is no digit.</summary>
	public static decimal Convert62toNumber(string text)
	{
		bool negative = text.StartsWith("-");
		decimal result = 0;
		for (int i = negative ? 1 : 0; i < text.Length; i++)
		{
			int digit = DIGITS.IndexOf(text[i]);
			if (digit < 0)
			{
				throw new System.FormatException("not a base-62 digit: " + text[i]);
			}
			result = result * 62 + digit;
		}
		return negative ? -result : result;
	}

	/// <summary>The first run of digits in the text ("Sickroom12" gives 12), or 0 when there is none.</summary>
	public static int FindInt(string text)
	{
		Match match = Regex.Match(text ?? "", "[0-9]+");
		int result;
		return (match.Success && int.TryParse(match.Value, out result)) ? result : 0;
	}

	/// <summary>The first number in the text, with its decimal part ("$4.99" gives 4.99), or 0 when there is none.</summary>
	public static float FindFloat(string text)
	{
		Match match = Regex.Match((text ?? "").Replace(",", ""), "[0-9]+(\\.[0-9]+)?");
		float result;
		return (match.Success && float.TryParse(match.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result)) ? result : 0f;
	}
}
