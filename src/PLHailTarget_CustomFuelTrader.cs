/// <summary>
/// Fuel trader contact with one choice. While the choice is available the text is the sales line.
/// Picking it on the local peer with at least 600 crew credits sends three CaptainBuy_Fuel requests
/// to the master, each carrying the player ship ID and 200, then retires the choice and switches
/// the text to a thank-you.
/// </summary>
public class PLHailTarget_CustomFuelTrader : PLHailTarget
{
	private PLHailChoice_SimpleCustom TradeFuelChoice;

	private string NormalText = "I think this is a fair price considering the circumstances!";

	public override void Start()
	{
		base.Start();
		this.TradeFuelChoice = new PLHailChoice_SimpleCustom("Trade 600 Cr for 3 Fuel", new PLHailChoiceDelegate(this.TradeForFuel));
		this.m_AllChoices.Add(this.TradeFuelChoice);
	}

	public override string GetCurrentDialogueText()
	{
		if (this.TradeFuelChoice.IsAvailable)
		{
			return this.NormalText;
		}
		return "Thanks for the business!";
	}

	private void TradeForFuel(bool authority, bool local)
	{
		// The credit check reads this peer's value; a pick with too few credits leaves the choice
		// open.
		if (PLServer.Instance != null && PLServer.Instance.CurrentCrewCredits >= 600 && local)
		{
			PLServer.Instance.photonView.RPC("CaptainBuy_Fuel", PhotonTargets.MasterClient, new object[]
			{
				PLEncounterManager.Instance.PlayerShip.ShipID,
				200
			});
			PLServer.Instance.photonView.RPC("CaptainBuy_Fuel", PhotonTargets.MasterClient, new object[]
			{
				PLEncounterManager.Instance.PlayerShip.ShipID,
				200
			});
			PLServer.Instance.photonView.RPC("CaptainBuy_Fuel", PhotonTargets.MasterClient, new object[]
			{
				PLEncounterManager.Instance.PlayerShip.ShipID,
				200
			});
			this.TradeFuelChoice.IsAvailable = false;
		}
	}
}
