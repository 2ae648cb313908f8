using System;

/// <summary>
/// The channel this build is for. Channel is a GameChannelMgr.CHANNELS name and SubChannel one of
/// the SDK's channels (PELTARO.GameChannel); they come from the environment variables GAME_CHANNEL
/// and GAME_SUBCHANNEL, by default GooglePlay / GooglePlay.
/// </summary>
public static class GameChannel
{
    public static readonly string Channel = Setting("GAME_CHANNEL", "GooglePlay");

    public static readonly string SubChannel = Enum.Parse<PELTARO.GameChannel>(Setting("GAME_SUBCHANNEL", PELTARO.GameChannel.GooglePlay.ToString())).ToString();

    static string Setting(string name, string defaultValue)
    {
        string value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? defaultValue : value;
    }
}
