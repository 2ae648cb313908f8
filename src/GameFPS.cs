/*
 * Measures frame rate over short windows of unscaled time, shows the latest value on an optional
 * label and keeps recent samples for an average. LateUpdate counts frames until 0.3 seconds have
 * passed. RefreshFPS then turns that count into one sample and starts a new window.
 */
using UnityEngine;
using System.Collections.Generic;
public class GameFPS : MonoBehaviour
{

    static GameFPS m_instance;
    public static GameFPS Instance { get { return m_instance; } }

    public UILabel m_label;
    public bool m_enablePrint;
    int m_updateCount;
    float m_time;
    const float m_timeMax = 0.3f;
    float m_currentFPS;

    Queue<float> m_savedFPS = new Queue<float>();

    void Awake()
    {
        // A second instance destroys only its own component, not its game object.
        if (m_instance == null)
            m_instance = this;
        else if (m_instance != this)
            Destroy(this);
    }

    // Use this for initialization
    void Start()
    {
        m_updateCount = 0;
        m_time = 0;

        GameUtils.SetEnable(m_label.gameObject, m_enablePrint);
    }

    // Update is called once per frame
    void LateUpdate()
    {
        m_updateCount++;
        // Unscaled time keeps the reading independent of Time.timeScale.
        m_time += Time.unscaledDeltaTime;

        if (m_time >= m_timeMax)
        {
            RefreshFPS();
        }
    }

    void RefreshFPS()
    {
        GameUtils.SetEnable(m_label.gameObject, m_enablePrint);
        // For example, 20 frames over 0.32 seconds gives 62.5 fps.
        CurrentFPS = m_updateCount / m_time;

        m_time = 0;
        m_updateCount = 0;

        m_savedFPS.Enqueue(CurrentFPS);

        // Keeps the newest 60 samples, which covers at least about 18 seconds.
        while(m_savedFPS.Count > 60)
        {
            m_savedFPS.Dequeue();
        }

        if (m_enablePrint && m_label != null)
            m_label.text = string.Format("{0:F1} fps", CurrentFPS);
    }

    public float CurrentFPS
    {
        get { return m_currentFPS; }
        set { m_currentFPS = value; }
    }

    public float AverageFPS
    {
        get
        {
            // Returns 0 until the first window has finished.
            if (m_savedFPS.Count == 0)
                return 0;

            float s = 0;

            foreach (float f in m_savedFPS)
                s += f;

            return s / m_savedFPS.Count;
        }
    }
}
