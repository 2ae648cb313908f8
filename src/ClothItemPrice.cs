using UnityEngine;

/// <summary>The price tag of a clothing or face item that is not unlocked yet.</summary>
public class ClothItemPrice : MonoBehaviour
{
	public GameObject priceNode;
	public UILabel txtPrice;

	public void ShowPrice(int price)
	{
		priceNode.SetActive(true);
		txtPrice.text = ChineseNumberConvert.ToNumber(price);
	}

	public void HidePrice()
	{
		priceNode.SetActive(false);
	}
}
