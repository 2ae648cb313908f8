/*
 * Keeps the account's cloud-save state for a Unity game and runs the network steps around it. The
 * state is a profile token, a save account id and a third-party upgrade flag, all held in
 * ObscuredPrefs and read once when the lazily created singleton is first used. Profile reads,
 * uploads, FCM checks and save downloads each run as a coroutine on that singleton. A coroutine
 * starts a request, polls it every frame until IsDone, then passes the result to the caller's
 * callback. A downloaded save is decompressed, can be checked against the app version, and is then
 * written to prefs along with a sync-data reset and its account id.
 */
using PELTARO;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 用来管理账户
/// </summary>
public class AccountMgr : MonoBehaviour
{
    #region 字段
    /// <summary>
    /// Comes from the value LoadSave reads and SetThirdPartSaveUpgraded sets; nothing in this class
    /// sets it back to false.
    /// </summary>
    public bool IsThirdPartUpgraded { get { return m_tp_upgrade_processed; } }

    /// <summary>
    /// 读取、上传存档所用的token 用后失效
    /// </summary>
    /// <value>The profile token.</value>
    public string ProfileToken { get { return m_profileToken; } }

    /// <summary>
    /// 读取上传存档相关
    /// </summary>
    /// <value>The save account identifier.</value>
    public string SaveAccountId { get { return m_saveAccountId; } }

    /// <summary>
    /// Backing field for Inst, filled on first access.
    /// </summary>
    private static AccountMgr m_inst;

    /// <summary>
    /// Set by UploadProfile after it starts an upload coroutine, and cleared when that coroutine
    /// reaches any of its ends; while it is true, a new UploadProfile call fails at once with
    /// "err_sdkerr".
    /// </summary>
    private bool m_onUploadFiles = false;

    private bool m_tp_upgrade_processed = false;
    /// <summary>
    /// 用于读取存档和上传存档的token
    /// </summary>
    private string m_profileToken;
    /// <summary>
    /// 读取存档存档上传指定用户现在生成的token
    /// </summary>
    private string m_saveAccountId;
    #endregion

    #region 缓存常量

    /// <summary>
    /// 登录缓存string名称
    /// </summary>
    private const string SAVE_ACCOUNT_ID = "ACCOUNT_MGR_SAVE_ID";
    /// <summary>
    /// 登录缓存string名称
    /// </summary>
    private const string SAVE_PROFILE_TOKEN = "SAVE_PROFILE_TOKEN";

    //制造第三方平台升级成功标识符
    private const string SAVE_TP_UPGRADED = "SAVE_TP_UPGRADED";

    private const string SAVE_MSDK_GUEST = "SAVE_MSDK_GUEST";
    #endregion

    #region 单例
    public static AccountMgr Inst
    {
        get
        {
            if (m_inst == null)
            {
                // The component is created on a new GameObject rather than found in the scene;
                // AddComponent runs Awake right away, so the object is already kept across scene
                // loads before LoadSave fills the cached values.
                GameObject obj = new GameObject("AccountMgr");
                m_inst = obj.AddComponent<AccountMgr>();
                m_inst.LoadSave();
            }
            return m_inst;
        }
    }
    #endregion
    #region 
    private void Awake()
    {
        // Keeps the singleton alive across scene loads, so its running coroutines and cached token
        // survive.
        DontDestroyOnLoad(gameObject);
    }
    #endregion

