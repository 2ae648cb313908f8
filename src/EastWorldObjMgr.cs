/*
 * Holds inspector-assigned references to the hospital, buildings, paths, hidden roads, build
 * anchors, AI paths, Clusus and Shio objects, plus a base Y value. It has no logic of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class EastWorldObjMgr : MonoBehaviour
{
    public float baseY = -2000;
    public Transform m_hospital;

    public List<Transform> m_Builds = new List<Transform>();
    public List<Transform> m_Paths = new List<Transform>();
    public List<Transform> m_hideRoads = new List<Transform>();
    public List<Transform> m_buildBind = new List<Transform>();
    public List<Transform> m_AIPaths = new List<Transform>();
    public List<Transform> m_Clusus = new List<Transform>();
    public List<Transform> m_Shio = new List<Transform>();
}
