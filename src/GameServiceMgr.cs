/*
 * Wraps GameCenterManager for leaderboards and achievements behind a lazily created singleton. A
 * request runs at once when IsLogin is set. Otherwise it is stored as the single pending action,
 * with its id or score, and Login is started. onPlayerConnected replays that action once the login
 * callback reports success, and since only one request can wait, a newer one replaces an older
 * one.
 */
using UnityEngine;
using PELTARO;

public class GameServiceMgr
{
    public const string SICK_LEADBOARD = "LEADERBOARD_ID_PLACEHOLDER_1";
    public const string SATISFACTION_LEADERBOARD = "LEADERBOARD_ID_PLACEHOLDER_2";
    public const string CONTRIBUTION_LEADERBOARD = "LEADERBOARD_ID_PLACEHOLDER_3";

    /// <summary>
    /// These are the codes for m_pendingAction. ACT_NONE and ACT_SHOW_GAME_SERVICE have no case in
    /// onPlayerConnected, so storing them replays nothing.
    /// </summary>
    public const int ACT_NONE = 0;              //空
    public const int ACT_SHOW_LEADERBOARD = 1;  //显示排行版
    public const int ACT_SUBMIT_SCORE = 2;    //提交分数
    public const int ACT_SHOW_ACHIEVEMENT = 3;      //显示成就界面
    public const int ACT_UNLOCK_ACHIEVEMENT = 4;      //解锁成就
    public const int ACT_SHOW_GAME_SERVICE = 5;       //显示游戏服务界面
    

    protected static GameServiceMgr m_instance ;
    /// <summary>
    /// Creating the instance also runs Init, so the first access starts GameCenterManager.
    /// </summary>
    public static GameServiceMgr Instance {
        get { 
            if (m_instance == null)
            {
                m_instance = new GameServiceMgr();
                m_instance.Init();
            }
            return m_instance; 
        }
    }

    protected int m_pendingAction = 0;
    protected string m_pendingId;
    protected int m_pendingInt = 0;

    public bool IsLogin = false;

    public void Init()
    {
        // Init reassigns the singleton, so calling it on another object makes that object the
        // Instance.
        m_instance = this;

        m_pendingAction = ACT_NONE;

        Debug.Log("Connect GooglePlay");
        GameCenterManager.instance.Init(null, null);
    }

    public void Login()
    {
        if (!IsLogin)
        {
            // On failure IsLogin stays false and the pending action is kept, to be replayed after
            // a later successful Login.
            GameCenterManager.instance.Active((bool suc) =>
            {
                IsLogin = suc;
                if (suc)
                {
                    onPlayerConnected();
                }
            });
        }
    }

    public void ShowLeaderboard(string leaderboardId)
    {
        if (IsLogin)
        {
            GameCenterManager.instance.ShowLeaderBoard(leaderboardId);
        }
        else
        {
            // The pending action is recorded before Login, so it is already in place if Active
            // reports back immediately.
            m_pendingAction = ACT_SHOW_LEADERBOARD;
            m_pendingId = leaderboardId;
            Login();
        }
    }

    public void SubmitScore(string leaderboardId, int score)
    {
        if (IsLogin)
        {
            GameCenterManager.instance.ReportScore(score, leaderboardId, (bool suc) =>
            {
                
            });
        }
        else
        {
            Login();
            m_pendingAction = ACT_SUBMIT_SCORE;
            m_pendingId = leaderboardId;
            m_pendingInt = score;
        }
    }

    public void ShowAchievement()
    {
        if (IsLogin)
        {
            GameCenterManager.instance.ShowArchievementsUI();
        }
        else
        {
            Login();
            m_pendingAction = ACT_SHOW_ACHIEVEMENT;
        }
    }

    public void UnlockAchievement(string achievement)
    {
        if (IsLogin)
        {
            // Unlocking is sent as a progress report of 100, and its result is ignored.
            GameCenterManager.instance.ReportProgress(achievement, 100, (bool suc) =>
            {
				
            });
        }
        else
        {
            Login();
            m_pendingAction = ACT_UNLOCK_ACHIEVEMENT;
            m_pendingId = achievement;
        }
    }

    public void ShowGameServiceUI()
    {
        Debug.Log("[GameServiceMgr]: ShowGameServiceUI");
    }

    protected void onPlayerConnected()
    {
        switch (m_pendingAction)
        {
            case ACT_SHOW_LEADERBOARD:
				GameCenterManager.instance.ShowLeaderBoard(m_pendingId);
                break;
            case ACT_SHOW_ACHIEVEMENT:
				GameCenterManager.instance.ShowArchievementsUI();
                break;
            case ACT_SUBMIT_SCORE:
				GameCenterManager.instance.ReportScore(m_pendingInt, m_pendingId, (bool suc) =>{});
                break;
            case ACT_UNLOCK_ACHIEVEMENT:
				GameCenterManager.instance.ReportProgress(m_pendingId, 100, (bool suc) =>{});
                break;
        }
        // Resetting keeps a later reconnection from repeating the same request. m_pendingId and
        // m_pendingInt keep their old values, but nothing reads them under ACT_NONE.
        m_pendingAction = ACT_NONE;
    }
}
