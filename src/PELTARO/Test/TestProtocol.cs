/*
 * Exercises the dispatcher from a scene object. On Start it registers itself for "peltaro.test"
 * and sends a one-way "testmsg" carrying an int and a string. It then makes a synchronous "call"
 * and logs the response's method, or "no resp". Incoming "messagenative" messages are bound to
 * onMessageNative, which logs its two values.
 */
using UnityEngine;
using System.Collections;
using PELTARO.API;

namespace PELTARO.Test
{
    [APIProtocol("peltaro.test")]
    public class TestProtocol : MonoBehaviour, IAPIReceiver
    {
        void Start() {
            // Registering before sending lets native messages for "peltaro.test" find this
            // receiver and its "messagenative" handler.
            SingletonMonoBehaviourClass<APIDispatcher>.instance.registReceiver<TestProtocol>(this, "peltaro.test");
            Hashtable a = new Hashtable();
            a.Add("int", 10);
            a.Add("str", "Hello world");
            SingletonMonoBehaviourClass<APIDispatcher>.instance.send(APIMessage.Create("peltaro.test", "testmsg", a));

            // This receiver is registered locally, not as remote, so the response can come only
            // from the native side or from a call hook.
            var resp = SingletonMonoBehaviourClass<APIDispatcher>.instance.call(APIMessage.Create("peltaro.test", "call"));
            Debug.Log("API ProtocolTest - callresp: " + resp + " " + (resp != null ? resp.Method : "no resp"));
        }

        [APIMethod("messagenative")]
        public void onMessageNative([APIParam("str")]string valStr, [APIParam("int")]int valInt)
        {
            Debug.Log("API ProtocolTest- str:" + valStr + " int:" + valInt);
        }
    }
}
