/*
 * Provides a Midas purchase test page. Init assigns IAPGUI to OnGUIIAP, and OnGUI invokes four
 * optional section delegates in a fixed order, skipping any that are null. In the shown code only
 * the IAP section is assigned, and it offers manager initialization, a custom purchase built from
 * the editable fields, user initialization and a server-side order, each showing its result as
 * JSON.
 */
using System;
using PELTARO;
using PELTARO.DevTool;
using PELTARO.SDK;
using UnityEngine;

namespace PELTARO.Samples
{
    [DevTooUI("MSDK", "msdk")]
    public class DevSampleMSDK : DevToolUIPage
    {

        #region IAP

        /// <summary>
        /// Defaults that prefill the custom-purchase inputs.
        /// </summary>
        private string iap_sku = "com.tencent.cig.chineseparents.tuition";
        private int iap_price = 18;
        private string iap_goodname = "1880学费";
        private string iap_gooddesc = "1880学费";
        private string iap_user;
        private string iap_meta;
        private string iap_inituser_result;
        private string iap_result;
        /// <summary>
        /// Server token URL and account id, passed to Midas_PurchaseGoodsByServerCustom in that
        /// order swapped: account id first, then URL.
        /// </summary>
        private string iap_serverurl;
        private string iap_serverurl_accountId;
        private string iap_server_result;
        void IAPGUI()
        {
            CardBegin("IAP");

            Button("初始化IAP", () => {
                SingletonMonoBehaviourClass<IAPManager>.instance.SetIAPUser(null);
                SingletonMonoBehaviourClass<IAPManager>.instance.Init(null, null);
            });
            Input("SKU", iap_sku, (val) => { iap_sku = val; });
            Input("User", iap_user, (val) => { iap_user = val; });
            Input("Meta", iap_meta, (val) => { iap_meta = val; });
            Input("GoodName", iap_goodname, (val) => { iap_goodname = val; });
            Input("GoodDesc", iap_gooddesc, (val) => { iap_gooddesc = val; });
            Input("Price", "" + iap_price, (val) =>
            {
                // Invalid text leaves the price unchanged; for example "abc" keeps 18 and "30"
                // sets 30.
                int val2 = iap_price;
                if (int.TryParse(val, out val2))
                {
                    iap_price = val2;
                    IsDirty = true;
                }
            });
            Text($"sku:{iap_sku} user:{iap_user} meta:{iap_meta}", "p");
            Text($"price:{iap_price} good:{iap_goodname} desc:{iap_gooddesc}", "p");
            Button("自定义购买", () => {
                iap_result = null;
                // Sends the current field values as they stand; user and meta are null unless
                // typed.
                SingletonMonoBehaviourClass<IAPManager>.instance.Midas_PurchaseGoodsCustom(iap_user, iap_meta, iap_sku, iap_price, iap_goodname, iap_gooddesc, (result) => {
                    iap_result = JsonHelper.jsonEncode(result);
                    IsDirty = true;
                });
            });
            FormTextArea("Result", iap_result, 3, null);

            Divider();
            Button("初始化内购用户", () => {
                // This call returns its result directly, so it is encoded without waiting for a
                // callback.
                var result = SingletonMonoBehaviourClass<IAPManager>.instance.Midas_InitIAPUser();
                iap_inituser_result = JsonHelper.jsonEncode(result);
                IsDirty = true;
            });
            FormTextArea("Result", iap_inituser_result, 3, null);

            Divider();
            FormInput("服务端tokenURL", iap_serverurl, UIInputType.text, (val) => {
                iap_serverurl = val;
            });
            FormInput("服务端下单账号", iap_serverurl_accountId, UIInputType.text, (val) => {
                iap_serverurl_accountId = val;
                IsDirty = true;
            });
            // The label shows the account id the order will use.
            Button("服务端下单:" + iap_serverurl_accountId, () => {
                SingletonMonoBehaviourClass<IAPManager>.instance.Midas_PurchaseGoodsByServerCustom(iap_serverurl_accountId, iap_serverurl, (result) => {
                    iap_server_result = JsonHelper.jsonEncode(result);
                    IsDirty = true;
                });
            });
            FormTextArea("Result", iap_server_result, 3, null);

            CardEnd();
        }
        #endregion

        #region Misc

        /// <summary>
        /// Optional section renderers that OnGUI calls in order; assigning one to a public field
        /// adds a section, and leaving it null hides it.
        /// </summary>
        public Action OnGUILogin;

        public Action OnGUIIAP;

        public Action OnGUISupply;

        public Action OnGUISocial;

        void InitIAP()
        {
            OnGUIIAP = IAPGUI;
        }

        #endregion
        
        /// <summary>
        /// Wires only the IAP section; the other three stay null unless assigned from outside.
        /// </summary>
        protected override void Init()
        {
            InitIAP();
        }

        /// <summary>
        /// Draws login, IAP, supply and social sections in that order, skipping any unassigned
        /// delegate.
        /// </summary>
        public override void OnGUI()
        {
            OnGUILogin?.Invoke();
            OnGUIIAP?.Invoke();
            OnGUISupply?.Invoke();
            OnGUISocial?.Invoke();
        }
    }
}
