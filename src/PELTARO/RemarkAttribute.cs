using System;
using System.Diagnostics;

namespace PELTARO
{
    /// <summary>
    /// 对于self的备注
    /// </summary>
    [Conditional("UNITY_EDITOR"),
     AttributeUsage(
        AttributeTargets.All,
        AllowMultiple = true, Inherited = false)]
    public class RemarkAttribute : System.Attribute
    {
        public string Message;

        public RemarkAttribute(string msg)
        {
            Message =msg;
        }
    }

    /// <summary>
    /// 编写TODO内容
    /// </summary>
    [Conditional("UNITY_EDITOR"),
     AttributeUsage(
        AttributeTargets.All,
        AllowMultiple = true, Inherited = false)]
    public class TODOAttribute : PELTAROAttribute
    {
        public string Message;

        public TODOAttribute(string msg)
        {
            Message =msg;
        }
    }

    /// <summary>
    /// 编写TODO内容
    /// </summary>
    public class TODO
    {
        /// <summary>
        /// The body is empty, so a call has no runtime effect and the message is dropped.
        /// </summary>
        public static void Message(string msg)
        {

        }
    }
}
