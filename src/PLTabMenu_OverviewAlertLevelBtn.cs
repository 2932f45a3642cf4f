/*
 * Button for one ship alert level, identified by AlertIndex. A press by a local player with class
 * ID 0, while a player ship exists, asks the master client by RPC to set that ship's alert level.
 * Each frame the button shows AlertColor when the ship's current level equals AlertIndex, and grey
 * otherwise.
 */
using UnityEngine;

public class PLTabMenu_OverviewAlertLevelBtn : MonoBehaviour
{
	public UILabel AlertLabel;

	public UISprite AlertBG;

	public int AlertIndex;

	public Color AlertColor;

	private void Start()
	{
		this.OnHoverOut();
	}

	public void OnHoverOver()
	{
		if (this.AlertBG != null && this.IsCaptain())
		{
			this.AlertBG.alpha = 1f;
		}
	}

	public void OnHoverOut()
	{
		if (this.AlertBG != null)
		{
			this.AlertBG.alpha = 0.85f;
		}
	}

	public void OnPress()
	{
		if (this.IsCaptain())
		{
			PLServer.Instance.photonView.RPC("MasterClientShipSetAlertLevel", PhotonTargets.MasterClient, new object[]
			{
				PLEncounterManager.Instance.PlayerShip.ShipID,
				this.AlertIndex
			});
		}
	}

	private bool IsCaptain()
	{
		return PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0 && PLEncounterManager.Instance.PlayerShip != null;
	}

	public void Update()
	{
		// Alpha is saved before recoloring and put back afterwards, so the hover alpha of 1 or
		// 0.85 survives the color change.
		float alpha = this.AlertBG.alpha;
		if (PLEncounterManager.Instance != null)
		{
			if (PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.AlertLevel == this.AlertIndex)
			{
				this.AlertBG.color = this.AlertColor;
				this.AlertLabel.color = this.AlertColor;
			}
			else
			{
				this.AlertBG.color = Color.grey;
				this.AlertLabel.color = Color.grey;
			}
			this.AlertBG.alpha = alpha;
		}
	}
}
