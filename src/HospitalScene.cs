/*
 * Holds the hospital camera and tile map: it loads the map, pans the camera to a grid cell and
 * sets its zoom, either at once or with 0.2 second ease-out tweens.
 */
using System.Collections.Generic;
using UnityEngine;

public class HospitalScene : MonoBehaviour
{
    public float m_maxScale;
    public float m_minScale;
    public float m_liteScale;
    public Camera m_camera;
    public TileMap m_map;
    public float m_cameraScale = 1;

    public TileMap LoadScene(TileMapVO tileMap, int curRegion, HashSet<int> virtualItemSet)
    {
        // Applies the stored zoom before the map loads; orthographicSize is used directly as the
        // scale value.
        m_camera.orthographicSize = m_cameraScale;
        m_map.LoadMap(tileMap, curRegion, virtualItemSet);
        return m_map;
    }

    protected bool m_inMoving = false;
    public bool IN_MOVING
    {
        get
        {
            return m_inMoving;
        }
    }

    public void MoveToGrid(WaittingArea pos, bool instant)
    {
        float localx;
        float localy;
        // The cell's coordinates plus the area's offsets give the target. Writing a Vector2 to the
        // position sets the camera's local z to 0.
        m_map.GridToCoordinate(pos._x, pos._y, out localx, out localy);
        localx += pos._offsetX;
        localy += pos._offsetY;
        if (instant)
        {
            m_camera.transform.localPosition = new Vector2(localx, localy);
        }
        else
        {
            // IN_MOVING stays true until the tween finishes. Earlier finish callbacks are cleared
            // first, so only this reset runs.
            m_inMoving = true;
            TweenPosition tween = TweenPosition.Begin(m_camera.gameObject, 0.2f, new Vector2(localx, localy));
            tween.method = UITweener.Method.EaseOut;
            tween.onFinished.Clear();
            tween.onFinished.Add(new EventDelegate(() =>
            {
                m_inMoving = false;
            }));
        }
    }

    public void ScaleMap(float scaleVal, bool instant = true)
    {
        m_cameraScale = scaleVal;
        if (instant)
        {
            m_camera.orthographicSize = m_cameraScale;
        }
        else
        {
            // The tweened zoom does not touch IN_MOVING.
            TweenCameraSize tween = TweenCameraSize.Begin(m_camera.gameObject, 0.2f, m_cameraScale);
            tween.method = UITweener.Method.EaseOut;
        }
    }
}
