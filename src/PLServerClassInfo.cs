/*
 * Networked record for one crew class that owns that class's locker inventory. On the master
 * client it fills the locker once with starting gear chosen by class ID and player-ship faction;
 * on every frame it registers itself with the server and relabels the locker. The class ID is
 * synced through Photon serialization: the writer sends it and the others read it. A class ID of
 * -1 makes Update skip both steps. The object is kept across scene loads.
 */
using UnityEngine;

public class PLServerClassInfo : PLMonoBehaviour {

	private	int								m_ClassID;
	public PLPawnInventoryBase				ClassLockerInventory;
	/// <summary>
	/// Set once the starting gear exists, so the fill runs only once; SetCreatedStartingItems lets
	/// other code set or reset this.
	/// </summary>
	private bool 							CreatedStartingItems;

	public void SetCreatedStartingItems(bool inValue)
	{
		CreatedStartingItems = inValue;
	}

	protected override void Update ()
	{
		base.Update ();

		// Only the master client builds gear, and only once the server and the player ship exist,
		// because the choices depend on ship faction.
		if (PhotonNetwork.isMasterClient && !CreatedStartingItems && m_ClassID != -1 && PLServer.Instance != null && PLEncounterManager.Instance.PlayerShip != null) {
			CreatedStartingItems = true;
			// In faction 1 the shield's fourth argument rises by one; e.g. class 3 gets 1 + 1 = 2
			// there, other classes 1.
			int pirateTag = PLEncounterManager.Instance.PlayerShip.FactionID == 1 ? 1 : 0;

			if (m_ClassID == 3) {
				// Each item takes the next value of the server's shared PawnInvItemIDCounter
				// through post-increment, so every item created gets a different ID.
				ClassLockerInventory.UpdateItem (PLServer.Instance.PawnInvItemIDCounter++, (short)EPawnInventoryType.E_SHIELD, 0, 1 + pirateTag, -1);
			} else
				ClassLockerInventory.UpdateItem (PLServer.Instance.PawnInvItemIDCounter++, (short)EPawnInventoryType.E_SHIELD, 0, pirateTag, -1);

			// Faction 3 ships get a medgun in place of the gun; in both cases class 4 passes 1 as
			// the fourth argument and the other classes pass 0.
			if (PLEncounterManager.Instance.PlayerShip.FactionID == 3) {
				if (m_ClassID == 4)
					ClassLockerInventory.UpdateItem (PLServer.Instance.PawnInvItemIDCounter++, (short)EPawnInventoryType.E_MEDGUN, 0, 1, -1);
				else
					ClassLockerInventory.UpdateItem (PLServer.Instance.PawnInvItemIDCounter++, (short)EPawnInventoryType.E_MEDGUN, 0, 0, -1);
			} else if (m_ClassID == 4)
				ClassLockerInventory.UpdateItem (PLServer.Instance.PawnInvItemIDCounter++, (short)EPawnInventoryType.E_GUN, 0, 1, -1);
				else
					ClassLockerInventory.UpdateItem (PLServer.Instance.PawnInvItemIDCounter++, (short)EPawnInventoryType.E_GUN, 0, 0, -1);

			ClassLockerInventory.UpdateItem (PLServer.Instance.PawnInvItemIDCounter++, (short)EPawnInventoryType.E_ARMOR, 0, 0, -1);

			// Class 0 gets three tools: type 5, the welder and type 0.
			if (m_ClassID == 0) {
				ClassLockerInventory.UpdateItem (PLServer.Instance.PawnInvItemIDCounter++, (short)EPawnInventoryType.E_TOOL, 5, 0, -1);
				ClassLockerInventory.UpdateItem (PLServer.Instance.PawnInvItemIDCounter++, (short)EPawnInventoryType.E_TOOL, (short)EPawnTool.E_WELDER, 0, -1);
				ClassLockerInventory.UpdateItem (PLServer.Instance.PawnInvItemIDCounter++, (short)EPawnInventoryType.E_TOOL, 0, 0, -1);
			}

			if (m_ClassID == 2)
				ClassLockerInventory.UpdateItem (PLServer.Instance.PawnInvItemIDCounter++, (short)EPawnInventoryType.E_AMMO, 0, 0, -1);

			// Internal builds add five extra weapons to every class locker.
			if (PLNetworkManager.Instance.IsInternalBuild) {
				ClassLockerInventory.UpdateItem (PLServer.Instance.PawnInvItemIDCounter++, (short)EPawnInventoryType.E_MELEE_INIT, 0, 0, -1);
				ClassLockerInventory.UpdateItem (PLServer.Instance.PawnInvItemIDCounter++, (short)EPawnInventoryType.E_SHOTGUN, 0, 0, -1);
				ClassLockerInventory.UpdateItem (PLServer.Instance.PawnInvItemIDCounter++, (short)EPawnInventoryType.E_ASSAULT_RIFLE, 0, 0, -1);
				ClassLockerInventory.UpdateItem (PLServer.Instance.PawnInvItemIDCounter++, (short)EPawnInventoryType.E_FLAMETHROWER, 0, 0, -1);
				ClassLockerInventory.UpdateItem (PLServer.Instance.PawnInvItemIDCounter++, (short)EPawnInventoryType.E_AUTO_PISTOL, 0, 0, -1);
			}
			// Tells the tab menu to rebuild its local inventory view so the new items show up.
			PLTabMenu.Instance.ShouldRecreateLocalInventory = true;
		}

		if (PLServer.Instance != null && m_ClassID != -1) {

			// Insert needs ClassID to be no larger than the list's current count. Insert also
			// moves later entries up one place, so the list position equals the class ID only when
			// lower IDs were registered first.
			if (!PLServer.Instance.ClassInfos.Contains (this))
				PLServer.Instance.ClassInfos.Insert (ClassID, this);

			// ClassNames and ClassColors are indexed by class ID. The owner is looked up again
			// every frame, so it follows whichever friendly player currently holds the class.
			ClassLockerInventory.Name = PLGlobal.Instance.ClassNames [m_ClassID] + "'s Locker";
			ClassLockerInventory.Color = PLGlobal.Instance.ClassColors [m_ClassID];
			ClassLockerInventory.PlayerOwner = PLServer.Instance.GetCachedFriendlyPlayerOfClass (m_ClassID);
		}
	}

	protected override void Start ()
	{
		base.Start ();

		DontDestroyOnLoad (this.gameObject);
	}

	void OnPhotonInitialize ()
	{
		DontDestroyOnLoad (this.gameObject);
	}

	public int ClassID
	{
		get{
			return m_ClassID;
		}
		set{
			m_ClassID = value;
		}
	}

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting) {

			stream.SendNext (m_ClassID);

		} 
		else 
		{
			// A received value that is not an int is ignored, and the previous class ID is kept.
			try
			{
				m_ClassID = (int)stream.ReceiveNext ();
			}
			catch (System.InvalidCastException e)
			{
			}
		}
	}
}
