/*
 * Declares a singleton MonoBehaviour for QR scanning. It holds a webcam texture, a pixel buffer
 * with its width and height, a worker thread handle, a quit flag and a callback that takes two
 * strings.
 */
using System;
namespace PELTARO
{
    using System.Threading;
    using UnityEngine;

    public class CISQRScanLite : SingletonMonoBehaviourClass<CISQRScanLite>
    {
        Thread qrThread;
        Color32[] colors;
        int W;
        int H;

        /// <summary>
        /// Public so other code can set them, but hidden in the Unity Inspector.
        /// </summary>
        [HideInInspector] public bool isQuit = false;
        [HideInInspector] public WebCamTexture camTexture;

        private System.Action<string, string> _liteCallback;
        public void StartQRLiteScan(System.Action<string,string> callback, WebCamTexture tex)
        {
        }

        public void StopQRLiteScan(bool destroy = false)
        {
        }

        void UpdateQRScanLite()
        {
        }

        private void Update()
        {
        }

        
        public string DecodeQR(Texture2D texture)
        {
            return "";
        }

        void DecodeQR()
        {
        }
    }
}
