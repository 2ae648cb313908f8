using System;
using System.Collections.Generic;
using System.Collections;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// Time services: "01-07" runs a DelayActionInfo after its delay; "01-22" asks for the network
/// time, answered with "01-23". On the per-frame "01-04" it counts game time and, once a second,
/// checks the clock (ProfileProxy.UpdateTime) and sends the one-second tick "01-05".
/// </summary>
public class TimeManagerMediator : BaseMediator
{
    public new const string NAME = "mediator_time_manager";

    public TimeManagerMediator() : base(NAME)
    {
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "01-04", "01-07", "01-22" };
    }

    protected float m_tickTime;

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "01-04":
                m_tickTime += Time.deltaTime;
                if (m_tickTime < 1f || !(Facade.RetrieveProxy("proxy_bridge") as BridgeProxy).HOSPITAL_CREATE_DONE)
                    break;
                m_tickTime -= 1f;
                (Facade.RetrieveProxy("proxy_profile") as ProfileProxy).UpdateTime();
                SendNotification("01-05");
                break;
            case "01-07":
                GameFacade.Instance.StartCoroutine(delay(notification.Body as DelayActionInfo));
                break;
            case "01-22":
                GameFacade.Instance.StartCoroutine(netTime());
                break;
        }
    }

    /// <summary>The time service's time (the SDK syncs it when it starts and retries every 5 s): "01-23" with it and
    /// "true", or after 10 s without it with the device's time and "false".</summary>
    protected IEnumerator netTime()
    {
        PELTARO.CISNTPService ntp = PELTARO.SingletonMonoBehaviourClass<PELTARO.CISNTPService>.instance;
        ntp.Init();
        long ms = 0;
        for (float waited = 0; !ntp.GetServerTime_MS(out ms) && waited < 10f; waited += Time.deltaTime)
            yield return null;
        if (ms > 0)
            SendNotification("01-23", new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(ms).ToLocalTime(), "true");
        else
            SendNotification("01-23", DateTime.Now, "false");
    }

    protected IEnumerator delay(DelayActionInfo info)
    {
        yield return new WaitForSeconds(info._dalayTime);
        info._action();
    }
}