    #region 存取
    /// <summary>
    /// 获取当前sdk开启的状态m_isOn
    /// </summary>
    /// <returns>The current login SD kstate.</returns>
    public Dictionary<LoginSDKEnum, bool> GetCurrentLoginSDKstate()
    {
        Dictionary<LoginSDKEnum, bool> dictionary = new Dictionary<LoginSDKEnum, bool>();

        // Every SDK in the available list maps to true; a duplicate entry would make Add throw.
        foreach (var item in LoginMgr.instance.avaiableLoginSDK)
        {
            dictionary.Add(item, true);
        }

        return dictionary;
    }
    /// <summary>
    /// 通过缓存取
    /// </summary>
    public void LoadSave()
    {
        // Missing keys load as empty strings, so callers see "" and not null before anything has
        // been stored.
        m_profileToken = ObscuredPrefs.GetString(SAVE_PROFILE_TOKEN, "");
        m_saveAccountId = ObscuredPrefs.GetString(SAVE_ACCOUNT_ID, "");
        m_tp_upgrade_processed = ObscuredPrefs.GetBool(SAVE_TP_UPGRADED);
        
        Debug.Log("UPGRADE:"+m_tp_upgrade_processed);
    }
    /// <summary>
    /// 登录成功后设置存取
    /// </summary>
    public void SetThirdPartSaveUpgraded()
    {
        m_tp_upgrade_processed = true;
        ObscuredPrefs.SetBool(SAVE_TP_UPGRADED, true);
    }
    /// <summary>
    /// 登录成功后设置存取
    /// </summary>
    /// <param name="token">Token.</param>
    public void SetProfileToken(string token)
    {
        // Caching the token lets the next UploadProfile skip the lock request; SetSaveAccountId
        // with an empty id clears it again.
        m_profileToken = token;

        ObscuredPrefs.SetString(SAVE_PROFILE_TOKEN, m_profileToken);
        ObscuredPrefs.Save();
    }
    /// <summary>
    /// 给满足条件的账号设置SaveAccountId并存储
    /// </summary>
    /// <param name="saveAccountId">Save account identifier.</param>
    public void SetSaveAccountId(string saveAccountId)
    {
        m_saveAccountId = saveAccountId;

        ObscuredPrefs.SetString(SAVE_ACCOUNT_ID, m_saveAccountId);

        //清除存档后，这些值设为空或0
        if (string.IsNullOrEmpty(saveAccountId))
        {
            // An empty or null id also drops the profile token, so the next upload must get a
            // fresh lock token first.
            m_profileToken = "";
            ObscuredPrefs.SetString(SAVE_PROFILE_TOKEN, "");
        }

        // One Save call writes the new id and any token reset together.
        ObscuredPrefs.Save();
    }
    #endregion

    #region G
    /// <summary>
    /// 读取存档
    /// </summary>
    /// <param name="accountId">Account identifier.</param>
    /// <param name="callback">Callback.</param>
    public void GetProfile(string accountId, Action<bool, string, _profileDBTable_, string> callback)
    {
        // When the request ends, the callback gets a success flag, an error key, the profile table
        // and the raw error text.
        StartCoroutine(_GetProfile(accountId, callback));
    }

    private IEnumerator _GetProfile(string accountId,
        Action<bool, string, _profileDBTable_, string> callback)
    {
        GetProfileRequest reqGetProfile = new GetProfileRequest(accountId);
        reqGetProfile.Request();

        // There is no timeout; the coroutine waits for as long as IsDone stays false.
        while (!reqGetProfile.IsDone)
        {
            yield return new WaitForEndOfFrame();
        }
        Debug.Log(reqGetProfile.IsSuccess + " " + reqGetProfile.returnInfo);
        // returnInfo goes through ConvertReturnResult whatever IsSuccess is, so callers should
        // read the first argument to learn whether the call succeeded.
        callback(reqGetProfile.IsSuccess, ConvertReturnResult(reqGetProfile.returnInfo),
            reqGetProfile.returnProfile, reqGetProfile.Error);

        yield return null;
    }

    /// <summary>
    /// Compares against enum member names. ER_PleaseRelogin and ER_ProtocolValidateFail both give
    /// "err_relogin"; any other code, null included, gives "err_sdkerr".
    /// </summary>
    private string ConvertReturnResult(string returnCode)
    {
        if (returnCode == ReturnCode.ER_ValidateTimeError.ToString())
        {
            return "err_ValidateTimeError";
        }
        else if (returnCode == ReturnCode.ER_PleaseRelogin.ToString())
        {
            return "err_relogin";
        }
        else if (returnCode == ReturnCode.ER_ProtocolValidateFail.ToString())
        {
            return "err_relogin";
        }
        else
        {
            return "err_sdkerr";
        }
    }

