using UnityEngine.EventSystems;

/// <summary>
/// The desktop (mouse and keyboard) UI input module. It exposes the pointer data so the tab menu
/// can tell which object the mouse is over.
/// </summary>
public class PLStandaloneInputModule : StandaloneInputModule
{
	public static PLStandaloneInputModule Instance;

	private void Awake()
	{
		PLStandaloneInputModule.Instance = this;
	}

	/// <summary>
	/// Returns true when data for the pointer exists (or was created, with create true), unlike the
	/// base method, which reports only a creation.
	/// </summary>
	public new bool GetPointerData(int id, out PointerEventData data, bool create)
	{
		bool created = base.GetPointerData(id, out data, create);
		return created || data != null;
	}
}
