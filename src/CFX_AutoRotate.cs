using UnityEngine;

public class CFX_AutoRotate : MonoBehaviour {

	public Vector3 rotation;
	public Space space = Space.Self;
	
	// Update is called once per frame
	void Update () {
		// Scaling by deltaTime makes rotation degrees per second, not per frame.
		transform.Rotate(rotation * Time.deltaTime, space);
	}
}
