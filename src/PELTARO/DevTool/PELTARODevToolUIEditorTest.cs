using PELTARO.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PELTARO.DevTool
{
    /// <summary>
    /// Editor-side MonoBehaviour, gated by the PELTARO_DEVTOOL macro attribute, that also runs in
    /// edit mode.
    /// </summary>
    [MacroDependency("PELTARO_DEVTOOL")]
    [ExecuteInEditMode]
    public class PELTARODevToolUIEditorTest : MonoBehaviour
    {
        void Start()
        {
            
        }
        
        void Update()
        {
            
        }
    }
}
