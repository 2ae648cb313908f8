/*
 * Registers with LocalizeMgr on Start and unregisters on destroy, so each language change pushes
 * the new font here. SetNguiFont sets the font on a UILabel, or sets the dynamic font and its
 * material on a TextMesh, for whichever component is present.
 */
using UnityEngine;

public class LocalizeFont : MonoBehaviour
{
    protected UILabel m_uiLabel;
    protected TextMesh m_textMesh;

    void Awake()
    {
    }

    void Start()
    {        
        if (gameObject.name == "Label1021")
        {
            Debug.Log("cutscene");
        }

        LocalizeMgr.AddLocalizeFont(this);
        SetNguiFont(LocalizeMgr.SharedInstance.CURRENT_LANG_NGUI_FONT);
    }

    void OnDestroy()
    {        
        LocalizeMgr.RemoveLocalizeFont(this);
    }

    /// <summary>
    /// Looks the component up lazily and caches it. A missing component stays null, so it is looked
    /// up again on the next access.
    /// </summary>
    UILabel MyLabel
    {
        get 
        {
            if(m_uiLabel == null)
            {
                m_uiLabel = gameObject.GetComponent<UILabel>();
            }
            return m_uiLabel;
        }
    }

    TextMesh MyMeshLabel
    {
        get 
        {
            if(m_textMesh == null)
            {
                m_textMesh = gameObject.GetComponent<TextMesh>();
            }
            return m_textMesh;
        }
    }

    public void SetNguiFont(UIFont font)
    {
        if (MyLabel != null)
        {
            MyLabel.bitmapFont = font;
        }

        if (MyMeshLabel != null)
        {
            // The TextMesh renderer's material is swapped too, so the glyphs come from the new
            // font's texture.
            MyMeshLabel.font = font.dynamicFont;
            MyMeshLabel.GetComponent<MeshRenderer>().material = font.dynamicFont.material;
        }
    }
}