    #region U
    /// <summary>
    /// callback产生了冗余 方法没有确定需要哪些参数
    /// </summary>
    /// <param name="accountId">Account identifier.</param>
    /// <param name="data">Data.</param>
    /// <param name="callback">Callback.</param>
    public void UploadProfile(string accountId, byte[] data, string serial, string deviceid,
        Action<string, string> callback, bool forceOverride = false)
    {
        // An upload that overlaps a running one is rejected with "err_sdkerr" and a null URL.
        if (m_onUploadFiles)
        {
            callback("err_sdkerr", null);
            return;
        }

        // With no cached token, a lock is requested first, and the lock token it returns is stored
        // and used for the upload.
        if (string.IsNullOrEmpty(m_profileToken))
        {
            Debug.Log("没有profileToken");
            StartCoroutine(_GetProfileTokenAndUpload(accountId, data, serial, deviceid, callback, forceOverride));
        }
        else
        {
            Debug.Log("有profileToken");
            StartCoroutine(_UploadProfile(accountId, data, serial, deviceid, callback, forceOverride));
        }

        m_onUploadFiles = true;
    }

    public void UpdateFCM(string accountId, string sname, string sid, Action<bool, string, bool, int> callback)
    {
        StartCoroutine(_UpdateFCM(accountId, sname, sid, callback));
    }

    public void CheckFCMRequired(string accountId, Action<bool, string, bool, int,bool> callback)
    {
        StartCoroutine(_CheckFCMRequired(accountId, callback));
    }

    private IEnumerator _GetProfileTokenAndUpload(string accountId, byte[] data, string serial, string deviceid,
        Action<string, string> callback,bool forceOverride = false)
    {
        GetProfileLockRequest reqGetLock = new GetProfileLockRequest(accountId);
        reqGetLock.Request();
        while (!reqGetLock.IsDone)
        {
            yield return new WaitForEndOfFrame();
        }

        // On "success" the lock token is stored and _UploadProfile takes over; that coroutine
        // clears m_onUploadFiles itself, hence the yield break.
        if (reqGetLock.provideInfo == "success")
        {
            Debug.Log("get lock succeed");
            SetProfileToken(reqGetLock.returnLockToken);

            yield return StartCoroutine(_UploadProfile(accountId, data, serial, deviceid, callback, forceOverride));
            yield break;
        }

        // "err_relogin" and any other provideInfo value are passed on to the callback as they are,
        // and the busy flag is cleared on both paths.
        if(reqGetLock.provideInfo=="err_relogin")
        {
            Debug.Log( "get lock 重新登录");
            //调用登录框
            callback("err_relogin", null);
            m_onUploadFiles = false;
            yield break;
        }


        Debug.Log("get lock " + reqGetLock.provideInfo);
        callback(reqGetLock.provideInfo, null);
        m_onUploadFiles = false;
    }

    private IEnumerator _CheckFCMRequired(string accountId, Action<bool, string, bool, int,bool> callback)
    {
        // Sends the cached profile token with the account id; the first callback argument is
        // always true, followed by the request's account id, validated flag, age and required
        // flag.
        CheckFCMRequiredRequest req = new CheckFCMRequiredRequest(accountId, m_profileToken);
        req.Request();
        while (!req.IsDone)
        {
            yield return new WaitForEndOfFrame();
        }

        if (callback != null)
            callback(true, req.accountId, req.validated, req.age,req.isRequired);
    }

    private IEnumerator _UpdateFCM(string accountId, string sname, string sid, Action<bool, string, bool, int> callback)
    {
        // If the account id, token, name or id is empty, the callback gets (false, accountId,
        // false, 0) and no request is sent.
        if (string.IsNullOrEmpty(accountId) || string.IsNullOrEmpty(m_profileToken) ||
            string.IsNullOrEmpty(sname) || string.IsNullOrEmpty(sid))
        {
            if (callback != null)
                callback(false, accountId, false, 0);
            yield break;
        }

        UpdateFCMRequest req = new UpdateFCMRequest(accountId, m_profileToken, sname, sid);
        req.Request();
        while (!req.IsDone)
        {
            yield return new WaitForEndOfFrame();
        }

        if (callback != null)
            callback(true, req.accountId, req.validated, req.age);
    }

    private IEnumerator _UploadProfile(string accountId, byte[] data, string serial, string deviceid,
        Action<string, string> callback, bool forveOveride = false)
    {
        // Uses whichever token is cached when the coroutine starts.
        UploadProfileRequest reqUpload = new UploadProfileRequest(accountId, data, serial, deviceid, m_profileToken,forveOveride);
        reqUpload.Request();
        while (!reqUpload.IsDone)
        {
            yield return new WaitForEndOfFrame();
        }

        // Both outcomes pass provideInfo and returnUrl to the callback; only a failure writes a
        // log line.
        if (reqUpload.IsSuccess)
        {
            callback(reqUpload.provideInfo, reqUpload.returnUrl);
        }
        else
        {
            Debug.Log("存档上传 info:" +reqUpload.provideInfo);
            callback(reqUpload.provideInfo, reqUpload.returnUrl);
        }

        // Clearing the flag after the callback ends the busy state that UploadProfile began,
        // whatever the outcome.
        m_onUploadFiles = false;
    }
    #endregion
    #endregion

