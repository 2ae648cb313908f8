/*
 * Defines pooled grid points and paths. PathInfo owns its Vector2i points and returns them to
 * ObjectPool on Reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class Vector2i : IPoolObject
{
    public int _x;
    public int _y;

    public void Set(int x, int y)
    {
        _x = x;
        _y = y;
    }

    public void Reset()
    {
        _x = 0;
        _y = 0;
    }
}

/// <summary>
/// path info
/// </summary>
public class PathInfo : IPoolObject
{
    protected List<Vector2i> m_path;

    public PathInfo()
    {
        m_path = new List<Vector2i>();
    }

    /// <summary>
    /// Each point goes back to the pool, so a Vector2i read from this path should not be kept after
    /// the path is reset.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < m_path.Count; ++i)
        {
            ObjectPool.SharedInstance.DestroyObject(m_path[i]);
        }
        m_path.Clear();
    }

    public int Count
    {
        get { return m_path.Count; }
    }

    public void Add(Vector2i v2i)
    {
        m_path.Add(v2i);
    }

    /// <summary>
    /// Reverses in place, for example points added A, B, C then read C, B, A.
    /// </summary>
    public void Reverse()
    {
        m_path.Reverse();
    }

    public Vector2i this[int index]
    {
        get { return m_path[index]; }
    }
}
