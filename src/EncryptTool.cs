using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The game's string cipher (remote-config cache, share and story-node codes): the project's own reversible
/// pair. The UTF-8 text is AES-encrypted with the game's fixed key and, as IV, the first 16 bytes of the text's
/// SHA-256 (so a text always gives the same code, and the IV checks the text read back); the IV and cipher are
/// written in Base64. A text that Encryptor did not write throws (FormatException, CryptographicException).
/// </summary>
public static class EncryptTool
{
    private static readonly byte[] KEY = SHA256.HashData(Encoding.UTF8.GetBytes("EncryptTool"));

    public static string Encryptor(string text)
    {
        byte[] data = Encoding.UTF8.GetBytes(text);
        byte[] iv = SHA256.HashData(data).Take(16).ToArray();
        using (Aes aes = Aes.Create())
        {
            aes.Key = KEY;
            return Convert.ToBase64String(iv.Concat(aes.EncryptCbc(data, iv)).ToArray());
        }
    }

    public static string Decryptor(string text)
    {
        byte[] code = Convert.FromBase64String(text);
        byte[] iv = code.Take(16).ToArray();
        using (Aes aes = Aes.Create())
        {
            aes.Key = KEY;
            byte[] data = aes.DecryptCbc(code.Skip(16).ToArray(), iv);
            if (!SHA256.HashData(data).Take(16).SequenceEqual(iv))
                throw new CryptographicException("Not a text of EncryptTool");
            return Encoding.UTF8.GetString(data);
        }
    }
}
