/// <summary>
/// Names an input category and links it to its controller.
/// </summary>
public class PLInputCategory
{
	public string m_Name;

	public PLInputController m_Controller;
}
