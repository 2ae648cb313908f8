using UnityEngine;

/// <summary>
/// One cell of the Build-Uncle lists (corridors, roads, lawns, gates, decorations, statues and
/// statue materials): icon, name, price, lock, the red "new" dot, the "in use" mark, and the
/// selected background (sprite "002"; "001" otherwise).
/// </summary>
public class BuildItem : MonoBehaviour
{
	public UISprite bg;
	public UISprite icon;
	public UILabel txtName;
	public UILabel txtCoin;
	public UILabel txtGem;
	public UILabel txtNum;
	public GameObject useobj;
	public GameObject mlock;
	public GameObject newFlag;

	protected string m_id;
	protected int m_unlockLevel;

	/// <summary>A corridor, road or lawn, locked above its unlock level.</summary>
	public void Set(ReplaceableGarnishVO vo, int level)
	{
		Show(vo.m_id, vo.m_displayName, vo.m_previewImg, vo.m_coinCost, vo.m_gemCost, vo.m_unlockLevel, level);
	}

	/// <summary>A decoration; a given atlas holds its preview image.</summary>
	public void Set2(ItemGarnishVO vo, int level, UIAtlas atlas)
	{
		if (atlas != null)
		{
			icon.atlas = atlas;
		}
		Show(vo.m_id, vo.m_displayName, vo.m_previewImg, vo.m_coinCost, vo.m_gemCost, vo.m_unlockLevel, level);
	}

	/// <summary>A gate.</summary>
	public void Set3(ItemGarnishVO vo, int level)
	{
		Show(vo.m_id, vo.m_displayName, vo.m_previewImg, vo.m_coinCost, vo.m_gemCost, vo.m_unlockLevel, level);
	}

	/// <summary>A statue in its current colour.</summary>
	public void SetStatue(ItemGarnishVO vo, Color color)
	{
		Show(vo.m_id, vo.m_displayName, vo.m_previewImg, vo.m_coinCost, vo.m_gemCost, 0, 0);
		icon.color = color;
		newFlag.SetActive(false);
	}

	/// <summary>A statue material: its sprite, description and the count owned.</summary>
	public void SetStatueMat(string spriteName, string desc, int ownNum)
	{
		m_id = spriteName;
		icon.spriteName = spriteName;
		txtName.text = desc;
		txtNum.text = ownNum.ToString();
		mlock.SetActive(false);
		newFlag.SetActive(false);
		useobj.SetActive(false);
	}

	public void SetSelect(ReplaceableGarnishVO selected)
	{
		bg.spriteName = (selected != null && selected.m_id == m_id) ? "002" : "001";
	}

	public void SetSelect2(ItemGarnishVO selected)
	{
		bg.spriteName = (selected != null && selected.m_id == m_id) ? "002" : "001";
	}

	/// <summary>
	/// Marks the cell in use when it is the given corridor, road or lawn, and shows the red dot on
	/// an unlocked cell the player has not seen yet.
	/// </summary>
	public void SetNew(string usedId)
	{
		useobj.SetActive(m_id == usedId);
		RefreshNewFlag();
	}

	/// <summary>As SetNew, for gates.</summary>
	public void SetNew2(string usedId)
	{
		SetNew(usedId);
	}

	protected void Show(string id, string displayName, string image, int coin, int gem, int unlockLevel, int level)
	{
		m_id = id;
		m_unlockLevel = unlockLevel;
		icon.spriteName = image;
		icon.color = Color.white;
		txtName.text = displayName;
		txtCoin.text = ChineseNumberConvert.ToNumber(coin);
		txtGem.text = ChineseNumberConvert.ToNumber(gem);
		mlock.SetActive(unlockLevel > level);
		RefreshNewFlag();
	}

	protected void RefreshNewFlag()
	{
		SaveDataProxy save = GameFacade.Instance.RetrieveProxy("proxy_save_data") as SaveDataProxy;
		BuildVO build = save.m_allSavedata.m_buildVO;
		newFlag.SetActive(m_unlockLevel <= build.m_buildLevel && !build.m_oldItemId.Contains(m_id));
	}
}
