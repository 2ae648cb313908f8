/*
 * Developer-tool page for exercising the ad manager. One button subscribes to video events,
 * initialises AdManager and collects the providers of active SDKs for the current platform. A
 * second button drives a two-click TradPlus re-init that is sent as a JSON API message. Once
 * either init succeeds, the page draws per-provider controls, a play button and a log. Event
 * callbacks and the TradPlus init both write into the shared m_sb log, and state changes set
 * IsDirty.
 */
using System;
using PELTARO;
using PELTARO.API;
using PELTARO.DevTool;
using PELTARO.SDK;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace PELTARO.Samples
{
    [DevTooUI("广告测试", "ad")]
    public class DevSampleAd : DevToolUIPage
    {
        /// <summary>
        /// Holds the non-null providers of active SDKs and is rebuilt on each press of the init
        /// button.
        /// </summary>
        private List<AdProvider> m_adprovider       = new List<AdProvider>();
        private StringBuilder    m_sb               = new StringBuilder();
        private List<AdSDKInfo>     m_sdkInfo;
        /// <summary>
        /// Gates every card below the TradPlus tester and is set by either init path.
        /// </summary>
        private bool             m_inited           = false;
        private string           tradplus_appid     = null;
        /// <summary>
        /// True from the first TradPlus click, which opens the input card, until a send succeeds on
        /// a later click.
        /// </summary>
        private bool             initingTradplus    = false;

        protected override void Init()
        {
        }

        public override void OnGUI()
        {
            //使用开发工具向广告管理模块添加回调
            Button("初始化", () =>
            {
                //设置事件
                AdManager.instance.EventVideoFinish += OnVideoFinish;
                AdManager.instance.EventVideoLoaded += OnVideoLoaded;
                AdManager.instance.EventVideoShowing += OnVideoShowing;
                //初始化广告
                AdManager.instance.Init();
                // Falls back to an empty list when the platform's entry is null, so the filters
                // below run on an empty sequence.
                m_sdkInfo = AdManager.instance.SDKs[AdManager.instance.Platform] ?? new List<AdSDKInfo>();
                m_sdkInfo = m_sdkInfo.Where((s) => { return s.IsActive; }).ToList();
                m_adprovider = m_sdkInfo.Select(s => s.GetProvider()).Where(s => s != null).ToList();
                
                IsDirty     = true;
                m_inited    = true;
            });
            Button("TradPlus Test Init",initingTradplus ? UIButtonTheme.primary : UIButtonTheme.info,
                () =>
                {
                    if (initingTradplus)
                    {
                        // Input has the form AppId+PlacementId: "abc+123" gives two parts, while a
                        // lone "123" gives one part that is used as the unit id; null input gives
                        // zero parts.
                        string[] paras = tradplus_appid?.Split('+') ?? new string[0];
                        string parastr = null;
                        if (paras.Length == 2)
                        {
                            // With two parts, both tradplusAppID and unitid go into the data
                            // object of the SDKReInit message.
                            parastr="{\"@PRTO\": \"com.peltaro.tradplus\",\"@MET\": \"SDKReInit\",\"@MID\": 5000,\"data\": {\"tradplusAppID\": \"" + paras[0] + 
                                    "\",\"unitid\": \""+paras[1]+"\"}}";
                            m_sb.Append("init tradplus with tradplusAppID: "+paras[0]+",unitid: "+paras[1]);
                        } else if (paras.Length == 1)
                        {
                            parastr="{\"@PRTO\": \"com.peltaro.tradplus\",\"@MET\": \"SDKReInit\",\"@MID\": 5000,\"data\": {\"unitid\": \"" + paras[0] + "\"}}";
                            m_sb.Append("init tradplus with unitid: "+paras[0]);
                        }
                        // On an exception the toast shows the message and initingTradplus stays
                        // true, so the input card remains for another attempt.
                        try
                        {
                            APIDispatcher.instance.send(APIMessage.ParseFromJson(parastr));
                            m_inited = true;
                            initingTradplus = false;
                        }
                        catch (Exception e)
                        {
                            ActionToast(e.Message, e.ToString());
                        }
                    }
                    else initingTradplus = true;
                    IsDirty = true;
                });
            if (initingTradplus)
            {
                CardBegin("Tradplus Tester");
                Input("AppId+PlacementId",tradplus_appid,v =>
                {
                    tradplus_appid = v;
                });
                CardEnd();
            }

            //在收集了初始化广告的回调后进行以下显示
            if (!m_inited) return;
            CardBegin("AdStatus");
            foreach (var p in m_adprovider)
            {
                FlexBegin();

                FlexItemBegin("100px");
                Text(p.ProviderName, "p");
                FlexItemEnd();

                // Flips the provider's Active flag and passes the new value to SetVideoEnable.
                Button("Enable:" + p.Active, p.Active ? UIButtonTheme.light : UIButtonTheme.warning, () =>
                {
                    p.Active = !p.Active;
                    p.SetVideoEnable(p.Active);
                    IsDirty = true;
                });
                
                Button("Ban", () =>
                {
                    AdManager.instance.SetBannedSDK(new List<string>(){p.SDKInfoName});
                    IsDirty = true;
                });

                bool ready = false;
                // Only providers implementing IAdProviderVideo report readiness; any other
                // provider shows as not ready.
                if (p is IAdProviderVideo)
                {
                    ready = ((IAdProviderVideo) p).IsVideoReady();
                }

                // Display-only indicator whose click handler does nothing.
                Button("Ready", ready ? UIButtonTheme.primary : UIButtonTheme.light, () => { });
                FlexEnd();
                Divider();
            }

            CardEnd();

            // Readiness is read once per draw and captured by the Play handler, so a click acts on
            // the state from the frame it was drawn in.
            bool isReady = AdManager.instance.IsVideoReady();
            CardBegin("Play");
            Button("Play", isReady ? UIButtonTheme.primary : UIButtonTheme.light, () =>
            {
                if (isReady)
                {
                   var r = AdManager.instance.ShowVideoWithExtraInfo();
                   // When no result comes back, the null-conditionals leave both fields empty in
                   // the toast.
                   ActionToast("PlayAd", r?.Success + " " + r?.Supplier);
                }
            });
            FormTextArea("Logs",m_sb.ToString(),5);
            CardEnd();
            Button("ReportQueryAd", () => { PELTAROTradPlusAd.instance.ReportQueryAd(); });
        }

        /// <summary>
        /// Subscribed to AdManager by the init button.
        /// </summary>
        private void OnVideoFinish(AdFinishResult result) {
            AddLog(string.Format("AD Finish:{0} network:{1} provider:{2}",result.IsSuccess,result.AdNetwork,result.AdProvider));
            IsDirty = true;
        }

        private void OnVideoLoaded(AdLoadResult result) {
            IsDirty = true;
        }

        private void OnVideoShowing(string adtype) {
            AddLog("Show Ad:" + adtype);
            IsDirty = true;
        }

        /// <summary>
        /// Each entry ends with a newline, unlike the TradPlus init lines that are appended to m_sb
        /// directly.
        /// </summary>
        void AddLog(string msg)
        {
            m_sb.AppendLine(msg);
        }
    }
}
