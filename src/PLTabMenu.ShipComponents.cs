/*
 * Keeps the ship-components tab and several other tab-menu panels in step with the player ship
 * each time UpdateSCDs is called. It rebuilds one button (ShipComponentDisplay) per usable slot
 * index and one title (ShipSlotTitleDisplay) per slot group, destroys any left unmatched, then
 * lays the buttons out in rows inside their category grid and tints them by drag state and fade
 * timers. It also moves grids between parents while a component is dragged and switches between
 * the expanded view and the single-category view. It then fills the crew page, ship log,
 * reputation list, ship stat summary and selected-component panel. State persists between calls in
 * fields such as allSCDs, allSSTDs, processedSCDs, the two fade timers and
 * GridToMoveDueToDragging.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class PLTabMenu : MonoBehaviour
{
	/// <summary>
	/// Does all its work in one pass. The first block runs only while a player ship exists and the
	/// menu is active. The category buttons, page input, crew texts, stats and info panel are
	/// handled after it, whatever that block did.
	/// </summary>
	private void UpdateSCDs()
	{
		if (PLEncounterManager.Instance.PlayerShip != null && this.TabMenuActive)
		{
			// Title scale eases toward 1 in expanded view and toward NonExpandedSSTDScale
			// otherwise. The Lerp factor clamp(k·deltaTime) closes a fixed share of the gap each
			// frame: at 60 fps with k=4 that is about 6.7%.
			if (this.CurrentTabIndex == 1)
			{
				for (int i = 0; i < this.allSSTDs.Count; i++)
				{
					PLTabMenu.ShipSlotTitleDisplay shipSlotTitleDisplay = this.allSSTDs[i];
					if (this.ExpandedComponentView)
					{
						shipSlotTitleDisplay.Title.transform.localScale = Vector3.one * Mathf.Lerp(shipSlotTitleDisplay.Title.transform.localScale.x, 1f, Mathf.Clamp01(4f * Time.deltaTime));
					}
					else
					{
						shipSlotTitleDisplay.Title.transform.localScale = Vector3.one * Mathf.Lerp(shipSlotTitleDisplay.Title.transform.localScale.x, PLTabMenu.NonExpandedSSTDScale, Mathf.Clamp01(6f * Time.deltaTime));
					}
				}
			}
			Transform gridToMove = null;
			int tempPosition = -1;
			// Grid reparenting waits until 0.5 s after leaving expanded view, so grids are not
			// moved while the collapse fade is still playing.
			if (!this.ExpandedComponentView && this.TimeSinceExpandedComponentView > 0.5f)
			{
				// Category 3 is the cargo grid. While another category is shown and something is
				// dragged, cargo is lifted onto BGRight so it can take the drop. Otherwise it
				// returns to BGTexture at its resting position.
				if (this.SHIP_ComponentCategoryIndex != 3)
				{
					if (PLDraggedShipCompUI.Instance.DraggedComponent != null)
					{
						this.ShipComponentsGrid_Cargo.gameObject.transform.SetParent(this.BGRight.transform);
						this.SetTargetGridLoc(3, this.DefaultShipCompGridLocalPosition, true);
					}
					else
					{
						this.ShipComponentsGrid_Cargo.gameObject.transform.SetParent(this.BGTexture.transform);
						this.SetTargetGridLoc(3, this.DefaultCargoRootLocalPosition, true);
					}
				}
				else if (PLDraggedShipCompUI.Instance.DraggedComponent != null && PLDraggedShipCompUI.Instance.DraggedComponent.InCargoSlot())
				{
					// While cargo is shown and the dragged item sits in cargo, the grid for the
					// item's real slot type is looked up instead, together with its grid id via
					// the out parameter.
					gridToMove = this.GetComponentParent(PLDraggedShipCompUI.Instance.DraggedComponent.ActualSlotType, out tempPosition);
				}
				// Reparents only on a change of target. The grid moved earlier is first returned
				// to BGTexture and its resting position, and then the new one is lifted to BGRight
				// at (-275, 300). A null target just restores the previous one.
				if (gridToMove != this.GridToMoveDueToDragging)
				{
					if (this.GridToMoveDueToDragging != null)
					{
						this.GridToMoveDueToDragging.gameObject.transform.SetParent(this.BGTexture.transform);
						this.SetTargetGridLoc(this.GridToMoveDueToDraggingID, this.DefaultCargoRootLocalPosition, true);
					}
					this.GridToMoveDueToDragging = gridToMove;
					this.GridToMoveDueToDraggingID = tempPosition;
					if (this.GridToMoveDueToDragging != null)
					{
						this.GridToMoveDueToDragging.gameObject.transform.SetParent(this.BGRight.transform);
						this.SetTargetGridLoc(this.GridToMoveDueToDraggingID, new Vector3(-275f, 300f, 0f), true);
					}
				}
			}
			// A grid counts as active if its category is selected or it is the grid lifted for
			// dragging. Cargo (index 3) is also active whenever the dragged item is not in a cargo
			// slot.
			this.subTabActiveStates[0] = (this.CurrentTabIndex == 1 && (this.SHIP_ComponentCategoryIndex == 0 || this.GridToMoveDueToDragging == this.ShipComponentsGrid_Basics));
			this.subTabActiveStates[1] = (this.CurrentTabIndex == 1 && (this.SHIP_ComponentCategoryIndex == 1 || this.GridToMoveDueToDragging == this.ShipComponentsGrid_Computer));
			this.subTabActiveStates[2] = (this.CurrentTabIndex == 1 && (this.SHIP_ComponentCategoryIndex == 2 || this.GridToMoveDueToDragging == this.ShipComponentsGrid_Weapons));
			this.subTabActiveStates[3] = (this.CurrentTabIndex == 1 && (this.SHIP_ComponentCategoryIndex == 3 || (PLDraggedShipCompUI.Instance.DraggedComponent != null && !PLDraggedShipCompUI.Instance.DraggedComponent.InCargoSlot())));
			this.subTabActiveStates[4] = (this.CurrentTabIndex == 1 && (this.SHIP_ComponentCategoryIndex == 4 || this.GridToMoveDueToDragging == this.ShipComponentsGrid_Thrusters));
			// Expanded view shows all five grids (only while on tab 1) and sends them to fixed
			// targets: x = -800, 0, 800 with rows at y = 600 and -70. The background takes
			// raycasts only in this view.
			if (this.ExpandedComponentView)
			{
				if (!this.ShipComponentsGrid_Basics.gameObject.activeSelf)
				{
					this.ShipComponentsGrid_Basics.gameObject.SetActive(this.CurrentTabIndex == 1);
				}
				if (!this.ShipComponentsGrid_Computer.gameObject.activeSelf)
				{
					this.ShipComponentsGrid_Computer.gameObject.SetActive(this.CurrentTabIndex == 1);
				}
				if (!this.ShipComponentsGrid_Weapons.gameObject.activeSelf)
				{
					this.ShipComponentsGrid_Weapons.gameObject.SetActive(this.CurrentTabIndex == 1);
				}
				if (!this.ShipComponentsGrid_Cargo.gameObject.activeSelf)
				{
					this.ShipComponentsGrid_Cargo.gameObject.SetActive(this.CurrentTabIndex == 1);
				}
				if (!this.ShipComponentsGrid_Thrusters.gameObject.activeSelf)
				{
					this.ShipComponentsGrid_Thrusters.gameObject.SetActive(this.CurrentTabIndex == 1);
				}
				this.ShipComponentsGrid_Basics_TargetLocalPosition = new Vector3(-800f, 600f, 0f);
				this.ShipComponentsGrid_Computer_TargetLocalPosition = new Vector3(0f, 600f, 0f);
				this.ShipComponentsGrid_Weapons_TargetLocalPosition = new Vector3(-800f, -70f, 0f);
				this.ShipComponentsGrid_Cargo_TargetLocalPosition = new Vector3(800f, 600f, 0f);
				this.ShipComponentsGrid_Thrusters_TargetLocalPosition = new Vector3(0f, -70f, 0f);
				this.ExpandedComponentsViewBG.raycastTarget = true;
			}
			else
			{
				// Grids are shown or hidden from subTabActiveStates only after the 0.5 s settle
				// time. SetActive is called only when the state differs.
				if (this.TimeSinceExpandedComponentView > 0.5f)
				{
					if (this.ShipComponentsGrid_Basics.gameObject.activeSelf != this.subTabActiveStates[0])
					{
						this.ShipComponentsGrid_Basics.gameObject.SetActive(this.subTabActiveStates[0]);
					}
					if (this.ShipComponentsGrid_Computer.gameObject.activeSelf != this.subTabActiveStates[1])
					{
						this.ShipComponentsGrid_Computer.gameObject.SetActive(this.subTabActiveStates[1]);
					}
					if (this.ShipComponentsGrid_Weapons.gameObject.activeSelf != this.subTabActiveStates[2])
					{
						this.ShipComponentsGrid_Weapons.gameObject.SetActive(this.subTabActiveStates[2]);
					}
					if (this.ShipComponentsGrid_Cargo.gameObject.activeSelf != this.subTabActiveStates[3])
					{
						this.ShipComponentsGrid_Cargo.gameObject.SetActive(this.subTabActiveStates[3]);
					}
					if (this.ShipComponentsGrid_Thrusters.gameObject.activeSelf != this.subTabActiveStates[4])
					{
						this.ShipComponentsGrid_Thrusters.gameObject.SetActive(this.subTabActiveStates[4]);
					}
				}
				this.ExpandedComponentsViewBG.raycastTarget = false;
			}
			// The two timers are complementary. One counts time since leaving expanded view and
			// the other time since entering it, and each is held at 0 while its view is the
			// current one. They drive the fades below.
			if (this.ExpandedComponentView)
			{
				this.TimeSinceExpandedComponentView = 0f;
				this.TimeSinceNONExpandedComponentView += Time.deltaTime;
			}
			else
			{
				this.TimeSinceExpandedComponentView += Time.deltaTime;
				this.TimeSinceNONExpandedComponentView = 0f;
			}
			// These are layout constants in grid-local units: buttons 64 wide, 70 apart centre to
			// centre, at most 9 to a row.
			float spacing = 70f;
			float buttonSize = 64f;
			int maxPerRow = 9;
			// processedSCDs gathers every display matched this pass. Anything in allSCDs that is
			// not gathered is destroyed afterwards.
			this.processedSCDs.Clear();
            {
			using (IEnumerator<PLSlot> enumerator = PLEncounterManager.Instance.PlayerShip.MyStats.GetAllSlots().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PLSlot slot = enumerator.Current;
					// Virus, airlock and distress-signal slots never get buttons. Every other slot
					// gets one entry per index up to MaxItems, whether or not a component fills
					// it.
					if (slot != null && slot.Type != ESlotType.E_COMP_VIRUS && slot.Type != ESlotType.E_COMP_AIRLOCK && slot.Type != ESlotType.E_COMP_DISTRESS_SIGNAL)
					{
						for (int i = 0; i < slot.MaxItems; i++)
						{
							PLTabMenu.ShipComponentDisplay shipComponentDisplay = null;
							PLShipComponent component = null;
							component = this.GetComponentAtSlotID(slot, i);
							// An existing display returned for this slot, index and component is
							// reused. A new one is built only when none is returned and the slot
							// type maps to a grid.
							shipComponentDisplay = this.GetShipCompDisplay(slot, i, component);
							int gridID = -1;
							Transform componentParent = this.GetComponentParent(slot.Type, out gridID);
							if (shipComponentDisplay == null && componentParent != null)
							{
								// shipComponentDisplay is declared inside the loop body, so each
								// listener below captures its own display rather than the last one
								// built.
								shipComponentDisplay = new PLTabMenu.ShipComponentDisplay();
								shipComponentDisplay.Slot = slot;
								shipComponentDisplay.SlotIndex = i;
								shipComponentDisplay.Component = component;
								GameObject buttonObject = new GameObject();
								buttonObject.transform.SetParent(componentParent);
								Button button = buttonObject.AddComponent<Button>();
								Image image = buttonObject.AddComponent<Image>();
								button.transform.localScale = Vector3.one;
								button.transform.localRotation = Quaternion.identity;
								button.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonSize);
								button.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonSize);
								// Starts from a default ColorBlock, so any field not set here
								// keeps its zero value. The normal tint is 90% white and brightens
								// to full white on highlight or press.
								ColorBlock colors = default(ColorBlock);
								colors.normalColor = Color.white * 0.9f;
								colors.highlightedColor = Color.white;
								colors.pressedColor = Color.white;
								colors.colorMultiplier = 1f;
								button.colors = colors;
								shipComponentDisplay.Button = button;
								shipComponentDisplay.Image = image;
								button.targetGraphic = image;
								button.onClick.AddListener(delegate
								{
									this.PressSCD(shipComponentDisplay);
								});
								// Begin-drag, pointer-enter and pointer-exit are routed through an
								// EventTrigger. Click uses Button.onClick.
								EventTrigger eventTrigger = button.gameObject.AddComponent<EventTrigger>();
								EventTrigger.Entry entry = new EventTrigger.Entry();
								entry.eventID = EventTriggerType.BeginDrag;
								entry.callback.AddListener(delegate(BaseEventData eventData)
								{
									this.BeginDrag_SCD(shipComponentDisplay);
								});
								eventTrigger.triggers.Add(entry);
								EventTrigger.Entry entry2 = new EventTrigger.Entry();
								entry2.eventID = EventTriggerType.PointerEnter;
								entry2.callback.AddListener(delegate(BaseEventData eventData)
								{
									this.PointerEnter_SCD(shipComponentDisplay);
								});
								eventTrigger.triggers.Add(entry2);
								EventTrigger.Entry entry3 = new EventTrigger.Entry();
								entry3.eventID = EventTriggerType.PointerExit;
								entry3.callback.AddListener(delegate(BaseEventData eventData)
								{
									this.PointerExit_SCD(shipComponentDisplay);
								});
								eventTrigger.triggers.Add(entry3);
								// Filled slots show a sprite built from the whole icon texture
								// with its pivot at the bottom-left. Empty slots use the shared
								// slot sprite.
								if (component != null)
								{
									image.sprite = Sprite.Create(component.IconTexture(), new Rect(0f, 0f, component.IconTexture().width, component.IconTexture().height), new Vector2(0f, 0f));
								}
								else
								{
									image.sprite = this.SHIP_SlotSprite;
								}
								this.allSCDs.Add(shipComponentDisplay);
								this.processedSCDs.Add(shipComponentDisplay);
							}
							else
							{
								this.processedSCDs.Add(shipComponentDisplay);
							}
							if (shipComponentDisplay != null && shipComponentDisplay.Button != null)
							{
								// Whenever nothing is selected, or the selection is inactive in
								// the hierarchy, this display's button is selected. This gives the
								// EventSystem a target after the previous selection vanishes.
								if (EventSystem.current.currentSelectedGameObject == null || !EventSystem.current.currentSelectedGameObject.activeInHierarchy)
								{
									EventSystem.current.SetSelectedGameObject(shipComponentDisplay.Button.gameObject);
								}
							}
						}
					}
				}
			}
			}
            // Removals are collected first and applied afterwards, so allSCDs is not changed while
            // it is being scanned. Each removed display's button GameObject is destroyed with it.
            List<PLTabMenu.ShipComponentDisplay> scdsToRemove = new List<PLTabMenu.ShipComponentDisplay>();
			for (int j = 0; j < this.allSCDs.Count; j++)
			{
				PLTabMenu.ShipComponentDisplay existingSCD = this.allSCDs[j];
				if (!this.processedSCDs.Contains(existingSCD))
				{
					scdsToRemove.Add(existingSCD);
				}
			}
			for (int k = 0; k < scdsToRemove.Count; k++)
			{
				PLTabMenu.ShipComponentDisplay removedSCD = scdsToRemove[k];
				UnityEngine.Object.Destroy(removedSCD.Button.gameObject);
				this.allSCDs.Remove(removedSCD);
			}
			// The layout below starts a new title group each time the slot type changes between
			// consecutive displays. The order SCDSort gives therefore decides how slots are
			// grouped and where.
			this.allSCDs.Sort(new Comparison<PLTabMenu.ShipComponentDisplay>(this.SCDSort));
			// Lists the grids in category order, so gridIndex matches SHIP_ComponentCategoryIndex
			// for 0–4. BGRight comes last as index 5 and holds whatever grid was lifted there.
			Transform[] grids = new Transform[]
			{
				this.ShipComponentsGrid_Basics,
				this.ShipComponentsGrid_Computer,
				this.ShipComponentsGrid_Weapons,
				this.ShipComponentsGrid_Cargo,
				this.ShipComponentsGrid_Thrusters,
				this.BGRight
			};
			// Titles are marked unprocessed here and re-marked when used. A title whose grid is
			// hidden this pass is never reached, so it is destroyed below and rebuilt later.
			for (int l = 0; l < this.allSSTDs.Count; l++)
			{
				PLTabMenu.ShipSlotTitleDisplay sstd = this.allSSTDs[l];
				sstd.Processed = false;
			}
			int gridIndex = 0;
			for (int i = 0; i < grids.Length; i++)
			{
				Transform grid = grids[i];
				float posX = 0f;
				float posY = -30f;
				int column = 0;
				int placedCount = 0;
				ESlotType prevSlotType = ESlotType.E_COMP_NONE;
				for (int m = 0; m < this.allSCDs.Count; m++)
				{
					PLTabMenu.ShipComponentDisplay scd = this.allSCDs[m];
					// Only buttons whose direct parent is this grid and whose grid is active are
					// laid out. A button in a hidden grid keeps its last position.
					if (scd.Button.transform.parent == grid && scd.Button.transform.parent.gameObject.activeSelf)
					{
						// The selected button eases toward 1.25× scale and the others back to 1×,
						// with the same Lerp easing as the titles.
						if (EventSystem.current.currentSelectedGameObject == scd.Button.gameObject)
						{
							scd.Button.transform.localScale = Vector3.one * Mathf.Lerp(scd.Button.transform.localScale.x, 1.25f, Mathf.Clamp01(4f * Time.deltaTime));
						}
						else
						{
							scd.Button.transform.localScale = Vector3.one * Mathf.Lerp(scd.Button.transform.localScale.x, 1f, Mathf.Clamp01(4f * Time.deltaTime));
						}
						float alpha = 1f;
						// Fades every grid except the selected category. After collapsing, alpha =
						// 1 − clamp(5t), so it is 0.5 at t = 0.1 s and 0 from 0.2 s. After
						// expanding, alpha = clamp(2t), so it is 0.5 at 0.25 s and full at 0.5 s.
						if (this.TimeSinceExpandedComponentView < 0.8f && !this.ExpandedComponentView)
						{
							if (gridIndex != this.SHIP_ComponentCategoryIndex)
							{
								alpha = 1f - Mathf.Clamp01(this.TimeSinceExpandedComponentView * 5f);
							}
						}
						else if (this.TimeSinceNONExpandedComponentView < 0.8f && this.ExpandedComponentView && gridIndex != this.SHIP_ComponentCategoryIndex)
						{
							alpha = Mathf.Clamp01(this.TimeSinceNONExpandedComponentView * 2f);
						}
						Color baseColor = Color.white;
						if (scd.Component != null && scd.Component.Contraband)
						{
							baseColor = Color.red;
						}
						// While dragging, the hovered button is at full tint. Slots that can take
						// the item (same type, cargo or hidden cargo) show 0.9 if filled, or a
						// pulse of 0.6 ± 0.03 if empty. All other slots dim to 0.3. Contraband
						// uses red as the base colour.
						if (PLDraggedShipCompUI.Instance.DraggedComponent != null)
						{
							if (this.HoverSCD == scd)
							{
								scd.Image.color = baseColor * alpha;
							}
							else if (scd.Slot.Type == PLDraggedShipCompUI.Instance.DraggedComponent.ActualSlotType || scd.Slot.Type == ESlotType.E_COMP_CARGO || scd.Slot.Type == ESlotType.E_COMP_HIDDENCARGO)
							{
								if (scd.Component != null)
								{
									scd.Image.color = baseColor * 0.9f * alpha;
								}
								else
								{
									scd.Image.color = baseColor * (0.6f + Mathf.Sin(Time.time * 5f) * 0.03f) * alpha;
								}
							}
							else
							{
								scd.Image.color = baseColor * 0.3f * alpha;
							}
						}
						else if (scd.Component == null)
						{
							scd.Image.color = baseColor * 0.4f * alpha;
						}
						else
						{
							scd.Image.color = baseColor * alpha;
						}
						PLTabMenu.ShipSlotTitleDisplay title = null;
						// A slot-type change marks the first button of a new group. Its title is
						// found or created, and it can move the pen to a new row.
						if (prevSlotType != scd.Slot.Type)
						{
							title = this.GetShipSlotTitleDisplay(scd.Slot);
							if (title == null)
							{
								title = new PLTabMenu.ShipSlotTitleDisplay();
								title.Slot = scd.Slot;
								GameObject titleObject = new GameObject();
								// Layer 5 is Unity's built-in UI layer. The title joins the
								// button's grid with a left-middle pivot, so its position marks
								// its left edge.
								titleObject.layer = 5;
								titleObject.transform.SetParent(scd.Button.transform.parent);
								if (this.ExpandedComponentView)
								{
									titleObject.transform.localScale = Vector3.one * 1f;
								}
								else
								{
									titleObject.transform.localScale = Vector3.one * PLTabMenu.NonExpandedSSTDScale;
								}
								titleObject.transform.localRotation = Quaternion.identity;
								title.Title = titleObject.AddComponent<Text>();
								title.Title.text = PLShipComponent.GetStringForType(title.Slot.Type);
								title.Title.color = Color.white;
								title.Title.alignment = TextAnchor.MiddleLeft;
								title.Title.font = PLGlobal.Instance.MainFont;
								title.Title.fontSize = 27;
								title.Title.verticalOverflow = VerticalWrapMode.Overflow;
								title.Title.horizontalOverflow = HorizontalWrapMode.Overflow;
								title.Title.GetComponent<RectTransform>().pivot = new Vector2(0f, 0.5f);
								titleObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 240f);
								titleObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 30f);
								this.allSSTDs.Add(title);
								title.Processed = true;
							}
							else
							{
								title.Processed = true;
							}
							if (PLDraggedShipCompUI.Instance.DraggedComponent != null)
							{
								if (title.Slot.Type == PLDraggedShipCompUI.Instance.DraggedComponent.ActualSlotType || title.Slot.Type == ESlotType.E_COMP_CARGO || title.Slot.Type == ESlotType.E_COMP_HIDDENCARGO)
								{
									title.Title.color = Color.white * 0.8f * alpha;
								}
								else
								{
									title.Title.color = Color.white * 0.3f * alpha;
								}
							}
							else
							{
								title.Title.color = Color.white * 0.8f * alpha;
							}
							// The group after a small one (fewer than 4 items) may share its row.
							// This happens only if the previous group used fewer than 2 columns:
							// column is set to 4 and x to 280, and the step below adds 70, so the
							// group starts at x = 350. Otherwise a new row begins 140 lower at x =
							// 0, and the extra 70 leaves a band for the title drawn 60 above.
							bool prevSlotIsSmall = false;
							PLTabMenu.ShipSlotTitleDisplay prevTitle = this.GetShipSlotTitleDisplay(prevSlotType);
							if (prevTitle != null && prevTitle.Slot.MaxItems < 4)
							{
								prevSlotIsSmall = true;
							}
							if (placedCount != 0)
							{
								if (column < 2 && prevSlotIsSmall)
								{
									column = 4;
									posX = spacing * 4f;
								}
								else
								{
									column = 0;
									posY -= spacing * 2f;
									posX = 0f;
								}
							}
							prevSlotType = scd.Slot.Type;
						}
						// Wraps to a new row once 9 buttons fill one: column 0, x back to 0, y
						// down by 70. Trace for a 12-item slot: items 0–8 go at x = 0…560, y =
						// −30, and items 9–11 go at x = 0, 70, 140, y = −100.
						if (column >= maxPerRow)
						{
							column = 0;
							posY -= spacing;
							posX = 0f;
						}
						else if (column != 0 && placedCount != 0)
						{
							posX += spacing;
						}
						scd.Button.transform.localPosition = new Vector3(posX, posY, 0f);
						if (title != null)
						{
							// The title sits 35 left of and 60 above the first button of its
							// group.
							title.Title.transform.localPosition = scd.Button.transform.localPosition + new Vector3(-35f, 60f, 0f);
						}
						placedCount++;
						column++;
					}
				}
				gridIndex++;
			}
			// Titles not reached in this pass, because their slot is gone or their grid is hidden,
			// are destroyed and dropped from allSSTDs.
			List<PLTabMenu.ShipSlotTitleDisplay> sstdsToRemove = new List<PLTabMenu.ShipSlotTitleDisplay>();
			for (int n = 0; n < this.allSSTDs.Count; n++)
			{
				PLTabMenu.ShipSlotTitleDisplay item = this.allSSTDs[n];
				if (!item.Processed)
				{
					sstdsToRemove.Add(item);
				}
			}
			for (int r = 0; r < sstdsToRemove.Count; r++)
			{
				PLTabMenu.ShipSlotTitleDisplay removedSSTD = sstdsToRemove[r];
				UnityEngine.Object.Destroy(removedSSTD.Title.gameObject);
				this.allSSTDs.Remove(removedSSTD);
			}
		}
		else
		{
			// With no ship or the menu closed, both timers reset. Reopening therefore starts with
			// no fade in progress.
			this.TimeSinceNONExpandedComponentView = 0f;
			this.TimeSinceExpandedComponentView = 0f;
		}
		// The selected category button is white with a black label, and the others are black with
		// white labels. A new ColorBlock is assigned only when the normal colour would change, or
		// on the first call.
		for (int category = 0; category < 5; category++)
		{
			Color color = Color.black;
			if (category == this.SHIP_ComponentCategoryIndex)
			{
				color = Color.white;
			}
			if (color != this.ComponentCategoryButtons[category].colors.normalColor || this.firstFrameCategory)
			{
				ColorBlock categoryColors = default(ColorBlock);
				categoryColors.highlightedColor = Color.grey;
				categoryColors.pressedColor = Color.white;
				categoryColors.colorMultiplier = 1f;
				categoryColors.normalColor = color;
				if (category == this.SHIP_ComponentCategoryIndex)
				{
					this.ComponentCategoryLabels[category].color = Color.black;
				}
				else
				{
					this.ComponentCategoryLabels[category].color = Color.white;
				}
				this.ComponentCategoryButtons[category].colors = categoryColors;
			}
		}
		this.firstFrameCategory = false;
		if (this.m_TabMenuActive)
		{
			if (this.CurrentTabIndex == 1)
			{
				// Page-left and page-right step the category, wrapping from below 0 to 3 and from
				// 4 or above to 0.
				if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.page_left))
				{
					this.SHIP_ComponentCategoryIndex--;
					if (this.SHIP_ComponentCategoryIndex < 0)
					{
						this.SHIP_ComponentCategoryIndex = 3;
					}
				}
				if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.page_right))
				{
					this.SHIP_ComponentCategoryIndex++;
					if (this.SHIP_ComponentCategoryIndex >= 4)
					{
						this.SHIP_ComponentCategoryIndex = 0;
					}
				}
			}
			if (this.CurrentTabIndex == 0 && this.CrewPageIndex == 1)
			{
				if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.page_right))
				{
					this.Talents_ClassSelectArrowRelease(true);
				}
				else if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.page_left))
				{
					this.Talents_ClassSelectArrowRelease(false);
				}
			}
			if (this.CurrentTabIndex == 0 && this.CrewPageIndex == 2)
			{
				if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.page_right))
				{
					this.Crew_PrioritiesArrowClick(true);
				}
				else if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.page_left))
				{
					this.Crew_PrioritiesArrowClick(false);
				}
			}
		}
		// Page 3 (the ship log) is left whenever the menu is closed.
		if (!this.m_TabMenuActive && this.CrewPageIndex == 3)
		{
			this.CrewPageIndex = 0;
		}
		if (this.m_TabMenuActive && this.CurrentTabIndex == 0)
		{
			if (PLEncounterManager.Instance.PlayerShip != null)
			{
				if (PLEncounterManager.Instance.PlayerShip.IsFlagged)
				{
					this.ShipRegistrationText.text = "Flagged";
				}
				else
				{
					this.ShipRegistrationText.text = PLGlobal.GetFactionTextForFactionID(PLEncounterManager.Instance.PlayerShip.FactionID);
				}
				// Faction colour is looked up by FactionID whether or not the ship is flagged. A
				// crew faction of −1 shows "Unaligned" in white instead.
				this.ShipRegistrationText.color = PLGlobal.Instance.Galaxy.FactionColors[PLEncounterManager.Instance.PlayerShip.FactionID];
			}
			if (PLServer.Instance.CrewFactionID != -1)
			{
				this.CrewFactionText.text = PLGlobal.GetCrewFactionTextForFactionID(PLServer.Instance.CrewFactionID);
				this.CrewFactionText.color = PLGlobal.Instance.Galaxy.FactionColors[PLServer.Instance.CrewFactionID];
			}
			else
			{
				this.CrewFactionText.text = "Unaligned";
				this.CrewFactionText.color = Color.white;
			}
			if (this.CrewPageIndex == 3)
			{
				// Scrolling the wheel changes the offset by −5 lines per unit of axis, so a
				// positive axis moves toward earlier lines. Leaving the page resets the offset to
				// 0.
				this.ShipLogLineOffset += PLInput.Instance.GetAxis(PLInput.EInputActionName.mouse_scrollwheel) * -5f;
			}
			else
			{
				this.ShipLogLineOffset = 0f;
			}
			if (this.CrewPageIndex == 3)
			{
				// Both logs are split on '\n' and shown 36 lines at a time from the same start
				// line. The right log is read with the left log's indices.
				string[] logLinesLeft = PLServer.Instance.ShipLog.Split(new char[]
				{
					'\n'
				});
				string[] logLinesRight = PLServer.Instance.ShipLogRight.Split(new char[]
				{
					'\n'
				});
				int visibleLines = 36;
				float maxOffset = logLinesLeft.Length - visibleLines;
				// Clamps the offset into [0, lines − 36]. With 20 lines maxOffset is −16: the
				// inner clamp gives −16, the outer clamp lifts that to 0, and the scrollbar
				// background is hidden.
				this.ShipLogLineOffset = Mathf.Clamp(Mathf.Clamp(this.ShipLogLineOffset, 0f, maxOffset), 0f, float.MaxValue);
				float scrollFraction = 0f;
				if (maxOffset != 0f)
				{
					scrollFraction = this.ShipLogLineOffset / maxOffset;
				}
				if (logLinesLeft.Length <= visibleLines)
				{
					if (this.ShipLogBG.gameObject.activeSelf)
					{
						this.ShipLogBG.gameObject.SetActive(false);
					}
				}
				else if (!this.ShipLogBG.gameObject.activeSelf)
				{
					this.ShipLogBG.gameObject.SetActive(true);
				}
				// The knob moves down 750 units across the full range. For example, offset 32 of a
				// 64-line maximum gives fraction 0.5 and y = −375.
				this.ShipLogKnob.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 750f * -scrollFraction, 0f);
				int firstLine = Mathf.RoundToInt(this.ShipLogLineOffset);
				string leftText = string.Empty;
				string rightText = string.Empty;
				for (int line = firstLine; line < Mathf.Min(logLinesLeft.Length, firstLine + visibleLines); line++)
				{
					leftText = leftText + logLinesLeft[line] + "\n";
					rightText = rightText + logLinesRight[line] + "\n";
				}
				this.ShipLog.text = leftText;
				this.ShipLogRight.text = rightText;
				// Both log columns take the left text's preferred height, at least 300, so they
				// stay the same height.
				float preferredHeight = LayoutUtility.GetPreferredHeight(this.ShipLog.GetComponent<RectTransform>());
				preferredHeight = Mathf.Clamp(preferredHeight, 300f, float.MaxValue);
				this.ShipLog.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, preferredHeight);
				this.ShipLogRight.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, preferredHeight);
			}
			if (PLServer.Instance != null)
			{
				string repNames = string.Empty;
				string repValues = string.Empty;
				string repDesc = string.Empty;
				// Lists only factions 0–3 with nonzero reputation. The name uses the faction
				// colour at 83% and the value uses the full colour. repDesc gets one blank line
				// per listed faction, so the three columns keep the same line count.
				for (int factionID = 0; factionID < 4; factionID++)
				{
					if (PLServer.Instance.RepLevels[factionID] != 0)
					{
						repNames = repNames + "<color='#" + PLPlayer.ColorToHex(PLGlobal.Instance.Galaxy.FactionColors[factionID] * 0.83f) + "'>" + PLGlobal.GetShortFactionTextForFactionID(factionID) + "</color>\n";
						repValues = repValues + "<color='#" + PLPlayer.ColorToHex(PLGlobal.Instance.Galaxy.FactionColors[factionID]) + "'>" + PLServer.Instance.RepLevels[factionID].ToString() + "</color>\n";
						repDesc += "\n";
					}
				}
				this.CrewRepLeft.text = repNames;
				this.CrewRepValue.text = repValues;
				this.CrewRepDesc.text = repDesc;
				if (PLServer.Instance.LongRangeCommsDisabled)
				{
					// The disabled-comms label blinks: alpha ramps from 0 to 1 each second as
					// Time.time % 1, then jumps back.
					this.LongRangeCommsDisabled.color = PLInGameUI.FromAlpha(Color.white, Time.time % 1f);
				}
				else
				{
					this.LongRangeCommsDisabled.color = PLInGameUI.FromAlpha(Color.white, 0f);
				}
			}
			PLGlobal.SafeGameObjectSetActive(this.Crew_Info.gameObject, this.CrewPageIndex != 2);
		}
		else
		{
			PLGlobal.SafeGameObjectSetActive(this.Crew_Info.gameObject, false);
		}
		// The stat summary is shown only in expanded view on the ship tab. Each bonus is the
		// percentage that the current value exceeds the part's own base: base armour 10 and hull
		// armour 12 give 100·2/10 = "(+ 20%)".
		if (this.m_TabMenuActive && this.ExpandedComponentView && this.CurrentTabIndex == 1 && PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.MyStats != null)
		{
			string attributesText = PLEncounterManager.Instance.PlayerShip.GetShipTypeName() + " Attributes\n" + PLEncounterManager.Instance.PlayerShip.GetShipAttributes();
			string defenseText = PLEncounterManager.Instance.PlayerShip.MyStats.HullCurrent.ToString("0") + "/" + PLEncounterManager.Instance.PlayerShip.MyStats.HullMax.ToString("0") + " Hull";
			if (PLEncounterManager.Instance.PlayerShip.MyHull != null)
			{
				float baseArmor = PLEncounterManager.Instance.PlayerShip.MyHull.Armor * PLEncounterManager.Instance.PlayerShip.MyHull.LevelMultiplier(0.15f, 1f);
				if (baseArmor < PLEncounterManager.Instance.PlayerShip.MyStats.HullArmor)
				{
					int armorBonus = Mathf.RoundToInt(100f * ((PLEncounterManager.Instance.PlayerShip.MyStats.HullArmor - baseArmor) / baseArmor));
					if (armorBonus > 0)
					{
						defenseText = defenseText + " <color=#00FF00>(+ " + armorBonus.ToString() + "%)</color>";
					}
				}
			}
			defenseText = defenseText + "\n" + PLEncounterManager.Instance.PlayerShip.MyStats.ShieldsCurrent.ToString("0") + "/" + PLEncounterManager.Instance.PlayerShip.MyStats.ShieldsMax.ToString("0") + " Shields";
			if (PLEncounterManager.Instance.PlayerShip.MyShieldGenerator != null && (float)PLEncounterManager.Instance.PlayerShip.MyShieldGenerator.CurrentMax < PLEncounterManager.Instance.PlayerShip.MyStats.ShieldsMax)
			{
				int shieldBonus = Mathf.RoundToInt(100f * ((PLEncounterManager.Instance.PlayerShip.MyStats.ShieldsMax - (float)PLEncounterManager.Instance.PlayerShip.MyShieldGenerator.CurrentMax) / (float)PLEncounterManager.Instance.PlayerShip.MyShieldGenerator.CurrentMax));
				if (shieldBonus > 0)
				{
					defenseText = defenseText + " <color=#00FF00>(+ " + shieldBonus.ToString() + "%)</color>";
				}
			}
			defenseText = defenseText + "\n" + PLEncounterManager.Instance.PlayerShip.MyStats.ShieldsChargeRate.ToString("0") + "/" + PLEncounterManager.Instance.PlayerShip.MyStats.ShieldsChargeRateMax.ToString("0") + " Shield Charge Rate";
			if (PLEncounterManager.Instance.PlayerShip.MyShieldGenerator != null)
			{
				float baseChargeRate = PLEncounterManager.Instance.PlayerShip.MyShieldGenerator.ChargeRateMax * PLEncounterManager.Instance.PlayerShip.MyShieldGenerator.LevelMultiplier(0.5f, 1f);
				if (baseChargeRate < PLEncounterManager.Instance.PlayerShip.MyStats.ShieldsChargeRateMax)
				{
					int chargeBonus = Mathf.RoundToInt(100f * ((PLEncounterManager.Instance.PlayerShip.MyStats.ShieldsChargeRateMax - baseChargeRate) / baseChargeRate));
					if (chargeBonus > 0)
					{
						defenseText = defenseText + " <color=#00FF00>(+ " + chargeBonus.ToString() + "%)</color>";
					}
				}
			}
			string reactorText = PLEncounterManager.Instance.PlayerShip.MyStats.ReactorBoostedOutputMax.ToString("N0") + " Reactor Output";
			if (PLEncounterManager.Instance.PlayerShip.MyReactor != null && PLEncounterManager.Instance.PlayerShip.MyReactor.EnergyOutputMax < PLEncounterManager.Instance.PlayerShip.MyStats.ReactorBoostedOutputMax)
			{
				int reactorBonus = Mathf.RoundToInt(100f * ((PLEncounterManager.Instance.PlayerShip.MyStats.ReactorBoostedOutputMax - PLEncounterManager.Instance.PlayerShip.MyReactor.EnergyOutputMax) / PLEncounterManager.Instance.PlayerShip.MyReactor.EnergyOutputMax));
				if (reactorBonus > 0)
				{
					reactorText = reactorText + " <color=#00FF00>(+ " + reactorBonus.ToString() + "%)</color>";
				}
			}
			reactorText = reactorText + "\n" + PLEncounterManager.Instance.PlayerShip.MyStats.ReactorTempCurrent.ToString("0") + "/" + PLEncounterManager.Instance.PlayerShip.MyStats.ReactorTempMax.ToString("0") + " Reactor Temp";
			// Turret factors are shown as a percentage away from 1, for example 1.25 → +25% in
			// green. Results within ±2% (such as 0.98 → −2) show nothing.
			if (PLEncounterManager.Instance.PlayerShip.MyStats.TurretChargeFactor != 1f)
			{
				int chargePercent = Mathf.RoundToInt(100f * (PLEncounterManager.Instance.PlayerShip.MyStats.TurretChargeFactor - 1f));
				if (chargePercent > 2)
				{
					reactorText = reactorText + "\n<color=#00FF00>Turret Charge Speed (+" + chargePercent.ToString() + "%)</color>";
				}
				else if (chargePercent < -2)
				{
					reactorText = reactorText + "\n<color=#FF0000>Turret Charge Speed (-" + (-chargePercent).ToString() + "%)</color>";
				}
			}
			if (PLEncounterManager.Instance.PlayerShip.MyStats.TurretDamageFactor != 1f)
			{
				int damagePercent = Mathf.RoundToInt(100f * (PLEncounterManager.Instance.PlayerShip.MyStats.TurretDamageFactor - 1f));
				if (damagePercent > 2)
				{
					reactorText = reactorText + "\n<color=#00FF00>Turret Damage (+" + damagePercent.ToString() + "%)</color>";
				}
				else if (damagePercent < -2)
				{
					reactorText = reactorText + "\n<color=#FF0000>Turret Damage (-" + (-damagePercent).ToString() + "%)</color>";
				}
			}
			this.SHIP_Stats1.text = attributesText;
			this.SHIP_Stats2.text = defenseText;
			this.SHIP_Stats3.text = reactorText;
			this.SHIP_Stats1.enabled = true;
			this.SHIP_Stats2.enabled = true;
			this.SHIP_Stats3.enabled = true;
		}
		else
		{
			this.SHIP_Stats1.enabled = false;
			this.SHIP_Stats2.enabled = false;
			this.SHIP_Stats3.enabled = false;
		}
		// The component panel is shown only while prevSelectedSCD was set this frame or the
		// previous one (frame numbers differ by less than 2), nothing is dragged and the view is
		// not expanded. Otherwise it hides.
		if (this.prevSelectedSCD != null && Time.frameCount - this.LastSelectedSCDSetTime < 2 && this.m_TabMenuActive && this.CurrentTabIndex == 1 && PLDraggedShipCompUI.Instance.DraggedComponent == null && !this.ExpandedComponentView)
		{
			if (!this.CompInfo.gameObject.activeSelf)
			{
				this.CompInfo.gameObject.SetActive(true);
			}
			if (this.prevSelectedSCD.Component != null)
			{
				this.SHIP_CompName.text = this.prevSelectedSCD.Component.Name;
				this.SHIP_CompType.text = PLShipComponent.GetStringForType(this.prevSelectedSCD.Component.ActualSlotType).ToUpper();
				this.SHIP_CompDesc.text = this.prevSelectedSCD.Component.Desc;
				this.SHIP_CompStatLeft.text = this.prevSelectedSCD.Component.GetStatLineLeft();
				this.SHIP_CompStatRight.text = this.prevSelectedSCD.Component.GetStatLineRight();
				this.SHIP_CompInfoLeft.text = this.prevSelectedSCD.Component.GetExtraLineLeft();
				this.SHIP_CompInfoRight.text = this.prevSelectedSCD.Component.GetExtraLineRight();
				if (!this.SHIP_EquipButton.gameObject.activeSelf)
				{
					this.SHIP_EquipButton.gameObject.SetActive(true);
				}
				if (!this.SHIP_DiscardButton.gameObject.activeSelf)
				{
					this.SHIP_DiscardButton.gameObject.SetActive(true);
				}
				// The equip button's label follows the component's location: cargo items offer to
				// equip, and equipped ones offer to move to cargo. The equip and discard shortcuts
				// act on this same component.
				if (this.prevSelectedSCD.Component.InCargoSlot())
				{
					this.SHIP_EquipButtonLabel.text = "Equip Component";
				}
				else
				{
					this.SHIP_EquipButtonLabel.text = "Move to Cargo";
				}
				if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.shortcut_equip))
				{
					this.EquipUnEquipComponent();
				}
				if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.shortcut_discard))
				{
					this.DiscardComponent();
				}
			}
			else
			{
				// An empty slot shows only its type name, clears every detail text and hides both
				// action buttons.
				this.SHIP_CompName.text = "Empty " + PLShipComponent.GetStringForType(this.prevSelectedSCD.Slot.Type).ToUpper() + " Slot";
				this.SHIP_CompType.text = string.Empty;
				this.SHIP_CompDesc.text = string.Empty;
				this.SHIP_CompStatLeft.text = string.Empty;
				this.SHIP_CompStatRight.text = string.Empty;
				this.SHIP_CompInfoLeft.text = string.Empty;
				this.SHIP_CompInfoRight.text = string.Empty;
				if (this.SHIP_EquipButton.gameObject.activeSelf)
				{
					this.SHIP_EquipButton.gameObject.SetActive(false);
				}
				if (this.SHIP_DiscardButton.gameObject.activeSelf)
				{
					this.SHIP_DiscardButton.gameObject.SetActive(false);
				}
			}
		}
		else if (this.CompInfo.gameObject.activeSelf)
		{
			this.CompInfo.gameObject.SetActive(false);
		}
	}
}
