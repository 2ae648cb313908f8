/*
 * Wraps an SDK call that answers through a callback and gives callers an IsDone flag to poll. Each
 * constructor stores the optional user callback and calls the given function at once with its
 * argument and an internal callback. When the SDK answers, the internal callback marks the call
 * done and forwards the result.
 */
using System;
using System.Collections;
using UnityEngine;

namespace PELTARO
{
    ///通用的CallBack
    public class CommonSDKcall
    {

        private bool m_isDone = false;
        public bool IsDone {
            get { return m_isDone; }
        }

        System.Action<LoginSDKInfo, ResultEnum, Hashtable> callback;
        System.Action<string, Hashtable> callback1;
        /// <summary>
        /// func需要合并用到的参数para，回调的时候callback如果不为null，依次把参数传进去然后调用callback
        /// </summary>
        /// <param name="func"></param>
        /// <param name="para"></param>
        /// <param name="cb"></param>
        public CommonSDKcall(System.Action<Hashtable, System.Action<LoginSDKInfo, ResultEnum, Hashtable>> func, Hashtable para = null, System.Action<LoginSDKInfo, ResultEnum, Hashtable> cb = null)
        {
            m_isDone = false;
            callback = cb;
            // The user callback is stored before this call, so if func answers synchronously,
            // IsDone is already true when the constructor returns.
            func (para, InternalCallback);
        }

        void InternalCallback(LoginSDKInfo info, ResultEnum res, Hashtable data)
        {
            m_isDone = true;
            if (callback != null) {
                callback (info, res, data);
            }
        }


        public CommonSDKcall(System.Action<string, System.Action<string, Hashtable>> func, string para, System.Action<string, Hashtable> cb = null)
        {
            m_isDone = false;
            // Only the callback for the chosen constructor is set, and the other one stays null.
            callback1 = cb;
            func (para, InternalCallback1);
        }

        void InternalCallback1(string info, Hashtable data)
        {
            m_isDone = true;
            if (callback1 != null) {
                callback1 (info, data);
            }
        }
    }
}
