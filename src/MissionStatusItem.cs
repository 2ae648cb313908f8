using UnityEngine;

/// <summary>One sub-task line of the mission board: its name, and either a done mark or its progress.</summary>
public class MissionStatusItem : MonoBehaviour
{
	public UILabel txtMission;
	public GameObject finishFlag;
	public GameObject progressNode;
	public UILabel txtProgress;
	public UIProgressBar progressBar;

	public void SetMission(string mission)
	{
		gameObject.SetActive(true);
		txtMission.text = mission;
	}

	public void SetMissionFinishFlag(bool finished)
	{
		finishFlag.SetActive(finished);
	}

	public void ShowMissionProgress(bool show)
	{
		progressNode.SetActive(show);
	}

	public void SetProgressMission(int progress, int aim)
	{
		txtProgress.text = ChineseNumberConvert.Convert(progress) + "/" + ChineseNumberConvert.Convert(aim);
		progressBar.value = (aim > 0) ? Mathf.Clamp01((float)progress / aim) : 0f;
	}

	public void SetHide()
	{
		gameObject.SetActive(false);
	}
}
