/*
 * Carries the outcome of an API call as a success flag, an optional error and an optional payload.
 * The non-generic APIResult holds an object payload, and APIResult<T> adds a typed one. Factory
 * methods build success and error results, and ContinueWith turns one result into another while
 * carrying the error across. APIError stores a numeric code, a message and a raw code, and
 * APICommonErrorExtension turns APICommonError values into the long codes APIError keeps.
 */
using System;
using PELTARO;
using PELTARO.API;

namespace PELTARO
{
/// <summary>
/// 一个API返回值容器。
/// 当拿到这个对象的时候，无法知道是否与预期类型一致，所以调用者要根据返回的消息正确的选择泛型类对象。
/// </summary>
public class APIResult<T> : APIResult
{
    /// <summary>
    /// Hides the base class's object data field. Code holding an APIResult&lt;T&gt; reads and
    /// writes this typed field, while code holding the same object as a plain APIResult sees the
    /// base field, which these factories leave null.
    /// </summary>
    public T data;

    public static APIResult<T> Success(T data)
    {
        return new APIResult<T>() { data = data, success = true };
    }

    public static APIResult<T> Error(APIError error, T data)
    {
        return new APIResult<T>() { error = error, success = false, data = data };
    }

    public static APIResult<T> Error(APIError error)
    {
        return new APIResult<T>() { error = error, success = false };
    }

    public static APIResult<T> Error(APICommonError code, string message = null, int rawcode = 0)
    {
        // Falls back to the enum name as the message when none is given, unlike the long-code
        // overload below, which passes a null message through.
        return APIResult<T>.Error(APIError.create(code, message ?? code.ToString(), rawcode));
    }

    public static APIResult<T> Error(long code, string message = null, int rawcode = 0)
    {
        return APIResult<T>.Error(APIError.create(code, message, rawcode));
    }

    public static APIResult<T> Error(APICommonError code, string message, long rawcode)
    {
        return APIResult<T>.Error(APIError.create(code, message, rawcode));
    }

    public static APIResult<T> Parse(string json)
    {
        try
        {
            // Any exception from decoding becomes a failed result whose message is the exception
            // text, so a decode failure reaches callers as a result, not a throw.
            return JsonHelper.jsonDecode<APIResult<T>>(json);
        }
        catch (Exception err)
        {
            return APIResult<T>.Error(APICommonErrorExtension.Value(APICommonError.ParseFailed), err.Message);
        }
    }

    /// <summary>
    /// APIResult的接续动作，用于处理函数返回
    /// </summary>
    /// <typeparam name="M">泛型变量</typeparam>
    /// <param name="data">如果当前返回是成功的，使用此函数的值作为返回值data</param>
    public APIResult<M> ContinueWith<M>(M data)
    {
        if (!success)
        {
            // A failure keeps its error but still carries the supplied data, so the caller's value
            // survives into the new result type.
            return APIResult<M>.Error(error, data);
        }
        return APIResult<M>.Success(data);
    }
    /// <summary>
    /// APIResult的接续动作，用于处理函数返回
    /// </summary>
    /// <typeparam name="M">泛型变量</typeparam>
    /// <param name="converter">转换函数，返回传入的值以及应当返回的data的值</param>
    public APIResult<M> ContinueWith<M>(Func<T, M> converter = null)
    {
        if (!success)
        {
            return APIResult<M>.Error(error);
        }
        if(converter==null)
        { 
            // With no converter, a success becomes a success holding default(M), for example null
            // for a reference type or 0 for int.
            return APIResult<M>.Success(default(M));
        }
        return APIResult<M>.Success(converter(data));
    }

    public static implicit operator bool(APIResult<T> t)
    {
        // Lets callers write if (result), and a null result counts as false instead of throwing.
        return t != null && t.success;
    }
}

public class APIResult
{
    public object data;
    public APIError error;
    public bool success;

    public static APIResult Error(APIError error)
    {
        return new APIResult() { error = error, success = false };
    }

    public static APIResult Error(long code, string message = null, int rawcode = 0)
    {
        return new APIResult() { error = APIError.create(code, message, rawcode), success = false };
    }

    public static APIResult Error(APICommonError code, string message = null, int rawcode = 0)
    {
        return new APIResult() { error = APIError.create(code, message, rawcode), success = false };
    }

    public static APIResult Error(APICommonError code, string message, long rawcode)
    {
        return new APIResult() { error = APIError.create(code, message, rawcode), success = false };
    }

    public static APIResult Success()
    {
        return new APIResult() { success = true };
    }

    public string ToJson()
    {
        return JsonHelper.jsonEncode(this);
    }
}

public class APIError
{
    /// <summary>Codes an operation reports besides the APICommonError ones.</summary>
    public static class Code
    {
        /// <summary>The player cancelled the operation (a share, a login ...).</summary>
        public const long Canceled = -10015;
    }

    public long code;
    public string message;
    public long rawcode;

    public APIError(long code, string message, long rawcode = 0)
    {
        this.code = code;
        this.message = message;
        this.rawcode = rawcode;
    }

    public static APIError create(long code, string message, long rawcode = 0)
    {
        return new APIError(code, message, rawcode);
    }

    public static APIError create(APICommonError code, string message=null, long rawcode = 0)
    {
        return new APIError(APICommonErrorExtension.Value(code), message, rawcode);
    }

    public override string ToString()
    {
        // Doubled braces print as literal braces, so code 5, message "x" and rawcode 0 give
        // {code:5 msg:x rawcode:0}.
        return string.Format("{{code:{0} msg:{1} rawcode:{2}}}", code, message, rawcode);
    }
}
public class APIError<T> : APIError
{
    public T extra;
    public APIError(long code, string message, T extra, long rawcode = 0)
		: base(code, message, rawcode)
    {
        this.extra = extra;
    }
}

public static class APICommonErrorExtension
{
    public static long Value(this APICommonError err)
    {
        // Reads the enum's underlying number through an int cast, then widens it to long.
        return (int)err;
    }
}
}
