/*
 * Base for a dev tool page that draws through UIContext's commands. CheckInit runs Init lazily,
 * once, and SafeExec catches an action's exception so that DrawException can show its message and
 * stack trace as an alert in the frame.
 */
using System;
using UnityEngine;


namespace PELTARO.DevTool
{
    public abstract class DevToolUIPage : UIContext
    {
        bool m_inited = false;
        Exception m_exception;
        public abstract void OnGUI();
        protected abstract void Init();
        public string pageId { get; set; }
        public string pageName { get; set; }
        public bool IsDirty { get; set; }
        public void CheckInit()
        {
            if (m_inited)
                return;
            // If Init throws, the flag stays false and Init is tried again on the next call.
            Init();
            m_inited = true;
        }
        public void SafeExec(Action action)
        {
            // Clearing first means only the latest action's failure is shown.
            m_exception = null;
            if (action == null)
                return;
            try
            {
                action();
            }
            catch (Exception e)
            {
                m_exception = e;
            }
        }
        public void DrawException()
        {
            if(m_exception != null)
            {
                Alert($"{m_exception.Message}\n{m_exception.StackTrace}");
            }
        }
    }
}
