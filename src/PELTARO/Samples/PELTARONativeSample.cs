/*
 * Immediate-mode test panel with two full-width buttons that call native helpers on click. One
 * checks whether an Android VPN is connected; the other reads a device value pair and formats it
 * as "first,second". Labels show the last result and start as false and empty.
 */
using System;
using PELTARO;
using PELTARO.API;
using PELTARO.SDK;
using UnityEngine;

namespace PELTARO.Samples
{
    public class PELTARONativeSample : MonoBehaviour
    {

        bool m_onVPNConnected = false;

        string m_eigenValue = "";
        private void OnGUI()
        {
            DrawButton("VPN Status:" + m_onVPNConnected, () =>
            {
                m_onVPNConnected = PELTARONative.Android_IsVPNConnected();
            });

            DrawButton("Device Eigen Value:" + m_eigenValue, () =>
            {
                var eigens = PELTARONative.GetDeviceEigenValue();
                m_eigenValue = String.Format("{0},{1}", eigens.Item1, eigens.Item2);
            });

        }

        void DrawButton(string label, Action func)
        {
            // GUILayout.Button returns true only on the frame it is clicked, so each query runs
            // once per click.
            if (GUILayout.Button(label, GUILayout.MinWidth(Screen.width), GUILayout.Height(75)))
            {
                func();

            }
        }

    }
}
