using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Reads a save (AllSaveData as XML, as SaveDataProxy writes it) to check it before it is used or
/// uploaded: isPorcessed tells whether it could be read; the other fields come from the save.
/// AddGem and ApplySave change it and write it back.
/// </summary>
public class SaveVerify
{
	public bool isPorcessed;

	public string deviceId = "";

	public string gameVersion = "1.0.0";

	/// <summary>The profile's game time.</summary>
	public double gameTime;

	/// <summary>The save's serial: the MD5 of its bytes.</summary>
	public string serial = "";

	protected AllSaveData m_saveData;

	public SaveVerify(byte[] save)
	{
		if (save == null || save.Length == 0)
		{
			return;
		}
		try
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.CheckCharacters = false;
			using (XmlReader reader = XmlReader.Create(new MemoryStream(save), settings))
			{
				m_saveData = new XmlSerializer(typeof(AllSaveData)).Deserialize(reader) as AllSaveData;
			}
		}
		catch (System.Exception)
		{
			m_saveData = null;
		}
		if (m_saveData == null)
		{
			return;
		}
		isPorcessed = true;
		deviceId = m_saveData.m_deviceId ?? "";
		if (!string.IsNullOrEmpty(m_saveData.m_gameVersion))
		{
			gameVersion = m_saveData.m_gameVersion;
		}
		if (m_saveData.m_profileVO != null)
		{
			gameTime = m_saveData.m_profileVO.m_time;
		}
		serial = MD5Tool.GetMD5(save);
	}

	/// <summary>Adds gems to the save's profile, keeping its gem check value in step.</summary>
	public void AddGem(int count)
	{
		ProfileVO profile = m_saveData.m_profileVO;
		profile.m_gem += count;
		profile.m_safetyBelt = profile.m_gem * 1.375642f;
	}

	/// <summary>The save, with the changes, written back as SaveDataProxy writes it.</summary>
	public byte[] ApplySave()
	{
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.Encoding = Encoding.UTF8;
		XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
		MemoryStream ms = new MemoryStream();
		using (XmlWriter writer = XmlWriter.Create(ms, settings))
		{
			new XmlSerializer(typeof(AllSaveData)).Serialize(writer, m_saveData, namespaces);
		}
		return ms.ToArray();
	}
}
