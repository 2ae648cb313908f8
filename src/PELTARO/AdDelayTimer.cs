/*
 * Two timers polled each frame against UnityEngine.Time.time. AdTimer's Check returns true at most
 * once per interval and restarts the interval when it does. AdDelayter runs its callback once
 * after emit sets a deadline, but only from a check call made at or after that time; cancel drops
 * a pending deadline.
 */
using System;

namespace PELTARO
{
    public class AdTimer
    {
        private float m_time = 0;
        private float m_interval = 5;

        public AdTimer(float interval = 5, bool initactive = true)
        {
            // With initactive, the start is backdated by one interval so the first Check passes at
            // once; for example, interval 5 at time 100 stores 95, and 100 >= 95 + 5.
            m_time = UnityEngine.Time.time - (initactive ? interval : 0);
            m_interval = interval;
        }

        public bool Check()
        {
            if (UnityEngine.Time.time >= m_time + m_interval)
            {
                m_time = UnityEngine.Time.time;
                return true;
            }
            return false;
        }
    }

    public class AdDelayter
    {
        private float m_invokeTime = 0;
        private bool m_hasEmits = false;
        private Action m_callback;
        private float m_interval = 30;

        public AdDelayter(float interval, Action cb)
        {
            m_interval = interval;
            m_callback = cb;
        }

        public void emit()
        {
            // Calling emit again before the deadline moves it later instead of queuing a second
            // callback.
            m_invokeTime = UnityEngine.Time.time + m_interval;
            m_hasEmits = true;
        }
        
        public void check()
        {
            if (m_hasEmits && UnityEngine.Time.time >= m_invokeTime)
            {
                if(m_callback != null)
                {
                    m_callback();
                }
                m_hasEmits = false;
            }
        }

        public void cancel()
        {
            m_hasEmits = false;
        }

    }
}
