/*
 * Shows a controller button sprite from Resources on a UI Image. It reloads the sprite only when
 * the computed resource path changes and hides the image when that path is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class PLControllerButtonIcon : MonoBehaviour
{
	public string Action;

	public Image MyImage;

	private Sprite InternalSprite;

	private string InternalResourcePath;

	private void Start()
	{
	}

	private void Update()
	{
		// InternalResourcePath starts null, so the first frame with input actions differs from an
		// empty path and hides the image.
		if (MyImage != null && PLInput.Instance.AllInputActions.Count > 0 && InternalResourcePath != ResourcePathFromAction())
		{
			InternalResourcePath = ResourcePathFromAction();
			if (InternalResourcePath != string.Empty)
			{
				string path = "ControllerIcons/" + InternalResourcePath;
				InternalSprite = Resources.Load<Sprite>(path);
				MyImage.sprite = InternalSprite;
				MyImage.enabled = true;
			}
			else
			{
				MyImage.enabled = false;
			}
		}
	}

	private string ResourcePathFromAction()
	{
		return string.Empty;
	}

	/// <summary>
	/// Only the first bound key counts; an action with no keys or an unlisted ID gives an empty
	/// path.
	/// </summary>
	private string ResourcePathFromPlaystation4Action(PLInputAction inAction)
	{
		if (inAction.Keys.Count > 0)
		{
			switch (inAction.Keys[0].ID)
			{
			case "Joystick1Button0":
				return "PS_Square";
			case "Joystick1Button1":
				return "PS_X";
			case "Joystick1Button2":
				return "PS_Circle";
			case "Joystick1Button3":
				return "PS_Triangle";
			case "Joystick1Button4":
				return "PS_L1";
			case "Joystick1Button5":
				return "PS_R1";
			}
		}
		return string.Empty;
	}

	private string ResourcePathFromXboxOneAction(PLInputAction inAction)
	{
		return string.Empty;
	}
}
