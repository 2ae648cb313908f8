/*
 * Holds the serializable settings for the TradPlus ad SDK: app and placement identifiers, keys,
 * and one enable flag per ad network. The constructor fixes the base identity and availability
 * values, and GetProvider returns TradPlusAdProvider.Inst. The per-network flags are exposed as a
 * dictionary keyed by nested type name, which the predicate uses to decide whether a
 * ${TradPlus_Name} token refers to an enabled network.
 */
using PELTARO;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PELTARO
{
    [Serializable, SDKBuildConfig("tradplus_sdk"), PELTAROAndroidSDK("com.peltaro.tradplus.PELTAROTradPlus", true), CISiOSSDK("PELTAROTradPlus")]
    public class TradPlusAdSDKInfo : AdSDKInfo
    {
        public string tradplusAppID;
        public string PlacementId;
        public string appLovinSDKKey;

        public string admobAppID;

        [SerializeField]
        public TradPlusNetworkEnabledStatus networkEnabledStatus = new TradPlusNetworkEnabledStatus();

        /// <summary>
        /// The constructor body runs after the base constructor, so these availability values
        /// replace any the base assigned.
        /// </summary>
        public TradPlusAdSDKInfo() : base(AdSDKEnum.TradPlusAdSDKInfo, false)
        {
            AvailablePlatform = 3;
            AvailableType = 1;
        }

        public override AdProvider GetProvider()
        {
            return TradPlusAdProvider.Inst;
        }

        /// <summary>
        /// Returns false when the input holds no ${TradPlus_...} token, leaving result untouched;
        /// otherwise returns true and sets result from the named network's flag.
        /// </summary>
        private bool NetworkCopyResourcesTaskFilterPerdictor(ref bool result, string input)
        {
            // The lookbehind and lookahead keep the delimiters out of the capture, and the lazy
            // group stops at the first closing brace, so "${TradPlus_Admob}" yields "Admob". Only
            // the first token in the input is used.
            var groups = new System.Text.RegularExpressions.Regex("(?<=\\$\\{TradPlus_)(.*?)(?=\\})").Match(input).Captures;
            if (groups == null || groups.Count == 0)
            {
                return false;
            }

            var status = networkEnabledStatus.GetStatus();
            var key = groups[0].Value;
            // The lookup is case-sensitive and unknown names count as disabled:
            // "${TradPlus_admob}" returns true but sets result to false.
            result = status.ContainsKey(key) && status[key].Enable;
            return true;
        }

        [Serializable]
        public class TradPlusNetworkEnabledStatus
        {
            /// <summary>
            /// Builds a new dictionary on each call, keyed by each field's runtime type name, such
            /// as "MintegralGlobal" or "UnityAds". A null field throws here, and a repeated type
            /// name makes Add throw. Adding a network needs a nested class, a field and an Add
            /// line.
            /// </summary>
            public Dictionary<string, Network> GetStatus()
            {
                var status = new Dictionary<string, Network>();

                status.Add(adcolony.GetType().Name, adcolony);
                status.Add(admob.GetType().Name, admob);
                status.Add(applovin.GetType().Name, applovin);
                status.Add(facebook.GetType().Name, facebook);
                status.Add(ironsource.GetType().Name, ironsource);
                status.Add(kuaiShou.GetType().Name, kuaiShou);
                status.Add(mintegral.GetType().Name, mintegral);
                status.Add(mintegralGlobal.GetType().Name, mintegralGlobal);
                status.Add(mopub.GetType().Name, mopub);
                status.Add(pangle.GetType().Name, pangle);
                status.Add(sigmob.GetType().Name, sigmob);
                status.Add(tapjoy.GetType().Name, tapjoy);
                status.Add(toutiao.GetType().Name, toutiao);
                status.Add(txadnet.GetType().Name, txadnet);
                status.Add(unityads.GetType().Name, unityads);
                status.Add(vungle.GetType().Name, vungle);

                return status;
            }

            public Adcolony adcolony = new Adcolony();
            public Admob admob = new Admob();
            public Applovin applovin = new Applovin();
            public Facebook facebook = new Facebook();
            public Ironsource ironsource = new Ironsource();
            public KuaiShou kuaiShou = new KuaiShou();
            public Mintegral mintegral = new Mintegral();
            public MintegralGlobal mintegralGlobal = new MintegralGlobal();
            public Mopub mopub = new Mopub();
            public Pangle pangle = new Pangle();
            public Sigmob sigmob = new Sigmob();
            public Tapjoy tapjoy = new Tapjoy();
            public Toutiao toutiao = new Toutiao();
            public Txadnet txadnet = new Txadnet();
            public UnityAds unityads = new UnityAds();
            public Vungle vungle = new Vungle();

            /// <summary>
            /// The subclasses add no members; their type names are what GetStatus uses as keys.
            /// </summary>
            public class Network
            {
                public bool Enable;
            }

            public class Adcolony : Network
            {
            }

            public class Admob : Network
            {
            }

            public class Applovin : Network
            {
            }

            public class Facebook : Network
            {
            }

            public class Ironsource : Network
            {
            }

            public class KuaiShou : Network
            {
            }

            public class Mintegral : Network
            {
            }

            public class MintegralGlobal : Network
            {
            }

            public class Mopub : Network
            {
            }

            public class Pangle : Network
            {
            }

            public class Sigmob : Network
            {
            }

            public class Tapjoy : Network
            {
            }

            public class Toutiao : Network
            {
            }

            public class Txadnet : Network
            {
            }

            public class UnityAds : Network
            {
            }

            public class Vungle : Network
            {
            }
        }
    }
}
