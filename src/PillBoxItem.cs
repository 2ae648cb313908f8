/*
 * Fills one pill slot from a PillVO, using the pill proxy's unlock and count data, and then reacts
 * to selection clicks. Init must run before OnClickItem, because that method compares the clicked
 * id with the stored pill's id. A match shows the frame with a fade-in and plays the click sound.
 * Any other id hides the frame at zero alpha.
 */
using UnityEngine;

public class PillBoxItem : MonoBehaviour {
    public UISprite icon;
    public GameObject useobj2;
    public GameObject numobj;
    public UILabel num;
    public UILabel name;
    public GameObject kuang;
    public GameObject newFlag;
    public UISprite NumberBackground;

    protected PatientGiftProxy pxPatientGift;
    protected PillProxy pxPill;
    protected PillVO m_pill;

    public void Init(PillVO pill) {
        if (pill == null) {
            return;
        }

        m_pill = pill;
        pxPill = GameFacade.Instance.RetrieveProxy("proxy_pill") as PillProxy;

        icon.spriteName = m_pill.m_icon;
        // Locked pills show a placeholder name here and a black-tinted icon below.
        name.text = pxPill.IsPillUnlocked(pill.m_id) ? pill.m_name.STRING : "???";

        kuang.SetActive(false);
        kuang.GetComponent<UIWidget>().alpha = 0f;
        useobj2.SetActive(false);
        useobj2.GetComponent<UIWidget>().alpha = 0f;

        int count = pxPill.GetPillCount(m_pill.m_id);
        icon.color = pxPill.IsPillUnlocked(m_pill.m_id) ? Color.white : Color.black;
        // The count badge is hidden at zero, but its label text is still written.
        numobj.gameObject.SetActive(count > 0);
        num.text = count.ToString();
        newFlag.SetActive(false);
    }

    #region UI响应


    public void OnClickItem(string clickId) {
        if (clickId == m_pill.m_id) {
            kuang.SetActive(true);
            TweenAlpha tw = TweenAlpha.Begin(kuang, 0.25f, 1);
            tw.from = 0f;

            AudioMgr.SharedInstance.PlayButtonClickSE();
        }
        else {
            kuang.SetActive(false);
            kuang.GetComponent<UIWidget>().alpha = 0f;
        }
    }

    #endregion
}
