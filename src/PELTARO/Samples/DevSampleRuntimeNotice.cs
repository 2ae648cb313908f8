/*
 * Developer-tool page for the notice service. Init builds two parameter sets that differ only in
 * country. The buttons initialise the service, dump the raw notice data and query notices for each
 * country. The CN set is installed as the service default before RuntimeNotice.Init, so the CN
 * query passes no parameters while the TW query passes its set explicitly. Results are kept in
 * fields and drawn on every frame.
 */
using System.Collections.Generic;
using PELTARO.API;
using PELTARO.DevTool;
using PELTARO.SDK;
using PELTARO.Service;
using UnityEngine;

namespace PELTARO.Samples
{
    [DevTooUI("公告", "notice")]
    public class DevSampleRuntimeNotice : DevToolUIPage
    {
        private RuntimeConfigParams m_envParamCN;
        private RuntimeConfigParams m_envParamTW;

        APIResult m_initResult;
        APIResult<List<RuntimeNoticeData>> m_allNoticesAtCN;
        APIResult<List<RuntimeNoticeData>> m_allNoticesAtTW;
        object m_allNticesData;

        protected override void Init()
        {
            m_envParamCN = RuntimeConfigParams.create();
            m_envParamCN.setParam(RuntimeConfigParamType.country, "CN");

            m_envParamTW = RuntimeConfigParams.create();
            m_envParamTW.setParam(RuntimeConfigParamType.country, "TW");
        }

        public override void OnGUI()
        {
            Button("初始化", () =>
            {
                // Removing first keeps repeated presses from stacking the update handler.
                RuntimeNotice.OnReceiveNoticeUpdate -= RuntimeNotice_OnReceiveNoticeUpdate;
                RuntimeNotice.OnReceiveNoticeUpdate += RuntimeNotice_OnReceiveNoticeUpdate;
                RuntimeNotice.SetDefaultEnvParam(m_envParamCN);
                m_initResult = RuntimeNotice.Init();
                IsDirty = true;
            });
            DrawUIResult(m_initResult, "初始化结果");

            Divider();
            Button("获取所有公告数据", () =>
            {
                m_allNticesData = RuntimeNotice.GetAllNoticesRaw();
            });

            // The raw data is JSON-encoded again on every draw.
            FormTextArea("所有公告数据", JsonHelper.jsonEncode(m_allNticesData));

            Divider();
            Button("查询公告 CN", () =>
            {
                // Takes no parameters and relies on the default set from the initialise button,
                // which is CN.
                var result = RuntimeNotice.QueryAllNotices();
                m_allNoticesAtCN = result;
            });
            DrawUIResult(m_allNoticesAtCN, "公告数据CN");

            Button("查询公告 TW", () =>
            {
                m_allNoticesAtTW = RuntimeNotice.QueryAllNotices(m_envParamTW);
            });
            DrawUIResult(m_allNoticesAtTW, "公告数据TW");
        }

        private void RuntimeNotice_OnReceiveNoticeUpdate()
        {
            ActionToast("公告", "收到公告消息配置更新");
        }
    }
}
