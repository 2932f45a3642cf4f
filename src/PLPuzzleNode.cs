/// <summary>
/// A puzzle node with four integer coordinates and three flags. The SetAs methods only ever set a
/// flag to true, and nothing here clears one.
/// </summary>
public class PLPuzzleNode
{
	public PLPuzzleNode(int inX, int inY, int inR, int inQ)
	{
		this.X = inX;
		this.Y = inY;
		this.R = inR;
		this.Q = inQ;
	}

	public void SetAsFirewall()
	{
		this.IsFirewall = true;
	}

	public void SetAsOpen()
	{
		this.IsOpen = true;
	}

	public void SetAsFree()
	{
		this.IsFree = true;
	}

	public int X;

	public int Y;

	public int R;

	public int Q;

	public bool IsFirewall;

	public bool IsOpen;

	public bool IsFree;
}
