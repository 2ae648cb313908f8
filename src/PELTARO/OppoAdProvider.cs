/*
 * Registers Oppo as a video provider through a lazily created instance: Init does nothing,
 * IsVideoReady always returns false and ShowVideo returns OppoAdSDKInfo.
 */
using UnityEngine;

namespace PELTARO
{
    public class OppoAdProvider : AdProvider,IAdProviderVideo
    {
        bool inited = false;

        static OppoAdProvider m_Inst;

        public override string ProviderName
        {
            get { return "Oppo"; }
        }

        public override string SDKInfoName
        {
            get
            {
                return "OppoSDKInfo";
            }
        }

        /// <summary>
        /// Created on first access and reused for every later access.
        /// </summary>
        public static OppoAdProvider Inst
        {
            get
            {
                if (m_Inst == null)
                {
                    m_Inst = new OppoAdProvider();
                }
                return m_Inst;
            }
        }

        public bool IsVideoReady(string placement)
        {
            return false;
        }

        public AdSDKEnum ShowVideo(string placement)
        {
            return AdSDKEnum.OppoAdSDKInfo;
        }

        public override void Init()
        {
        }


    }
}
