using UnityEngine;

/// <summary>The detail card of a story fragment: its image, title and text.</summary>
public class StoryNodeItemDetail : MonoBehaviour
{
	public UI2DSprite imgStoryNode;
	public UILabel txtTitle;
	public UILabel txtText;

	public void SetStoryNode(StoryNodeVO storyNode)
	{
		imgStoryNode.sprite2D = ImageList.Instance.GetImage(storyNode.GetIconName());
		txtTitle.text = storyNode.m_title;
		txtText.text = storyNode.m_text;
	}
}
