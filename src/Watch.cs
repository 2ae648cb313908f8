/*
 * Holds the string keys and integer message codes exchanged with the watch side, together with the
 * storage contract for anti-addiction counters.
 */
using System;



using UnityEngine;


public static class WatchEnums
{
    public const string CONTEXT_DEVICEID = "DEVICEID";
    public const string CONTEXT_APPLE = "SAVE_APPLE";
    public const string CONTEXT_UNLOCKROOM = "SAVE_UNLOCKROOM";
    public const string CONTEXT_ROOMCOUNT = "SAVE_ROOMCOUNT";
    public const string CONTEXT_ROOMSAVES = "SAVE_ROOMSAVES";
    public const string CONTEXT_ROOMBUILD = "SAVE_ROOMBUILD";
    public const string CONTEXT_SICKVO = "SICKVO";
    public const string CONTEXT_LOCK = "LOCK";

    public const string MSG_UNLOCKROOM = "UNLOCKROOM";
    //wacth发送
    public const string MSG_ID = "m_id";
    public const string MSG_DATA = "m_data";
    public const string MSG_DEVICEID = "m_deviceId";
    public const string MSG_TIME = "m_time";
    public const string MSG_COIN = "coin";
    public const string MSG_CAN = "can";
    //watch 接收
    public const int WATCH_CONNECT_REQUEST = 1;
    public const int WATCH_PUSH_SAVE = 2;
    public const int WATCH_HARVEST = 3;
    public const int WATCH_REQUEST_LANGUAGE = 4;
    //phone 接收
    public const int PHONE_CONNECT_ACCEPT = 100;
    public const int PHONE_CONNECT_DENEY = 101;
    public const int PHONE_CONNECT_ACCSYNC = 102;
    public const int PHONE_PUSH_LANGUAGE = 104;
    public const int PHONE_UNLOCK_ROOM = 105;
    public const int PHONE_LOCK = 110;
    public const int PHONE_UNLOCK = 111;

    //debug
    public const int DEBUG_CHANGE_SAVES = 200;
}

public interface IAntiAddictionSaver
{ 
    float GetPlayTime();
    DateTime GetPlayDateTime();
    /// <summary>
    /// Each counter pairs a value getter and a date getter with an update that takes the new value,
    /// a cleanOld flag and the new date as a long tick count.
    /// </summary>
    void UpdatePlayTime(float time, bool cleanOld, long newDateTimeTick);
    float GetGuestPlayTime();
    DateTime GetGuestPlayDateTime();
    void UpdateGuestPlayTime(float time, bool cleanOld, long newDateTimeTick);

    float GetIAPCount();
    DateTime GetIAPDateTime();
    void UpdateIAPCount(float count, bool cleanOld, long newDateTimeTick);
}
