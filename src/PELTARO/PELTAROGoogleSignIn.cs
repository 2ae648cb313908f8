/*
 * Passes Google sign-in replies on to a delegate the caller supplies. Init registers this
 * singleton with the dispatcher under the Google protocol name. The overridden result handler
 * forwards the success flag, id, token and email to callback, and does nothing when no callback is
 * set.
 */
using UnityEngine;
using PELTARO.API;
using PELTARO;

namespace PELTARO
{
public class GoogleSiginUserData
{
    public string id;
    public string token;
    public string mail;
}


public class PELTAROGoogleSignIn : PELTARO.PELTAROGoogleSignInProtocol<PELTAROGoogleSignIn>
                    , IAPIReceiver
{
    public delegate void GoogleSignInResult(bool success, string id, string token, string email);

    public PELTAROGoogleSignIn.GoogleSignInResult callback;

    public void Init()
    {
        PELTARO.API.APIDispatcher.instance.registReceiver<PELTAROGoogleSignIn>(this, PROTOCOL);
    }

    public override void Receive_OnSigninResult(bool success, string id, string token, string mail)
    {
        if (null != callback)
        {
            callback(success, id, token, mail);
        }
    }
}
}
