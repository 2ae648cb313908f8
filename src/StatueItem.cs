/*
 * Sets one statue tile's icon, caption and count. The count label shows only for tiles that are
 * not done and have pieces, and a zero count dims the icon to half gray.
 */
using UnityEngine;

public class StatueItem : MonoBehaviour {
    public UISprite m_icon;
    public UISprite m_back;
    public UILabel m_labelWarning;
    public UILabel m_labelNum;



    public void setIcon(int iconIndex, string sName, int puzzleCount,
       bool bCollectAll, bool bHasNewPiece, bool bHasGift, bool bDone) {
        m_icon.spriteName = iconIndex.ToString();
        m_labelWarning.text = sName;
        m_labelNum.text = puzzleCount.ToString();

        m_labelNum.gameObject.SetActive(puzzleCount > 0 && !bDone);
        bool bShowFrame = bCollectAll && bDone == false;

        m_icon.color = puzzleCount > 0 ? new Color(1, 1, 1) : new Color(0.5f, 0.5f, 0.5f);
    }
}
