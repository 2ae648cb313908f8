using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoginSampleConcurrent : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// OnGUI runs several times a frame, so the button is rebuilt on every pass.
	/// </summary>
	void OnGUI()
    {
        DrawButton("Continue", () =>
        {
            // The scene name must be in the build settings for this load to work.
            SceneManager.LoadScene("LoginSampleV2");
        });
        
    }

    private void DrawButton(string tag, Action func)
    {
		if (GUILayout.Button(tag, GUILayout.Width(450), GUILayout.Height(100)))
        {
            func();
        }
    }
}
