/*
 * Pairs a camera position with an orthographic size, both passed to the constructor.
 */
using UnityEngine;

public class CameraStatus
{
    public Vector3 _cameraPosition;
	public float _cameraOrthSize;

    public CameraStatus(Vector3 pos, float size)
    {
        _cameraPosition = pos;
        _cameraOrthSize = size; 
    }
}
