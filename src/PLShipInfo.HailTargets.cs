/*
 * Runs the ship's comms hailing screen. It keeps a list of hail targets, tracks which one is
 * selected, and builds clickable choice rows for that target, one page at a time.
 * UpdateAllHailTargetsList turns TargetHailTargetID into CurrentHailTargetSelection, calling
 * HailTargetAboutToBeChanged before any switch, then rebuilds the target list. On the master
 * client, that rebuild clears the ID once the selected target is gone. UpdateHailTargetChoices
 * turns the selection's available choices into UI rows kept in AllDisplayedHailTargetChoices.
 * Photon RPCs carry target IDs, choice indexes and sensor dish state between clients.
 */
using System;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class PLShipInfo : PLShipInfoBase
{
	/// <summary>
	/// Each call rebuilds the visible page. Choices inside the page window reuse the row
	/// GetDHTCFromHailChoice returns, or get a new one. Rows off the page are destroyed, and the
	/// remaining rows are stacked vertically. TimeWithoutDialogueChoices grows while a target is
	/// selected but no rows exist.
	/// </summary>
	private void UpdateHailTargetChoices()
	{
		List<DisplayHailTargetChoice> list = new List<DisplayHailTargetChoice>();
		if (CurrentHailTargetSelection != null)
		{
			int num = 0;
			// Five choices per page, covering indices [page*5, page*5+5). For example,
			// DialogueChoicePage 2 shows choice indices 10 through 14.
			int num2 = this.DialogueChoicePage * 5;
			int num3 = num2 + 5;
			foreach (PLHailChoice plhailChoice in CurrentHailTargetSelection.GetAvailableChoices())
			{
				// num counts every available choice, including skipped ones, so the window works
				// on positions in the full list.
				if (num >= num2 && num < num3)
				{
					DisplayHailTargetChoice discFromHailChoice = this.GetDHTCFromHailChoice(plhailChoice);
					PLHailChoice_LineData plhailChoice_LineData = plhailChoice as PLHailChoice_LineData;
					// A row is built only once. Later calls reuse it and refresh only the right
					// label, the investigate button and the colours below.
					if (discFromHailChoice == null)
					{
						discFromHailChoice = new DisplayHailTargetChoice();
						GameObject gameObject = new GameObject("DHTC", new Type[]
						{
							typeof(Image),
							typeof(Button)
						});
						gameObject.transform.SetParent(this.DialogueChoiceBGObj.transform);
						gameObject.transform.localPosition = Vector3.zero;
						gameObject.transform.localRotation = Quaternion.identity;
						gameObject.transform.localScale = Vector3.one;
						gameObject.layer = 5;
						discFromHailChoice.Button = gameObject.GetComponent<Button>();
						discFromHailChoice.BG = gameObject.GetComponent<Image>();
						ColorBlock colors = discFromHailChoice.Button.colors;
						colors.normalColor = Color.white * 0.05f;
						colors.highlightedColor = Color.gray;
						discFromHailChoice.Button.colors = colors;
						Navigation navigation = discFromHailChoice.Button.navigation;
						navigation.mode = Navigation.Mode.None;
						discFromHailChoice.Button.navigation = navigation;
						discFromHailChoice.BG.sprite = PLGlobal.Instance.TabFillSprite;
						discFromHailChoice.BG.type = Image.Type.Sliced;
						discFromHailChoice.BG.color = Color.gray;
						// The lambda captures this row's discFromHailChoice, so each button
						// reports its own row to ClickDHTC.
						discFromHailChoice.Button.onClick.AddListener(delegate()
						{
							this.ClickDHTC(discFromHailChoice);
						});
						// The hover sound is wired through a PointerEnter entry on an EventTrigger
						// added to the new button.
						EventTrigger orAddComponent = discFromHailChoice.Button.gameObject.AddComponent<EventTrigger>();
						EventTrigger.Entry entry = new EventTrigger.Entry();
						entry.eventID = EventTriggerType.PointerEnter;
						entry.callback.AddListener(delegate(BaseEventData eventData)
						{
							this.PlayHoverSFX();
						});
						orAddComponent.triggers.Add(entry);
						discFromHailChoice.BG.GetComponent<RectTransform>().anchoredPosition3D = discFromHailChoice.BG.transform.localPosition;
						// The row is 500 by 40. With the 42 spacing used in the layout below, this
						// leaves a 2-unit gap between rows.
						discFromHailChoice.BG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 500f);
						discFromHailChoice.BG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 40f);
						// Only line-data choices with an action of type "12" get an investigate
						// button. The break after building it caps each row at one button.
						if (plhailChoice_LineData != null)
						{
							foreach (LineActionData lineActionData in plhailChoice_LineData.LineData.Actions)
							{
								if (lineActionData.Type == "12")
								{
									GameObject gameObject2 = new GameObject("InvestigateBtnGO", new Type[]
									{
										typeof(Image),
										typeof(Button)
									});
									gameObject2.transform.SetParent(gameObject.transform);
									// The button centre sits at x=275 on a 500-wide row, whose
									// edge is at 250. Being 32 wide, it spans 259 to 291, just
									// past the row's right edge.
									gameObject2.transform.localPosition = new Vector3(275f, 0f, 0f);
									gameObject2.transform.localRotation = Quaternion.identity;
									gameObject2.transform.localScale = Vector3.one;
									gameObject2.layer = 5;
									discFromHailChoice.InvestigateBtn = gameObject2.GetComponent<Button>();
									discFromHailChoice.InvestigateBtnBG = gameObject2.GetComponent<Image>();
									colors = discFromHailChoice.InvestigateBtn.colors;
									colors.normalColor = Color.white * 0.7f;
									colors.highlightedColor = Color.white;
									discFromHailChoice.InvestigateBtn.colors = colors;
									navigation = discFromHailChoice.InvestigateBtn.navigation;
									navigation.mode = Navigation.Mode.None;
									discFromHailChoice.InvestigateBtn.navigation = navigation;
									discFromHailChoice.InvestigateBtnBG.sprite = PLGlobal.Instance.InvestigateBtnSprite;
									discFromHailChoice.InvestigateBtnBG.type = Image.Type.Simple;
									discFromHailChoice.InvestigateBtnBG.color = Color.gray;
									discFromHailChoice.InvestigateBtn.onClick.AddListener(delegate()
									{
										this.ClickDHTCInvestigate(discFromHailChoice);
									});
									orAddComponent = discFromHailChoice.InvestigateBtn.gameObject.AddComponent<EventTrigger>();
									entry = new EventTrigger.Entry();
									entry.eventID = EventTriggerType.PointerEnter;
									entry.callback.AddListener(delegate(BaseEventData eventData)
									{
										this.PlayHoverSFX();
									});
									orAddComponent.triggers.Add(entry);
									discFromHailChoice.InvestigateBtnBG.GetComponent<RectTransform>().anchoredPosition3D = discFromHailChoice.InvestigateBtnBG.transform.localPosition;
									discFromHailChoice.InvestigateBtnBG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 32f);
									discFromHailChoice.InvestigateBtnBG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 32f);
									break;
								}
							}
						}
						GameObject gameObject3 = new GameObject("DHTCText", new Type[]
						{
							typeof(Text)
						});
						gameObject3.transform.SetParent(gameObject.transform);
						gameObject3.transform.localPosition = Vector3.zero;
						gameObject3.transform.localRotation = Quaternion.identity;
						gameObject3.transform.localScale = Vector3.one;
						gameObject3.layer = 5;
						discFromHailChoice.LeftLabel = gameObject3.GetComponent<Text>();
						discFromHailChoice.LeftLabel.font = PLGlobal.Instance.MainFont;
						// The left label text is set only when the row is created; reused rows
						// keep their original text.
						discFromHailChoice.LeftLabel.text = plhailChoice.GetText();
						discFromHailChoice.LeftLabel.resizeTextForBestFit = true;
						discFromHailChoice.LeftLabel.resizeTextMaxSize = 20;
						discFromHailChoice.LeftLabel.resizeTextMinSize = 10;
						discFromHailChoice.LeftLabel.alignment = TextAnchor.MiddleLeft;
						discFromHailChoice.LeftLabel.GetComponent<RectTransform>().anchoredPosition3D = discFromHailChoice.LeftLabel.transform.localPosition;
						discFromHailChoice.LeftLabel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 470f);
						discFromHailChoice.LeftLabel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 40f);
						GameObject gameObject4 = new GameObject("DHTCTextRight", new Type[]
						{
							typeof(Text)
						});
						gameObject4.transform.SetParent(gameObject.transform);
						gameObject4.transform.localPosition = Vector3.zero;
						gameObject4.transform.localRotation = Quaternion.identity;
						gameObject4.transform.localScale = Vector3.one;
						gameObject4.layer = 5;
						discFromHailChoice.RightLabel = gameObject4.GetComponent<Text>();
						discFromHailChoice.RightLabel.font = PLGlobal.Instance.MainFont;
						discFromHailChoice.RightLabel.resizeTextForBestFit = true;
						discFromHailChoice.RightLabel.resizeTextMaxSize = 30;
						discFromHailChoice.RightLabel.resizeTextMinSize = 10;
						discFromHailChoice.RightLabel.alignment = TextAnchor.MiddleRight;
						discFromHailChoice.RightLabel.GetComponent<RectTransform>().anchoredPosition3D = discFromHailChoice.RightLabel.transform.localPosition;
						discFromHailChoice.RightLabel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 470f);
						discFromHailChoice.RightLabel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 40f);
						discFromHailChoice.HailChoice = plhailChoice;
						this.AllDisplayedHailTargetChoices.Add(discFromHailChoice);
					}
					// Cleared on every call so a row whose percentage is no longer visible shows
					// nothing.
					discFromHailChoice.RightLabel.text = string.Empty;
					if (plhailChoice_LineData != null)
					{
						string text = string.Empty;
						PLHailTarget_Ship plhailTarget_Ship = CurrentHailTargetSelection as PLHailTarget_Ship;
						if (plhailTarget_Ship != null)
						{
							// A percentage appears only once the target ship reports this line as
							// visible. The first action of type "11", "12" or "15" supplies the
							// base value.
							if (plhailTarget_Ship.IsLinePercentVisible(plhailChoice_LineData.LineData))
							{
								foreach (LineActionData lineActionData2 in plhailChoice_LineData.LineData.Actions)
								{
									if (lineActionData2.Type == "11" || lineActionData2.Type == "12" || lineActionData2.Type == "15")
									{
										int num4 = int.Parse(lineActionData2.Parameter);
										if (lineActionData2.Type == "11")
										{
											// Worked example: parameter 60 with an intimidation
											// bonus of 0.25 gives 60+25=85, shown as "85%". Type
											// "15" gets no bonus. The clamp caps 60 plus a 0.5
											// bonus (110) at "100%".
											num4 += Mathf.RoundToInt(PLHailTarget_Ship.GetIntimidationBonus() * 100f);
										}
										else if (lineActionData2.Type == "12")
										{
											num4 += Mathf.RoundToInt(PLHailTarget_Ship.GetDiplomaticBonus() * 100f);
										}
										num4 = Mathf.Clamp(num4, 0, 100);
										text = num4.ToString() + "%";
										break;
									}
								}
							}
							if (discFromHailChoice.InvestigateBtnBG != null)
							{
								// The investigate button turns red once any line of this ship has
								// been made visible; otherwise it uses the first class colour.
								if (plhailTarget_Ship.GetLinePercentVisibleCount() > 0)
								{
									discFromHailChoice.InvestigateBtnBG.color = Color.red;
								}
								else
								{
									discFromHailChoice.InvestigateBtnBG.color = PLGlobal.Instance.ClassColors[0];
								}
							}
						}
						discFromHailChoice.RightLabel.text = text;
						if (discFromHailChoice.InvestigateBtnBG != null)
						{
							// The investigate button shows only while the row has no percentage.
							// When the target is not a ship, text stays empty and the button stays
							// active.
							if (text == string.Empty)
							{
								if (!discFromHailChoice.InvestigateBtnBG.gameObject.activeSelf)
								{
									discFromHailChoice.InvestigateBtnBG.gameObject.SetActive(true);
								}
							}
							else if (discFromHailChoice.InvestigateBtnBG.gameObject.activeSelf)
							{
								discFromHailChoice.InvestigateBtnBG.gameObject.SetActive(false);
							}
						}
						foreach (LineActionData lineActionData3 in plhailChoice_LineData.LineData.Actions)
						{
							if (lineActionData3.Type == "12")
							{
								discFromHailChoice.RightLabel.color = PLGlobal.Instance.ClassColors[0];
								discFromHailChoice.LeftLabel.color = PLGlobal.Instance.ClassColors[0];
								discFromHailChoice.BG.color = PLGlobal.Instance.ClassColors[0];
								break;
							}
						}
						// This loop runs after the type "12" loop, so a line holding both type
						// "11" and type "12" actions ends up red.
						foreach (LineActionData lineActionData4 in plhailChoice_LineData.LineData.Actions)
						{
							if (lineActionData4.Type == "11")
							{
								discFromHailChoice.RightLabel.color = Color.red;
								discFromHailChoice.LeftLabel.color = Color.red;
								discFromHailChoice.BG.color = Color.red;
								break;
							}
						}
					}
					list.Add(discFromHailChoice);
				}
				num++;
			}
		}
		// Stale rows are gathered in a separate list first, because removing from
		// AllDisplayedHailTargetChoices while enumerating it would throw.
		List<DisplayHailTargetChoice> list2 = new List<DisplayHailTargetChoice>();
		foreach (DisplayHailTargetChoice item in this.AllDisplayedHailTargetChoices)
		{
			if (!list.Contains(item))
			{
				list2.Add(item);
			}
		}
		foreach (DisplayHailTargetChoice displayHailTargetChoice in list2)
		{
			// The background shares the button's GameObject and the labels and investigate button
			// are its children, so this removes the whole row.
			UnityEngine.Object.Destroy(displayHailTargetChoice.Button.gameObject);
			this.AllDisplayedHailTargetChoices.Remove(displayHailTargetChoice);
		}
		// Rows sit 42 apart, centred on zero and shifted down 12. For three rows the span is 84,
		// so the start is 42-12=30, giving rows at 30, -12 and -54. The clamp keeps the span at 0
		// for zero or one row.
		float num5 = 42f * Mathf.Clamp(this.AllDisplayedHailTargetChoices.Count - 1, 0, int.MaxValue);
		float num6 = num5 * 0.5f;
		num6 -= 12f;
		foreach (DisplayHailTargetChoice displayHailTargetChoice2 in this.AllDisplayedHailTargetChoices)
		{
			displayHailTargetChoice2.Button.transform.localPosition = new Vector3(-25f, num6, 0f);
			num6 -= 42f;
		}
		// The timer runs only while a target is selected and shows no rows; any other state resets
		// it.
		if (this.AllDisplayedHailTargetChoices.Count == 0 && CurrentHailTargetSelection != null)
		{
			this.TimeWithoutDialogueChoices += Time.deltaTime;
		}
		else
		{
			this.TimeWithoutDialogueChoices = 0f;
		}
	}

	[PunRPC]
	public virtual void OnHailTargetSelected(int hailTargetID)
	{
		// Only the ID is stored here. UpdateAllHailTargetsList resolves it into
		// CurrentHailTargetSelection on its next run.
		this.TargetHailTargetID = hailTargetID;
	}

	[PunRPC]
	public virtual void OnHailChoiceSelected(int choiceIndex, bool authority, bool localChoice)
	{
		// choiceIndex is a position across all pages of GetAvailableChoices, like num in
		// UpdateHailTargetChoices. It names the same choice only when every client lists the
		// choices in the same order.
		int num = 0;
		foreach (PLHailChoice plhailChoice in CurrentHailTargetSelection.GetAvailableChoices())
		{
			if (num == choiceIndex && plhailChoice != null)
			{
				plhailChoice.OnSelect(authority, localChoice);
				break;
			}
			num++;
		}
		// The time is stamped even when no choice matched the index.
		this.LastOnHailChoiceSelectedTime = Time.time;
	}

	[PunRPC]
	public virtual void OnHailChoiceInvestigated(int choiceIndex)
	{
		int num = 0;
		foreach (PLHailChoice plhailChoice in CurrentHailTargetSelection.GetAvailableChoices())
		{
			if (num == choiceIndex && plhailChoice != null)
			{
				PLHailChoice_LineData plhailChoice_LineData = plhailChoice as PLHailChoice_LineData;
				if (plhailChoice_LineData != null)
				{
					PLHailTarget_Ship plhailTarget_Ship = CurrentHailTargetSelection as PLHailTarget_Ship;
					if (plhailTarget_Ship != null)
					{
						plhailTarget_Ship.MakeLinePercentVisible(plhailChoice_LineData.LineData);
						// After the reveal, there is a 40% chance of dropping the hail target, but
						// only when more than one line is visible. So the first investigation
						// never ends the exchange. Setting -1 clears the selection on the next
						// UpdateAllHailTargetsList.
						if (UnityEngine.Random.Range(0f, 1f) < 0.4f && plhailTarget_Ship.GetLinePercentVisibleCount() > 1)
						{
							this.TargetHailTargetID = -1;
						}
						break;
					}
				}
			}
			num++;
		}
	}

	private void HailTargetAboutToBeChanged()
	{
		// Only the master client applies hostility. A hostile ship target adds this ship to its
		// hostile list, and the Contains check stops duplicates.
		if (CurrentHailTargetSelection != null && PhotonNetwork.isMasterClient)
		{
			Debug.Log("HailTargetAboutToBeChanged: " + CurrentHailTargetSelection.GetHailTargetID());
			PLHailTarget_Ship plhailTarget_Ship = CurrentHailTargetSelection as PLHailTarget_Ship;
			if (plhailTarget_Ship != null)
			{
				PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(plhailTarget_Ship.ShipID);
				if (shipFromID != null)
				{
					bool flag = plhailTarget_Ship.Hostile();
					if (flag && !shipFromID.HostileShips.Contains(this.ShipID))
					{
						shipFromID.AddHostileShip(this);
					}
				}
			}
		}
	}

	private PLHailTarget GetHailTargetWithID(int inID)
	{
		// Linear search that returns the first live target with a matching ID, or null when none
		// matches.
		foreach (PLHailTarget plhailTarget in PLHailTarget.AllHailTargets)
		{
			if (plhailTarget != null && plhailTarget.GetHailTargetID() == inID)
			{
				return plhailTarget;
			}
		}
		return null;
	}

	private void UpdateAllHailTargetsList()
	{
		// -1 means no target. The hook still runs first so hostility is settled before the
		// selection drops.
		if (this.TargetHailTargetID == -1)
		{
			this.HailTargetAboutToBeChanged();
			this.CurrentHailTargetSelection = null;
		}
		else
		{
			PLHailTarget hailTargetWithID = this.GetHailTargetWithID(this.TargetHailTargetID);
			// The hook and OnSelectedFromCommsScreen run only on a real change, not on every
			// update.
			if (hailTargetWithID != this.CurrentHailTargetSelection)
			{
				this.HailTargetAboutToBeChanged();
				this.CurrentHailTargetSelection = hailTargetWithID;
				if (hailTargetWithID != null)
				{
					hailTargetWithID.OnSelectedFromCommsScreen();
				}
			}
		}
		this.UpdateHailTargets();
	}

	public void UpdateHailTargets()
	{
		PLHailTarget currentHailTargetSelection = this.CurrentHailTargetSelection;
		this.m_AllHailingTargets.Clear();
		foreach (PLHailTarget plhailTarget in PLHailTarget.AllHailTargets)
		{
			// The list skips null entries and this ship's own HailTargetShip, so the ship never
			// lists itself.
			if (plhailTarget != null && plhailTarget != this.HailTargetShip)
			{
				this.m_AllHailingTargets.Add(plhailTarget);
			}
		}
		// An ID that matched no target leaves the selection null. Since nulls are never added to
		// the list, Contains fails and the master client resets that ID too.
		if (PhotonNetwork.isMasterClient && this.TargetHailTargetID != -1 && !this.m_AllHailingTargets.Contains(currentHailTargetSelection))
		{
			Debug.Log("CLEAR UpdateHailTargets !m_AllHailingTargets.Contains(prevSelectedHailTarget): " + this.TargetHailTargetID);
			this.TargetHailTargetID = -1;
		}
	}

	public override void ShipFinalCalculateStats(ref PLShipStats inStats)
	{
		base.ShipFinalCalculateStats(ref inStats);
	}

	/// <summary>
	/// Ratio of power drawn to maximum usage for components on one conduit. For example, 300 W
	/// input against 1200 W maximum gives 0.25. It returns 0 when the maximums sum to zero, which
	/// avoids dividing by zero.
	/// </summary>
	private float GetInternalUsageOfConduit(int inSysInstConduit)
	{
		float num = 0f;
		float num2 = 0f;
		foreach (PLPoweredShipComponent plpoweredShipComponent in PLReactor.GetAllPoweredComponents(this.MyStats))
		{
			if (plpoweredShipComponent.SysInstConduit == inSysInstConduit)
			{
				num += plpoweredShipComponent.InputPower_Watts;
				num2 += plpoweredShipComponent.MaxPowerUsage_Watts;
			}
		}
		if (num2 == 0f)
		{
			return 0f;
		}
		return num / num2;
	}

	private void UpdateWarpMode()
	{
		// Layers change only when the combined state flips. The two mappings (12↔9, 19↔27) mirror
		// each other, so leaving warp restores the layers that entering warp changed.
		bool flag = this.GetIsPlayerShip() && this.InWarp;
		if (flag != this.warpMode)
		{
			this.warpMode = flag;
			if (this.warpMode)
			{
				// GetComponentsInChildren also returns the Exterior's own transform, so the root
				// is remapped as well.
				foreach (Transform transform in this.Exterior.GetComponentsInChildren<Transform>())
				{
					if (transform.gameObject.layer == 12)
					{
						transform.gameObject.layer = 9;
					}
					else if (transform.gameObject.layer == 19)
					{
						transform.gameObject.layer = 27;
					}
				}
				return;
			}
			foreach (Transform transform2 in this.Exterior.GetComponentsInChildren<Transform>())
			{
				if (transform2.gameObject.layer == 9)
				{
					transform2.gameObject.layer = 12;
				}
				else if (transform2.gameObject.layer == 27)
				{
					transform2.gameObject.layer = 19;
				}
			}
		}
	}

	public override void OnWarp()
	{
		base.OnWarp();
		// Every warp tops each non-null ammo refill back up to a SupplyAmount of 1.
		foreach (PLAmmoRefill plammoRefill in this.MyAmmoRefills)
		{
			if (plammoRefill != null)
			{
				plammoRefill.SupplyAmount = 1f;
			}
		}
	}

	[PunRPC]
	public void RequestSensorDishController(int playerID)
	{
		// The first claim wins and -1 releases it. With player 3 in control, a request from 5 is
		// ignored while a request of -1 clears the slot. The master then broadcasts the result so
		// all clients agree.
		if (this.SensorDishControllerPlayerID == -1 || playerID == -1)
		{
			this.SensorDishControllerPlayerID = playerID;
		}
		if (PhotonNetwork.isMasterClient)
		{
			base.photonView.RPC("NewSensorDishController", PhotonTargets.All, new object[]
			{
				this.SensorDishControllerPlayerID
			});
		}
	}

	[PunRPC]
	public void NewSensorDishController(int playerID)
	{
		this.SensorDishControllerPlayerID = playerID;
	}

	[PunRPC]
	public void SetSensorDishTargetShipID(int sensorDishTargetShipID)
	{
		this.SensorDishTargetShipID = sensorDishTargetShipID;
	}

	[PunRPC]
	public void SetTractorBeamCurrentTargetID(int tractorBeamCurrentTargetID)
	{
		// The ID is turned into a ship through PLEncounterManager and stored as
		// SensorDishCurrentTarget.
		this.SensorDishCurrentTarget = PLEncounterManager.Instance.GetShipFromID(tractorBeamCurrentTargetID);
	}
}
