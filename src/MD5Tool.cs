/*
 * Hashes UTF-8 text or raw bytes with MD5 and writes each of the 16 digest bytes as two hex
 * digits.
 */
using System.Security.Cryptography;
using System.Text;

/// <summary>MD5 digests as 32 lower-case hex digits.</summary>
public static class MD5Tool
{
	public static string GetMD5(string text)
	{
		// Null text is hashed as empty input.
		return GetMD5(Encoding.UTF8.GetBytes(text ?? ""));
	}

	public static string GetMD5(byte[] data)
	{
		byte[] hash = MD5.HashData(data ?? new byte[0]);
		StringBuilder sb = new StringBuilder(32);
		foreach (byte b in hash)
		{
			sb.Append(b.ToString("x2"));
		}
		return sb.ToString();
	}
}
