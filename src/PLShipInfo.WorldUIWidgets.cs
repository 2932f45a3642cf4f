/*
 * Builds a ship's world-space UI pieces from GameObjects made in code, and handles the networked
 * crew-reputation reveal. Each builder adds Image or Text components, puts the objects on the UI
 * layer and sizes their RectTransforms with fixed numbers. It then either returns the piece a
 * caller must keep updating or stores it in a field of this class: DialogueOutlines,
 * SalvageShipUIRoot, Salvage_ShipName or SysInstUI_SubTransformRoomAreas. Most builders read their
 * sprite or font from PLGlobal.Instance, so that must exist before they run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class PLShipInfo : PLShipInfoBase
{
    /// <summary>
    /// Runs on each client that gets the RPC: sets the shared reveal flag and clears hostile-ship
    /// state on the other ships. Only the master client, and only for the player's ship, goes on to
    /// send a notification about who clicked.
    /// </summary>
    [PunRPC]
	public virtual void RevealCrewRepClicked(PhotonMessageInfo pmi)
	{
		PLServer.Instance.IsCrewRepRevealed = true;
		// Null entries and this ship are skipped, so the ship handling the RPC keeps its own
		// hostile list.
		foreach (PLShipInfoBase plshipInfoBase in PLEncounterManager.Instance.AllShips.Values)
		{
			if (plshipInfoBase != null && plshipInfoBase != this)
			{
				plshipInfoBase.ClearHostileShips(true);
			}
		}
		if (PLServer.Instance != null && PhotonNetwork.isMasterClient && this.GetIsPlayerShip())
		{
			// pmi.sender is the client that sent the RPC, so the notification names whoever
			// clicked rather than the local player.
			PLPlayer playerForPhotonPlayer = PLServer.GetPlayerForPhotonPlayer(pmi.sender);
			if (playerForPhotonPlayer != null)
			{
				// Only human players on team 0 trigger the notice; bots and other teams still set
				// the flag but notify nobody.
				if (playerForPhotonPlayer.TeamID == 0 && !playerForPhotonPlayer.IsBot)
				{
					PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
					// The notice goes to the cached friendly player of class 0, and is skipped
					// when that player is the one who clicked.
					if (cachedFriendlyPlayerOfClass != null && playerForPhotonPlayer != cachedFriendlyPlayerOfClass)
					{
						// The arguments are the message, the clicker's player ID, a time 6000 ms
						// past the estimated server time, and true.
						PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[] {
							string.Format("[PL] has revealed the crew's reputation", new object[0]),
							playerForPhotonPlayer.GetPlayerID(),
							PLServer.Instance.GetEstimatedServerMs() + 6000,
							true
						});
					}
				}
			}
		}
	}

	/// <summary>
	/// Adds one sliced, semi-transparent outline image, 600 by 300 units, under parent at offset.
	/// The sprite is taken from the caller rather than from PLGlobal.
	/// </summary>
	private void CreateOutlineObject(Transform parent, Sprite sprite, Vector3 offset, float alpha)
	{
		GameObject gameObject = new GameObject("DialogueChoiceBG", new Type[] { typeof(Image) });
		gameObject.transform.SetParent(parent);
		gameObject.transform.localPosition = offset;
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.transform.localScale = Vector3.one;
		// Layer 5 is Unity's built-in UI layer.
		gameObject.layer = 5;
		Image image = gameObject.GetComponent<Image>();
		image.sprite = sprite;
		image.type = Image.Type.Sliced;
		// Only alpha varies; RGB stays white, so the sprite shows in its own colours.
		image.color = new Color(1f, 1f, 1f, alpha);
		image.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 600f);
		image.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 300f);
		image.transform.localPosition = offset;
		// Each outline is appended to DialogueOutlines, so the list grows by one per call and the
		// caller tracks every outline there.
		this.DialogueOutlines.Add(image);
	}

	/// <summary>
	/// Builds a three-part bar under parent and returns only the fill image, which the caller
	/// resizes to show health.
	/// </summary>
	private Image CreateSystemHealthBar(Transform parent, Vector3 pos, Color color)
	{
		// The outer coloured frame is 224 by 49, 2 units wider on each side than the 220 by 45
		// dark background. At a scale of 0.25 that leaves a 0.5-unit coloured rim in parent space.
		GameObject gameObject = new GameObject("HealthBarBGBG", new Type[] { typeof(Image) });
		gameObject.transform.SetParent(parent.transform);
		gameObject.transform.localPosition = pos;
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.transform.localScale = Vector3.one * 0.25f;
		gameObject.layer = 5;
		Image image = gameObject.GetComponent<Image>();
		image.sprite = PLGlobal.Instance.TabFillSprite;
		image.type = Image.Type.Sliced;
		image.color = color;
		image.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 224f);
		image.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 49f);
		gameObject.transform.localPosition = pos;
		// It is created after the frame as a sibling under the same parent, so Unity UI draws it
		// on top and only the rim of the frame shows.
		GameObject gameObject2 = new GameObject("HealthBarBG", new Type[] { typeof(Image) });
		gameObject2.transform.SetParent(parent.transform);
		gameObject2.transform.localPosition = pos;
		gameObject2.transform.localRotation = Quaternion.identity;
		gameObject2.transform.localScale = Vector3.one * 0.25f;
		gameObject2.layer = 5;
		Image image2 = gameObject2.GetComponent<Image>();
		image2.sprite = PLGlobal.Instance.TabFillSprite;
		image2.type = Image.Type.Sliced;
		image2.color = new Color(0.1f, 0.1f, 0.1f, 1f);
		image2.GetComponent<RectTransform>().anchoredPosition3D = pos;
		image2.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 220f);
		image2.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 45f);
		GameObject gameObject3 = new GameObject("HealthBar", new Type[] { typeof(Image) });
		// The fill is a child of the dark background, so it inherits its position and 0.25 scale.
		gameObject3.transform.SetParent(gameObject2.transform);
		gameObject3.transform.localPosition = Vector3.zero;
		gameObject3.transform.localRotation = Quaternion.identity;
		gameObject3.transform.localScale = Vector3.one;
		gameObject3.layer = 5;
		Image image3 = gameObject3.GetComponent<Image>();
		image3.sprite = PLGlobal.Instance.TabFillSprite;
		image3.type = Image.Type.Sliced;
		image3.color = color;
		// Pivot and anchors sit at the left-middle, so setting a smaller width on the returned
		// image shrinks the fill toward the left edge. A width of 110 covers the left half.
		image3.GetComponent<RectTransform>().pivot = new Vector2(0f, 0.5f);
		image3.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0.5f);
		image3.GetComponent<RectTransform>().anchorMax = new Vector2(0f, 0.5f);
		image3.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
		image3.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 220f);
		image3.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 45f);
		return image3;
	}

	/// <summary>
	/// Builds a dark 100 by 160 panel with a tinted header and a coloured label, and returns the
	/// panel root. worldUIRoot supplies only its transform values; the panel is parented to
	/// worldUiCanvas.
	/// </summary>
	private GameObject CreateSysIntUI(Transform worldUIRoot, Color color, string text)
	{
		GameObject gameObject = new GameObject("SysUI", new Type[] { typeof(Image) });
		gameObject.transform.SetParent(worldUiCanvas.transform);
		// Dividing by 0.02 multiplies the root's local position by 50, so a root at (1, 2, 0)
		// gives (50, 100, 0). The scale is multiplied by the same 50.
		gameObject.transform.localPosition = worldUIRoot.localPosition / 0.02f;
		gameObject.transform.localRotation = worldUIRoot.localRotation;
		gameObject.transform.localScale = worldUIRoot.localScale * 50f;
		gameObject.layer = 5;
		// The panel's room area is recorded against its new transform. Each call creates a fresh
		// transform, so it adds a new key rather than overwriting one.
		SysInstUI_SubTransformRoomAreas[gameObject.transform] = GetRoomAreaForTransform(gameObject.transform);
		Image image = gameObject.GetComponent<Image>();
		image.sprite = PLGlobal.Instance.TabFillSprite;
		image.type = Image.Type.Sliced;
		image.color = new Color(0f, 0f, 0f, 0.8f);
		image.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 100f);
		image.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 160f);
		gameObject.transform.localPosition = worldUIRoot.localPosition / 0.02f;
		GameObject gameObject2 = new GameObject("TopBG", new Type[] { typeof(Image) });
		gameObject2.transform.SetParent(gameObject.transform);
		gameObject2.transform.localPosition = new Vector3(0f, 52f, 0f);
		gameObject2.transform.localRotation = Quaternion.identity;
		gameObject2.transform.localScale = Vector3.one * 0.25f;
		gameObject2.layer = 5;
		Image image2 = gameObject2.GetComponent<Image>();
		image2.sprite = PLGlobal.Instance.TabFillSprite;
		image2.type = Image.Type.Sliced;
		// The header uses 15% of each channel of color at full alpha. For example, (1, 0.5, 0)
		// becomes (0.15, 0.075, 0).
		image2.color = new Color(color.r * 0.15f, color.g * 0.15f, color.b * 0.15f, 1f);
		image2.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 280f);
		image2.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 130f);
		gameObject2.transform.localPosition = new Vector3(0f, 52f, 0f);
		GameObject gameObject3 = new GameObject("Label", new Type[] { typeof(Text) });
		gameObject3.transform.SetParent(gameObject.transform);
		gameObject3.transform.localPosition = new Vector3(0f, 60f, 0f);
		gameObject3.transform.localRotation = Quaternion.identity;
		gameObject3.transform.localScale = Vector3.one * 0.25f;
		gameObject3.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 240f);
		gameObject3.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 80f);
		gameObject3.transform.localPosition = new Vector3(0f, 60f, 0f);
		Text text2 = gameObject3.GetComponent<Text>();
		text2.font = PLGlobal.Instance.MainFont;
		text2.resizeTextMaxSize = 10;
		text2.resizeTextMinSize = 26;
		text2.resizeTextForBestFit = true;
		text2.alignment = TextAnchor.MiddleCenter;
		// The label ignores raycasts, so clicks pass through it.
		text2.raycastTarget = false;
		text2.text = text;
		text2.color = color;
		return gameObject;
	}

	/// <summary>
	/// Builds the extraction-target panel with a fixed heading and a ship-name text.
	/// SalvageOpSHIPUIWorldRoot_Override, when set, decides where the panel goes instead of
	/// instBGObjRoot.
	/// </summary>
	private void CreateSalvageOpSHIPUI(GameObject instBGObjRoot)
	{
		GameObject gameObject = new GameObject("SalvageOpUI", new Type[] { typeof(Image) });
        // With an override, the panel goes under the world canvas, using the same factor-of-50
        // position and scale conversion as the system panels.
        if (SalvageOpSHIPUIWorldRoot_Override != null)
        {
            gameObject.transform.SetParent(this.worldUiCanvas.transform);
            gameObject.transform.localPosition = SalvageOpSHIPUIWorldRoot_Override.localPosition / 0.02f;
            gameObject.transform.localRotation = SalvageOpSHIPUIWorldRoot_Override.localRotation;
            gameObject.transform.localScale = SalvageOpSHIPUIWorldRoot_Override.localScale * 50f;
        }
        else
        {
            // Without an override, the panel is placed at a fixed offset under instBGObjRoot and
            // turned 345 degrees about Y, which is 15 degrees the other way.
            gameObject.transform.SetParent(instBGObjRoot.transform);
		    gameObject.transform.localPosition = new Vector3(-390, 210f, -55f);
		    gameObject.transform.localRotation = Quaternion.Euler(0f, 345f, 0f);
		    gameObject.transform.localScale = Vector3.one;
        }
		// The root is kept in SalvageShipUIRoot, so other code can reach the whole panel later.
		this.SalvageShipUIRoot = gameObject;
		gameObject.layer = 5;
		Image image = gameObject.GetComponent<Image>();
		// With no sprite, the image is a plain rectangle. Multiplying white by 0.4 also scales
		// alpha, giving (0.4, 0.4, 0.4, 0.4).
		image.color = Color.white * 0.4f;
		gameObject.GetComponent<RectTransform>().anchoredPosition3D = gameObject.transform.localPosition;
		gameObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 360f);
		gameObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 180f);
        // The position is set again after sizing, using the same branch as the placement above.
        if (SalvageOpSHIPUIWorldRoot_Override != null)
        {
            gameObject.transform.localPosition = SalvageOpSHIPUIWorldRoot_Override.localPosition / 0.02f;
        }
		else
        {
            gameObject.transform.localPosition = new Vector3(-390, 210f, -55f);
        }
		GameObject gameObject2 = new GameObject("Label", new Type[] { typeof(Text) });
		gameObject2.transform.SetParent(gameObject.transform);
		gameObject2.transform.localPosition = new Vector3(0f, 60f, 0f);
		gameObject2.transform.localRotation = Quaternion.identity;
		gameObject2.transform.localScale = Vector3.one * 0.25f;
		gameObject2.GetComponent<RectTransform>().anchoredPosition3D = gameObject2.transform.localPosition;
		gameObject2.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 1600f);
		gameObject2.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 150f);
		gameObject2.transform.localPosition = new Vector3(0f, 60f, 0f);
		Text text = gameObject2.GetComponent<Text>();
		text.font = PLGlobal.Instance.MainFont;
		text.resizeTextMaxSize = 55;
		text.resizeTextMinSize = 10;
		text.resizeTextForBestFit = true;
		text.alignment = TextAnchor.MiddleCenter;
		text.raycastTarget = false;
		text.text = "EXTRACTION TARGET";
		text.color = Color.white;
		GameObject gameObject3 = new GameObject("Salvage_ShipName", new Type[] { typeof(Text) });
		gameObject3.transform.SetParent(gameObject.transform);
		gameObject3.transform.localPosition = new Vector3(0f, 0f, 0f);
		gameObject3.transform.localRotation = Quaternion.identity;
		gameObject3.transform.localScale = Vector3.one * 0.25f;
		gameObject3.GetComponent<RectTransform>().anchoredPosition3D = gameObject3.transform.localPosition;
		gameObject3.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 1600f);
		gameObject3.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 150f);
		gameObject3.transform.localPosition = new Vector3(0f, 0f, 0f);
		// The ship-name Text is stored in Salvage_ShipName and starts as the placeholder
		// "SHIPNAME", so the real name must be written there later.
		this.Salvage_ShipName = gameObject3.GetComponent<Text>();
		this.Salvage_ShipName.font = PLGlobal.Instance.MainFont;
		// Its best-fit text can reach 95, larger than the heading's 55, so the name stands out
		// below the heading.
		this.Salvage_ShipName.resizeTextMaxSize = 95;
		this.Salvage_ShipName.resizeTextMinSize = 10;
		this.Salvage_ShipName.resizeTextForBestFit = true;
		this.Salvage_ShipName.alignment = TextAnchor.MiddleCenter;
		this.Salvage_ShipName.raycastTarget = false;
		this.Salvage_ShipName.text = "SHIPNAME";
		this.Salvage_ShipName.color = Color.white;
	}
}
