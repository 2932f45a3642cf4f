/*
 * A trader whose display name comes from an attached dialogue actor. After the base stock, its
 * starting wares add one pawn item for each ItemsForSale entry, built from the entry's type,
 * subtype and level; entries that produce no item are skipped, and nothing is added without
 * persistent data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One configured sale entry.
/// </summary>
[Serializable]
public class PLShopkeeperItem
{
	public EPawnItemType PawnItemType;

	public int SubType;

	public int Level;
}

public class PLShopkeeper : PLTraderInfo
{
	protected override void Start()
	{
		base.Start();
		this.ActorInstance = base.GetComponent<PLDialogueActorInstance>();
		if (this.ActorInstance != null)
		{
			this.Name = this.ActorInstance.DisplayName;
		}
	}

	public override void CreateInitialWares(TraderPersistantDataEntry inPDE)
	{
		base.CreateInitialWares(inPDE);
		if (inPDE != null)
		{
			foreach (PLShopkeeperItem plshopkeeperItem in this.ItemsForSale)
			{
				PLWare inWare = PLPawnItem.CreateFromInfo(plshopkeeperItem.PawnItemType, plshopkeeperItem.SubType, plshopkeeperItem.Level);
				if (inWare != null)
				{
					inPDE.ServerAddWare(inWare);
				}
			}
		}
	}

	public List<PLShopkeeperItem> ItemsForSale;

	public PLDialogueActorInstance ActorInstance;
}
