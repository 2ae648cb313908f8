using System.Collections;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "17-01" (body: EventsInfo): hands the analytics event to the SDK's analytics delegates.
/// </summary>
public class EventStatisticCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        EventsInfo info = notification.Body as EventsInfo;
        Hashtable data = new Hashtable();
        foreach (string key in info.m_param.Keys)
        {
            data[key] = info.m_param[key];
        }
        PELTARO.Delegater.LogEvent(info.m_category, info.m_action, info.m_label, (int)info.m_value, data);
    }
}
