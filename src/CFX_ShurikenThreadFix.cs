using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour {	
	ParticleSystem[] systems;
	
	/// <summary>
	/// Emission is held off for one frame, then every child system restarts together.
	/// </summary>
	void Awake() {
		systems = GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem system in systems) {
			system.enableEmission = false;
		}
		StartCoroutine("WaitFrame");
	}
	IEnumerator WaitFrame() {
		yield return null; // since the variable "system.isPlaying" cannot be updated while it's playing
		foreach(ParticleSystem system in systems) {
			system.enableEmission = true;
			system.Play();
		}
	}
}
