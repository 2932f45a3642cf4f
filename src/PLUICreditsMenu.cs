/*
 * Credits menu that only publishes itself through the static Instance on Awake.
 */
using UnityEngine;

public class PLUICreditsMenu : PLUIMenu
{
	public static PLUICreditsMenu Instance;

	private void Awake()
	{
		Instance = this;
	}
}
