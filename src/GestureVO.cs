/*
 * Gesture sample: start time and the movement delta as a Vector2.
 */
using UnityEngine;

public class GestureVO
{
	public float m_startTime;
	public Vector2 m_deltaMove;
}
