/*
 * Draws a full-width column of debug buttons with Unity's immediate-mode GUI. Each button makes
 * one PELTAROAnalytics call with fixed test data, so SDK init, special events and super properties
 * can be triggered by hand.
 */
using UnityEngine;
using System;
using System.Collections;

using SpecialEvent = PELTARO.AnalyticsSpecialEvent;


namespace PELTARO
{
	public class GATestSpecialEvent : SingletonMonoBehaviourClass<GATestSpecialEvent>
	{

		/// <summary>
		/// GUILayout.Button returns true only on the GUI pass where the click lands, so func runs
		/// once per click. MinWidth of Screen.width makes each button span the screen, at 75 pixels
		/// tall.
		/// </summary>
		void DrawButton(string label, Action func)
		{
			if (GUILayout.Button(label, GUILayout.MinWidth (Screen.width), GUILayout.Height (75)))
			{
				func();
			}
		}

		/// <summary>
		/// OnGUI can run several times per frame, but the lambdas run only on a click, so drawing
		/// alone logs nothing.
		/// </summary>
		public void OnGUI()
		{
			DrawButton ("Init", () => {
				PELTAROAnalytics.InitSDKs();
			});

			DrawButton ("AchieveLevel", () => {
				var parameters = new Hashtable();
				parameters.Add("level", "testLevel");
				PELTAROAnalytics.LogSpecialEvent(SpecialEvent.AchieveLevel, parameters);
			});

			DrawButton ("Ad Click", () => {
				var parameters = new Hashtable();
				parameters.Add("adType", "testAdType");
				PELTAROAnalytics.LogSpecialEvent(SpecialEvent.AdClick, parameters);
			});

			DrawButton ("Ad Impression", () => {
				var parameters = new Hashtable();
				parameters.Add("adType", "testAdType");
				PELTAROAnalytics.LogSpecialEvent(SpecialEvent.AdImpression, parameters);
			});

			DrawButton ("Complete Tutorial", () => {
				var parameters = new Hashtable();
				parameters.Add("contentData", "testData");
				parameters.Add("contentId", "testId");
				parameters.Add("success", true);
				PELTAROAnalytics.LogSpecialEvent(SpecialEvent.CompletedTutorial, parameters);
			});

			DrawButton ("Unlock Achievement", () => {
				var parameters = new Hashtable();
				parameters.Add("description", "test");
				PELTAROAnalytics.LogSpecialEvent(SpecialEvent.UnlockedAchievement, parameters);
			});

			// The devtest key registered here is the same key UnRegisterSuperProperty removes
			// below.
			DrawButton ("RegisterSuperProperty", () => {
				var parameters = new Hashtable ();
				parameters.Add ("devtest", true);
				PELTAROAnalytics.RegistSuperProperty (parameters);
			});

			DrawButton ("UnRegisterSuperProperty", () => {
				PELTAROAnalytics.UnregisterSuperProperty ("devtest");
			});

			DrawButton ("LogTestEvent", () => {
				PELTAROAnalytics.LogEvent ("TestCategory", "SuperPrpertyTest", "test", 0);
			});
		}
	}
}
