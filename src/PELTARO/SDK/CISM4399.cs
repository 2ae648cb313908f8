/*
 * Turns messages from a native login SDK into C# callbacks. The overridden Receive_ handlers parse
 * the JSON they get and pass the results to the public Action fields that other code assigns.
 * Login and account-switch payloads go through ParseM4399Msg, which returns a success=false
 * message instead of throwing. Quitting is a round trip. QuitGame sends one request, held back by
 * the isQuiting flag, and Receive_QuitGameResult clears the flag and asks QuitingGame to quit when
 * shouldQuit is true.
 */
using System;
using System.Collections;
using PELTARO.API;
using Newtonsoft.Json;
using UnityEngine;

namespace PELTARO.SDK
{
    public class CISM4399 : CISM4399Protocol<CISM4399>, IAPIReceiver
    {
        /// <summary>
        /// Receives the order id and success flag from Receive_CreateOrderResult. While no listener
        /// is assigned, the result is dropped without any log.
        /// </summary>
        public Action<string, bool> OnCreateOrderResult;

        public Action<bool, string, string> OnSDKLogin;

        public Action<bool> onSDKLogout;

        public Action<string,string,string> onSDKSwitchAccount;
        
        public Action OnConfirmQuitGame;

        public override void Receive_CreateOrderResult(string orderid, bool result)
        {
            if (OnCreateOrderResult != null)
            {
                OnCreateOrderResult(orderid, result);
            }
        }

        public override void Receive_SDKInitResult(string sdkId, bool success, System.Collections.Hashtable extra)
        {
        }

        /// <summary>
        /// With no listener, only a log line is written and the payload is never parsed. Otherwise
        /// a null, empty or unparseable payload still reaches the listener, as success=false with
        /// null uid and session.
        /// </summary>
        public override void Receive_OnLoginFinish(string json)
        {
            if (OnSDKLogin == null)
            {
                LoginManager.Log("M4399 OL callback is null");
                return;
            }

            LoginManager.Log("m4399 login :" + json);
            M4399Msg msg = ParseM4399Msg(json);
            OnSDKLogin(msg.success,msg.uid, msg.session);
        }

        /// <summary>
        /// Only a logout whose fromUserCenter value parses as true reaches onSDKLogout, and then
        /// always with true. Any other logout is only logged.
        /// </summary>
        public override void Receive_OnAccountLogout(string json)
        {
            LoginManager.Log("m4399 logout" + json);
            Hashtable map = JsonConvert.DeserializeObject<Hashtable>(json);
            if (Boolean.Parse(map["fromUserCenter"].ToString()))
            {
                onSDKLogout?.Invoke(true);
            }
            else
            {
                LoginManager.Log("m4399 logout success");
            }
        }

        public void QuitGame()
        {
            // The flag stops a second Send_QuitGame while one is pending. Only
            // Receive_QuitGameResult clears it, so until a result arrives, further QuitGame calls
            // do nothing.
            if (!isQuiting)
            {
                isQuiting = true;
                CISM4399Protocol<CISM4399>.Send_QuitGame(CISM4399.PROTOCOL);
            }
        }

        public override void Receive_QuitGameResult(bool shouldQuit)
        {
            Debug.Log("[CISM4399]Receive_QuitGameResult :" + shouldQuit.ToString());
            // The flag is cleared before the check, so after a declined quit the player can ask
            // again.
            isQuiting = false;
            if (shouldQuit)
                QuitingGame.instance.SDKConfirmQuitGame();
        }

        private bool isQuiting = false;

        public override void Receive_OnSwitchUserAccount(string json)
        {
            LoginManager.Log("m4399 user switch account! " + json);
            Hashtable map = JsonConvert.DeserializeObject<Hashtable>(json);
            bool isSwitchFromUserCenter = Boolean.Parse(map["fromUserCenter"].ToString());
            // userinfo holds a nested JSON string that is parsed on its own. If it is missing or
            // not a string, infoStr is null and the listener gets a success=false message with
            // null fields.
            string infoStr = map["userinfo"] as string;
            // Fires only for switches started from the user center, and only when a listener is
            // set. Other switches are only logged.
            if (isSwitchFromUserCenter && onSDKSwitchAccount != null)
            {
                M4399Msg msg = ParseM4399Msg(infoStr);
                onSDKSwitchAccount(msg.name, msg.uid, msg.session);
            }
        }

        public static M4399Msg GetCurrentAccount()
        {
            string userJson = null;
            // Sends the request and reads the reply synchronously by message id. A failed read is
            // only logged, and the method goes on with whatever userJson holds.
            var messageId = Send_GetCurrentAccount(PROTOCOL);
            if (!Parse_GetCurrentAccount(messageId, ref userJson))
            {
                Debug.LogError("GetCurrentAccount failed");
            }
            
            // A null or empty reply gives a success=false message instead of a parse attempt.
            if (string.IsNullOrEmpty(userJson))
            {
                return new M4399Msg()
                {
                    success = false,
                };
            }
            return ParseM4399Msg(userJson);
        }

        static M4399Msg ParseM4399Msg(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return new M4399Msg()
                {
                    success = false,
                };
            }
            
            // The default is built before parsing, so an exception during deserialization leaves
            // success=false as the result. Only the exception message is logged.
            M4399Msg msg = new M4399Msg()
            {
                success = false,
            };
            try
            {
                msg = JsonConvert.DeserializeObject<M4399Msg>(json);
            }
            catch (Exception e)
            {
                LoginManager.Log("M4399 exception: "+e.Message);
            }

            return msg;
        }
    }
}
