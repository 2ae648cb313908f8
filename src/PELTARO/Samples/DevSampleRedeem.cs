/*
 * Tests the redeem service from a developer-tool page. The V2 card lets the user initialise
 * PELTARORedeemService, type a code and a user id, and redeem them. The redeem callback stores its
 * result, and DrawUIResult shows it.
 */
using PELTARO.DevTool;
using PELTARO.Service;
using UnityEngine;

namespace PELTARO.Samples
{
    [PELTARO.DevTool.DevTooUI("兑换码", "redeem")]
    public class DevSampleRedeem : DevToolUIPage
    {
        private string m_code;

        private string m_userId;

        private APIResult<PELTARO.Service.RedeemResult> m_redeemResult;
        public override void OnGUI()
        {
            RedeemV2();
            RedeemV1();
        }

        private void RedeemV1()
        {

        }



        private void RedeemV2()
        {
            CardBegin("Redeem V2");
            Button("初始化Redeem", () =>
            {
                PELTARO.Service.PELTARORedeemService.Init();
            });
            Input("兑换码Code", m_code, val=>
            {
                m_code = val;
            });
            Input("用户ID", m_userId, val =>
            {
                m_userId = val;
            });
            Button("兑换:"+m_code, () =>
            {
                // Cleared before the request, so the previous result does not stay in the field
                // once a new code is sent.
                m_redeemResult = null;
                PELTARORedeemService.redeem(m_code, val =>
                {
                    m_redeemResult = val;
                    IsDirty = true;
                }, m_userId);
            });

            DrawUIResult(m_redeemResult, "RedeemResult");

            CardEnd();
        }

        protected override void Init()
        {
        }
    }
}
