/*
 * Debug screen, drawn with immediate-mode GUI, for driving in-app purchase calls by hand. Start
 * fills a static product catalog. OnGUI redraws every button on each GUI event; the buttons
 * initialise the purchase manager with that catalog, cycle a selected item, start coin purchases
 * and payments, query the balance, or load another scene. SDK callback results are appended to
 * m_info through ShowLog and shown as labels under the buttons until ClearLog empties the list.
 */
using System.Collections.Generic;
using PELTARO;
using UnityEngine.SceneManagement;
using PELTARO.SDK;

public class MidasIAPTest : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Static, so every instance of this component shares one catalog, and the catalog survives
    /// scene loads.
    /// </summary>
    static List<IAPProductInfo> m_cpProducts = new List<IAPProductInfo>();

    /// <summary>
    /// Index into m_cpProducts of the item shown on the selector button; the modulo in OnGUI keeps
    /// it in range.
    /// </summary>
    int m_itemSelIndex = 0;
    private void Start()
    {
        // Every product here is Consumable and priced in CNY.
        m_cpProducts.Add(new IAPProductInfo("com.tencent.cig.chineseparents.tuition", "1880学费", "1880学费", 18, "CNY", IAPProductType.Consumable));
        m_cpProducts.Add(new IAPProductInfo("com.tencent.cig.chineseparents.tuition1", "100学费", "100学费", 1, "CNY", IAPProductType.Consumable));
        m_cpProducts.Add(new IAPProductInfo("com.tencent.cig.chineseparents.tuition2", "600学费", "600学费", 6, "CNY", IAPProductType.Consumable));
        m_cpProducts.Add(new IAPProductInfo("com.tencent.cig.chineseparents.tuition3", "1200学费", "1200学费", 12, "CNY", IAPProductType.Consumable));
        m_cpProducts.Add(new IAPProductInfo("com.tencent.cig.chineseparents.tuition8", "3200学费", "3200学费", 30, "CNY", IAPProductType.Consumable)); 
    }
    List<string> m_info = new List<string>();
    void ShowLog(string msg)
    {
        m_info.Add(msg);
    }

    void ClearLog()
    {
        m_info.Clear();
    }

    void OnGUI()
    {
        IMGUIHelper.DrawButton("InitIAP", () =>
        {
            // Init receives the whole catalog; its callback writes only to the Unity console, not
            // to the on-screen log.
            IAPManager.instance.Init( m_cpProducts, (sdk, res, extra) =>
            {
                UnityEngine.Debug.Log("IAPManager Init result: "+sdk+" "+res);
            });
     
        }, 250, 75);

        IMGUIHelper.DrawButton("Item :" + m_cpProducts[m_itemSelIndex].sku + "\n" +  m_cpProducts[m_itemSelIndex].description, () =>
        {
            // Wraps around the catalog: with the five products from Start, index 4 becomes 5 % 5 =
            // 0.
            m_itemSelIndex = ++m_itemSelIndex % m_cpProducts.Count;
        }, 250, 75);

        IAPProductInfo item = m_cpProducts[m_itemSelIndex];
        IMGUIHelper.DrawButton("BuyItem:" + item.description, () =>
        {

        }, 170, 75);

        IMGUIHelper.DrawButton("Purchase 1.0", () =>
        {
            // Uses a fixed sku and amount, not the item chosen with the selector button.
            IAPManager.instance.Midas_PurchaseCoin(100, true, "学费", 1, "com.tencent.cig.chineseparents.tuition1", 100,
                (status, code, info, orderid) =>
                {
                    // The {1} interpolates the constant 1, so every entry starts with "Purchase
                    // 1".
                    ShowLog($"Purchase {1} Result status:{status} code:{code}  inf:{info} cisorderid:{orderid}");
                }
            );
        }, 170, 75);


        IMGUIHelper.DrawButton("Pay 1", () =>
        {
            // The two Pay buttons differ only in the amount and in the log prefix.
            PELTAROMidas.instance.Pay(1,(PELTAROMidas.MidasPayErrorCode code, string order, string err)=>
            {
                ShowLog($"Pay 1 Result code:{code} orderid:{order} err:{err}");
            });

        }, 170, 75);

        IMGUIHelper.DrawButton("Pay 1000", () =>
        {
            PELTAROMidas.instance.Pay(1000, (PELTAROMidas.MidasPayErrorCode code, string order, string err) =>
            {
                ShowLog($"Pay 1000 Result code:{code} orderid:{order} err:{err}");
            });

        }, 170, 75);


        IMGUIHelper.DrawButton("QueryBalance", () =>
        {
            PELTAROMidas.instance.QueryBalance((suc,info, error)=>
            {
                // info is serialised to JSON so the whole structure fits on one label line.
                ShowLog($"QueryBalance:{suc} {JsonHelper.jsonEncode(info)}  - {error}");
            });

        }, 170, 75);

        IMGUIHelper.DrawButton("ClearLog", () =>
        {
            ClearLog();

        }, 170, 75);

        IMGUIHelper.DrawButton("Load ValidateScene", () =>
        {
            SceneManager.LoadScene("ValidateSceneEntry");
        }, 170, 75);

        // Labels appear in arrival order on every GUI event, and the list only shrinks when
        // ClearLog is pressed.
        foreach (var s in m_info)
        {
            UnityEngine.GUILayout.Label(s);
        }
    }

}
