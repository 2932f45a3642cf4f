/// <summary>
/// Adds no behavior: Start only calls the base Start and Update is empty.
/// </summary>
public class PLPathing : PLMonoBehaviour
{
	protected override void Start()
	{
		base.Start();
	}

	private void Update()
	{
	}
}
