/*
 * Draws one objective row each frame. Its text fades with the owning panel's description alpha, it
 * shows CustomText when RawCustomText is not empty and ObjectiveText otherwise, and it picks the
 * completed or incomplete icon.
 */
using UnityEngine;
public class PLMissionObjectiveDisplay : MonoBehaviour
{
	public UILabel Text;

	public UITexture Texture;

	public PLMissionObjective MyDisplayedObjective;

	public Texture2D CompletedTexture;

	public Texture2D InCompletedTexture;

	public PLMissionDisplay MyMissionDisplay;

	private void Start()
	{
	}

	private void Update()
	{
		if (MyMissionDisplay != null)
		{
			Text.alpha = MyMissionDisplay.Desc.alpha;
		}
		if (MyDisplayedObjective == null)
		{
			return;
		}
		if (MyDisplayedObjective.RawCustomText == string.Empty)
		{
			Text.text = MyDisplayedObjective.ObjectiveText;
		}
		else
		{
			Text.text = MyDisplayedObjective.CustomText;
		}
		if (MyDisplayedObjective.IsCompleted)
		{
			// The texture is only reassigned when it has to change.
			if (Texture.mainTexture != CompletedTexture)
			{
				Texture.mainTexture = CompletedTexture;
			}
		}
		else if (Texture.mainTexture != InCompletedTexture)
		{
			Texture.mainTexture = InCompletedTexture;
		}
	}
}
