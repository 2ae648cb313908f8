/*
 * Declares the attributes that drive dispatch. APIMethod names the message method that a handler
 * answers and is read by the dispatcher's reflection scan. APIParam names the data key that a
 * parameter is filled from; without it, the parameter name is the key. APIParamMID binds a
 * parameter to "@MID", the same string as APIMessageBase.KEY_MSGID.
 */
using System;

namespace PELTARO.API
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class APIProtocolAttribute : Attribute
    {
        public string protocol { get; private set; }
        public APIProtocolAttribute(string protocol)
        {
            this.protocol = protocol;
        }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class APIMethodAttribute : Attribute
    {
        public string method { get; private set; }
        public APIMethodAttribute(string method)
        {
            this.method = method;
        }
    }

    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
    public class APIParamAttribute : Attribute
    {
        public APIParamAttribute(string key)
        {
            this.key = key;
        }

        public string key { get; set; }
    }

    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
    public class APIParamMID : APIParamAttribute
    {
        public APIParamMID() : base("@MID")
        {
        }
    }
}
