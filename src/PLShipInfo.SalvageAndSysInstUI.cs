/*
 * Runs the ship's salvage console and builds the power sliders on its system instrument panels,
 * and it also keeps a list of dropped items in step across players. UpdateSalvageUI reads the
 * once-per-second cached list from GetSalvageableComponents and wraps SalvageComp_ID into range.
 * SalvageNext and SalvagePrev only step that index, and AttemptExtraction uses the same index to
 * pick what it rolls for. A late joiner gets the dropped-item list one NewDroppedItem RPC at a
 * time, and removals retry until the item shows up. CreateShipInstUIs lays out panels through
 * CreatePowerBar, whose slider callbacks write into PowerPercent_SysIntConduits, while
 * ServerOnSysInstValueChanged applies incoming values and may notify one player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Pathfinding;
using Photon;
using UnityEngine;
using UnityEngine.UI;

public partial class PLShipInfo : PLShipInfoBase
{
	/// <summary>
	/// Refreshes the salvage panel from the current target ship and also puts SalvageComp_ID back
	/// into range, so index steps made by SalvageNext and SalvagePrev wrap here rather than where
	/// they happen.
	/// </summary>
	private void UpdateSalvageUI()
	{
		// If any of the three UI roots is missing, the method returns without touching visibility,
		// so the panels stay as they were.
		if (this.SalvageOpUIWorldRoot == null)
		{
			return;
		}
		if (this.SalvageUIRoot == null)
		{
			return;
		}
		if (this.SalvageShipUIRoot == null)
		{
			return;
		}
		// The panels show only while the camera mode string is "LocalPawn" and the startup
		// switchboard reports status 0 as on; otherwise both roots are hidden.
		if (PLCameraSystem.Instance.CurrentCameraMode.GetModeString() != "LocalPawn" || this.StartupSwitchBoard == null || !this.StartupSwitchBoard.GetLateStatus(0))
		{
			PLGlobal.SafeGameObjectSetActive(this.SalvageUIRoot, false);
			PLGlobal.SafeGameObjectSetActive(this.SalvageShipUIRoot, false);
			return;
		}
		PLGlobal.SafeGameObjectSetActive(this.SalvageUIRoot, true);
		PLGlobal.SafeGameObjectSetActive(this.SalvageShipUIRoot, true);
		PLShipComponent plshipComponent = null;
		PLShipInfoBase targetSalvageShip = this.GetTargetSalvageShip();
		List<PLShipComponent> salvageableComponents = this.GetSalvageableComponents();
		int num = 0;
		if (salvageableComponents != null)
		{
			// Wrap-around selection: an index below zero goes to the last entry and one at or past
			// Count goes to the first. With Count 3, SalvagePrev from 0 gives -1 and becomes 2,
			// and SalvageNext from 2 gives 3 and becomes 0. The -1 that AttemptExtraction leaves
			// behind therefore lands on the last entry.
			if (this.SalvageComp_ID < 0)
			{
				this.SalvageComp_ID = salvageableComponents.Count - 1;
			}
			if (this.SalvageComp_ID >= salvageableComponents.Count)
			{
				this.SalvageComp_ID = 0;
			}
			if (this.SalvageComp_ID >= 0 && salvageableComponents.Count > this.SalvageComp_ID)
			{
				plshipComponent = salvageableComponents[this.SalvageComp_ID];
			}
			else
			{
				plshipComponent = null;
			}
			// An empty list leaves the index at -1, which later hides all component details; the
			// fallback below picks entry 0 if the chosen slot held null while the list has
			// entries.
			if (plshipComponent == null)
			{
				this.SalvageComp_ID = -1;
			}
			if (this.SalvageComp_ID == -1 && salvageableComponents.Count > 0)
			{
				this.SalvageComp_ID = 0;
				plshipComponent = salvageableComponents[this.SalvageComp_ID];
			}
			// The entry count later decides whether the left and right arrows show; they need more
			// than one choice.
			num = salvageableComponents.Count;
		}
		bool flag = false;
		if (this.SalvageComp_ID != -1)
		{
			// For 2 seconds after LastLocalExtractionAttemptTime the details stay hidden, because
			// flag stays false, which also hides the extract button.
			if (plshipComponent != null && Time.time - this.LastLocalExtractionAttemptTime > 2f)
			{
				PLGlobal.SafeLabelSetText(this.Salvage_ShipCompName, plshipComponent.Name);
				PLGlobal.SafeLabelSetText(this.Salvage_ShipCompDesc, plshipComponent.Desc);
				// The success rate is read as a fraction: 0.734 shows as "73%", and the Lerp below
				// colors it from red at 0 to green at 1.
				PLGlobal.SafeLabelSetText(this.Salvage_PercentLabel, (plshipComponent.GetSalvageSuccessRate(this.MyStats.SalvageStabilityPercent) * 100f).ToString("0") + "%");
				PLGlobal.SafeLabelSetText(this.Salvage_ShipCompStatLeft, plshipComponent.GetExtraLineLeft() + "\n" + plshipComponent.GetStatLineLeft());
				PLGlobal.SafeLabelSetText(this.Salvage_ShipCompStatRight, plshipComponent.GetExtraLineRight() + "\n" + plshipComponent.GetStatLineRight());
				this.Salvage_PercentLabel.color = Color.Lerp(Color.red, Color.green, plshipComponent.GetSalvageSuccessRate(this.MyStats.SalvageStabilityPercent));
				// The texture is assigned only when it differs from the one already set.
				if (this.Salvage_CompIconImage.texture != plshipComponent.IconTexture())
				{
					this.Salvage_CompIconImage.texture = plshipComponent.IconTexture();
				}
				flag = true;
			}
			// The target ship's name still updates while the details are hidden, as long as an
			// index is selected.
			if (targetSalvageShip != null)
			{
				PLGlobal.SafeLabelSetText(this.Salvage_ShipName, PLReadableStringManager.Instance.GetFormattedResultFromInputString(targetSalvageShip.ShipName));
			}
			else
			{
				PLGlobal.SafeLabelSetText(this.Salvage_ShipName, "NONE");
			}
		}
		// The extractor label comes from this ship's own salvage slot, whatever the target is.
		PLExtractor shipComponent = this.MyStats.GetShipComponent<PLExtractor>(ESlotType.E_COMP_SALVAGE_SYSTEM, false);
		if (shipComponent != null)
		{
			PLGlobal.SafeLabelSetText(this.Salvage_ExtractorName, shipComponent.Name);
		}
		else
		{
			PLGlobal.SafeLabelSetText(this.Salvage_ExtractorName, "No extractor installed");
		}
		// All detail widgets follow one flag, so they appear and vanish together.
		this.Salvage_ShipCompName.enabled = flag;
		this.Salvage_ShipCompDesc.enabled = flag;
		this.Salvage_ShipCompStatLeft.enabled = flag;
		this.Salvage_ShipCompStatRight.enabled = flag;
		this.Salvage_CompIconImage.enabled = flag;
		this.Salvage_PercentLabel.enabled = flag;
		PLGlobal.SafeGameObjectSetActive(this.ExtractBtnImage.gameObject, flag);
		// The arrows need both visible details and at least two salvageable entries.
		PLGlobal.SafeGameObjectSetActive(this.Salvage_CompLeftBtn.gameObject, flag && num > 1);
		PLGlobal.SafeGameObjectSetActive(this.Salvage_CompRightBtn.gameObject, flag && num > 1);
	}

	/// <summary>
	/// Each player who connects gets their own coroutine that replays the current dropped items to
	/// them.
	/// </summary>
	public virtual void OnPhotonPlayerConnected(PhotonPlayer player)
	{
		base.StartCoroutine(this.UpdatePlayerOnDroppedItems(player));
	}

	/// <summary>
	/// Waits 1 second, then sends the joining player one NewDroppedItem RPC per item, 0.5 s apart.
	/// With 4 items the sends happen about 1, 1.5, 2 and 2.5 s after connect. The list is copied
	/// first, so adds and removes during the waits don't disturb the loop.
	/// </summary>
	private IEnumerator UpdatePlayerOnDroppedItems(PhotonPlayer player)
	{
		yield return new WaitForSeconds(1f);
		List<PLPlayerDroppedItem> cachedItemList = new List<PLPlayerDroppedItem>(this.AllPlayerDroppedItems);
		foreach (PLPlayerDroppedItem item in cachedItemList)
		{
			// The uint item hash goes as an int for the RPC, and NewDroppedItem casts it back to
			// uint.
			base.photonView.RPC("NewDroppedItem", player, new object[]
			{
				item.DroppedItemID,
				item.Position,
				(int)item.ItemHash
			});
			yield return new WaitForSeconds(0.5f);
		}
		yield break;
	}

	[PunRPC]
	public virtual void NewDroppedItem(int droppedItemID, Vector3 pos, int hash)
	{
		// The entry is appended as received, with no lookup for an existing one that has the same
		// DroppedItemID.
		this.AllPlayerDroppedItems.Add(new PLPlayerDroppedItem((uint)hash, pos, droppedItemID));
	}

	/// <summary>
	/// Removal runs in a retrying coroutine, so it still works if the matching entry arrives within
	/// the retry window.
	/// </summary>
	[PunRPC]
	public virtual void RemoveDroppedItem(int droppedItemID)
	{
		base.StartCoroutine(this.SafeRemoveDroppedItem(droppedItemID));
	}

	/// <summary>
	/// Makes up to 20 passes, 0.5 s apart, which is about 10 s. Each pass removes only the first
	/// entry with the ID and then stops, and the loop still waits once more after a successful
	/// removal before it ends.
	/// </summary>
	private IEnumerator SafeRemoveDroppedItem(int droppedItemID)
	{
		bool deleted = false;
		int loops = 0;
		while (loops < 20 && !deleted)
		{
			loops++;
			for (int i = 0; i < this.AllPlayerDroppedItems.Count; i++)
			{
				if (this.AllPlayerDroppedItems[i].DroppedItemID == droppedItemID)
				{
					this.AllPlayerDroppedItems.RemoveAt(i);
					deleted = true;
					break;
				}
			}
			yield return new WaitForSeconds(0.5f);
		}
		yield break;
	}

	[PunRPC]
	public virtual void AttemptExtraction(PhotonMessageInfo pmi)
	{
		PLPlayer plplayer = null;
		foreach (PLPlayer plplayer2 in PLServer.Instance.AllPlayers)
		{
			if (plplayer2 != null && plplayer2.GetPhotonPlayer() == pmi.sender)
			{
				plplayer = plplayer2;
				break;
			}
		}
		if (plplayer == null)
		{
			return;
		}
		PLShipInfoBase targetSalvageShip = this.GetTargetSalvageShip();
		// Extraction needs a target that exists and isn't this ship itself.
		if (targetSalvageShip != null && targetSalvageShip != this)
		{
			List<PLShipComponent> salvageableComponents = this.GetSalvageableComponents();
			PLShipComponent plshipComponent = null;
			// Uses SalvageComp_ID as this client holds it at that moment; an index out of range
			// leaves the component null and nothing happens.
			if (salvageableComponents != null && this.SalvageComp_ID >= 0 && salvageableComponents.Count > this.SalvageComp_ID)
			{
				plshipComponent = salvageableComponents[this.SalvageComp_ID];
			}
			if (this.SalvageComp_ID != -1 && plshipComponent != null)
			{
				PLServer.Instance.AddToShipLog("EXT", "Extraction of [" + plshipComponent.Name + "] attempted by " + plplayer.GetPlayerName(false), Color.white, false, null, null, -1, 0);
				// Only the master client sends a notice for player ships. It goes to the cached
				// friendly class-0 player when the sender is a human on team 0 other than that
				// player, and it carries an expiry 6000 ms past the estimated server time.
				if (PLServer.Instance != null && PhotonNetwork.isMasterClient && this.GetIsPlayerShip())
				{
					PLPlayer playerForPhotonPlayer = PLServer.GetPlayerForPhotonPlayer(pmi.sender);
					if (playerForPhotonPlayer != null && playerForPhotonPlayer.TeamID == 0 && !playerForPhotonPlayer.IsBot)
					{
						PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
						if (cachedFriendlyPlayerOfClass != null && playerForPhotonPlayer != cachedFriendlyPlayerOfClass)
						{
							PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
							{
								"[PL] has attempted to extract: " + plshipComponent.Name,
								playerForPhotonPlayer.GetPlayerID(),
								PLServer.Instance.GetEstimatedServerMs() + 6000,
								true
							});
						}
					}
				}
				// Proceeds only if the cargo slot has a free place; with a full hold only the log
				// entry and the notice happen, and the index is kept.
				PLSlot slot = this.MyStats.GetSlot(ESlotType.E_COMP_CARGO);
				if (slot != null && slot.Count < slot.MaxItems)
				{
					// The selection is cleared before the roll, so the next UI refresh has to
					// choose again.
					this.SalvageComp_ID = -1;
					// Random.value is compared with the success rate: at a rate of 0.7, a roll of
					// 0.42 succeeds and 0.85 fails. On success a new component built from the hash
					// goes to cargo and the target's copy is removed by NetID. On failure the
					// target's hull is set to 0 and DestroySelf is called with this ship passed
					// in.
					if (UnityEngine.Random.value < plshipComponent.GetSalvageSuccessRate(this.MyStats.SalvageStabilityPercent))
					{
						this.MyStats.AddShipComponent(PLShipComponent.CreateShipComponentFromHash((int)plshipComponent.getHash()), -1, ESlotType.E_COMP_CARGO);
						targetSalvageShip.MyStats.RemoveShipComponentByNetID(plshipComponent.NetID);
						targetSalvageShip.DropScrap = false;
						return;
					}
					targetSalvageShip.MyStats.HullCurrent = 0f;
					targetSalvageShip.DestroySelf(this);
				}
			}
		}
	}

	[PunRPC]
	public virtual void SalvageNext()
	{
		// No bounds check here; UpdateSalvageUI wraps the value.
		this.SalvageComp_ID++;
	}

	[PunRPC]
	public virtual void SalvagePrev()
	{
		this.SalvageComp_ID--;
	}

	/// <summary>
	/// Rebuilds the list at most once per second and otherwise returns the same shared list object.
	/// The list isn't tied to one target, so a target change within that second still returns the
	/// last contents. The build order sets the indexes: reactor, shield, then every warp, CPU,
	/// turret and program part, and last the extractor. Nulls and parts whose success rate is below
	/// 0.1 are removed.
	/// </summary>
	private List<PLShipComponent> GetSalvageableComponents()
	{
		PLShipInfoBase targetSalvageShip = this.GetTargetSalvageShip();
		if (targetSalvageShip == null || targetSalvageShip.MyStats == null)
		{
			return null;
		}
		if (Time.time - this.m_lastCachedSalvageableComponentsTime > 1f)
		{
			this.m_lastCachedSalvageableComponentsTime = Time.time;
			this.m_CachedSalvageableComponents.Clear();
			this.m_CachedSalvageableComponents.Add(targetSalvageShip.MyStats.GetShipComponent<PLReactor>(ESlotType.E_COMP_REACTOR, false));
			this.m_CachedSalvageableComponents.Add(targetSalvageShip.MyStats.GetShipComponent<PLShieldGenerator>(ESlotType.E_COMP_SHLD, false));
			this.m_CachedSalvageableComponents.AddRange(targetSalvageShip.MyStats.GetComponentsOfType(ESlotType.E_COMP_WARP, false));
			this.m_CachedSalvageableComponents.AddRange(targetSalvageShip.MyStats.GetComponentsOfType(ESlotType.E_COMP_CPU, false));
			this.m_CachedSalvageableComponents.AddRange(targetSalvageShip.MyStats.GetComponentsOfType(ESlotType.E_COMP_TURRET, false));
			this.m_CachedSalvageableComponents.AddRange(targetSalvageShip.MyStats.GetComponentsOfType(ESlotType.E_COMP_PROGRAM, false));
			this.m_CachedSalvageableComponents.Add(targetSalvageShip.MyStats.GetShipComponent<PLExtractor>(ESlotType.E_COMP_SALVAGE_SYSTEM, false));
			this.m_CachedSalvageableComponents.RemoveAll((PLShipComponent item) => item == null || item.GetSalvageSuccessRate(this.MyStats.SalvageStabilityPercent) < 0.1f);
		}
		return this.m_CachedSalvageableComponents;
	}

	/// <summary>
	/// Builds up to four instrument panels, each only if its root exists. Each panel has a health
	/// bar at y 48 and power bars stacked down from y -60 in steps of 22. The IDs index
	/// PowerPercent_SysIntConduits: science 0 to 4, engineering 5 to 8, main turret 10, turrets 11
	/// onward and auto turrets 15.
	/// </summary>
	private void CreateShipInstUIs()
	{
		this.SysInstUIRoots.Clear();
		if (this.ScienceLabInstUIRoot != null)
		{
			GameObject gameObject = this.CreateSysIntUI(this.ScienceLabInstUIRoot.transform, Color.green, "SCIENCE LAB");
			this.SysInstUIRoots.Add(gameObject);
			this.SysHealthBar_Science = this.CreateSystemHealthBar(gameObject.transform, new Vector3(0f, 48f, 0f), Color.green);
			this.SysHealthBar_Science_Rect = this.SysHealthBar_Science.GetComponent<RectTransform>();
			float num = -60f;
			this.CreatePowerBar(gameObject.transform, new Vector3(0f, num, 0f), "Sensors", 0, Color.green);
			num -= 22f;
			this.CreatePowerBar(gameObject.transform, new Vector3(0f, num, 0f), "Sensor Dish", 1, Color.green);
			num -= 22f;
			this.CreatePowerBar(gameObject.transform, new Vector3(0f, num, 0f), "Shield Processors", 2, Color.green);
			num -= 22f;
			this.CreatePowerBar(gameObject.transform, new Vector3(0f, num, 0f), "Other Processors", 3, Color.green);
			num -= 22f;
			this.CreatePowerBar(gameObject.transform, new Vector3(0f, num, 0f), "Cloaking System", 4, Color.green);
			num -= 22f;
		}
		if (this.WeaponsInstUIRoot != null)
		{
			GameObject gameObject2 = this.CreateSysIntUI(this.WeaponsInstUIRoot.transform, Color.red, "WEAPONS");
			this.SysInstUIRoots.Add(gameObject2);
			this.SysHealthBar_Weapons = this.CreateSystemHealthBar(gameObject2.transform, new Vector3(0f, 48f, 0f), Color.red);
			this.SysHealthBar_Weapons_Rect = this.SysHealthBar_Weapons.GetComponent<RectTransform>();
			float num2 = -60f;
			this.CreatePowerBar(gameObject2.transform, new Vector3(0f, num2, 0f), "Main Turret", 10, Color.red);
			num2 -= 22f;
			PLSlot slot = this.MyStats.GetSlot(ESlotType.E_COMP_TURRET);
			// There is one bar per turret slot place: with MaxItems 3 the IDs are 11, 12 and 13 at
			// y -82, -104 and -126.
			for (int i = 0; i < slot.MaxItems; i++)
			{
				this.CreatePowerBar(gameObject2.transform, new Vector3(0f, num2, 0f), "Turret", 11 + i, Color.red);
				num2 -= 22f;
			}
			PLSlot slot2 = this.MyStats.GetSlot(ESlotType.E_COMP_AUTO_TURRET);
			// The auto-turret bar is made only when that slot can hold items.
			if (slot2.MaxItems > 0)
			{
				this.CreatePowerBar(gameObject2.transform, new Vector3(0f, num2, 0f), "Auto Turrets", 15, Color.red);
				num2 -= 22f;
			}
		}
		if (this.EngInstUIRoot != null)
		{
			Color color = new Color(1f, 0.6f, 0f);
			GameObject gameObject3 = this.CreateSysIntUI(this.EngInstUIRoot.transform, color, "ENGINEERING");
			this.SysInstUIRoots.Add(gameObject3);
			this.SysHealthBar_Eng = this.CreateSystemHealthBar(gameObject3.transform, new Vector3(0f, 48f, 0f), color);
			this.SysHealthBar_Eng_Rect = this.SysHealthBar_Eng.GetComponent<RectTransform>();
			float num3 = -60f;
			this.CreatePowerBar(gameObject3.transform, new Vector3(0f, num3, 0f), "Main Thrusters", 5, color);
			num3 -= 22f;
			this.CreatePowerBar(gameObject3.transform, new Vector3(0f, num3, 0f), "Rotational Thrusters", 6, color);
			num3 -= 22f;
			this.CreatePowerBar(gameObject3.transform, new Vector3(0f, num3, 0f), "Maneuver Thrusters", 7, color);
			num3 -= 22f;
			this.CreatePowerBar(gameObject3.transform, new Vector3(0f, num3, 0f), "Warp Drive", 8, color);
			num3 -= 22f;
		}
		if (this.LifeSupportInstUIRoot != null)
		{
			// Life support gets a health bar but no power bars.
			Color magenta = Color.magenta;
			GameObject gameObject4 = this.CreateSysIntUI(this.LifeSupportInstUIRoot.transform, magenta, "LIFE SUPPORT");
			this.SysInstUIRoots.Add(gameObject4);
			this.SysHealthBar_LifeSupport = this.CreateSystemHealthBar(gameObject4.transform, new Vector3(0f, 48f, 0f), magenta);
			this.SysHealthBar_LifeSupport_Rect = this.SysHealthBar_LifeSupport.GetComponent<RectTransform>();
		}
	}

	/// <summary>
	/// Slider callback: it acts only when the local player is on this ship's team, storing the time
	/// and value per ID and writing the power percent directly; this method makes no network call.
	/// </summary>
	public void OnSysInstValueChanged(int inID, PLSysIntUISlider slider, float value)
	{
		if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.TeamID == this.TeamID)
		{
			this.m_SysIntConduit_LocalChangeTime[inID] = Time.time;
			this.m_SysIntConduit_LocalChangeValue[inID] = value;
			this.PowerPercent_SysIntConduits[inID] = value;
		}
	}

	/// <summary>
	/// Rejects a null array or an out-of-range ID before writing. On the master client, notices are
	/// limited per sender to one every 1.5 s: changes at 10, 10.8 and 12 s send notices at 10 and
	/// 12 only.
	/// </summary>
	[PunRPC]
	public virtual void ServerOnSysInstValueChanged(int inID, float value, PhotonMessageInfo pmi)
	{
		if (this.PowerPercent_SysIntConduits == null || inID < 0 || inID >= this.PowerPercent_SysIntConduits.Length)
		{
			return;
		}
		this.PowerPercent_SysIntConduits[inID] = value;
		if (PhotonNetwork.isMasterClient)
		{
			PLPlayer playerForPhotonPlayer = PLServer.GetPlayerForPhotonPlayer(pmi.sender);
			if (playerForPhotonPlayer != null && playerForPhotonPlayer.TeamID == 0 && !playerForPhotonPlayer.IsBot)
			{
				PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
				if (cachedFriendlyPlayerOfClass != null && playerForPhotonPlayer != cachedFriendlyPlayerOfClass && Time.time - playerForPhotonPlayer.lastServerOnSysInstValueChanged_NotificationSentTime > 1.5f)
				{
					playerForPhotonPlayer.lastServerOnSysInstValueChanged_NotificationSentTime = Time.time;
					PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
					{
						"[PL] has changed component power settings",
						playerForPhotonPlayer.GetPlayerID(),
						PLServer.Instance.GetEstimatedServerMs() + 6000,
						true
					});
				}
			}
		}
	}

	/// <summary>
	/// Builds one slider under parent in code: a root with scale 0.2 anchored at the top center at
	/// pos, a 350 by 80 slider, stretched fill and usage images, a 20 by 20 triangle handle and a
	/// 280 by 70 label. It records the bar in AllSysIntPowerBars and returns it.
	/// </summary>
	private PLSysInstPowerBarUI CreatePowerBar(Transform parent, Vector3 pos, string inName, int inID, Color powerColor)
	{
		GameObject gameObject = new GameObject("PowerBarRoot", new Type[]
		{
			typeof(RectTransform),
			typeof(PLSysInstPowerBarUI)
		});
		PLSysInstPowerBarUI newUI = gameObject.GetComponent<PLSysInstPowerBarUI>();
		this.AllSysIntPowerBars.Add(newUI);
		newUI.Ship = this;
		newUI.ID = inID;
		gameObject.transform.SetParent(parent);
		gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1f);
		gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1f);
		gameObject.GetComponent<RectTransform>().anchoredPosition3D = pos;
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.transform.localScale = Vector3.one * 0.2f;
		GameObject gameObject2 = new GameObject("PowerBarSlider", new Type[]
		{
			typeof(PLSysIntUISlider)
		});
		gameObject2.transform.SetParent(gameObject.transform);
		gameObject2.transform.localPosition = Vector3.zero;
		gameObject2.transform.localRotation = Quaternion.identity;
		gameObject2.transform.localScale = Vector3.one;
		newUI.Slider = gameObject2.GetComponent<PLSysIntUISlider>();
		newUI.Slider.UI = newUI;
		// The closure captures this call's inID and newUI, so each slider reports its own conduit
		// ID.
		newUI.Slider.onValueChanged.AddListener(delegate(float value)
		{
			this.OnSysInstValueChanged(inID, newUI.Slider, value);
		});
		newUI.Slider.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 350f);
		newUI.Slider.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 80f);
		gameObject2.transform.localPosition = Vector3.zero;
		GameObject gameObject3 = new GameObject("Fill Area", new Type[]
		{
			typeof(RectTransform)
		});
		gameObject3.transform.SetParent(gameObject2.transform);
		gameObject3.transform.localPosition = Vector3.zero;
		gameObject3.transform.localRotation = Quaternion.identity;
		gameObject3.transform.localScale = Vector3.one;
		gameObject3.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0f, 0f);
		gameObject3.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0f, 0f);
		gameObject3.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0f, 0f);
		gameObject3.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 0f, 0f);
		gameObject3.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0f);
		gameObject3.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 1f);
		gameObject3.transform.localPosition = Vector3.zero;
		newUI.Slider.fillRect = gameObject3.GetComponent<RectTransform>();
		GameObject gameObject4 = new GameObject("Usage", new Type[]
		{
			typeof(Image)
		});
		gameObject4.transform.SetParent(gameObject3.transform);
		gameObject4.transform.localPosition = Vector3.zero;
		gameObject4.transform.localRotation = Quaternion.identity;
		gameObject4.transform.localScale = Vector3.one;
		// Layer 5 is Unity's built-in UI layer.
		gameObject4.layer = 5;
		newUI.Usage = gameObject4.GetComponent<Image>();
		newUI.Usage.sprite = null;
		newUI.Usage.type = Image.Type.Sliced;
		// The usage image takes the panel color at half alpha, while the fill below is white at
		// 0.1 alpha.
		newUI.Usage.color = new Color(powerColor.r, powerColor.g, powerColor.b, 0.5f);
		RectTransform component = newUI.Usage.GetComponent<RectTransform>();
		component.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0f, 0f);
		component.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0f, 0f);
		component.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0f, 0f);
		component.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 0f, 0f);
		component.anchorMin = new Vector2(0f, 0f);
		component.anchorMax = new Vector2(1f, 1f);
		gameObject4.transform.localPosition = Vector3.zero;
		GameObject gameObject5 = new GameObject("Fill", new Type[]
		{
			typeof(Image)
		});
		gameObject5.transform.SetParent(gameObject3.transform);
		gameObject5.transform.localPosition = Vector3.zero;
		gameObject5.transform.localRotation = Quaternion.identity;
		gameObject5.transform.localScale = Vector3.one;
		gameObject5.layer = 5;
		Image component2 = gameObject5.GetComponent<Image>();
		component2.sprite = null;
		component2.type = Image.Type.Sliced;
		component2.color = new Color(1f, 1f, 1f, 0.1f);
		RectTransform component3 = component2.GetComponent<RectTransform>();
		component3.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0f, 0f);
		component3.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0f, 0f);
		component3.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0f, 0f);
		component3.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 0f, 0f);
		component3.anchorMin = new Vector2(0f, 0f);
		gameObject5.transform.localPosition = Vector3.zero;
		component3.anchorMax = new Vector2(1f, 1f);
		GameObject gameObject6 = new GameObject("Handle Area", new Type[]
		{
			typeof(RectTransform)
		});
		gameObject6.transform.SetParent(gameObject2.transform);
		gameObject6.transform.localPosition = Vector3.zero;
		gameObject6.transform.localRotation = Quaternion.identity;
		gameObject6.transform.localScale = Vector3.one;
		newUI.Slider.handleRect = gameObject6.GetComponent<RectTransform>();
		newUI.Slider.handleRect.anchoredPosition3D = Vector3.zero;
		GameObject gameObject7 = new GameObject("PowerBarTriangle", new Type[]
		{
			typeof(Image)
		});
		gameObject7.transform.SetParent(gameObject6.transform);
		gameObject7.transform.localPosition = new Vector3(0f, 48f, 0f);
		gameObject7.transform.localRotation = Quaternion.identity;
		gameObject7.transform.localScale = Vector3.one;
		newUI.Triangle = gameObject7.GetComponent<Image>();
		newUI.Triangle.sprite = PLGlobal.Instance.TriangleSprite;
		newUI.Triangle.type = Image.Type.Simple;
		newUI.Triangle.color = new Color(1f, 1f, 1f, 1f);
		newUI.Triangle.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 20f);
		newUI.Triangle.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 20f);
		gameObject7.transform.localPosition = new Vector3(0f, 48f, 0f);
		// With the triangle as targetGraphic, the slider's state tinting is applied to the handle.
		newUI.Slider.targetGraphic = newUI.Triangle;
		GameObject gameObject8 = new GameObject("PowerBarLabel", new Type[]
		{
			typeof(Text)
		});
		gameObject8.transform.SetParent(gameObject.transform);
		gameObject8.transform.localPosition = new Vector3(0f, 0f, 0f);
		gameObject8.transform.localRotation = Quaternion.identity;
		gameObject8.transform.localScale = Vector3.one;
		newUI.Name = gameObject8.GetComponent<Text>();
		newUI.Name.font = PLGlobal.Instance.MainFont;
		newUI.Name.resizeTextMaxSize = 32;
		newUI.Name.resizeTextMinSize = 20;
		newUI.Name.resizeTextForBestFit = true;
		newUI.Name.alignment = TextAnchor.MiddleCenter;
		// The label ignores raycasts, so pointer input passes through to the slider.
		newUI.Name.raycastTarget = false;
		newUI.Name.text = inName;
		newUI.Name.color = new Color(1f, 1f, 1f, 1f);
		newUI.Name.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 280f);
		newUI.Name.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 70f);
		gameObject8.transform.localPosition = new Vector3(0f, 0f, 0f);
		return newUI;
	}

	private IEnumerator LateSetupFill(RectTransform inTransform)
	{
		for (;;)
		{
			yield return new WaitForSeconds(3f);
			yield return new WaitForEndOfFrame();
		}
	}
}
