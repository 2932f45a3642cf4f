/*
 * Builds a world-space salvage panel on the ship's UI canvas, chooses which ship counts as the
 * salvage target, and handles cloaking-panel switch pulls over Photon. CreateSalvageOpUIs creates
 * the panel once and stores its text, image and button components in fields that other code fills
 * in later. Its button handlers either send RPCs to the master client or, for next/prev on the
 * master, call the handlers directly. GetTargetSalvageShip keeps a result that is refreshed at
 * most once a second, filtering candidates with IsValidSalvageTarget and ordering them with
 * SortShipsByTagID. The three cloaking RPCs move the panel switches on every client that receives
 * them, and on the master client they also notify one crew member.
 */
using System;
using System.Collections.Generic;
using Photon;
using UnityEngine;
using UnityEngine.UI;

public partial class PLShipInfo : PLShipInfoBase
{
	/// <summary>
	/// Builds the whole salvage panel under worldUiCanvas and keeps references to its parts in
	/// fields. Child positions and sizes are in the panel's own units: the panel is 400 by 600, so
	/// y ranges from -300 to 300.
	/// </summary>
	private void CreateSalvageOpUIs()
	{
		// With no SalvageOpUIWorldRoot nothing is built, and SalvageUIRoot and the Salvage_*
		// fields keep whatever values they had, which may be null.
		if (this.SalvageOpUIWorldRoot == null)
		{
			return;
		}
		GameObject gameObject = new GameObject("SalvageOpUI", new Type[]
		{
			typeof(Image)
		});
		gameObject.transform.SetParent(this.worldUiCanvas.transform);
		// Dividing by 0.02 is the same as multiplying by 50, which matches the ×50 scale on the
		// next lines. For example, a root local x of 1.5 becomes 75.
		gameObject.transform.localPosition = this.SalvageOpUIWorldRoot.localPosition / 0.02f;
		gameObject.transform.localRotation = this.SalvageOpUIWorldRoot.localRotation;
		gameObject.transform.localScale = this.SalvageOpUIWorldRoot.localScale * 50f;
		// Layer 5 is Unity's built-in UI layer.
		gameObject.layer = 5;
		this.SalvageUIRoot = gameObject;
		Image component = gameObject.GetComponent<Image>();
		// Multiplying a Color scales all four channels, alpha included. This gives (0.4, 0.4, 0.4,
		// 0.4), a translucent grey backdrop.
		component.color = Color.white * 0.4f;
		gameObject.GetComponent<RectTransform>().anchoredPosition3D = gameObject.transform.localPosition;
		gameObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 400f);
		gameObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 600f);
		gameObject.transform.localPosition = this.SalvageOpUIWorldRoot.localPosition / 0.02f;
		// CreateSalvageOpSHIPUI gets the new panel before any of the children below are added.
		this.CreateSalvageOpSHIPUI(gameObject);
		GameObject gameObject2 = new GameObject("Label", new Type[]
		{
			typeof(Text)
		});
		gameObject2.transform.SetParent(gameObject.transform);
		gameObject2.transform.localPosition = new Vector3(0f, 260f, 0f);
		gameObject2.transform.localRotation = Quaternion.identity;
		// The text is built large and scaled to a quarter. The 1600-wide rect therefore covers
		// 1600 × 0.25 = 400 panel units, the full panel width, and y = 260 places it near the top
		// edge at 300.
		gameObject2.transform.localScale = Vector3.one * 0.25f;
		gameObject2.GetComponent<RectTransform>().anchoredPosition3D = gameObject2.transform.localPosition;
		gameObject2.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 1600f);
		gameObject2.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 150f);
		Text component2 = gameObject2.GetComponent<Text>();
		this.Salvage_ExtractorName = component2;
		component2.font = PLGlobal.Instance.MainFont;
		component2.resizeTextMaxSize = 90;
		component2.resizeTextMinSize = 10;
		component2.resizeTextForBestFit = true;
		component2.alignment = TextAnchor.MiddleCenter;
		component2.raycastTarget = false;
		component2.text = string.Empty;
		component2.color = Color.white;
		GameObject gameObject3 = new GameObject("compicon", new Type[]
		{
			typeof(RawImage)
		});
		// Salvage_CompIconImage starts with no texture. It is a 64 by 64 slot placed between the
		// title at 260 and the component name at 20.
		this.Salvage_CompIconImage = gameObject3.GetComponent<RawImage>();
		this.Salvage_CompIconImage.transform.SetParent(gameObject.transform);
		this.Salvage_CompIconImage.transform.localPosition = new Vector3(0f, 180f, 0f);
		this.Salvage_CompIconImage.transform.localRotation = Quaternion.identity;
		this.Salvage_CompIconImage.transform.localScale = Vector3.one;
		this.Salvage_CompIconImage.gameObject.layer = 5;
		this.Salvage_CompIconImage.GetComponent<RectTransform>().anchoredPosition3D = this.Salvage_CompIconImage.transform.localPosition;
		this.Salvage_CompIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 64f);
		this.Salvage_CompIconImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 64f);
		GameObject gameObject4 = new GameObject("SHIPCOMP_NAME", new Type[]
		{
			typeof(Text)
		});
		gameObject4.transform.SetParent(gameObject.transform);
		gameObject4.transform.localPosition = new Vector3(0f, 20f, 0f);
		gameObject4.transform.localRotation = Quaternion.identity;
		// At a quarter scale, this 1300 by 800 rect covers about 325 by 200 panel units.
		gameObject4.transform.localScale = Vector3.one * 0.25f;
		gameObject4.GetComponent<RectTransform>().anchoredPosition3D = gameObject4.transform.localPosition;
		gameObject4.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 1300f);
		gameObject4.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 800f);
		this.Salvage_ShipCompName = gameObject4.GetComponent<Text>();
		this.Salvage_ShipCompName.font = PLGlobal.Instance.MainFont;
		this.Salvage_ShipCompName.resizeTextMaxSize = 85;
		this.Salvage_ShipCompName.resizeTextMinSize = 10;
		this.Salvage_ShipCompName.resizeTextForBestFit = true;
		// UpperCenter alignment keeps the name anchored to the top of its tall rect, however many
		// lines best-fit produces.
		this.Salvage_ShipCompName.alignment = TextAnchor.UpperCenter;
		this.Salvage_ShipCompName.raycastTarget = false;
		this.Salvage_ShipCompName.text = "SHIPCOMP_NAME";
		this.Salvage_ShipCompName.color = Color.white;
		GameObject gameObject5 = new GameObject("SHIPCOMP_DESC", new Type[]
		{
			typeof(Text)
		});
		gameObject5.transform.SetParent(gameObject.transform);
		gameObject5.transform.localPosition = new Vector3(0f, 40f, 0f);
		gameObject5.transform.localRotation = Quaternion.identity;
		gameObject5.transform.localScale = Vector3.one * 0.25f;
		gameObject5.GetComponent<RectTransform>().anchoredPosition3D = gameObject5.transform.localPosition;
		gameObject5.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 1300f);
		gameObject5.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 350f);
		this.Salvage_ShipCompDesc = gameObject5.GetComponent<Text>();
		this.Salvage_ShipCompDesc.font = PLGlobal.Instance.MainFont;
		this.Salvage_ShipCompDesc.resizeTextMaxSize = 50;
		this.Salvage_ShipCompDesc.resizeTextMinSize = 10;
		this.Salvage_ShipCompDesc.resizeTextForBestFit = true;
		this.Salvage_ShipCompDesc.alignment = TextAnchor.UpperCenter;
		this.Salvage_ShipCompDesc.raycastTarget = false;
		this.Salvage_ShipCompDesc.text = "SHIPCOMP_DESC";
		this.Salvage_ShipCompDesc.color = Color.gray;
		GameObject gameObject6 = new GameObject("SHIPCOMP_STATLEFT", new Type[]
		{
			typeof(Text)
		});
		// Both stat columns are children of the description text, not of the panel. They inherit
		// its 0.25 scale and move with it.
		gameObject6.transform.SetParent(this.Salvage_ShipCompDesc.transform);
		// With both anchors at (0.5, 0), the anchored position below is measured from the
		// bottom-centre of the description rect. The -420 is in description units, which is 105
		// panel units below that edge.
		gameObject6.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0f);
		gameObject6.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0f);
		gameObject6.transform.localRotation = Quaternion.identity;
		gameObject6.transform.localScale = Vector3.one;
		gameObject6.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, -420f, 0f);
		gameObject6.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 1300f);
		gameObject6.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 800f);
		this.Salvage_ShipCompStatLeft = gameObject6.GetComponent<Text>();
		this.Salvage_ShipCompStatLeft.font = PLGlobal.Instance.MainFont;
		this.Salvage_ShipCompStatLeft.resizeTextMaxSize = 64;
		this.Salvage_ShipCompStatLeft.resizeTextMinSize = 10;
		this.Salvage_ShipCompStatLeft.resizeTextForBestFit = true;
		// Left and right stats share the same rect and position. UpperLeft here and UpperRight on
		// the other text are what split them into two columns.
		this.Salvage_ShipCompStatLeft.alignment = TextAnchor.UpperLeft;
		this.Salvage_ShipCompStatLeft.raycastTarget = false;
		this.Salvage_ShipCompStatLeft.text = "SHIPCOMP_STATLEFT";
		this.Salvage_ShipCompStatLeft.color = Color.gray;
		GameObject gameObject7 = new GameObject("SHIPCOMP_STATRIGHT", new Type[]
		{
			typeof(Text)
		});
		gameObject7.transform.SetParent(this.Salvage_ShipCompDesc.transform);
		gameObject7.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0f);
		gameObject7.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0f);
		gameObject7.transform.localRotation = Quaternion.identity;
		gameObject7.transform.localScale = Vector3.one;
		gameObject7.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, -420f, 0f);
		gameObject7.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 1300f);
		gameObject7.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 800f);
		this.Salvage_ShipCompStatRight = gameObject7.GetComponent<Text>();
		this.Salvage_ShipCompStatRight.font = PLGlobal.Instance.MainFont;
		this.Salvage_ShipCompStatRight.resizeTextMaxSize = 64;
		this.Salvage_ShipCompStatRight.resizeTextMinSize = 10;
		this.Salvage_ShipCompStatRight.resizeTextForBestFit = true;
		this.Salvage_ShipCompStatRight.alignment = TextAnchor.UpperRight;
		this.Salvage_ShipCompStatRight.raycastTarget = false;
		this.Salvage_ShipCompStatRight.text = "SHIPCOMP_STATRIGHT";
		this.Salvage_ShipCompStatRight.color = Color.gray;
		GameObject gameObject8 = new GameObject("EXTRACT_BTN", new Type[]
		{
			typeof(Image),
			typeof(Button)
		});
		Button extractBtn = gameObject8.GetComponent<Button>();
		// The button's Image also acts as its target graphic, and ExtractBtnImage keeps it so that
		// other code can restyle the button.
		this.ExtractBtnImage = gameObject8.GetComponent<Image>();
		this.ExtractBtnImage.sprite = PLGlobal.Instance.TabFillSprite;
		this.ExtractBtnImage.type = Image.Type.Sliced;
		this.ExtractBtnImage.transform.SetParent(gameObject.transform);
		extractBtn.transform.localPosition = new Vector3(50f, -250f, 0f);
		extractBtn.transform.localRotation = Quaternion.identity;
		extractBtn.transform.localScale = Vector3.one;
		extractBtn.gameObject.layer = 5;
		extractBtn.GetComponent<RectTransform>().anchoredPosition3D = extractBtn.transform.localPosition;
		extractBtn.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 250f);
		extractBtn.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50f);
		// ColorBlock is a struct, so it has to be copied, changed and assigned back. Changing
		// extractBtn.colors.normalColor in place would not compile.
		ColorBlock colors = extractBtn.colors;
		colors.normalColor = Color.gray;
		extractBtn.colors = colors;
		// Extraction is only requested. The RPC goes to the master client, even when this client
		// is the master, and whatever decides the result runs there.
		extractBtn.onClick.AddListener(delegate()
		{
			// This is a local throttle of one request per 2 seconds, and the timestamp moves only
			// when a request is sent. For example, clicks at 10.0, 11.5 and 12.1 send at 10.0 and
			// 12.1, and the click at 11.5 is dropped.
			if (Time.time - this.LastLocalExtractionAttemptTime > 2f)
			{
				this.LastLocalExtractionAttemptTime = Time.time;
				base.photonView.RPC("AttemptExtraction", PhotonTargets.MasterClient, new object[0]);
			}
		});
		GameObject gameObject9 = new GameObject("ExtractBtnLabel", new Type[]
		{
			typeof(Text)
		});
		gameObject9.transform.SetParent(gameObject8.transform);
		gameObject9.transform.localPosition = new Vector3(0f, 0f, 0f);
		gameObject9.transform.localRotation = Quaternion.identity;
		gameObject9.transform.localScale = Vector3.one;
		Text component3 = gameObject9.GetComponent<Text>();
		component3.alignment = TextAnchor.MiddleCenter;
		component3.resizeTextForBestFit = true;
		component3.resizeTextMinSize = 8;
		component3.resizeTextMaxSize = 18;
		// The label is black, which contrasts with the grey normal colour of the button it sits
		// on.
		component3.color = Color.black;
		component3.raycastTarget = false;
		component3.text = "EXTRACT";
		component3.font = PLGlobal.Instance.MainFont;
		component3.GetComponent<RectTransform>().anchoredPosition3D = component3.transform.localPosition;
		component3.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 200f);
		component3.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50f);
		GameObject gameObject10 = new GameObject("Label", new Type[]
		{
			typeof(Text)
		});
		gameObject10.transform.SetParent(gameObject.transform);
		// This percentage text shares the bottom row (y = -250) with the extract button, on the
		// left side. The button is centred at x = 50.
		gameObject10.transform.localPosition = new Vector3(-130f, -250f, 0f);
		gameObject10.transform.localRotation = Quaternion.identity;
		gameObject10.transform.localScale = Vector3.one * 0.25f;
		gameObject10.GetComponent<RectTransform>().anchoredPosition3D = gameObject10.transform.localPosition;
		gameObject10.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 1300f);
		gameObject10.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 800f);
		Text component4 = gameObject10.GetComponent<Text>();
		this.Salvage_PercentLabel = component4;
		component4.font = PLGlobal.Instance.MainFont;
		component4.resizeTextMaxSize = 150;
		component4.resizeTextMinSize = 10;
		component4.resizeTextForBestFit = true;
		component4.alignment = TextAnchor.MiddleCenter;
		component4.raycastTarget = false;
		component4.text = "60%";
		component4.color = Color.white;
		GameObject gameObject11 = new GameObject("next_BTN", new Type[]
		{
			typeof(Image),
			typeof(Button)
		});
		Button component5 = gameObject11.GetComponent<Button>();
		this.Salvage_CompRightBtn = component5;
		Image component6 = gameObject11.GetComponent<Image>();
		// Both arrows use the same triangle sprite. The ±90° rotations below turn it in opposite
		// directions for next and prev.
		component6.sprite = PLGlobal.Instance.TriangleSprite;
		component6.type = Image.Type.Sliced;
		component6.transform.SetParent(gameObject.transform);
		component5.transform.localPosition = new Vector3(120f, 180f, 0f);
		component5.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
		component5.transform.localScale = Vector3.one * 0.65f;
		component5.gameObject.layer = 5;
		component5.GetComponent<RectTransform>().anchoredPosition3D = component5.transform.localPosition;
		component5.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 50f);
		component5.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50f);
		ColorBlock colors2 = component5.colors;
		colors2.normalColor = Color.gray;
		component5.colors = colors2;
		// The timestamp is written before anything else, on every client, master included.
		component5.onClick.AddListener(delegate()
		{
			this.LastLocalSalvageCompIDChangedTime = Time.time;
			// A non-master client bumps SalvageComp_ID itself right away and then asks the master
			// to run SalvageNext. The master runs SalvageNext directly.
			if (!PhotonNetwork.isMasterClient)
			{
				this.SalvageComp_ID++;
				base.photonView.RPC("SalvageNext", PhotonTargets.MasterClient, new object[0]);
				return;
			}
			this.SalvageNext();
		});
		GameObject gameObject12 = new GameObject("nextBtnLabel", new Type[]
		{
			typeof(Text)
		});
		gameObject12.transform.SetParent(gameObject11.transform);
		gameObject12.transform.localPosition = new Vector3(-35f, 0f, 0f);
		// The label's -90° cancels the button's +90°, so the net rotation is zero and the text
		// stays level. The -35 offset is in the button's rotated frame.
		gameObject12.transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
		gameObject12.transform.localScale = Vector3.one;
		Text component7 = gameObject12.GetComponent<Text>();
		component7.alignment = TextAnchor.MiddleCenter;
		component7.resizeTextForBestFit = false;
		component7.fontSize = 24;
		component7.color = Color.white;
		component7.raycastTarget = false;
		component7.text = "next";
		component7.font = PLGlobal.Instance.MainFont;
		component7.GetComponent<RectTransform>().anchoredPosition3D = component7.transform.localPosition;
		component7.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 200f);
		component7.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50f);
		GameObject gameObject13 = new GameObject("prev_BTN", new Type[]
		{
			typeof(Image),
			typeof(Button)
		});
		Button component8 = gameObject13.GetComponent<Button>();
		this.Salvage_CompLeftBtn = component8;
		Image component9 = gameObject13.GetComponent<Image>();
		component9.sprite = PLGlobal.Instance.TriangleSprite;
		component9.type = Image.Type.Sliced;
		component9.transform.SetParent(gameObject.transform);
		component8.transform.localPosition = new Vector3(-120f, 180f, 0f);
		component8.transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
		component8.transform.localScale = Vector3.one * 0.65f;
		component8.gameObject.layer = 5;
		component8.GetComponent<RectTransform>().anchoredPosition3D = component8.transform.localPosition;
		component8.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 50f);
		component8.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50f);
		ColorBlock colors3 = component8.colors;
		colors3.normalColor = Color.gray;
		component8.colors = colors3;
		// This mirrors the next button: the timestamp is written first, a non-master client
		// decrements the ID itself and sends SalvagePrev, and the master calls SalvagePrev
		// directly.
		component8.onClick.AddListener(delegate()
		{
			this.LastLocalSalvageCompIDChangedTime = Time.time;
			if (!PhotonNetwork.isMasterClient)
			{
				this.SalvageComp_ID--;
				base.photonView.RPC("SalvagePrev", PhotonTargets.MasterClient, new object[0]);
				return;
			}
			this.SalvagePrev();
		});
		GameObject gameObject14 = new GameObject("prevBtnLabel", new Type[]
		{
			typeof(Text)
		});
		gameObject14.transform.SetParent(gameObject13.transform);
		gameObject14.transform.localPosition = new Vector3(35f, 0f, 0f);
		// The +90° cancels the button's -90° rotation, and the +35 offset mirrors the next label's
		// -35.
		gameObject14.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
		gameObject14.transform.localScale = Vector3.one;
		Text component10 = gameObject14.GetComponent<Text>();
		component10.alignment = TextAnchor.MiddleCenter;
		component10.resizeTextForBestFit = false;
		component10.fontSize = 24;
		component10.color = Color.white;
		component10.raycastTarget = false;
		component10.text = "prev";
		component10.font = PLGlobal.Instance.MainFont;
		component10.GetComponent<RectTransform>().anchoredPosition3D = component10.transform.localPosition;
		component10.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 200f);
		component10.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50f);
	}

	/// <summary>
	/// A ship qualifies if it has no team (TeamID -1) or is abandoned. It must also not be a
	/// ship-info base and not be this ship. The caller must pass a non-null ship.
	/// </summary>
	private bool IsValidSalvageTarget(PLShipInfoBase shipInfoBase)
	{
		return (shipInfoBase.TeamID == -1 || shipInfoBase.IsAbandoned()) && !shipInfoBase.IsShipInfoBase && shipInfoBase != this;
	}

	/// <summary>
	/// Orders ships by ascending TagID for List.Sort. Ties compare equal, so their relative order
	/// after sorting is not guaranteed.
	/// </summary>
	public static int SortShipsByTagID(PLShipInfoBase a, PLShipInfoBase b)
	{
		return a.TagID.CompareTo(b.TagID);
	}

	/// <summary>
	/// Returns the cached target and recomputes it only when more than a second has passed since
	/// the last recompute. Between recomputes it can return a ship that has since become invalid or
	/// been destroyed.
	/// </summary>
	private PLShipInfoBase GetTargetSalvageShip()
	{
		if (Time.time - this.lastTargetSalvageShipSetTime > 1f)
		{
			this.lastTargetSalvageShipSetTime = Time.time;
			// Clearing first means a failed search leaves null rather than the previous target.
			this.cachedTargetSalvageShip = null;
			if (PLEncounterManager.Instance.PlayerShip != null)
			{
				// The player ship's current target takes priority, provided it passes
				// IsValidSalvageTarget.
				this.cachedTargetSalvageShip = PLEncounterManager.Instance.PlayerShip.TargetShip;
			}
			if (this.cachedTargetSalvageShip != null && !this.IsValidSalvageTarget(this.cachedTargetSalvageShip))
			{
				this.cachedTargetSalvageShip = null;
			}
			// Fallback: pick the valid ship with the lowest TagID. For example, with TagIDs 5, 2
			// and 9, where 2 is invalid, ship 5 is chosen.
			if (this.cachedTargetSalvageShip == null)
			{
				// sortedShips is a reused field, so it has to be cleared before each refill.
				this.sortedShips.Clear();
				this.sortedShips.AddRange(PLEncounterManager.Instance.AllShips.Values);
				// Ships with TagID -1 never take part in the fallback, even if they would
				// otherwise be valid targets.
				this.sortedShips.RemoveAll((PLShipInfoBase item) => item == null || item.TagID == -1);
				this.sortedShips.Sort(new Comparison<PLShipInfoBase>(PLShipInfo.SortShipsByTagID));
				// The loop stops at the first valid ship. If none qualifies, the cached value
				// stays null until the next refresh.
				using (List<PLShipInfoBase>.Enumerator enumerator = this.sortedShips.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						PLShipInfoBase plshipInfoBase = enumerator.Current;
						if (plshipInfoBase != null && this.IsValidSalvageTarget(plshipInfoBase))
						{
							this.cachedTargetSalvageShip = plshipInfoBase;
							break;
						}
					}
				}
			}
		}
		return this.cachedTargetSalvageShip;
	}

	/// <summary>
	/// Runs on every client that receives it and moves this ship's cloaking panel switches. Only
	/// the master client goes on to send a notification.
	/// </summary>
	[PunRPC]
	public void CloakingSystemPanel_PullSwitchOne(int playerID)
	{
		if (this.CloakingPanel != null)
		{
			this.CloakingPanel.PullSwitchOneAll();
			if (PLServer.Instance != null && PhotonNetwork.isMasterClient)
			{
				PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(playerID);
				// A notification is sent only for a non-bot player on team 0. It goes to the
				// cached friendly player of class 0, and is skipped when that player is the one
				// who pulled the switch.
				if (playerFromPlayerID != null && playerFromPlayerID.TeamID == 0 && !playerFromPlayerID.IsBot)
				{
					PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
					if (cachedFriendlyPlayerOfClass != null && playerFromPlayerID != cachedFriendlyPlayerOfClass)
					{
						// The third argument is the estimated server time plus 6000 ms, so the
						// notification has an end time 6 seconds after it is sent.
						PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
						{
							"[PL] has begun to prime the cloaking system",
							playerFromPlayerID.GetPlayerID(),
							PLServer.Instance.GetEstimatedServerMs() + 6000,
							true
						});
					}
				}
			}
		}
	}

	/// <summary>
	/// Same flow as the first-switch RPC, but it calls PullSwitchTwo_Cancel_All and sends a
	/// cancellation message.
	/// </summary>
	[PunRPC]
	public void CloakingSystemPanel_PullSwitchTwo_CancelPriming(int playerID)
	{
		if (this.CloakingPanel != null)
		{
			// The panel state changes on every receiving client, whatever the sender's team.
			this.CloakingPanel.PullSwitchTwo_Cancel_All();
			if (PLServer.Instance != null && PhotonNetwork.isMasterClient)
			{
				PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(playerID);
				if (playerFromPlayerID != null && playerFromPlayerID.TeamID == 0 && !playerFromPlayerID.IsBot)
				{
					PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
					if (cachedFriendlyPlayerOfClass != null && playerFromPlayerID != cachedFriendlyPlayerOfClass)
					{
						PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
						{
							"[PL] has cancelled priming the cloaking system",
							playerFromPlayerID.GetPlayerID(),
							PLServer.Instance.GetEstimatedServerMs() + 6000,
							true
						});
					}
				}
			}
		}
	}

	/// <summary>
	/// Same flow again, for activation. It calls PullSwitchTwoAll, and the master sends the
	/// activation message under the same team, bot and recipient checks.
	/// </summary>
	[PunRPC]
	public void CloakingSystemPanel_PullSwitchTwo(int playerID)
	{
		if (this.CloakingPanel != null)
		{
			this.CloakingPanel.PullSwitchTwoAll();
			if (PLServer.Instance != null && PhotonNetwork.isMasterClient)
			{
				PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(playerID);
				if (playerFromPlayerID != null && playerFromPlayerID.TeamID == 0 && !playerFromPlayerID.IsBot)
				{
					PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
					if (cachedFriendlyPlayerOfClass != null && playerFromPlayerID != cachedFriendlyPlayerOfClass)
					{
						// Like the other two cloaking notifications, this is sent only to the
						// class-0 player's Photon player, not to every client.
						PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
						{
							"[PL] has activated the cloaking system",
							playerFromPlayerID.GetPlayerID(),
							PLServer.Instance.GetEstimatedServerMs() + 6000,
							true
						});
					}
				}
			}
		}
	}
}
