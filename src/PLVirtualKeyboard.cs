/*
 * On-screen keyboard that types into the targeted InputField. Letter and number buttons append
 * their label text, space and backspace edit the end of the text, shift flips the case of the
 * letter labels, and enter releases the target. Update shows the keyboard only while a target
 * exists, adopts a selected field in XR, drops inactive targets and mirrors the target onto
 * DisplayInputField.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.XR;

public class PLVirtualKeyboard : PLUIMenu
{
	/// <summary>
	/// Set in Start, so the keyboard that started last is the one exposed.
	/// </summary>
	public static PLVirtualKeyboard Instance;
	[HideInInspector]public InputField TargetedInputField;
	public InputField DisplayInputField;
	public Button[] MainKeyboardNumbers;
	private Text[] MainKeyboardNumbers_Labels;
	public Button[] MainKeyboardLetters;
	private Text[] MainKeyboardLetters_Labels;
	public Button SpaceButton;
	public Button EnterButton;
	public Button ShiftButton;
	public Button BackspaceButton;
	bool Caps = false;

	override public void Start()
	{
		Instance = this;

		MainKeyboardNumbers_Labels = new Text[MainKeyboardNumbers.Length];
		for (int n = 0; n < MainKeyboardNumbers.Length; n++)
		{
			MainKeyboardNumbers_Labels[n] = MainKeyboardNumbers[n].GetComponentInChildren<Text>();

			// Copying the label into a local on each pass gives every listener its own label.
			// Capturing n would share the single loop variable, which ends past the array.
			Text number = MainKeyboardNumbers_Labels[n];
			MainKeyboardNumbers[n].onClick.AddListener(delegate { ClickNumber(number); });
		}

		MainKeyboardLetters_Labels = new Text[MainKeyboardLetters.Length];
		for (int n = 0; n < MainKeyboardLetters.Length; n++)
		{
			MainKeyboardLetters_Labels[n] = MainKeyboardLetters[n].GetComponentInChildren<Text>();

			Text letter = MainKeyboardLetters_Labels[n];
			MainKeyboardLetters[n].onClick.AddListener(delegate { ClickLetter(letter); });
		}

		ShiftButton.onClick.AddListener(ClickShift);
		EnterButton.onClick.AddListener(ClickEnter);
		SpaceButton.onClick.AddListener(ClickSpace);
		BackspaceButton.onClick.AddListener(ClickBackspace);

		Caps = false;
		ResetLetterCapitalization();

		base.Start();
	}

	public void ClickNumber(Text number)
	{
		if (TargetedInputField != null)
		{
			TargetedInputField.text += number.text;
		}
	}
	public void ClickLetter(Text letter)
	{
		if (TargetedInputField != null)
		{
			TargetedInputField.text += letter.text;
		}
	}
	public void ClickSpace()
	{
		if (TargetedInputField != null)
		{
			TargetedInputField.text += " ";
		}
	}
	public void ClickBackspace()
	{
		if (TargetedInputField != null)
		{
			// Empty text is left unchanged; otherwise the last character is removed.
			if (TargetedInputField.text.Length > 0)
			{
				TargetedInputField.text = TargetedInputField.text.Substring(0, TargetedInputField.text.Length - 1);
			}
		}
	}
	/// <summary>
	/// Letters are typed from their label text, so rewriting the labels is what changes the case of
	/// later input.
	/// </summary>
	public void ClickShift()
	{
		Caps = !Caps;

		ResetLetterCapitalization();
	}
	/// <summary>
	/// Submits nothing; with no target, the next Update hides the keyboard and returns early.
	/// </summary>
	public void ClickEnter()
	{
		TargetedInputField = null;
	}

	private void ResetLetterCapitalization()
	{
		for (int n = 0; n < MainKeyboardLetters.Length; n++)
		{
			MainKeyboardLetters_Labels[n].text = (Caps == true) ? MainKeyboardLetters_Labels[n].text.ToUpper() : MainKeyboardLetters_Labels[n].text.ToLower();
		}
	}

	override protected void Update()
	{
		PLGlobal.SafeGameObjectSetActive(Visuals, TargetedInputField != null);

		// In XR with no target, a selected InputField is adopted on about one frame in 20, since
		// Random.Range over ints returns 0 to 19.
		if (XRSettings.enabled && TargetedInputField == null && EventSystem.current.currentSelectedGameObject != null)
		{
			if (UnityEngine.Random.Range(0, 20) == 0 && EventSystem.current.currentSelectedGameObject.GetComponent<InputField>() != null)
			{
				TargetedInputField = EventSystem.current.currentSelectedGameObject.GetComponent<InputField>();
			}
		}

		if (TargetedInputField != null && !TargetedInputField.gameObject.activeInHierarchy)
		{
			TargetedInputField = null;
		}

		if (TargetedInputField == null)
		{
			return;
		}

		// Copying the content type and line type makes the display show text as the target would,
		// for example masked for passwords.
		if (Visuals.activeSelf)
		{
			DisplayInputField.text = TargetedInputField.text;
			DisplayInputField.contentType = TargetedInputField.contentType;
			DisplayInputField.lineType = TargetedInputField.lineType;
		}
	}
}
