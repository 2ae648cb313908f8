/*
 * Draws a fixed-size layout button, 170 by 75 by default, and runs the callback on the frame it is
 * clicked unless the callback is null.
 */
using UnityEngine;
namespace PELTARO
{
    public static class IMGUIHelper
    {
        public static void DrawButton(string label, System.Action callback, int width = 170, int height = 75)
        {
            if (GUILayout.Button(label, GUILayout.Width(width), GUILayout.Height(height)))
            {
                if (callback != null)
                    callback();
            }
        }
    }
}
