using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// Shows a QR code. NotifysConst.ANNOUNCE_SHOW_QR_VIEW (body: the doctor or story node, type: the
/// content) opens it. Content that starts with CODE_ONLY_PREFIX is a short code, not a payload.
/// </summary>
public class QRShowMediator : BaseMediator
{
    public new const string NAME = "QRShow";

    public const string CODE_ONLY_PREFIX = "CODE_ONLY:";

    public QRShowMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { NotifysConst.ANNOUNCE_SHOW_QR_VIEW };
    }

    /// <summary>Shows the code (a short code as text, a payload as a QR image) and the doctor's name; closing
    /// returns to the screen it came from ("11-41").</summary>
    public override void HandleNotification(INotification notification)
    {
        showUI();
        string content = notification.Type;
        bool codeOnly = content.StartsWith(CODE_ONLY_PREFIX);
        m_ui.GetWidget("txtCode").SetEnable(codeOnly);
        m_ui.GetWidget("imgQR").SetEnable(!codeOnly);
        if (codeOnly)
            m_ui.GetWidget("txtCode").SetValue(content.Substring(CODE_ONLY_PREFIX.Length));
        else
            m_ui.GetWidget<UITexture>("imgQR").mainTexture = EncodeQR(content, 256);
        DoctorVO doctor = notification.Body as DoctorVO;
        m_ui.GetWidget("txtName").SetValue(doctor == null ? "" : doctor.GetDisplayName());
        m_ui.GetWidget("btnClose").SetButtonCallback(() => returnUI("11-41", true));
    }

    public override void OnRegister()
    {
        initUI();
        initProxy();
    }

    /// <summary>The QR code of text as a size x size texture (black modules on white).</summary>
    public static Texture2D EncodeQR(string text, int size)
    {
        ZXing.Common.BitMatrix matrix = new ZXing.QrCode.QRCodeWriter().encode(text, ZXing.BarcodeFormat.QR_CODE, size, size);
        Texture2D texture = new Texture2D(matrix.Width, matrix.Height);
        Color32[] pixels = new Color32[matrix.Width * matrix.Height];
        // Texture rows run bottom-up.
        for (int y = 0; y < matrix.Height; y++)
            for (int x = 0; x < matrix.Width; x++)
                pixels[y * matrix.Width + x] = matrix[x, matrix.Height - 1 - y] ? new Color32(0, 0, 0, 255) : new Color32(255, 255, 255, 255);
        texture.SetPixels32(pixels);
        texture.Apply();
        return texture;
    }
}
