/*
 * Holds a Huawei player's real-name, adult, ID and play-duration fields.
 */
namespace PELTARO
{
    public class HuaweiPlayExtraInfo
    {
        public bool isRealName;
        public bool isAdult;
        public string playerID;
        public int playerDuration;
    }
}
