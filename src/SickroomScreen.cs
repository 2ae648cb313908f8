/*
 * Drives a sickroom's screen from its status: the timer text, progress bar, background color,
 * flashing overlay and autoharvest animation. SetSickroomStatus reads progress from the sickroom
 * proxy and picks one display for each status. The autoharvest animation runs only for WORKING
 * with autoHarvest set, and it is switched off for every other status. The animation steps through
 * m_spriteHahaha every 0.1 seconds using InvokeRepeating, and m_hahaIndex keeps the position
 * between steps.
 */
using UnityEngine;

public class SickroomScreen : StaticMapItemGroup
{
    public UILabel m_txtTimer;
    public UISlider m_progressBar;
    public SpriteRenderer m_background;
    public SpriteRenderer m_flashScreen;

    public Color m_constructColor;
    public Color m_sleepColor;
    public Color m_needDoctorColor;
    public Color m_workingColor;
    public Color m_upgradeColor;
    public Color m_sleepFlashColor;
    public Color m_needDoctorFlashColor;
    public float m_sleepFlashDuration;
    public float m_needDoctorFlashDuration;

    public GameObject[] m_spriteHahaha;

    public override void SetSickroomStatus(SickroomStatusVO status, bool autoHarvest)
    {
        base.SetSickroomStatus(status, autoHarvest);

        int day,hour,minute,sec;
        SickroomProxy proxy = GameFacade.Instance.RetrieveProxy("proxy_sickroom") as SickroomProxy;
        float progress = proxy.GetSickroomProgress(status.m_id);
        // The bar starts shown; only the autoharvest WORKING branch hides it again.
        GameUtils.SetEnable(m_progressBar.gameObject, true);
        switch (status.m_status)
        {
            case (int)SickroomStatusVO.SickroomStatus.CONSTRUCTING:
                {
                    // Keeps the remaining-time formula below from dividing by zero.
                    if (progress == 0f)
                        progress = 0.001f;

                    // Remaining time is (1 − progress) × m_processTime / progress. For example,
                    // progress 0.25 and m_processTime 300 give 0.75 × 300 / 0.25 = 900 seconds.
                    GameUtils.SecondToTimeFormat((1f - progress) * status.m_processTime / progress, out hour, out minute, out sec);
                    // Splits the hour count into days and leftover hours, so hour 50 gives day 2
                    // and hour 2.
                    day = hour / 24;
                    hour -= day * 24;
					// Picks the coarsest unit that fits. More than 3 days shows days; more than 1
					// hour, or any day, shows total hours; more than 1 minute shows total minutes;
					// anything else shows total seconds. For example, 2 days 5 hours shows 53
					// hours, and 1 hour 30 minutes shows 90 minutes.
					if( day > 3 ){
						m_txtTimer.text = GameUtils.GetTimeString(0, 0, 0, day);
					}
					else if( hour > 1 || day > 0 ){
	   					m_txtTimer.text = GameUtils.GetTimeString(0, 0, hour + day * 24, 0);
					}
					else if( minute > 1 ){
						m_txtTimer.text = GameUtils.GetTimeString(0, minute + hour * 60, 0, 0);
					}
					else{
						m_txtTimer.text = GameUtils.GetTimeString(sec + minute * 60, 0, 0, 0);
					}

                    SetProgressBar(progress);
                    m_background.color = m_constructColor;
                    GameUtils.SetEnable(m_flashScreen.gameObject, false);
                }
                break;
            case (int)SickroomStatusVO.SickroomStatus.WAITING_CLEANING:
                {
                    // Shows a full bar and flashes with whatever color and tween duration the
                    // overlay last got.
                    m_txtTimer.text = Localization.Get("leo_342");

                    SetProgressBar(1f);
                    m_background.color = m_constructColor;
                    GameUtils.SetEnable(m_flashScreen.gameObject, true);
                }
                break;
            case (int)SickroomStatusVO.SickroomStatus.LOW_HEALTH:
                {
                    m_txtTimer.text = status.m_unharvestSickman.ToString();
                    SetProgressBar(1f, true);
                    m_background.color = m_sleepColor;
                    GameUtils.SetEnable(m_flashScreen.gameObject, true);
                    m_flashScreen.color = m_sleepFlashColor;
                    // Changes the tween duration only when it differs.
                    if(m_flashScreen.gameObject.GetComponent<UITweener>().duration != m_sleepFlashDuration)
                        m_flashScreen.gameObject.GetComponent<UITweener>().duration = m_sleepFlashDuration;
                }
                break;
            case (int)SickroomStatusVO.SickroomStatus.WAITING:
            case (int)SickroomStatusVO.SickroomStatus.HARVESTING:
                {
                    // WAITING and HARVESTING both show an empty bar and a zero count.
                    SetProgressBar(0f, true);
                    m_txtTimer.text = "0";
                    m_background.color = m_constructColor;
                    GameUtils.SetEnable(m_flashScreen.gameObject, false);
                }
                break;
            case (int)SickroomStatusVO.SickroomStatus.WORKING:
                {
                    // Without autoharvest, the screen shows the unharvested count and patient
                    // progress, and flashes when no doctor is assigned. With autoharvest, the
                    // timer and bar are hidden and the animation runs.
                    if (!autoHarvest)
                    {
                        m_txtTimer.text = status.m_unharvestSickman.ToString();
                        SetProgressBar(status.m_patientProcessTime / status.m_patientNeedTime);
                        if (string.IsNullOrEmpty(status.m_doctor))
                        {
                            m_background.color = m_needDoctorColor;
                            GameUtils.SetEnable(m_flashScreen.gameObject, true);
                            m_flashScreen.color = m_needDoctorFlashColor;
                            if(m_flashScreen.gameObject.GetComponent<UITweener>().duration != m_needDoctorFlashDuration)
                                m_flashScreen.gameObject.GetComponent<UITweener>().duration = m_needDoctorFlashDuration;
                        }
                        else
                        {
                            m_background.color = m_workingColor;
                            GameUtils.SetEnable(m_flashScreen.gameObject, false);
                        }

                        SetAutoHarvest(false);
                    }
                    else
                    {
                        m_txtTimer.text = "";
                        GameUtils.SetEnable(m_progressBar.gameObject, false);
                        m_background.color = m_workingColor;
                        GameUtils.SetEnable(m_flashScreen.gameObject, false);

                        SetAutoHarvest(true);
                    }
                }
                break;
            case (int)SickroomStatusVO.SickroomStatus.UPGRADING:
                {
                    // Remaining upgrade time is the total upgrade time times the part left. For
                    // example, 3600 at progress 0.75 gives 900 seconds; the display rules match
                    // the constructing case.
                    GameUtils.SecondToTimeFormat(proxy.GetUpgradeTime(proxy.GetSickroomById(status.m_id), status) * (1f - progress), out hour, out minute, out sec);
                    day = hour / 24;
                    hour -= day * 24;
					if( day > 3 ){
						m_txtTimer.text = GameUtils.GetTimeString(0, 0, 0, day);
					}
					else if( hour > 1 || day > 0 ){
						m_txtTimer.text = GameUtils.GetTimeString(0, 0, hour + day * 24, 0);
					}
					else if( minute > 1 ){
						m_txtTimer.text = GameUtils.GetTimeString(0, minute + hour * 60, 0, 0);
					}
					else{
						m_txtTimer.text = GameUtils.GetTimeString(sec + minute * 60, 0, 0, 0);
					}
					
                    SetProgressBar(progress);
                    m_background.color = m_upgradeColor;
                    GameUtils.SetEnable(m_flashScreen.gameObject, false);
                }
                break;
            case (int)SickroomStatusVO.SickroomStatus.WAITING_UPGRADE_CLEANING:
                {
                    m_txtTimer.text = Localization.Get("leo_342");

                    SetProgressBar(1f);
                    m_background.color = m_upgradeColor;
                    GameUtils.SetEnable(m_flashScreen.gameObject, true);
                }
                break;
        }
        //autoharvest
        if (status.m_status != (int)SickroomStatusVO.SickroomStatus.WORKING)
            SetAutoHarvest(false);
    }

