/*
 * Hot-update SDK descriptions built on the generic SDK base; the dummy variant is always
 * constructed inactive.
 */
using System;
using UnityEngine;

namespace PELTARO
{
    [Serializable]
    public class HotUpdateSDKInfo : BaseSDKInfo<HotUpdateSDKEnum>
    {
        public HotUpdateSDKInfo(HotUpdateSDKEnum sdkenum, bool active = false) : base(sdkenum, active)
        {
        }
    }

    [Serializable]
    public class DummyHotUpdateSDKInfo : HotUpdateSDKInfo
    {
        public DummyHotUpdateSDKInfo() : base(HotUpdateSDKEnum.DummyHotUpdateSDKInfo, false)
        {
            // Restricts the dummy entry to the Editor platform and Debug builds only.
            AvailablePlatform = EnumRuntimePlatform.Editor;
            AvailableType = EnumBuildType.Debug;
        }
    }
}
