/// <summary>
/// The default sub-item: it draws nothing, reports zero height and does nothing per frame.
/// </summary>
public class PLBottomRightMenuSubItemBase
{
	public PLBottomRightMenuSubItemBase()
	{
	}

	public virtual float Draw(float startLeft, float startTop, bool heightOnly)
	{
		return 0f;
	}

	public virtual void Update()
	{
	}

	public int Height;

	public bool Visible = true;
}
