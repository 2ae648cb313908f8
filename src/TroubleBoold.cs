/*
 * Runs a health bar that regenerates over time and drops on each hit. RandomHp picks a max HP and
 * a regen step, at random or from a given value, fills the bar and starts the AddHp coroutine.
 * SubHp deals a big or a normal hit, and returns true and stops regeneration once HP reaches zero.
 * RefreshHp tweens the label and sets or tweens the slider, using m_lastSetHp to tell drops from
 * gains.
 */
using UnityEngine;
using System.Collections;

public class TroubleBoold : MonoBehaviour
{
    public UISlider m_slider;
    public UILabel m_lable;
    private int m_maxHP;
    private int addHp;
    private int m_currentHp;
    private int m_lastSetHp = -1;

    private float bigHurtProbability = 0.15f;   // 15%
    private int bigHurtNum = 150;
    private float addHpTime = 0.1f;
    private int normalHurtNum = 50;

    /// <summary>
    /// random blood
    /// </summary>
    public int RandomHp(int lastblood = -999)
    {
        // The integer Range excludes its upper bound, so it yields 0, 1 or 2, one for each tier.
        int randomValue = Random.Range(0, 3);
        switch (randomValue)
        {
            case 0:
                m_maxHP = 1000;
                addHp = 6;
                break;
            case 1:
                m_maxHP = 1500;
                addHp = 16;
                break;
            case 2:
                m_maxHP = 2000;
                addHp = 24;
                break;
            default:
                break;
        }
        // A passed value replaces the random tier only when it matches one of the three
        // TroubleBlood values; otherwise the random tier stays.
        if (lastblood != -999)
        {
            switch (lastblood)
            {
                case (int)TroubleHandler.TroubleBlood.HP_NUM_1_0://1000:
                    m_maxHP = 1000;
                    addHp = 6;
                    break;
                case (int)TroubleHandler.TroubleBlood.HP_NUM_1_5://1500:
                    m_maxHP = 1500;
                    addHp = 16;
                    break;
                case (int)TroubleHandler.TroubleBlood.HP_NUM_2_0://2000:
                    m_maxHP = 2000;
                    addHp = 24;
                    break;
                default:
                    break;
            }
        }
        m_currentHp = m_maxHP;
        m_lastSetHp = m_maxHP;
        RefreshHp();
        // Started by name so that SubHp can stop it with StopCoroutine("AddHp").
        StartCoroutine("AddHp");
        return m_maxHP;
    }
    /// <summary>
    /// hurt
    /// </summary>
    public bool SubHp()
    {
        GestureMgr.Instance.SetMapGestureEnable(false);
        // A Random.value of 0.15 or less deals 150 damage, otherwise 50. For example, 1000 HP
        // takes 20 normal hits to empty if regen is ignored.
        if (Random.value <= bigHurtProbability)
        {
            m_currentHp -= bigHurtNum;

            // big hurt notification
            GameFacade.Instance.SendNotification("06-26", null, "true");
        }
        else
        {
            m_currentHp -= normalHurtNum;

            // normal hurt notification
            GameFacade.Instance.SendNotification("06-26", null, "false");
        }

        // sound
        AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/Blow" + Random.Range(1, 5)), 0.5f, 1f);

        RefreshHp();
        // Clamps negative HP to zero, redraws, stops regeneration and returns true to tell the
        // caller HP is gone.
        if (m_currentHp <= 0)
        {
            m_currentHp = 0;
            m_slider.value = 0;
            RefreshHp();
            StopCoroutine("AddHp");
            return true;
        }
        return false;
    }

    private void RefreshHp()
    {
        // -1 is only the field's starting value; RandomHp sets it before any normal refresh.
        if (m_lastSetHp == -1)
        {
            m_lastSetHp = m_currentHp;
        }
        TweenNumberLabel.Begin(m_lable.gameObject, addHpTime, m_currentHp).formater = "{0} / " + m_maxHP;
        // A drop, or a full bar, sets the slider at once, while a partial gain tweens over
        // addHpTime. For example, a hit from 1000 to 950 jumps, and regen from 900 to 906 tweens.
        if (m_currentHp == m_maxHP || m_currentHp < m_lastSetHp)
        {
            m_slider.value = (float)m_currentHp / m_maxHP;
        }
        else
        {
            TweenProgress.Begin(m_slider.gameObject, addHpTime, (float)m_currentHp / m_maxHP);
        }

        m_lastSetHp = m_currentHp;
    }

    private IEnumerator AddHp()
    {
        while (true)
        {
            yield return new WaitForSeconds(addHpTime);
            // Adds addHp every 0.1 s tick and caps at the max, so the 1000 tier gains 6 per tick,
            // about 60 per second.
            if (m_currentHp <= m_maxHP)
            {
                m_currentHp += addHp;
                if (m_currentHp > m_maxHP)
                {
                    m_currentHp = m_maxHP;
                }
                RefreshHp();
            }
            // The slider is hidden while HP is full and shows once HP is below the max.
            m_slider.gameObject.SetActive(!(m_currentHp == m_maxHP));
        }
    }
}
