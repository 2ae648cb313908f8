using System;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The QR scanner. NotifyConst.NOTICE_UI_SCAN_QR_SHOW opens it; the result goes to
/// BridgeProxy.LAST_QR_TEXT with "11-43" or "18-12".
/// </summary>
public class QRScanMediator : BaseMediator
{
    public new const string NAME = "QRScan";

    public QRScanMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { NotifyConst.NOTICE_UI_SCAN_QR_SHOW };
    }

    protected WebCamTexture m_camera;

    /// <summary>Opens the camera and reads its frames until a QR code is found (its text goes to LAST_QR_TEXT with
    /// "11-43") or the player closes the scanner ("11-43" with no text).</summary>
    public override void HandleNotification(INotification notification)
    {
        showUI();
        m_pxBridge.LAST_QR_TEXT = "";
        m_camera = new WebCamTexture(640, 480);
        m_camera.Play();
        m_ui.GetWidget<UITexture>("imgCamera").mainTexture = m_camera;
        m_ui.GetWidget("btnClose").SetButtonCallback(() => stop());
        GameFacade.Instance.StartCoroutine(scanning());
    }

    public override void OnRegister()
    {
        initUI();
        initProxy("proxy_bridge");
    }

    IEnumerator scanning()
    {
        while (m_isShow && m_camera != null)
        {
            yield return null;
            string text = m_camera == null ? null : DecodeQR(m_camera.GetPixels32(), m_camera.width, m_camera.height);
            if (!string.IsNullOrEmpty(text))
            {
                m_pxBridge.LAST_QR_TEXT = text;
                stop();
            }
        }
    }

    protected void stop()
    {
        if (m_camera != null)
            m_camera.Stop();
        m_camera = null;
        returnUI("11-43", true);
    }

    /// <summary>The text of the QR code in the picture (rows bottom-up), or null.</summary>
    public static string DecodeQR(Color32[] pixels, int width, int height)
    {
        byte[] rgb = new byte[width * height * 3];
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++)
            {
                Color32 c = pixels[(height - 1 - y) * width + x];
                int i = (y * width + x) * 3;
                rgb[i] = c.r; rgb[i + 1] = c.g; rgb[i + 2] = c.b;
            }
        var source = new ZXing.RGBLuminanceSource(rgb, width, height, ZXing.RGBLuminanceSource.BitmapFormat.RGB24);
        ZXing.Result result = new ZXing.QrCode.QRCodeReader().decode(new ZXing.BinaryBitmap(new ZXing.Common.HybridBinarizer(source)));
        return result == null ? null : result.Text;
    }
}
