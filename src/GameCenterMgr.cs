/*
 * Declares an empty MonoBehaviour carrying a MacroDependency attribute that names Prime31.
 */
using UnityEngine;

[MacroDependency("Prime31")]
public class GameCenterMgr : MonoBehaviour
{
}
