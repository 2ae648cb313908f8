/*
 * Holds the companion-watch part of the game save and builds the messages sent to the watch. The
 * state lives in a WatchSaveVO that LoadSaveData takes from AllSaveData, creating one if it is
 * missing, so every edit here changes the shared save object. Most methods read m_watchSaveVO
 * without a null check, so LoadSaveData has to run first, and SetData must supply the sick-room
 * config list before any method that uses it. A connect message either sets up an unconfigured
 * watch from the map region and the config count, or acknowledges a configured one; both cases
 * send a message whose payload is a JSON dictionary. BackupSaveVO copies watch-side values back
 * into the save, marks rooms that became built as new, and pushes built rooms into the sick-room
 * proxy.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using PureMVC.Patterns;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class WatchProxy : Proxy
{
    protected WatchSaveVO m_watchSaveVO;

    protected ProfileVO m_profileVO;
        
    /// <summary>
    /// Config list from SetData; MsgConnect uses its count as the room count, and
    /// PackWatchSickConfig keys it by m_id.
    /// </summary>
    protected List<WatchSickVO> m_watchSickVO;

    public void LoadSaveData(AllSaveData saveData)
    {
        // A missing watch save is created and stored back on saveData, so later edits persist with
        // the rest of the save.
        if (saveData.m_watchSaveVO == null)
            saveData.m_watchSaveVO = new WatchSaveVO();
        m_watchSaveVO = saveData.m_watchSaveVO;

        m_profileVO = saveData.m_profileVO;
    }

    //==============================
    public WatchProxy() : base("proxy_watch", "proxy_save_data") { }

    public void SetData(List<WatchSickVO> watchSickData)
    {
        m_watchSickVO = watchSickData;
    }

    public void FirstInit()
    {
        CheckContextSettings();
        RetriveOfflineMsg();
    }

    public void ReceiveWatchMsg(WatchMsgVO msg)
    {
        // Passes the message to observers under the notification "31-01".
        SendNotification("31-01", msg);
    }

    public void SendWatchMsg(WatchMsgVO msg)
    {
        // Whole seconds since the Unix epoch, rounded by Convert.ToInt64 and stored as a string;
        // for example, 90.6 seconds gives "91". The device id comes from the saved watch id.
        System.TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        string milliseconds = Convert.ToInt64(ts.TotalSeconds).ToString();
        msg.m_time = milliseconds;
        msg.m_deviceId = m_watchSaveVO.m_watchId;
    }
    private void OnContextUpdate()
    {
    }

    private void RetriveOfflineMsg(){
    }

    #region deal with reqdata

    ///请求数据处理.............................................

    public void CheckContextSettings()
    {
        Dictionary<string, object> newContext = new Dictionary<string, object>();
        // An unconfigured watch gets only an empty DEVICEID; a configured one gets the save
        // context plus the sick config map under "SICKVO".
        if (string.IsNullOrEmpty(m_watchSaveVO.m_watchId))
        {
            newContext.Add("DEVICEID","");
        }
        else
        {
            newContext = WatchSaveConvertToContext();
            newContext.Add("SICKVO", PackWatchSickConfig());
        }
    }
    private Dictionary<string,WatchSickVO> PackWatchSickConfig(){
        Dictionary<string,WatchSickVO> sickconfig = new Dictionary<string,WatchSickVO>();
        // Add throws on a duplicate m_id.
        foreach (WatchSickVO data in m_watchSickVO)
        {
            sickconfig.Add(data.m_id,data);
        }

        return sickconfig;
    }

    private void InitWatchSaveVO(string watchid,int unlockroom,int roomcout)
    {
        m_watchSaveVO.m_watchId = watchid;
        m_watchSaveVO.m_unlockRoom = unlockroom;
        // A new watch save starts with an apple count of 5 and all rooms unbuilt, through a fresh
        // bool array of roomcout entries.
        m_watchSaveVO.m_saveApple = 5;
        m_watchSaveVO.m_roomCount = roomcout;
        m_watchSaveVO.m_roomBuild = new bool[roomcout] ;

    }

    public Dictionary<string,object> WatchSaveConvertToContext()
    {
        Dictionary<string, object> newContext = new Dictionary<string, object>();
        newContext.Add("DEVICEID",m_watchSaveVO.m_watchId);
        newContext.Add("SAVE_APPLE",m_watchSaveVO.m_saveApple);
        newContext.Add("SAVE_UNLOCKROOM",m_watchSaveVO.m_unlockRoom);
        newContext.Add("SAVE_ROOMCOUNT",m_watchSaveVO.m_roomCount);
        newContext.Add("SAVE_ROOMSAVES",m_watchSaveVO.m_roomSave);
        return newContext;
    }

    public void RefreshWatchRoomData()
    {
        Debug.Log("refresh watch room data");
        SickroomProxy sickroomdata = (GameFacade.Instance.RetrieveProxy("proxy_sickroom") as SickroomProxy);
        if (m_watchSaveVO == null || m_watchSaveVO.m_roomBuild == null)
        {
            return;
        }
        try
        {
            // Room ids are "Watchroom0" plus index+1, so index 0 gives "Watchroom01" and index 9
            // gives "Watchroom010".
            for (int index = 0; index < m_watchSaveVO.m_roomBuild.Length; index++)
            {
                bool watchBuildOn = m_watchSaveVO.m_roomBuild[index];
                int watchBuildStatus = sickroomdata.GetSickroomStatusById("Watchroom0" + (index + 1)).m_status;
                //只能关，不能开
                if (watchBuildOn && watchBuildStatus == 0)
                {
                    // Only a built watch room whose sick-room status is 0 is set to 1; rooms with
                    // any other status are left alone.
                    sickroomdata.ChangeSickroomStatus("Watchroom0" + (index + 1), watchBuildOn ? 1 : 0);
                }

            }
        }
        catch (Exception error)
        {
            // Any exception, such as a missing room, is logged and ends the loop at that room.
            Debug.Log(error.Message + " " + error.StackTrace);
        }

    }
    public void SetWatchBuildRoom(int index, bool build)
    {
        // No bounds check here; an index outside m_roomBuild throws.
        m_watchSaveVO.m_roomBuild[index] = build;
    }

    public void SetWatchBuildRoomNew(int index, bool isnew)
    {
        // Indexes at or past m_roomCount are ignored. The list is copied, changed without
        // duplicates, and written back as a new array.
        if (index >= m_watchSaveVO.m_roomCount)
            return;
        List<int> list;
        if (m_watchSaveVO.m_newBuildList == null)
            list = new List<int>();
        else
            list = new List<int>(m_watchSaveVO.m_newBuildList);

        if (!isnew)
            list.Remove(index);
        else
        {
            if (!list.Contains(index))
                list.Add(index);
        }

        m_watchSaveVO.m_newBuildList = list.ToArray();
    }
    
    public bool IsWatchSickBuild(int watchsickindex)
    {
        if (m_watchSaveVO.m_roomBuild == null) return false;

        if (m_watchSaveVO.m_roomBuild.Length == 0)
        {
            return false;
        }
        // An empty array or an out-of-range index gives false instead of throwing.
        return watchsickindex < m_watchSaveVO.m_roomBuild.Length ? m_watchSaveVO.m_roomBuild[watchsickindex] : false;
    }

    public int[] GetWatchNewBuildList()
    {
        return m_watchSaveVO.m_newBuildList;
    }
    public bool GetWatchNewBuild()
    {
        if (m_watchSaveVO.m_newBuildList == null)
            return false;
        return m_watchSaveVO.m_newBuildList.Length != 0;
    }
    public bool GetWatchNewBuildRoom(int index)
    {
        if (m_watchSaveVO.m_newBuildList == null)
            return false;
        foreach (int newindex in m_watchSaveVO.m_newBuildList)
        {
            if (newindex == index)
                return true;
        }
        return false;
    }

    public bool BackupSaveVO(Dictionary<string, object> context)
    {
        // Keys are required in this order: a non-empty SAVE_ROOMSAVES, then SAVE_APPLE,
        // SAVE_ROOMCOUNT and SAVE_UNLOCKROOM. The first missing key returns false, but fields
        // written before it keep their new values.
        if (context.ContainsKey("SAVE_ROOMSAVES"))
        {
            string roomsaves = (string)context["SAVE_ROOMSAVES"];
            if (!string.IsNullOrEmpty(roomsaves))
            {
                m_watchSaveVO.m_roomSave = roomsaves;
            }
            else
            {
                Debug.Log(">>> 存档roomsave 为空!");
                return false;
            }
        }
        else
        {
            return false;
        }
        
        Debug.Log(" watch backup save roomsaves");
        
        if (context.ContainsKey("SAVE_APPLE"))
            m_watchSaveVO.m_saveApple = Convert.ToInt32(context["SAVE_APPLE"]);
        else
            return false;

        if (context.ContainsKey("SAVE_ROOMCOUNT"))
            m_watchSaveVO.m_roomCount = Convert.ToInt32(context["SAVE_ROOMCOUNT"]);
        else
            return false;

        if (context.ContainsKey("SAVE_UNLOCKROOM"))
            m_watchSaveVO.m_unlockRoom = Convert.ToInt32(context["SAVE_UNLOCKROOM"]);
        else
            return false;

        Debug.Log(" watch backup save roombuild");

        if (context.ContainsKey("SAVE_ROOMBUILD"))
        {
            // SAVE_ROOMBUILD is optional and is read as a Json.NET JArray of booleans.
            var jarray = (JArray)context["SAVE_ROOMBUILD"];
            List<int> list;
            if (m_watchSaveVO.m_newBuildList == null)
                list = new List<int>();
            else
                list = new List<int>(m_watchSaveVO.m_newBuildList);

            for (int i = 0; i < jarray.Count; i++)
            {
                bool onNow = bool.Parse(jarray[i].ToString());
                // A room going from false to true is added once to the new-build list; for
                // example, stored [false,true] and incoming [true,true] adds index 0. An incoming
                // array longer than m_roomBuild throws.
                if (m_watchSaveVO.m_roomBuild != null && onNow != m_watchSaveVO.m_roomBuild[i])
                {
                    if (onNow && !list.Contains(i))
                        list.Add(i);
                }

                if (m_watchSaveVO.m_roomBuild != null)
                {
                    Debug.Log("watch saveroom build :" + i);
                    m_watchSaveVO.m_roomBuild[i] = onNow;
                }
                else
                    Debug.Log( "watch save vo roombuild null");
            }
            m_watchSaveVO.m_newBuildList = list.ToArray();

            // Pushes the updated built flags into the sick-room proxy.
            this.RefreshWatchRoomData();
        }
        
        return true;
    }
    #endregion

    #region message utility

    public Dictionary<string, object> GetMsgDataDict(WatchMsgVO msgVO)
    {
        // Returns null when the message has no payload; otherwise the JSON is read into a
        // dictionary.
        string json = msgVO.m_data;
        if (string.IsNullOrEmpty(json))
            return null;
        return JsonTool.Deserialize<Dictionary<string, object>>(json);
    }

    public void SetMsgData(WatchMsgVO msgVO,Dictionary<string, object> dict)
    {
        string json = JsonTool.Serialize(dict);
        msgVO.m_data = json;
    }

    #endregion
    //msg返回处理.................手表 返回消息.............................

    public void MsgConnect(WatchMsgVO msg)
    {
        //没有配置
        if (string.IsNullOrEmpty(m_watchSaveVO.m_watchId) || string.IsNullOrEmpty(m_watchSaveVO.m_roomSave))
        {
            // An unconfigured watch takes its id from the message, its unlocked rooms from
            // CUR_MAX_REGION and its room count from the config list, then gets message 100 with
            // an empty payload.
            MapRegionProxy mapProxy = (GameFacade.Instance.RetrieveProxy("proxy_map_region") as MapRegionProxy);
            InitWatchSaveVO(msg.m_deviceId, mapProxy.CUR_MAX_REGION, this.m_watchSickVO.Count);
            CheckContextSettings();

            WatchMsgVO data = new WatchMsgVO(100);///For 手表调试;
            Dictionary<string,object> empty = new Dictionary<string, object>();
            SetMsgData(data,empty);
            SendWatchMsg(data);
        }
        //已经配置
        else
        {
            CheckContextSettings();

            // A configured watch gets message 102, whose payload carries the sender's device id.
            WatchMsgVO data = new WatchMsgVO(102);///For 手表调试;
            Dictionary<string,object> context = new Dictionary<string, object>();
            context.Add("DEVICEID",msg.m_deviceId);
            SetMsgData(data,context);
            SendWatchMsg(data);
        }
    }

    public void SetLock(bool islock)
    {
    }

    public bool UnlockedWatchHospital(int maxregion)
    {
        return false;
    }

    public void BackupWatchSave()
    {
    }
}
