/*
 * Stores the whole game save as UTF-8 XML in ObscuredPrefs, under a key that ends with the account
 * id. The calls must come in this order: SetAccount, then Read to fetch the stored bytes, then
 * Load to build the serializer and deserialize. Save, SyncSavedata and GetSaverGameVersion all use
 * the serializer that Load creates. When reading, a strict XML parse is tried first, then a second
 * pass with U+FFFD characters removed, and any failure ends with a new empty save.
 */
using UnityEngine;
using System;
using PureMVC.Patterns;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Text;

public class SaveDataProxy : Proxy
{
    public new const string NAME = "proxy_save_data";
    public AllSaveData m_allSavedata;

    protected byte[] m_buffer;
    protected XmlSerializer m_xmlSerializer;
    protected XmlSerializerNamespaces m_xmlSerializerNamespace;
    protected XmlWriterSettings m_xmlWriteSettings;
    protected double m_lastSaveTime;
    /// <summary>
    /// Static, so it must be set before Read and Save, because it selects the prefs key.
    /// </summary>
    protected static string m_accountId = "";
    protected static bool m_uploadSaver = false;

    public static void SetAccount(string accoundId)
    {
        m_accountId = accoundId;
    }

    public static bool UPLOAD_SAVER
    {
        get { return m_uploadSaver; }
        set { m_uploadSaver = value; }
    }

    public SaveDataProxy() : base("proxy_save_data")
    {
        SAVE_DISABLE = false;
    }

    public void Read() {
        m_buffer = ObscuredPrefs.GetByteArray(SAVE_DATA_NAME);
    }

    public bool Load()
    {

        // The serializer and writer settings are built here and nowhere else, so Load must run
        // before any save or deserialize.
        m_xmlSerializer = new XmlSerializer(typeof(AllSaveData));
        m_xmlSerializerNamespace = new XmlSerializerNamespaces();
        m_xmlWriteSettings = new XmlWriterSettings();
        m_xmlWriteSettings.Encoding = Encoding.UTF8;

        // Missing or unreadable data still leaves a usable empty save; the false result tells the
        // caller that nothing was restored.
        if (m_buffer == null || m_buffer.Length == 0)
        {
            m_allSavedata = new AllSaveData();
            return false;
        }
        
        m_allSavedata = deserializeSaver(m_buffer);
        if (m_allSavedata == null)
        {
            m_allSavedata = new AllSaveData();
            return false;
        }

        return true;
    }

    public void Save()
    {
        // Recorded even when saving is disabled.
        m_lastSaveTime = m_allSavedata.m_profileVO.m_time;
        if (SAVE_DISABLE)
        {
            return;
        }

        // When the stored device id differs from the current device, an event reports the new id
        // before the save is written.
        if (!string.IsNullOrEmpty(m_allSavedata.m_deviceId) &&
            !string.IsNullOrEmpty(SystemInfo.deviceUniqueIdentifier) &&
            m_allSavedata.m_deviceId != SystemInfo.deviceUniqueIdentifier)
        {
            SendNotification("17-01", new EventsInfo("id_wes_001", SystemInfo.deviceUniqueIdentifier));
            m_allSavedata.m_deviceId = SystemInfo.deviceUniqueIdentifier;
        }

        ObscuredPrefs.SetByteArray(SAVE_DATA_NAME, SyncSavedata());
        ObscuredPrefs.Save();
    }

    public void Save(byte[] data)
    {
        // Passing null deletes the stored save.
        if (data == null)
        {
            ObscuredPrefs.DeleteKey(SAVE_DATA_NAME);
        }
        else
        {
            ObscuredPrefs.SetByteArray(SAVE_DATA_NAME, data);
        }

        ObscuredPrefs.Save();
    }

    public void ApplySave(byte[] dat)
    {
        ObscuredPrefs.SetByteArray(SAVE_DATA_NAME, dat);
        ObscuredPrefs.Save();
    }

    public bool SAVE_DISABLE
    {
        get;
        set;
    }

    public byte[] SyncSavedata(bool noDeviceId = false)
    {
        // Every serialization stamps save format 73 and the current app version; noDeviceId blanks
        // the device id instead of setting the current one.
        m_allSavedata.m_version = 73f;
        if(noDeviceId)
        {
            m_allSavedata.m_deviceId = "";
        }
        else
        {
            m_allSavedata.m_deviceId = SystemInfo.deviceUniqueIdentifier;
        }

        string gameVersion = Application.version;
        
        m_allSavedata.m_gameVersion = gameVersion;
        MemoryStream ms = new MemoryStream();
        using (XmlWriter xmlWriter = XmlWriter.Create(ms, m_xmlWriteSettings))
        {
            m_xmlSerializer.Serialize(xmlWriter, m_allSavedata, m_xmlSerializerNamespace);
        }

        return ms.ToArray();
    }

    public string GetSaverGameVersion(byte[] saver)
    {
        AllSaveData save = deserializeSaver(saver);
        if(save == null || string.IsNullOrEmpty(save.m_gameVersion))
        {
            // An unreadable save or one without a version is treated as "1.0.0".
            return "1.0.0";
        }

        return save.m_gameVersion;
    }

    protected string SAVE_DATA_NAME
    {
        get { return "save_data" + m_accountId; }
    }

    protected AllSaveData deserializeSaver(byte[] saverByte)
    {
        AllSaveData result = null;

        MemoryStream sourceStream = new MemoryStream();
        XmlReaderSettings settings = new XmlReaderSettings();

        sourceStream.Write(saverByte, 0, saverByte.Length);
        sourceStream.Position = 0;
        sourceStream.Flush();

        // Character checks are off so that stray control characters do not stop the read.
        settings.CheckCharacters = false;

        try
        {
            using (XmlReader reader = XmlReader.Create(sourceStream, settings))
            {
                result = m_xmlSerializer.Deserialize(reader) as AllSaveData;
            }
        }
        catch (Exception)
        {
            result = null;
        }

        if(result == null)
        {
            try
            {
                // The fallback is tried only when the first parse threw or returned null, and its
                // own failure also ends as null.
                result = safeDeserializeSaver(saverByte);
            }
            catch
            {
                result = null;
            }
        }

        return result;
    }

    protected AllSaveData safeDeserializeSaver(byte[] saverByte)
    {
        Debug.Log("[SaveDataProxy]: safeDeserializeSaver");

        AllSaveData result = null;
        // Decoding as UTF-8 turns invalid byte sequences into U+FFFD, which the next step removes
        // before a second parse.
        string saveString = Encoding.UTF8.GetString(saverByte);
        string safeString = stripNonValidXMLCharacters(saveString);
        byte[] safeSaver = Encoding.UTF8.GetBytes(safeString);

        Stream sourceStream = new MemoryStream();
        XmlReaderSettings settings = new XmlReaderSettings();

        sourceStream.Write(safeSaver, 0, safeSaver.Length);
        sourceStream.Position = 0;
        sourceStream.Flush();

        settings.CheckCharacters = false;

        using (XmlReader reader = XmlReader.Create(sourceStream, settings))
        {
            result = m_xmlSerializer.Deserialize(reader) as AllSaveData;
        }

        return result;
    }

    protected string stripNonValidXMLCharacters(string text)
    {
        if (string.IsNullOrEmpty(text)) return "";

        StringBuilder resultBuilder = new StringBuilder();
        for (int i = 0; i < text.Length; i++)
        {
            Char c = text[i];
            // 65533 is U+FFFD, the Unicode replacement character; every other character is kept.
            if (c != 65533)
            {
                resultBuilder.Append(c);
            }
        }

        return resultBuilder.ToString();
    }
}
