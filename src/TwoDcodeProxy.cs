/*
 * Decides whether the market image must be downloaded again by comparing the given URL and MD5
 * with the stored URL and the cached file. It sends "26-01" with the URL to request a download and
 * "26-02" when the cached copy is kept.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using Newtonsoft.Json;
using LeanCloud;

public class TwoDcodeProxy : Proxy
{
    protected AllSaveData m_saveData;
    protected ProfileVO m_profileVO;
    protected ParseInstanceCollection m_collection;

    public TwoDcodeProxy() : base("proxy_twodcode")
    {
    }
    public void LoadSaveData(AllSaveData save)
    {
        m_saveData = save;
        m_profileVO = save.m_profileVO;
    }

    public void UpdateMarketUrl(string imageUrl, string md5)
    {
         // A changed URL or a missing cache file is stored and requested at once, without hashing.
         if (imageUrl != m_profileVO.m_marketUrl || !File.Exists(Application.temporaryCachePath + "/downloadurl.jpg"))
        {
            m_profileVO.m_marketUrl = imageUrl;
            SendNotification("26-01", imageUrl);
        }
        else if (File.Exists(Application.temporaryCachePath + "/downloadurl.jpg"))
        {
            byte[] image = null;
            try
            {
                image = File.ReadAllBytes(Application.temporaryCachePath + "/downloadurl.jpg");
            }
            catch (Exception e)
            {
                Debug.Log("[TwoDcodeProxy]: UpdateMarketUrl failed. " + e.ToString());
            }
            string newmd5 = MD5Tool.GetMD5(image);
            // A read failure leaves image null and ends in "26-02". Only a readable file whose
            // hash differs from md5 triggers a new download.
            if (image != null && newmd5 != md5)
            {
                SendNotification("26-01", imageUrl);
            }
            else
            {
                SendNotification("26-02");
            }
        }
        else
        {
            SendNotification("26-02");
        }
    }
}
