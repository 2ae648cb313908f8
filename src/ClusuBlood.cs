/*
 * Tracks a hit-point pool for an animated target that the player taps down while it regenerates.
 * RandomHp picks one of three max/regeneration pairs and fills the pool. onClusuHit plays the
 * fight animation and calls SubHp, which starts the regeneration coroutine on the first hit and
 * subtracts a big or a normal hit. RefreshHp pushes the value to the label and the slider. When
 * the pool reaches zero, regeneration stops and a delayed death notification is sent.
 */
using UnityEngine;
using System.Collections;

public class ClusuBlood : MonoBehaviour {
	
	//随机攻击成功率
	private float bigHurtProbability = 0.25f;
	//大攻击值
	private int bigHurtNum = 150;

	//自动回血时间
	private float addHpTime = 0.1f;

	//小攻击值
	private int normalHurtNum = 50;
	
	//获取随机血量 
	public int RandomHp()
	{
		// Random.Range with int bounds excludes the upper bound, so only cases 0, 1 and 2 occur.
		// Each case regenerates about 0.8 percent of max per tick, e.g. 24 of 3000.
		switch(Random.Range(0,3))
		{
		case 0:
			m_maxHP = 3000;
			addHp = 24;
			break;
		case 1:
			m_maxHP = 3500;
			addHp = 30;
			break;
		case 2:
			m_maxHP = 4000;
			addHp = 36;
			break;
		}
        // Setting both values before RefreshHp makes the bar snap to full instead of tweening from
        // an older value.
        m_currentHp = m_maxHP;
        m_lastSetHp = m_maxHP;
        RefreshHp();
		return m_maxHP;
	}

	//点击扣血
	public bool SubHp()
	{
		if (!bAddHPStarted)
		{
			StartCoroutine ("AddHp");
			bAddHPStarted = true;
        }
        GestureMgr.Instance.SetMapGestureEnable(false);

        // Random.value lies in 0..1, so about a quarter of hits deal 150 instead of 50.
        if(Random.value <= bigHurtProbability)
		{
			m_currentHp-=bigHurtNum;
			//播放大波动作
			GameFacade.Instance.SendNotification("06-26", null, "true");
		}
		else 
		{
			m_currentHp-=normalHurtNum;
			//播放小波动作
			GameFacade.Instance.SendNotification("06-26", null, "false");
		}

		//播放出虚的音效
		AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/Blow" + Random.Range(1,5), true), 0.5f, 1f);

		//更新血条数据
		RefreshHp();
		
		//最后一击了
		if(m_currentHp<=0)
		{
			//重置血条
			m_currentHp = 0;
			m_slider.value = 0;
			RefreshHp();

			//停止增长
			StopCoroutine ("AddHp");
			// True tells onClusuHit that this hit emptied the pool.
			return true;
		}
		else
		{
			return false;
		}
	}

	//刷新血量
	void RefreshHp()
	{
        // -1 means nothing has been shown yet, so the first refresh compares the value with
        // itself.
        if (m_lastSetHp == -1)
        {
            m_lastSetHp = m_currentHp;
        }

		//刷新文字
		TweenNumberLabel.Begin(m_lable.gameObject, addHpTime, m_currentHp).formater = "{0} / " + m_maxHP.ToString();

		//刷新血条
        if (m_currentHp == m_maxHP || m_currentHp < m_lastSetHp)
        {
            // Damage or a full pool snaps the slider at once; only healing is tweened over
            // addHpTime. Example: max 3000 and hp 2950 set 0.983 directly.
            m_slider.value = (float)m_currentHp / (float)m_maxHP;
        }
        else
        {
            TweenProgress.Begin(m_slider.gameObject, addHpTime, (float)(m_currentHp)/(float)(m_maxHP));
        }
        m_lastSetHp = m_currentHp;
	}

	//自动回血
	IEnumerator AddHp()
	{
		while(true)
		{
			yield return new WaitForSeconds(addHpTime);
			// Adds addHp every addHpTime seconds, e.g. 24 every 0.1 s is 240 hp per second for the
			// 3000 pool; overshoot is clamped to max.
			if( m_currentHp <= m_maxHP)
			{
				m_currentHp+=addHp;
				if(m_currentHp>m_maxHP)
				{
					m_currentHp=m_maxHP;
					m_animator.SetBool("Return",false);
				}
				RefreshHp();
			}

			// The bar hides while the pool is full and shows whenever it is below max.
			m_slider.gameObject.SetActive(!(m_currentHp == m_maxHP));
		}
	}
	
	public void onClusuHit()
	{
		// Taps on an empty pool are ignored, so the end animation and the death notification are
		// not sent again.
		if (m_currentHp <= 0) {
            return;
		}
		m_animator.Play("Clusu_fighting");
		if(!SubHp())
		{
			m_animator.SetBool("End",false);
		}
		else
		{
			m_animator.SetBool("End",true);
			m_animator.Play("Clusu_end");
            // onClusuDead runs as a delayed action after 4.1 seconds.
            GameFacade.Instance.SendNotification("01-07", new DelayActionInfo(onClusuDead, 4.1f));
		}
	}

	public void onClusuDead()
	{
        // 开始演出
        GameFacade.Instance.SendNotification("33-21");
    }

	void Start () {
		m_animator = GetComponent<Animator>();
	}

	//当前血量变量
	private int m_currentHp;

	public UISlider m_slider;
	public UILabel m_lable;

	//最大血量
	private int  m_maxHP;

	//自动恢复血量  与 m_maxHP对应
	private int  addHp;

	//保存动画 Animator对象
	private Animator m_animator;

    /// <summary> 某战斗加血开始的第一次攻击
    /// 
    /// </summary>
    private bool bAddHPStarted = false;

    private int m_lastSetHp = -1;
}
