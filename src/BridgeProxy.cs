using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;

/// <summary>
/// Run-time state shared between screens and commands (nothing here is saved).
/// </summary>
public class BridgeProxy : Proxy
{
	public new const string NAME = "proxy_bridge";

	public BridgeProxy() : base(NAME)
	{
	}

	public bool IS_FIRST_PLAY { get; set; }
	public bool IS_TODAY_FIRST_PLAY { get; set; }
	public bool HOSPITAL_CREATE_DONE { get; set; }
	public bool IN_TUTORIAL { get; set; }
	public bool IN_LAOGE { get; set; }
	public bool HAS_POPUP_UI { get; set; }
	public bool NOT_AD { get; set; }
	public bool HIRE_DOCTOR_SUCCESS { get; set; }
	public bool SHOW_RECRUIT_TAB_FIRST { get; set; }
	public int RETURN_UI_COUNT { get; set; }
	public Camera UI_CAMERA { get; set; }
	public DateTime NET_TIME { get; set; }
	public double LAST_SLEEP_TIME { get; set; }
	public string LAST_QR_TEXT { get; set; }
	public Dictionary<string, List<string>> LOG_FILTER { get; set; }
	/// <summary>Called with the text when the mobile input is submitted.</summary>
	public Action<string> ON_INPUT_DONE { get; set; }
	/// <summary>The patient last tapped; null once handled.</summary>
	public Patient CURRENT_PATIENT { get; set; }
	/// <summary>The patient that "05-01" created for a screen.</summary>
	public Patient CREATED_PATIENT { get; set; }
	public int DROP_ITEM_TYPE { get; set; }
	public float DROP_ITEM_FLOAT_COUNT { get; set; }
	public string DROP_ITEM_SPRITE_NAME { get; set; }
	// the last training's outcome, shown by the training screen
	public string TRAINING_TEXT { get; set; }
	public bool TRANING_BIG_SUCCESS { get; set; }
	public bool TRANING_FAIL { get; set; }
	public int POPULARITY_INC { get; set; }
	public int INTELLECT_INC { get; set; }
	public int STRENGTH_INC { get; set; }
}
