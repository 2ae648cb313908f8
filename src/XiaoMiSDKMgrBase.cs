using UnityEngine;
using System;
using PELTARO;

public class XiaoMiSDKMgrBase<TT> : SingletonMonoBehaviourClass<TT> where TT : UnityEngine.Object, new()
{



    #region Instance fields


    public bool isInited=false;

    public string _deviceID,_customId;
    protected AndroidJavaClass m_XiaoMijava;
    protected AndroidJavaObject m_XiaoMiActivity;

    public void StartLogin()
    {
        
         m_XiaoMiActivity.Call("runOnUiThread"  , new AndroidJavaRunnable(() => {
         m_XiaoMiActivity.Call("XiaoMiLogin");
         }));


    }


    public void XiaoMiRealNameVerify()
    {

        m_XiaoMiActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
            m_XiaoMiActivity.Call("XiaoMiRealNameVerify");
        }));

    }

    public void Init()
    {
        _deviceID = SystemInfo.deviceUniqueIdentifier;

        #if UNITY_ANDROID && !UNITY_EDITOR
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        m_XiaoMiActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        #endif
        QuitingGame.instance.QuitingEvent += XiaoMiExit;
        isInited = true;
    }


    void Start()
    {
        DontDestroyOnLoad(this);
    }

    void Update()
    {
    }



    public void XiaoMiExit()
    {


        Debug.Log("XiaoMi Exit!");

        #if UNITY_ANDROID && !UNITY_EDITOR
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        m_XiaoMiActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        #endif 


        m_XiaoMiActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
        m_XiaoMiActivity.Call("XiaoMiExit");
        }));


    }
    #endregion
}
