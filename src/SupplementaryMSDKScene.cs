/*
 * Drives MSDKSupplementary from UI buttons to open the typed URL, fetch its encoded form and
 * decode that form. Start initialises PELTAROSupply and subscribes to the singleton's webview
 * callback, and each result is written into a Text field. Decoding works on the last encoded URL,
 * so the encode button has to be pressed first.
 */
using PELTARO.SDK;
using UnityEngine;
using UnityEngine.UI;

public class SupplementaryMSDKScene : MonoBehaviour
{
    public Text TextWebViewCallback;
    public Text TextEncodeUrl;
    public Text TextDecodeUrl;
    public InputField InputFieldUrl;

    /// <summary>
    /// Stays empty until OnBtnGetEncodeURL runs with non-empty input, and until then OnBtnDecodeURL
    /// does nothing.
    /// </summary>
    private string encodeUrl = "";
    private string decodeUrl = "";

    void Start()
    {
        PELTARO.PELTAROSupply.Init(null);
        // The handler is removed in OnDestroy so it does not outlive this screen.
        PELTARO.SingletonClass<MSDKSupplementary>.instance.webviewCallback += OnWebViewCallback;
    }

    private void OnWebViewCallback(CISMSDKWebViewState evt, string extra)
    {
        TextWebViewCallback.text = "WebView Callback: evt: " + evt + ", extra: " + extra;
    }

    void OnDestroy()
    {
        PELTARO.SingletonClass<MSDKSupplementary>.instance.webviewCallback -= OnWebViewCallback;
    }

    public void OnBtnOpenUrl()
    {
        // Empty input is ignored, so nothing is opened.
        if (!string.IsNullOrEmpty(InputFieldUrl.text))
        {
            PELTARO.SingletonClass<MSDKSupplementary>.instance.OpenURL(InputFieldUrl.text);
        }
    }

    public void OnBtnGetEncodeURL()
    {
        if (!string.IsNullOrEmpty(InputFieldUrl.text))
        {
            encodeUrl = PELTARO.SingletonClass<MSDKSupplementary>.instance.GetEncodeURL(InputFieldUrl.text);
            TextEncodeUrl.text = "Get Encode Url: " + encodeUrl;
        }
    }

    public void OnBtnDecodeURL()
    {
        if (!string.IsNullOrEmpty(encodeUrl))
        {
            // The result arrives through the callback rather than as a return value.
            PELTARO.SingletonClass<MSDKSupplementary>.instance.GetDecodeLoginStatus(encodeUrl, (success, decodeResult) =>
            {
                decodeUrl = decodeResult;
                TextDecodeUrl.text = "Get Decode Status: " + (success ? "success!" : "fail!") + " Result: " + decodeResult;
            }, false);
        }
    }
}
