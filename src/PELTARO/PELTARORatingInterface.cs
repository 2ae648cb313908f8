/*
 * Keeps static rating entry points that are all marked Obsolete with error set to true, sending
 * callers to PELTAROSupply.Rating. Each body is empty or returns false, so no callback is invoked
 * and nothing is shown. Code that still uses any of these methods will not compile until it is
 * moved to the replacement API.
 */
using System;
using UnityEngine;

namespace PELTARO
{
    public class PELTARORatingInterface
    {
        [Obsolete("Use PELTAROSupply.Rating instead", true)]
        public static void LaunchRating(Action<RatingQueryStatus> callback)
        {
        }

        [Obsolete("Use PELTAROSupply.Rating instead", true)]
        public static void LaunchPlatformRating(Action<RatingQueryStatus> callback)
        {
        }


        /// <summary>
        /// This overload also takes an explicit RatingPlatform, but like the one-argument overload
        /// it ignores every argument.
        /// </summary>
        [Obsolete("Use PELTAROSupply.Rating instead", true)]
        public static void LaunchPlatformRating(RatingPlatform platform, Action<RatingQueryStatus> callback)
        {
        }

        [Obsolete("Use PELTAROSupply.Rating instead", true)]
        public static void LaunchInGameRating(Action<RatingQueryStatus> callback)
        {
        }

        [Obsolete("Use PELTAROSupply.Rating instead", true)]
        public static void IOS_LaunchInGameRating(Action<RatingQueryStatus> callback)
        {
        }

        [Obsolete("Use PELTAROSupply.Rating instead", true)]
        public static bool IsSupportingInGameRating()
        {
            // Reports no in-game rating support as a fixed answer, without checking the platform.
            return false;
        }

        [Obsolete("Use PELTAROSupply.Rating instead", true)]
        public static void IOS_LaunchInGameReview(Action<RatingQueryStatus> callback)
        {
        }
    }
}
