/*
 * Declares two plain data holders: one pairs an auth type with an auth id, the other carries
 * ID-validity, required-flag and age-bracket values.
 */
using PELTARO.API;
using Newtonsoft.Json;

namespace PELTARO
{
public class LoginSessionData
{
    public string authType;
    public string authId;
}

public class LoginFCMData
{
    public bool isIDValid { get; set; }     //身分證字號是否有效(0:無效?1:有效)
    public bool isRequired { get; set; }    //是否必填(0:否?1:是)
    public int age { get; set; }            //年齡(0:18 歲以下?1:18 歲以上)
}
}
