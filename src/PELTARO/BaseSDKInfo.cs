/*
 * Derives an SDK record from an enum value. Its Name is the value's text, and its define symbol
 * puts "Define_" before that name, so a value Foo gives "Define_Foo". SdkEnum is left out of JSON,
 * and SDKInfoField is a marker attribute with no members, allowed once per field.
 */
using System;
using Newtonsoft.Json;

namespace PELTARO
{
    [Serializable]
    public class BaseSDKInfo<TSDKEnum> : ISDKInfo
    {
        public string Name { get; private set; }

        [JsonIgnore]
        public TSDKEnum SdkEnum { get; protected set; }
        public string DefineSymbol { get; private set; }
        public bool IsActive;

        public int AvailableType { get; protected set; }
		public int AvailablePlatform { get; protected set; }

        public BaseSDKInfo(TSDKEnum sdkenum, bool active = true)
        {
            Name = sdkenum.ToString();
            DefineSymbol = "Define_" + Name;
            IsActive = active;
            AvailablePlatform = 0;
            SdkEnum = sdkenum;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class SDKInfoField : Attribute
    {
        public SDKInfoField()
        {

        }
    }
}
