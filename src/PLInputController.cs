/// <summary>
/// Names an input controller and records whether it is enabled.
/// </summary>
public class PLInputController
{
	public string m_Name;

	public bool m_Enabled;
}
