using System;
using System.Collections.Generic;

/// <summary>
/// A doctor (a cat): identity, look, the three properties with their caps, skills and the daily
/// working statistics. Saved in AllSaveData.m_doctors through XmlSerializer.
/// </summary>
[Serializable]
public class DoctorVO
{
	public string m_id;
	public string m_uniqueID;
	public string m_firstName;
	public string m_lastName;
	public string m_introduce;
	public string m_constellation;
	public string m_tendency;
	public int m_rare;
	public float m_hirePrice;
	public int m_comeFrom;
	public string m_comeFromID;
	public string m_device;
	public bool m_isLock;
	public bool m_newDoctor;
	// look
	public string m_face;
	public string m_ear;
	public bool m_showLightLayer;
	public bool m_showDarkLayer;
	public bool m_showWhiteLayer;
	public string m_lightColor;
	public string m_darkColor;
	public string m_whiteColor;
	public string m_darkPattern;
	public string m_whitePattern;
	public string m_tailPattern;
	public string m_tailColor;
	public string m_tailBgColor;
	public string m_avatarBody;
	public string m_avatarArm;
	public string m_avatarFoot;
	public string m_avatarHeadOrnaments;
	public string m_avatarBodyOrnaments;
	// properties: current value, growth step (maturity), cap (slationary), book bonus, training exp
	public int m_popular;
	public int m_popularMaturity;
	public int m_popularSlationary;
	public int m_popularAdd;
	public int m_popularExp;
	public int m_intellect;
	public int m_intellectMaturity;
	public int m_intellectSlationary;
	public int m_intellectAdd;
	public int m_intellectExp;
	public int m_strength;
	public int m_strengthMaturity;
	public int m_strengthSlationary;
	public int m_strengthAdd;
	public int m_strengthExp;
	public double m_lastTrainingTime;
	public SerializableDictionary<string, int> m_sickExp = new SerializableDictionary<string, int>();
	public List<string> m_skilledSick = new List<string>();
	// working statistics
	public int m_workingStatues;
	public double m_updateWorkingInfoTime;
	public float m_workingTime;
	public int m_finishPatient;
	public int m_misdiagnose;
	public float m_incomeCoin;
	public float m_incomeButter;
	// counted today, as the doctor works
	public float m_todayWorkingTime;
	public int m_todayFinishPatient;
	public int m_todayMisdiagnose;
	public float m_todayIncomeCoin;
	public float m_todayIncomeButter;

	/// <summary>The Chinese order: family name, then given name.</summary>
	public string GetDisplayName()
	{
		return m_lastName + m_firstName;
	}

	/// <summary>Factor on the tendency's property values when the doctor is made.</summary>
	public float PropertyMultiple
	{
		// The tendency table already holds the values per rarity: made doctors take them as they are.
		get { return 1f; }
	}

	/// <summary>The cap a property reaches: its base cap plus the book bonus.</summary>
	public int GetFinalPopular()
	{
		return m_popularSlationary + m_popularAdd;
	}

	public int GetFinalIntellect()
	{
		return m_intellectSlationary + m_intellectAdd;
	}

	public int GetFinalStrength()
	{
		return m_strengthSlationary + m_strengthAdd;
	}

	/// <summary>Keeps each property between 0 and its cap.</summary>
	public void CheckDoctorProperty()
	{
		m_popular = Math.Max(0, Math.Min(m_popular, GetFinalPopular()));
		m_intellect = Math.Max(0, Math.Min(m_intellect, GetFinalIntellect()));
		m_strength = Math.Max(0, Math.Min(m_strength, GetFinalStrength()));
	}

	/// <summary>A doctor whose body, arms and feet are no known outfit gets a random outfit.</summary>
	public void CheckDoctorClothing()
	{
		DoctorProxy doctorProxy = PureMVC.Patterns.Facade.Instance.RetrieveProxy("proxy_doctor") as DoctorProxy;
		if (!doctorProxy.IsClothingGroupExist(m_avatarBody, m_avatarArm, m_avatarFoot))
		{
			ClothingGroupVO group = doctorProxy.GetRandomClothingGroup();
			m_avatarBody = group.m_avatarBody;
			m_avatarArm = group.m_avatarArm;
			m_avatarFoot = group.m_avatarFoot;
		}
	}

	/// <summary>A new day (game time): the day counted so far becomes the statistics shown (today's star shows
	/// yesterday's), and the new day's count starts again.</summary>
	public void RefreshWorkingInfos(double time)
	{
		m_updateWorkingInfoTime = time;
		m_workingTime = m_todayWorkingTime;
		m_finishPatient = m_todayFinishPatient;
		m_misdiagnose = m_todayMisdiagnose;
		m_incomeCoin = m_todayIncomeCoin;
		m_incomeButter = m_todayIncomeButter;
		m_todayWorkingTime = m_todayIncomeCoin = m_todayIncomeButter = 0f;
		m_todayFinishPatient = m_todayMisdiagnose = 0;
	}
}
