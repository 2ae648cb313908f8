/*
 * Defines two plain data classes and a generic singleton of static helpers that send values
 * through the API dispatcher and read them back. Each Send_ method builds an APIMessage for the
 * given protocol and a fixed method name, stores each argument under its own property key, and
 * returns the dispatcher's synchronous reply. The matching Parse_ method reads that reply back
 * into ref parameters. Callers pass the protocol string explicitly, so PROTOCOL is just a value
 * they may choose to pass.
 */
using PELTARO.API;
using System.Collections.Generic;

namespace PELTARO
{
    using System.Collections;
    using System.Runtime.CompilerServices;
       
    /// <summary>
    /// Field set used as the class-typed payload in Send_VerifyDataModel and as the wrapped type in
    /// the VerifyAPIResultT pair.
    /// </summary>
    public class ProtoVerifyClass
    {
        public string fieldStr;
        public int fieldInt;
        public Hashtable tbl;
        public float[] vecary;
    }

    /// <summary>
    /// Same fields as ProtoVerifyClass; sent under the structval key.
    /// </summary>
    public class ProtoVerifyStruct
    {
        public string fieldStr;
        public int fieldInt;
        public Hashtable tbl;
        public float[] vecary;
    }   
    
    //仅用于验证脚本生成功能, 不用来实际开发
    public class ProtocolVerifyMgr<T> : SingletonClass<T> where T : new()
    {
        public const string PROTOCOL = "com.peltaro.protocol.verify";
        /// <summary>
        /// Property keys match the parameter names; for example, intval=5 is stored under "intval".
        /// Parse_VerifyPrimitive reads the reply back using these same keys.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_VerifyPrimitive(string _protocol, int intval, bool boolval, float floatval, double doubleval, long longval, string strval)
        {
            APIMessage __msg = APIMessage.Create(_protocol, "VerifyPrimitive");
                      __msg.property("intval", intval);
                      __msg.property("boolval", boolval);
                      __msg.property("floatval", floatval);
                      __msg.property("doubleval", doubleval);
                      __msg.property("longval", longval);
                      __msg.property("strval", strval);
            return APIDispatcher.instance.call(__msg);
        }
        /// <summary>
        /// Returns false only for a null reply, and then leaves every ref value untouched.
        /// Otherwise each value is replaced by the reply's property, with the caller's current
        /// value passed as the default, so a missing key keeps what the caller had.
        /// </summary>
        public static bool Parse_VerifyPrimitive(APIMessage __retmsg, ref int intval, ref bool boolval, ref float floatval, ref double doubleval, ref long longval, ref string strval)
        {
            if(__retmsg == null) { return false; }
            intval = __retmsg.getProperty<int>("intval", intval);
            boolval = __retmsg.getProperty<bool>("boolval", boolval);
            floatval = __retmsg.getProperty<float>("floatval", floatval);
            doubleval = __retmsg.getProperty<double>("doubleval", doubleval);
            longval = __retmsg.getProperty<long>("longval", longval);
            strval = __retmsg.getProperty<string>("strval", strval);
            return true;
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_VerifyComplex(string _protocol, int[] intary, string[] strary, List<int> intlist, List<string> strlist, Hashtable hashtbl)
        {
            APIMessage __msg = APIMessage.Create(_protocol, "VerifyComplex");
                      __msg.property<int[]>("intary", intary);
                      __msg.property<string[]>("strary", strary);
                      __msg.property<List<int>>("intlist", intlist);
                      __msg.property<List<string>>("strlist", strlist);
                      __msg.property<Hashtable>("hashtbl", hashtbl);
            return APIDispatcher.instance.call(__msg);
        }
        /// <summary>
        /// Uses the same fallback rule as Parse_VerifyPrimitive: a reply without, say, "strlist"
        /// leaves strlist as passed in, which may be null.
        /// </summary>
        public static bool Parse_VerifyComplex(APIMessage __retmsg, ref int[] intary, ref string[] strary, ref List<int> intlist, ref List<string> strlist, ref Hashtable hashtbl)
        {
            if(__retmsg == null) { return false; }
            intary = __retmsg.getProperty<int[]>("intary", intary);
            strary = __retmsg.getProperty<string[]>("strary", strary);
            intlist = __retmsg.getProperty<List<int>>("intlist", intlist);
            strlist = __retmsg.getProperty<List<string>>("strlist", strlist);
            hashtbl = __retmsg.getProperty<Hashtable>("hashtbl", hashtbl);
            return true;
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_VerifyDataModel(string _protocol, ProtoVerifyEnum enumval, ProtoVerifyStruct structval, ProtoVerifyClass classval)
        {
            APIMessage __msg = APIMessage.Create(_protocol, "VerifyDataModel");
                      __msg.property<ProtoVerifyEnum>("enumval", enumval);
                      __msg.property<ProtoVerifyStruct>("structval", structval);
                      __msg.property<ProtoVerifyClass>("classval", classval);
            return APIDispatcher.instance.call(__msg);
        }
        /// <summary>
        /// Reads enumval, structval and classval back from the keys that Send_VerifyDataModel
        /// writes them under.
        /// </summary>
        public static bool Parse_VerifyDataModel(APIMessage __retmsg, ref ProtoVerifyEnum enumval, ref ProtoVerifyStruct structval, ref ProtoVerifyClass classval)
        {
            if(__retmsg == null) { return false; }
            enumval = __retmsg.getProperty<ProtoVerifyEnum>("enumval", enumval);
            structval = __retmsg.getProperty<ProtoVerifyStruct>("structval", structval);
            classval = __retmsg.getProperty<ProtoVerifyClass>("classval", classval);
            return true;
        }
       
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_VerifyAPIResult(string _protocol, string data)
        {
            APIMessage __msg = APIMessage.Create(_protocol, "VerifyAPIResult");
                      __msg.property("data", data);
            return APIDispatcher.instance.call(__msg);
        }
        /// <summary>
        /// Reads the "result" key, not the "data" key that Send_VerifyAPIResult writes, so the
        /// value comes only from whatever the receiving side put in the reply.
        /// </summary>
        public static bool Parse_VerifyAPIResult(APIMessage __retmsg, ref APIResult result)
        {
            if(__retmsg == null) { return false; }
            result = __retmsg.getProperty<APIResult>("result", result);
            return true;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static APIMessage Send_VerifyAPIResultT(string _protocol, ProtoVerifyClass data)
        {
            APIMessage __msg = APIMessage.Create(_protocol, "VerifyAPIResultT");
                      __msg.property<ProtoVerifyClass>("data", data);
            return APIDispatcher.instance.call(__msg);
        }
        /// <summary>
        /// Unlike Parse_VerifyAPIResult, this reads the same "data" key the send side wrote, and
        /// expects an APIResult wrapping a ProtoVerifyClass there.
        /// </summary>
        public static bool Parse_VerifyAPIResultT(APIMessage __retmsg, ref APIResult<ProtoVerifyClass> data)
        {
            if(__retmsg == null) { return false; }
            data = __retmsg.getProperty<APIResult<ProtoVerifyClass>>("data", data);
            return true;
        }
        
        

        /// <summary>
        /// Exposed as the SDKInitResult API method. It is virtual with no default behaviour, so a
        /// subclass overrides it to handle SDK init results.
        /// </summary>
        [APIMethod("SDKInitResult")]
        public virtual void Receive_SDKInitResult(string sdkId, bool success, Hashtable extra)
        {
            
        }
    }
}