    #region D

    public void DownloadSave(string url, Action<string, string, byte[]> callback)
    {
        StartCoroutine(_DownloadSave(url, callback));
    }

    public IEnumerator _DownloadSave(string url, Action<string, string, byte[]> callback)
    {
        Debug.Log("开始下载存档" + url);
        WWW www = new WWW(url);

        // Yielding the WWW already waits for it to finish; the loop below only keeps waiting if
        // isDone is still false.
        yield return www;

        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        // Error results: the WWW error text, "Code 11" when there are no bytes, and "Code 12" when
        // BZip2 decompression gives null or an empty array. On success the error argument is null
        // and the data is decompressed.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("下载存档失败");
            callback(url, www.error, null);
            yield break;
        }

        if (www.bytes == null)
        {
            Debug.Log("存档为空下载存档失败");
            callback(url, "Code 11", null);
            yield break;
        }

        byte[] unzipSaveData = BZip2CompressTool.Decompress(www.bytes);
        if (unzipSaveData == null || unzipSaveData.Length == 0)
        {
            Debug.Log("存档错误");
            callback(url, "Code 12", null);
            yield break;
        }

        callback(url, null, unzipSaveData);
    }
    /// <summary>
    /// Fails with localized "login_11" when SaveVerify cannot process the bytes, and with
    /// "login_12" when GameUtils.IsVersionSmaller(app version, save's game version) is true, which
    /// the log treats as a save that is too new.
    /// </summary>
    public bool VerifySaveValid(byte[] savedata, out string errorInfo)
    {
        string appVersion = Application.version;

        SaveVerify verify = new SaveVerify(savedata);

        if (!verify.isPorcessed)
        {
            errorInfo = Localization.Get("login_11");
            return false;
        }

        if (GameUtils.IsVersionSmaller(appVersion, verify.gameVersion))
        {
            Debug.Log("存档版本过高");
            errorInfo = Localization.Get("login_12");
            return false;
        }

        errorInfo = null;
        return true;
    }
    #endregion

    #region 序列化方本地相关操作
    /// <summary>
    /// 把下载下来的序列化存储 切关于key的叠加没有意义
    /// </summary>
    /// <param name="save">Save.</param>
    public void ApplySave(byte[] save, string saveAccountId)
    {
        // A null save is only logged; prefs and the account id stay as they were.
        if (save == null)
        {
            Debug.LogError("apply save is null");
            return;
        }
        Debug.Log("<color=yellow>保存存档</color>");
        // Order: bytes are stored and saved, the sync info is reset, and then the account id is
        // stored; that last step's Save call also writes the reset sync string.
        ObscuredPrefs.SetByteArray("save_data", save);
        ObscuredPrefs.Save();

        ClearSaverSyncData();
        SetSaveAccountId(saveAccountId);
    }

    public void ClearSave()
    {
        // The key is overwritten with an empty array, not deleted.
        ObscuredPrefs.SetByteArray("save_data", new byte[0]);
        ObscuredPrefs.Save();

        ClearSaverSyncData();
    }

    /// <summary>
    /// 清除其他设备登录状态
    /// </summary>
    public void ClearSaverSyncData()
    {
        // A default SaverSyncInfoVO, serialized to JSON, replaces the stored sync state.
        string saveJsonVo = JsonTool.Serialize(new SaverSyncInfoVO());
        ObscuredPrefs.SetString("sync_saver_key", saveJsonVo);
    }
    #endregion

    #region 清楚所有Account相关信息
    /// <summary>
    /// 清楚所有Account相关信息
    /// </summary>
    public void Clean()
    {
        // Wipes the local save bytes and sync info; the empty account id then also empties the
        // profile token.
        ClearSave();
        ClearSaverSyncData();
        SetSaveAccountId("");
        Debug.Log("清除所有Account信息");
    }
    #endregion
}
