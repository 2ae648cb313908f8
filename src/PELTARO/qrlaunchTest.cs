using UnityEngine;

namespace PELTARO {
public class qrlaunchTest : MonoBehaviour {
	string info = "null";
	
	// Use this for initialization
	void Start () {
		// Subscribed before Init, so codes delivered from Init onward reach the handler.
		SingletonMonoBehaviourClass<CISQRcodeHandler>.instance.onReceiveQRcodeString += Instance_onReceiveQRcodeString;
		SingletonMonoBehaviourClass<CISQRcodeHandler>.instance.Init();	
	}

	void Instance_onReceiveQRcodeString(string obj)
	{
		info = obj;
	}
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnGUI()
	{
			GUILayout.Label(info);
	}
}
}
