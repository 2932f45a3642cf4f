/*
 * Sets up a space trader whose stock is configured as a list of slot type, subtype and level
 * entries. When the initial wares are created, the base wares are added first. Each entry is then
 * turned into a ship component through a component hash and added to the trader's persistent data.
 * Start copies the trader's name from an attached dialogue actor when one is present.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class PLSpaceShopkeeperItem
    {
        public ESlotType SlotType;

        public int SubType;

        public int Level;
    }

    public class PLSpaceShopkeeper : PLTraderInfo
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
            // The base wares are created even when the entry is null; only the configured items
            // are skipped.
            if (inPDE != null)
            {
                foreach (PLSpaceShopkeeperItem plspaceShopkeeperItem in this.ItemsForSale)
                {
                    // The hash is built from slot type, subtype and level, with the two remaining
                    // fields set to 0. Entries that yield no component are skipped.
                    PLWare shipComponent = PLShipComponent.CreateShipComponentFromHash((int)PLShipComponent.createHashFromInfo((int)plspaceShopkeeperItem.SlotType, plspaceShopkeeperItem.SubType, plspaceShopkeeperItem.Level, 0, 0));
                    if (shipComponent != null)
                    {
                        inPDE.ServerAddWare(shipComponent);
                    }
                }
            }
        }

        public List<PLSpaceShopkeeperItem> ItemsForSale;

        public PLDialogueActorInstance ActorInstance;
    }