    private void SetProgressBar(float value, bool force = false)
    {
            // Sets the slider directly, with no tween.
            m_progressBar.value = value;
    }

    /// <summary>
    /// Enabling starts the cycle only when it isn't already running, so repeated WORKING updates
    /// don't restart it at the first sprite. Disabling hides every sprite and stops the repeat.
    /// </summary>
    private void SetAutoHarvest(bool enable)
    {
        if (enable)
        {
            if (!this.IsInvoking("HahahaFlash"))
            {
                GameUtils.SetEnable(m_spriteHahaha[0], true);
                m_hahaIndex = 0;
                this.InvokeRepeating("HahahaFlash", 0f, 0.1f);
            }
        }
        else
        {
            foreach (GameObject s in m_spriteHahaha)
            {
                GameUtils.SetEnable(s, false);
            }
            if (this.IsInvoking("HahahaFlash"))
                this.CancelInvoke("HahahaFlash");
        }
    }

    private int m_hahaIndex;
    /// <summary>
    /// Shows only the sprite at m_hahaIndex, then advances and wraps, so with three sprites the
    /// index runs 0, 1, 2, 0.
    /// </summary>
    private void HahahaFlash()
    {
        for (int i = 0; i < m_spriteHahaha.Length; ++i)
        {
            GameUtils.SetEnable(m_spriteHahaha[i], i == m_hahaIndex);
        }
        m_hahaIndex++;
        if (m_hahaIndex >= m_spriteHahaha.Length)
            m_hahaIndex = 0;
    }
}
