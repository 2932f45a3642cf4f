/*
 * Shows a dialogue panel for the current actor instance. Each frame it mirrors the actor's
 * available choices as choice widgets instantiated under ChoiceGrid, copies the left and right
 * text history into two labels, and resizes the scroll content to fit. The panel is hidden
 * whenever no actor is set or a trader is open in the item shop menu. Setting CurrentActorInstance
 * to a non-null value opens the panel on the next Update, and clearing it closes the panel.
 * AllDisplayedDialogueChoiceActors is the shared record of spawned widgets; it is used to avoid
 * duplicates, to pick the selected choice, and to stack and destroy widgets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PLDialogueMenu : MonoBehaviour
{
	public GameObject ChoicePrefabActor;
	public PLDialogueActorInstance CurrentActorInstance;

	public RectTransform RootWidget;
	public RectTransform DragObject;

	public Text DialogueTextLabel;
	public Text DialogueTextRightLabel;
	public Text ActorNameLabel;

	public RectTransform ChoiceGrid;

	public RectTransform ContentRoot;

	public ScrollRect DialogueScrollView;

	public string DisplayedString = string.Empty;

	/// <summary>
	/// Seconds the panel has been shown without a break; it is reset to zero while hidden and
	/// delays the talk-key close check.
	/// </summary>
	private float TimeDisplayed;
	/// <summary>
	/// Seconds the panel has been hidden; it is reset to zero on every shown frame.
	/// </summary>
	public float TimeNotDisplayed;

	/// <summary>
	/// Holds the widgets spawned by Update, one per displayed LineData; entries whose line is no
	/// longer available are removed and destroyed each frame.
	/// </summary>
	public List<PLDialogueChoiceActor> AllDisplayedDialogueChoiceActors = new List<PLDialogueChoiceActor>();

	private void Update()
	{
		// The panel stays hidden while a trader is open in the item shop, even if an actor is set.
		if (CurrentActorInstance == null || (PLTabMenu.Instance.ItemShopMenu != null && PLTabMenu.Instance.ItemShopMenu.GetTraderInfo() != null))
		{
			TimeNotDisplayed += Time.deltaTime;
			TimeDisplayed = 0.0f;

			if (RootWidget.gameObject.activeSelf)
			{
				RootWidget.gameObject.SetActive(false);
			}
		}
		else
		{
			TimeNotDisplayed = 0.0f;
			// Records the time of each shown frame on the actor instance.
			CurrentActorInstance.LastDialogueActorIsActiveTime = Time.time;

			List<LineData> allAvailableChoices = CurrentActorInstance.AllAvailableChoices();
			for (int i = 0; i < allAvailableChoices.Count; i++)
			{
				LineData inChoice = allAvailableChoices[i];
				// IsDisplayingChoice keeps a line that already has a widget from getting a second
				// one.
				if (inChoice != null && !IsDisplayingChoice(inChoice))
				{
					GameObject gameObject = UnityEngine.Object.Instantiate(ChoicePrefabActor);
					PLDialogueChoiceActor component = gameObject.GetComponent<PLDialogueChoiceActor>();
					if (component != null)
					{
						// Each widget keeps its line and a back-reference to this menu.
						component.LineData = inChoice;
						component.DialogueMenu = this;
					}
					gameObject.transform.parent = ChoiceGrid.transform;
					gameObject.transform.localPosition = Vector3.zero;
					gameObject.transform.localRotation = Quaternion.identity;
					gameObject.transform.localScale = Vector3.one;

					AllDisplayedDialogueChoiceActors.Add(component);
					gameObject.transform.parent = ChoiceGrid.transform;
				}
			}

			if (CurrentActorInstance.ActorTypeData != null)
			{
				ActorNameLabel.text = CurrentActorInstance.DisplayName;

				// The newline-wrapped history serves only as a change key, and the labels receive
				// the left and right histories unwrapped, so resizing, scrolling and reselection
				// rerun only when the combined history changes.
				string text = "\n" + CurrentActorInstance.GetTextHistory() + "\n";
				if (DisplayedString != text)
				{
					DisplayedString = text;
					DialogueTextLabel.text = CurrentActorInstance.GetTextHistoryLeft();
					DialogueTextRightLabel.text = CurrentActorInstance.GetTextHistoryRight();

					// Each label gets its preferred height but at least 300, and the content gets
					// the taller height plus 45; for example, preferred heights of 120 and 500
					// become 300 and 500, with content 545.
					float num = Mathf.Clamp(LayoutUtility.GetPreferredHeight(DialogueTextLabel.GetComponent<RectTransform>()), 300.0f, float.MaxValue);
					float num2 = Mathf.Clamp(LayoutUtility.GetPreferredHeight(DialogueTextRightLabel.GetComponent<RectTransform>()), 300.0f, float.MaxValue);

					DialogueTextLabel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, num);
					DialogueTextRightLabel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, num2);
					ContentRoot.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Max(num, num2) + 45.0f);
					// A normalized position of zero scrolls to the bottom, so the newest text is
					// shown.
					DialogueScrollView.verticalNormalizedPosition = 0.0f;

					// Selects the first widget, in spawn order, whose line is still available, so
					// keyboard or controller navigation starts there.
					PLDialogueChoiceActor firstChoice = AllDisplayedDialogueChoiceActors.Find(c => c != null && c.LineData != null && allAvailableChoices.Contains(c.LineData));
					if (firstChoice != null)
					{
						EventSystem.current.SetSelectedGameObject(firstChoice.gameObject);
					}
				}
			}

			// Widgets whose lines are still available are stacked downward 48 units apart from y 0
			// (0, -48, -96, ...) in list order. The others are collected and destroyed after the
			// loop, because removing from a list during foreach would throw.
			List<PLDialogueChoiceActor> list = new List<PLDialogueChoiceActor>();
			float num3 = 0.0f;
			foreach (PLDialogueChoiceActor plDialogueChoiceActor in AllDisplayedDialogueChoiceActors)
			{
				bool flag = false;
				if (plDialogueChoiceActor != null && plDialogueChoiceActor.LineData != null)
				{
					if (CurrentActorInstance.AllAvailableChoices().Contains(plDialogueChoiceActor.LineData))
					{
						flag = true;
					}
				}

				if (!flag)
				{
					list.Add(plDialogueChoiceActor);
				}
				else
				{
					plDialogueChoiceActor.transform.localPosition = new Vector3(0.0f, num3, 0.0f);
					num3 -= 48.0f;
				}
			}

			foreach (PLDialogueChoiceActor plDialogueChoiceActor2 in list)
			{
				AllDisplayedDialogueChoiceActors.Remove(plDialogueChoiceActor2);
				UnityEngine.Object.Destroy(plDialogueChoiceActor2.gameObject);
			}

			if (!RootWidget.gameObject.activeSelf)
			{
				RootWidget.gameObject.SetActive(true);
			}

			// Closes on the previous-menu button, or when the tab menu is active. It also closes
			// when the talk key is released after more than 0.1 s on screen, so a release within
			// the first 0.1 s is ignored.
			if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.prev_menu) || ((TimeDisplayed > 0.1f && PLInput.Instance.GetButtonUp(PLInput.EInputActionName.talk_to_npc)) || PLTabMenu.Instance == null || PLTabMenu.Instance.TabMenuActive))
			{
				CurrentActorInstance = null;
				PLMusic.PostEvent("play_sx_ui_dialoguebox_close", base.gameObject);
			}

			TimeDisplayed += Time.deltaTime;
		}
	}

	/// <summary>
	/// Coroutine, run with StartCoroutine: at the end of one frame it moves RootWidget up by 0.001,
	/// and at the end of the next it moves it back to zero.
	/// </summary>
	public IEnumerator DelayedPositionReset()
	{
		yield return new WaitForEndOfFrame();
		RootWidget.transform.localPosition = new Vector3(0.0f, 0.001f, 0.0f);
		yield return new WaitForEndOfFrame();
		RootWidget.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Linear scan of the spawned widgets, comparing each LineData with ==.
	/// </summary>
	private bool IsDisplayingChoice(LineData inChoice)
	{
		foreach (PLDialogueChoiceActor plDialogueChoiceActor in this.AllDisplayedDialogueChoiceActors)
		{
			if (plDialogueChoiceActor != null && plDialogueChoiceActor.LineData == inChoice)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Same close as in Update: clearing the actor hides the panel on the next Update.
	/// </summary>
	public void OnClosePressed()
	{
		CurrentActorInstance = null;
		PLMusic.PostEvent("play_sx_ui_dialoguebox_close", base.gameObject);
	}
}
