/*
 * Base for asynchronous server requests that callers poll through IsDone, IsSuccess and Error.
 * Subclasses call base.Request to hook the shared protocol error event, then set m_isDone in their
 * own callbacks after passing the reply string through ParseError, which decides success from the
 * reply's code.
 */
using COPRA;
using UnityEngine;

namespace PELTARO
{
    public class BaseRequest
    {
    protected bool m_isDone= false;
    protected bool m_isSuccess = false;

        protected string m_error;
        /// <summary>
        /// Get the Error code of request result
        /// </summary>
        /// <value>The error.</value>
        public  string Error{
            get{ return m_error;}
        }

        /// <summary>
        /// Starts the base request operation
        /// </summary>
        /// 
		public virtual void Request (){
            // Each call adds one subscription, and onErrorHandle removes it when an error arrives.
            ClientProtocolHelper.instance.ErrorHandler += onErrorHandle;
        }

        /// <summary>
        /// 是否完成
        /// </summary>
        public virtual bool IsDone {
            get{ return m_isDone; }
        }
		/// <summary>
		/// 异常出现时，模块自行决定是否成功，但是用户需要注册异常回调
        /// </summary>
        /// 
        public virtual bool IsSuccess
        {
            get { return m_isSuccess; }
        }

        private void onErrorHandle(string errorMsg) {
            #region 统一Errro处理
			Debug.Log("inheritErr:"+errorMsg);
            m_error = ParseError(errorMsg);
			ClientProtocolHelper.instance.ErrorHandler -= onErrorHandle;
            m_isDone = true; // 如果父类处理异常，则通过onErrorHandle设置成完成标志
            #endregion
        }

        /// <summary>
        /// 返回成功或异常码
        /// </summary>
        /// <returns>The error.</returns>
        protected string ParseError(string e)
        {
            // The reply string goes through CopraError's explicit conversion, and Code is compared
            // with enum member names, so a code of success matches ReturnCode.success.
            CopraError err = (CopraError)e;

            if (err.Code == ReturnCode.success.ToString()) {
                m_isSuccess = true;
            } else if (err.Code == ReturnCode.ER_ValidateTimeError.ToString()) {
                // For this code the raw reply is kept in m_error and m_isSuccess is left as it
                // was.
                m_error = e;
            }
            else
            {
                m_isSuccess = false;
				 
            }
            return err.Code;
        }
    }
}
