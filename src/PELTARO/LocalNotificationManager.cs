/*
 * Keeps a singleton notification manager whose four methods are all marked Obsolete with error set
 * to true, so any compiled call is rejected and points to the PELTAROSupply.LocalNotification
 * replacement. None of the bodies does any work: each is empty or returns a fixed value.
 */
using System;
using UnityEngine;
using UnityEngine.iOS;

namespace PELTARO
{
    public class LocalNotificationManager : SingletonClass<LocalNotificationManager>
    {

        [Obsolete("Obsolete, Use  PELTAROSupply.LocalNotification.RegisteNotification() instead", true)]
        public void Register()
        {

        }

        [Obsolete("Obsolete, Use  PELTAROSupply.LocalNotification.HasLocalNotificationPermission() instead", true)]
        public bool HasLocalNotificationPermission()
        {
            // Returns false as a fixed answer without querying the real permission state.
            return false;
        }


        [Obsolete("Obsolete, Use  PELTAROSupply.LocalNotification.ScheduleNotification(Int32.Parse(delay), title, text, sound) instead", true)]
        public int ScheduleNotification(int delay, string title, string subTitle, string sound = null)
        {
            // Returns 0 as a fixed result and schedules nothing.
            return 0;
        }

        [Obsolete("Obsolete, Use  PELTAROSupply.LocalNotification.CleanAllNotifications() instead", true)]
        public void CleanAllNotifications()
        {

        }
    }
}
