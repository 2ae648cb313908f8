/*
 * Sets one puzzle tile's icon, name, count and status flags from plain arguments in a single call.
 */
using UnityEngine;

public class PuzzleItem : MonoBehaviour {
    public UISprite m_icon;
    public UISprite m_back;
    public UITexture m_frame;
    public UISprite m_flagNew;
    public UISprite m_flagGift;
    public UISprite m_flagDone;
    public UILabel m_labelName;
    public UILabel m_labelNum;

    public void setIcon(int iconIndex, string sName, int puzzleCount,
        bool bCollectAll, bool bHasNewPiece, bool bHasGift, bool bDone) {
        m_icon.spriteName = iconIndex.ToString();
        m_labelName.text = sName;
        m_labelNum.text = puzzleCount.ToString();

        // The count shows only for tiles that are not done and have pieces. The frame shows only
        // for fully collected tiles that are not yet done. A zero count dims the icon to half
        // gray.
        m_labelNum.gameObject.SetActive(puzzleCount > 0 && !bDone);
        bool bShowFrame = bCollectAll && !bDone;

        m_icon.color = puzzleCount > 0 ? new Color(1, 1, 1) : new Color(0.5f, 0.5f, 0.5f);
        m_frame.gameObject.SetActive(bShowFrame);
        m_flagNew.gameObject.SetActive(bHasNewPiece);
        m_flagGift.gameObject.SetActive(bHasGift);
        m_flagDone.gameObject.SetActive(bDone);
    }
}
