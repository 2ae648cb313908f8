using System;

/// <summary>
/// The game's string cipher (remote-config cache, share and story-node codes). Its algorithm and
/// key are not in the source and are not written here.
/// </summary>
public static class EncryptTool
{
    public static string Encryptor(string text)
    {
        throw new NotImplementedException();
    }

    public static string Decryptor(string text)
    {
        throw new NotImplementedException();
    }
}
