/*
 * Runs a callback repeatedly on a fixed millisecond interval with async Task.Delay, optionally
 * once right away, for a set number of ticks or until stopped. Start begins one loop tied to a
 * CancellationTokenSource. Stop cancels that source and clears it, so a later Start can begin a
 * fresh loop. The timer also stops itself when Unity raises Application.quitting.
 */
using System;
using UnityEngine;
using System.Threading;
using System.Threading.Tasks;

namespace PELTARO.Core
{
    /// <summary>
    /// 如果使用 System.Timer.Timer 需要注意游戏退出时定时器需要调用 Cancel 方法，否则将会导致程序无法退出
    /// </summary>
    public class PELTAROTimer
    {
        public int maxTimes { get; private set; }
        public int interval { get; private set; }

        public int time { get; private set; }

        private Action<PELTAROTimer> m_function;
        private bool m_initExec;
        private CancellationTokenSource m_tokenSource;
        /// <param name="interval">循环间隔  ms</param>
        /// <param name="initexec">是否第一次就调用函数</param>
        /// <param name="function">循环调用的函数</param>
        /// <param name="maxTimes">最多循环次数  《0则表示无限循环</param>
        public PELTAROTimer(int interval, bool initexec, Action<PELTAROTimer> function = null, int maxTimes = -1)
        {
            this.interval = interval;
            this.maxTimes = maxTimes;
            m_initExec = initexec;
            m_function = function;

            Application.quitting += onApplcationQuitting;
        }

        void onApplcationQuitting()
        {
            Application.quitting -= onApplcationQuitting;
            Stop();
        }

        /// <summary>
        /// The run loop executes synchronously up to its first await, so any initial call happens
        /// before Start returns. While a source exists, further calls do nothing, and that includes
        /// after the loop has ended by itself.
        /// </summary>
        public async void Start()
        {
            if (m_tokenSource == null)
            {
                m_tokenSource = new CancellationTokenSource();
                await run(m_tokenSource.Token);
            }
        }

        public void ReStart()
        {
            time = 0;
            Stop();
            Start();
        }

        async Task run(CancellationToken token)
        {
            if (m_initExec && m_function != null) m_function(this);
            if (token.IsCancellationRequested) return;

            // The counter starts at 0. So maxTimes 3 gives calls with time 0, 1 and 2, maxTimes 0
            // gives none, and a negative value keeps the loop going until it is cancelled.
            for (int t = 0; t != maxTimes; t++)
            {
                await Task.Delay(interval);
                // Task.Delay isn't given the token, so a stop is only noticed here, once the
                // current wait has ended.
                if (token.IsCancellationRequested) return;

                time = t;

                if (m_function != null) m_function(this);
            }
        }

        void Stop()
        {
            if (m_tokenSource != null && !m_tokenSource.IsCancellationRequested)
            {
                m_tokenSource.Cancel();
                m_tokenSource = null;
            }
        }
    }
}
