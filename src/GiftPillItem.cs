using UnityEngine;

/// <summary>A cell of the pill screens: a patient gift (for research) or a pill (for a patient), with the count owned.</summary>
public class GiftPillItem : MonoBehaviour
{
	public UISprite icon;
	public UILabel num;

	public void Init(CollectibleGiftVO gift)
	{
		PatientGiftProxy patientGift = GameFacade.Instance.RetrieveProxy("proxy_patient_gift") as PatientGiftProxy;
		icon.spriteName = gift.m_icon;
		num.text = patientGift.GetGiftCount(gift.m_id).ToString();
	}

	public void Init(PillVO pill)
	{
		PillProxy pillProxy = GameFacade.Instance.RetrieveProxy("proxy_pill") as PillProxy;
		icon.spriteName = pill.m_icon;
		num.text = pillProxy.GetPillCount(pill.m_id).ToString();
	}
}
