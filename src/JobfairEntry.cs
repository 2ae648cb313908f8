/*
 * Turns the hire hint object on or off as the caller asks.
 */
using UnityEngine;

public class JobfairEntry : MonoBehaviour
{
    public GameObject m_hireHint;

    public void ShowHireHint(bool show)
    {
        m_hireHint.SetActive(show);
    }
}
