using UnityEngine;

public class CFX_AutodestructWhenNoChildren : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	   // Runs every frame, so an object spawned childless goes at once.
	   if(transform.childCount == 0)
			GameObject.Destroy(this.gameObject);
	}
}
