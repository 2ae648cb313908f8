using UnityEngine;

/// <summary>Zooms the orthographic camera on the object: its size goes from "from" to "to".</summary>
[AddComponentMenu("NGUI/Tween/Tween Camera Size")]
public class TweenCameraSize : UITweener
{
	public float from = 1f;
	public float to = 1f;

	Camera mCamera;

	public Camera cachedCamera
	{
		get
		{
			if (mCamera == null)
				mCamera = GetComponent<Camera>();
			return mCamera;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		cachedCamera.orthographicSize = Mathf.Lerp(from, to, factor);
	}

	/// <summary>Starts from the camera's current size.</summary>
	static public TweenCameraSize Begin(GameObject go, float duration, float size)
	{
		TweenCameraSize comp = UITweener.Begin<TweenCameraSize>(go, duration);
		comp.from = comp.cachedCamera.orthographicSize;
		comp.to = size;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
