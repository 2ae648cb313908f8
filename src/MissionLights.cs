/*
 * Shows each of three sub-missions as either its light sprite or its dark sprite.
 */
using UnityEngine;

public class MissionLights : MonoBehaviour
{
    public SpriteRenderer[] m_lightBodies;
    public SpriteRenderer[] m_darkBodies;

    /// <summary>
    /// Turns every light sprite on and every dark sprite off, the same display as
    /// SetMissionStatus(true, true, true) when each array holds three.
    /// </summary>
    public void Reset()
    {
        foreach (SpriteRenderer s in m_lightBodies)
        {
            s.enabled = true;
        }

        foreach (SpriteRenderer s in m_darkBodies)
        {
            s.enabled = false;
        }

    }

    /// <summary>
    /// Uses indexes 0-2 of both arrays, so each array needs at least three renderers. Light and
    /// dark are always set opposite.
    /// </summary>
    public void SetMissionStatus(bool subMission1, bool subMission2, bool subMission3)
    {
        m_lightBodies[0].enabled = subMission1;
        m_darkBodies[0].enabled = !subMission1;

        m_lightBodies[1].enabled = subMission2;
        m_darkBodies[1].enabled = !subMission2;

        m_lightBodies[2].enabled = subMission3;
        m_darkBodies[2].enabled = !subMission3;
    }
}
