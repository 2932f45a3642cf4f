/// <summary>
/// A clickable text row that invokes its delegate with itself when pressed. Update hit-tests the
/// mouse, with y flipped to GUI's top-left origin, against the position recorded by the previous
/// Draw, so hover lags by one frame and needs at least one draw. With CaptainOnly set, only a local
/// player of class 0 gets hover and activation, and others see the button at half color and alpha,
/// as disabled buttons look. The private Height hides the base field, so code reading Height
/// through the base type sees the base's value, not 20.
/// </summary>
public class PLBottomRightMenuSubItemChoiceButton : PLBottomRightMenuSubItemBase
{
	/// <summary>
	/// Enabled and white, highlighted yellow under the mouse; one 20-pixel row like the other
	/// sub-items' labels.
	/// </summary>
	public PLBottomRightMenuSubItemChoiceButton(string inText, global::BRMenu_ButtonActivateDelegate inDelegate)
	{
		this.Text = inText;
		this.Delegate = inDelegate;
		this.NormalColor = UnityEngine.Color.white;
		this.HoverColor = UnityEngine.Color.yellow;
		this.IsEnabled = true;
		this.Height = 20;
	}

	public override void Update()
	{
		base.Update();
		UnityEngine.Vector3 mousePosition = UnityEngine.Input.mousePosition;
		mousePosition.y = UnityEngine.Screen.height - mousePosition.y;
		UnityEngine.Rect rect = new UnityEngine.Rect(this.LastDrawPos.x, this.LastDrawPos.y, PLBottomRightMenu.MenuWidth, this.Height);
		if (rect.Contains(mousePosition) && (!this.CaptainOnly || (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)))
		{
			this.MouseIsOver = true;
		}
		else
		{
			this.MouseIsOver = false;
		}
	}

	public override float Draw(float startLeft, float startTop, bool heightOnly)
	{
		if (this.Visible)
		{
			this.LastDrawPos = new UnityEngine.Vector2(startLeft, startTop);
			float num = 25f;
			if (this.MouseIsOver && this.IsEnabled)
			{
				UnityEngine.GUI.color = this.HoverColor;
			}
			else if (!this.IsEnabled || (this.CaptainOnly && PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() != 0))
			{
				UnityEngine.GUI.color = this.NormalColor * 0.5f;
			}
			else
			{
				UnityEngine.GUI.color = this.NormalColor;
			}
			if (UnityEngine.GUI.Button(new UnityEngine.Rect(startLeft + num + 10f, startTop, PLBottomRightMenu.MenuWidth - num * 2f, this.Height), this.Text, PLGlobal.Instance.guiStyleBottomRightSubMenuChoiceButton) && ((!this.CaptainOnly || (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)) && this.IsEnabled))
			{
				this.Delegate(this);
			}
			return this.Height;
		}
		return 0f;
	}

	public string Text;

	private global::BRMenu_ButtonActivateDelegate Delegate;

	public UnityEngine.Color NormalColor;

	public UnityEngine.Color HoverColor;

	public bool MouseIsOver;

	public bool CaptainOnly;

	public bool IsEnabled;

	private UnityEngine.Vector2 LastDrawPos;

	private new int Height;
}
