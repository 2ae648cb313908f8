using UnityEngine;

/// <summary>A container whose widgets are the BaseAutoWidgets below it.</summary>
public class BaseAutoPanel : BaseContainer
{
	public void SetAllWidgetsEnable(bool enable)
	{
		foreach (BaseAutoWidget widget in GetComponentsInChildren<BaseAutoWidget>(true))
		{
			widget.SetEnable(enable);
		}
	}
}
