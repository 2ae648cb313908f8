/*
 * Adds a debug page whose one button asks AccountMgr whether FCM is required for the logged-in
 * account, then shows the callback's five values as text.
 */
using PELTARO.DevTool;
using UnityEngine;

namespace PELTARO.Samples
{
    [DevTooUI("超脱力医院", "ch")]
    public class DevSampleCathospital : PELTARO.DevTool.DevToolUIPage
    {
        public override void OnGUI()
        {
            Button("CheckFCM", () => {
                // Shown until the callback replaces it with the success flag, account id,
                // validation flag, age and required flag.
                m_info = "pending";
                AccountMgr.Inst.CheckFCMRequired(LoginManager.instance.AccountID, (bool suc, string id, bool validate, int age, bool req)=> {
                    m_info = string.Format("suc:{0} accountid:{1} validate:{2} age:{3} reqired:{4}", suc, id, validate, age, req);
                });
            });

            Text("Result: " + m_info);
        }

        string m_info;

        protected override void Init()
        {
        }
    }
}
