/*
 * In-app purchase item: SKU, type, price with currency, name and description keys, discount data
 * and an int parameter, plus a display price built from the price.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class IapItemVO
{
	public string m_sku = "";

	public string m_smsId = "";

	public int m_type;

	public double m_priceValue;

	public string m_currencyCode = "USD";

	public string m_currencySymbol = "$";

	public string m_itemNameKey = "";

	public string m_itemDescKey = "";

	public int m_discountPram;

	/// <summary>
	/// Kept as ObscuredInt and read or written as a plain int through m_paramInt by implicit
	/// conversion.
	/// </summary>
	private ObscuredInt _paramInt;

	public string m_discountInfo = "";

	public string m_discountID = "";

	public string m_priceDisplay = "";

	public int m_paramInt
	{
		get
		{
			return _paramInt;
		}
		set
		{
			_paramInt = value;
		}
	}

	public IapItemVO()
	{
	}

	/// <summary>
	/// Resets the price to 0 in dollars and builds m_priceDisplay at once, so it is never empty
	/// after this constructor.
	/// </summary>
	public IapItemVO(string sku, int type, int paramInt = 0)
	{
		m_sku = sku;
		m_type = type;
		m_paramInt = paramInt;
		m_currencyCode = "USD";
		m_currencySymbol = "$";
		m_priceValue = 0.0;
		m_discountInfo = "";
		RefreshDesplayPrice();
	}

	public void RefreshDesplayPrice()
	{
		// Symbol first, then the number from ChineseNumberConvert.ToNumber(m_priceValue, 2),
		// joined by a space; must be called again after the price or symbol changes.
		m_priceDisplay = string.Format("{1} {0}", ChineseNumberConvert.ToNumber(m_priceValue, 2), m_currencySymbol);
	}
}
