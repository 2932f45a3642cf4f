/*
 * Loads a campaign definition from XML once at startup and answers lookups against it. Start calls
 * ReadCampaign, which reads default_campaign.xml from the working directory if that file exists,
 * and otherwise the default_campaign text resource. ReadCampaign walks the root element's children
 * and passes each nested element to a chain of Import helpers, which build data objects and append
 * them to the shared CampaignData lists. The public getters then search those lists linearly.
 * GetRandomActorIDForShipType combines the ship-actor relationships, the actor lookup and live
 * game state to pick an actor id. Nothing is loaded until Start has run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using UnityEngine;

public class PLCampaignIO : MonoBehaviour
{
	/// <summary>
	/// Points at the component whose Awake ran most recently; other code reaches the loaded data
	/// through it.
	/// </summary>
	public static PLCampaignIO Instance;

	private XmlDocument xmlDoc;

	/// <summary>
	/// Filled only by ReadCampaign, which only appends to it. Every getter reads these lists, so
	/// they hold data only after Start has run.
	/// </summary>
	private CampaignData m_CampaignData = new CampaignData();

	private void Awake()
	{
		// The reference is set in Awake but loading waits for Start, so other objects can hold the
		// instance before any campaign data exists.
		PLCampaignIO.Instance = this;
	}

	private void Start()
	{
		this.ReadCampaign();
	}

	public List<PickupMissionData> GetAllPickupMissionData()
	{
		// Returns the stored list itself, not a copy, so a caller that changes it also changes
		// what later lookups see.
		return this.m_CampaignData.PickupMissionTypes;
	}

	private void ReadCampaign()
	{
		this.xmlDoc = new XmlDocument();
		// A relative path resolves against the process working directory. A file there takes
		// precedence over the built-in resource.
		string text = "default_campaign.xml";
		this.xmlDoc = new XmlDocument();
		// With no resolver, external DTDs or entities that the document references are not fetched
		// during loading.
		this.xmlDoc.XmlResolver = null;
		if (File.Exists(text))
		{
			try
			{
				// If the file is removed between the Exists check and this call, the exception is
				// swallowed and the document stays empty. Malformed XML is not caught here and
				// propagates out of Start.
				this.xmlDoc.Load(text);
			}
			catch (FileNotFoundException)
			{
			}
		}
		else
		{
			TextAsset textAsset = Resources.Load("default_campaign") as TextAsset;
			if (textAsset != null)
			{
				// When the resource exposes empty text, its raw bytes are decoded with the
				// platform default encoding instead.
				if (textAsset.text != string.Empty)
				{
					this.xmlDoc.LoadXml(textAsset.text);
				}
				else
				{
					string @string = Encoding.Default.GetString(textAsset.bytes);
					this.xmlDoc.LoadXml(@string);
				}
			}
		}
		// This is null when neither source produced a document. In that case every list stays
		// empty and every lookup returns null or an empty result.
		if (this.xmlDoc.DocumentElement != null)
		{
			// Top-level elements are dispatched by exact, case-sensitive name. Unknown names are
			// skipped, and each list keeps file order.
			foreach (XmlNode xmlNode in this.xmlDoc.DocumentElement.ChildNodes)
			{
				if (xmlNode.Name == "actorType")
				{
					ActorTypeData actorTypeData = new ActorTypeData();
					// Attributes missing from the element keep ActorTypeData's defaults. A boolean
					// flag is true only for the exact string "true", so "True" or "1" reads as
					// false.
					foreach (object obj in xmlNode.Attributes)
					{
						XmlAttribute xmlAttribute = (XmlAttribute)obj;
						if (xmlAttribute.Name == "name")
						{
							actorTypeData.Name = xmlAttribute.Value;
						}
						else if (xmlAttribute.Name == "hostilebydefault")
						{
							actorTypeData.HostileByDefault = (xmlAttribute.Value == "true");
						}
						else if (xmlAttribute.Name == "hailonstart")
						{
							actorTypeData.HailOnStart = (xmlAttribute.Value == "true");
						}
						else if (xmlAttribute.Name == "shipisflagged")
						{
							actorTypeData.ShipIsFlagged = (xmlAttribute.Value == "true");
						}
						else if (xmlAttribute.Name == "closecommsifwarpdrivecharging")
						{
							actorTypeData.CloseCommsIfWarpDriveCharging = (xmlAttribute.Value == "true");
						}
					}
					foreach (object obj2 in xmlNode.ChildNodes)
					{
						XmlNode xmlNode2 = (XmlNode)obj2;
						if (xmlNode2.Name == "line")
						{
							// A null parent makes each top-level line an opening line of this
							// actor, and nested lines are attached recursively beneath it.
							this.ImportLineXmlNode(null, xmlNode2, actorTypeData);
						}
					}
					this.m_CampaignData.ActorTypes.Add(actorTypeData);
				}
				else if (xmlNode.Name == "rel")
				{
					ShipActorIDRel shipActorIDRel = new ShipActorIDRel();
					foreach (object obj3 in xmlNode.Attributes)
					{
						XmlAttribute xmlAttribute2 = (XmlAttribute)obj3;
						if (xmlAttribute2.Name == "ActorID")
						{
							shipActorIDRel.ActorID = xmlAttribute2.Value;
						}
						else if (xmlAttribute2.Name == "RelType")
						{
							// The integer is cast straight to the enum with no range check.
							// Non-numeric text makes int.Parse throw, which ends the whole read.
							shipActorIDRel.RelType = (EShipActorIDRelationshipType)int.Parse(xmlAttribute2.Value);
						}
						else if (xmlAttribute2.Name == "ShipType")
						{
							shipActorIDRel.ShipType = (EShipType)int.Parse(xmlAttribute2.Value);
						}
						else if (xmlAttribute2.Name == "Param")
						{
							shipActorIDRel.Param = xmlAttribute2.Value;
						}
					}
					this.m_CampaignData.ShipActorIDRelationships.Add(shipActorIDRel);
				}
				else if (xmlNode.Name == "pickupmission")
				{
					PickupMissionData pickupMissionData = new PickupMissionData();
					foreach (object obj4 in xmlNode.Attributes)
					{
						XmlAttribute xmlAttribute3 = (XmlAttribute)obj4;
						if (xmlAttribute3.Name == "name")
						{
							pickupMissionData.Name = xmlAttribute3.Value;
						}
						else if (xmlAttribute3.Name == "id")
						{
							// int.Parse throws on non-numeric or empty text. That aborts loading
							// of this element and of every later one.
							pickupMissionData.MissionID = int.Parse(xmlAttribute3.Value);
						}
						else if (xmlAttribute3.Name == "rarity")
						{
							// float.Parse uses the invariant culture, so the file always uses a
							// decimal point whatever the machine locale.
							pickupMissionData.Rarity = float.Parse(xmlAttribute3.Value, CultureInfo.InvariantCulture);
						}
						else if (xmlAttribute3.Name == "hidden")
						{
							pickupMissionData.Hidden = (xmlAttribute3.Value == "true");
						}
						else if (xmlAttribute3.Name == "blocksotherpickupmissionstarts")
						{
							pickupMissionData.BlocksOtherPickupMissionStarts = (xmlAttribute3.Value == "true");
						}
						else if (xmlAttribute3.Name == "CanBeBlockedByOtherPickupMissions")
						{
							pickupMissionData.CanBeBlockedByOtherPickupMissions = (xmlAttribute3.Value == "true");
						}
						else if (xmlAttribute3.Name == "longrangedialogueactorid")
						{
							pickupMissionData.LongRangeDialogueActorID = xmlAttribute3.Value;
						}
						else if (xmlAttribute3.Name == "longrangedialoguedisplayname")
						{
							pickupMissionData.LongRangeDialogueDisplayName = xmlAttribute3.Value;
						}
						else if (xmlAttribute3.Name == "StartingRequirements_ALLMUSTMATCH")
						{
							pickupMissionData.StartingRequirements_ALLMUSTMATCH = (xmlAttribute3.Value == "true");
						}
						else if (xmlAttribute3.Name == "SuccessRequirements_ALLMUSTMATCH")
						{
							pickupMissionData.SuccessRequirements_ALLMUSTMATCH = (xmlAttribute3.Value == "true");
						}
						else if (xmlAttribute3.Name == "FailureRequirements_ALLMUSTMATCH")
						{
							pickupMissionData.FailureRequirements_ALLMUSTMATCH = (xmlAttribute3.Value == "true");
						}
						else if (xmlAttribute3.Name == "IsRepeatable")
						{
							pickupMissionData.IsRepeatable = (xmlAttribute3.Value == "true");
						}
						else if (xmlAttribute3.Name == "CallOnStart")
						{
							pickupMissionData.CallOnStart = (xmlAttribute3.Value == "true");
						}
						else if (xmlAttribute3.Name == "CallOnFailure")
						{
							pickupMissionData.CallOnFailure = (xmlAttribute3.Value == "true");
						}
						else if (xmlAttribute3.Name == "CallOnSuccess")
						{
							pickupMissionData.CallOnSuccess = (xmlAttribute3.Value == "true");
						}
						else if (xmlAttribute3.Name == "Desc")
						{
							pickupMissionData.Desc = xmlAttribute3.Value;
						}
					}
					foreach (object obj5 in xmlNode.ChildNodes)
					{
						XmlNode xmlNode3 = (XmlNode)obj5;
						// Each container routes its items into a separate list. The same reward or
						// requirement element shape therefore serves the starting, success and
						// failure cases.
						if (xmlNode3.Name == "sectors")
						{
							foreach (object obj6 in xmlNode3.ChildNodes)
							{
								XmlNode xmlNode4 = (XmlNode)obj6;
								if (xmlNode4.Name == "sector")
								{
									this.ImportSectorXmlNode(xmlNode4, pickupMissionData);
								}
							}
						}
						else if (xmlNode3.Name == "startingrewards")
						{
							foreach (object obj7 in xmlNode3.ChildNodes)
							{
								XmlNode xmlNode5 = (XmlNode)obj7;
								if (xmlNode5.Name == "reward")
								{
									this.ImportRewardXmlNode(xmlNode5, ref pickupMissionData.StartingRewards);
								}
							}
						}
						else if (xmlNode3.Name == "successrewards")
						{
							foreach (object obj8 in xmlNode3.ChildNodes)
							{
								XmlNode xmlNode6 = (XmlNode)obj8;
								if (xmlNode6.Name == "reward")
								{
									this.ImportRewardXmlNode(xmlNode6, ref pickupMissionData.SuccessRewards);
								}
							}
						}
						else if (xmlNode3.Name == "failurerewards")
						{
							foreach (object obj9 in xmlNode3.ChildNodes)
							{
								XmlNode xmlNode7 = (XmlNode)obj9;
								if (xmlNode7.Name == "reward")
								{
									this.ImportRewardXmlNode(xmlNode7, ref pickupMissionData.FailureRewards);
								}
							}
						}
						else if (xmlNode3.Name == "successrequirements")
						{
							foreach (object obj10 in xmlNode3.ChildNodes)
							{
								XmlNode xmlNode8 = (XmlNode)obj10;
								if (xmlNode8.Name == "requirement")
								{
									this.ImportRequirementXmlNode(xmlNode8, ref pickupMissionData.SuccessRequirements);
								}
							}
						}
						else if (xmlNode3.Name == "failurerequirements")
						{
							foreach (object obj11 in xmlNode3.ChildNodes)
							{
								XmlNode xmlNode9 = (XmlNode)obj11;
								if (xmlNode9.Name == "requirement")
								{
									this.ImportRequirementXmlNode(xmlNode9, ref pickupMissionData.FailureRequirements);
								}
							}
						}
						else if (xmlNode3.Name == "startingrequirements")
						{
							foreach (object obj12 in xmlNode3.ChildNodes)
							{
								XmlNode xmlNode10 = (XmlNode)obj12;
								if (xmlNode10.Name == "requirement")
								{
									this.ImportRequirementXmlNode(xmlNode10, ref pickupMissionData.StartingRequirements);
								}
							}
						}
						else if (xmlNode3.Name == "objective")
						{
							// Objectives are direct children of the mission element, while
							// rewards, requirements and sectors sit inside a container element.
							this.ImportObjectiveXmlNode(xmlNode3, ref pickupMissionData.Objectives);
						}
					}
					// Pickup missions go into both lists. MissionTypes lets GetMissionOfTypeID
					// find them by id, and PickupMissionTypes feeds GetAllPickupMissionData.
					this.m_CampaignData.MissionTypes.Add(pickupMissionData);
					this.m_CampaignData.PickupMissionTypes.Add(pickupMissionData);
				}
				else if (xmlNode.Name == "mission")
				{
					MissionData missionData = new MissionData();
					foreach (object obj13 in xmlNode.Attributes)
					{
						XmlAttribute xmlAttribute4 = (XmlAttribute)obj13;
						if (xmlAttribute4.Name == "name")
						{
							missionData.Name = xmlAttribute4.Value;
						}
						else if (xmlAttribute4.Name == "id")
						{
							missionData.MissionID = int.Parse(xmlAttribute4.Value);
						}
						else if (xmlAttribute4.Name == "Desc")
						{
							missionData.Desc = xmlAttribute4.Value;
						}
						else if (xmlAttribute4.Name == "RecMinLevel")
						{
							missionData.RecMinLevel = int.Parse(xmlAttribute4.Value);
						}
						else if (xmlAttribute4.Name == "RecMaxLevel")
						{
							missionData.RecMaxLevel = int.Parse(xmlAttribute4.Value);
						}
						else if (xmlAttribute4.Name == "ChaosModifier")
						{
							missionData.ChaosModifier = int.Parse(xmlAttribute4.Value);
						}
						else if (xmlAttribute4.Name == "Reward_Credits")
						{
							missionData.Reward_Credits = int.Parse(xmlAttribute4.Value);
						}
						else if (xmlAttribute4.Name == "Reward_XP")
						{
							missionData.Reward_XP = int.Parse(xmlAttribute4.Value);
						}
						else if (xmlAttribute4.Name == "FactionRepModifier0")
						{
							// The digit in the attribute name picks the array slot, so only
							// indices 0 to 4 are written.
							missionData.FactionRepModifier[0] = int.Parse(xmlAttribute4.Value);
						}
						else if (xmlAttribute4.Name == "FactionRepModifier1")
						{
							missionData.FactionRepModifier[1] = int.Parse(xmlAttribute4.Value);
						}
						else if (xmlAttribute4.Name == "FactionRepModifier2")
						{
							missionData.FactionRepModifier[2] = int.Parse(xmlAttribute4.Value);
						}
						else if (xmlAttribute4.Name == "FactionRepModifier3")
						{
							missionData.FactionRepModifier[3] = int.Parse(xmlAttribute4.Value);
						}
						else if (xmlAttribute4.Name == "FactionRepModifier4")
						{
							missionData.FactionRepModifier[4] = int.Parse(xmlAttribute4.Value);
						}
						else if (xmlAttribute4.Name == "FactionStrModifier0")
						{
							missionData.FactionStrModifier[0] = int.Parse(xmlAttribute4.Value);
						}
						else if (xmlAttribute4.Name == "FactionStrModifier1")
						{
							missionData.FactionStrModifier[1] = int.Parse(xmlAttribute4.Value);
						}
						else if (xmlAttribute4.Name == "FactionStrModifier2")
						{
							missionData.FactionStrModifier[2] = int.Parse(xmlAttribute4.Value);
						}
						else if (xmlAttribute4.Name == "FactionStrModifier3")
						{
							missionData.FactionStrModifier[3] = int.Parse(xmlAttribute4.Value);
						}
						else if (xmlAttribute4.Name == "FactionStrModifier4")
						{
							missionData.FactionStrModifier[4] = int.Parse(xmlAttribute4.Value);
						}
					}
					foreach (object obj14 in xmlNode.ChildNodes)
					{
						XmlNode xmlNode11 = (XmlNode)obj14;
						if (xmlNode11.Name == "objective")
						{
							// Plain missions read only objective children. Sector, reward and
							// requirement elements are ignored here, unlike in pickup missions.
							this.ImportObjectiveXmlNode(xmlNode11, ref missionData.Objectives);
						}
					}
					this.m_CampaignData.MissionTypes.Add(missionData);
				}
			}
		}
	}

	public ActorTypeData GetActorTypeData(string inActorName)
	{
		// Linear scan. With duplicate names the first actor in file order wins, and an unknown
		// name returns null.
		foreach (ActorTypeData actorTypeData in this.m_CampaignData.ActorTypes)
		{
			if (actorTypeData != null && actorTypeData.Name == inActorName)
			{
				return actorTypeData;
			}
		}
		return null;
	}

	public MissionData GetMissionOfTypeID(int inID)
	{
		// Ordinary and pickup missions share this list in file order. If two elements use the same
		// id, the earlier one is returned.
		foreach (MissionData missionData in this.m_CampaignData.MissionTypes)
		{
			if (missionData != null && missionData.MissionID == inID)
			{
				return missionData;
			}
		}
		return null;
	}

	public bool ShipActorIDRelPassesRequirements(ShipActorIDRel rel)
	{
		// NONE means there is no condition, so the relationship qualifies.
		if (rel.RelType == EShipActorIDRelationshipType.NONE)
		{
			return true;
		}
		switch (rel.RelType)
		{
		case EShipActorIDRelationshipType.PLAYERSHIP_FACTION:
		{
			int num = 0;
			// Fails when there is no player ship or when Param is not an integer.
			if (PLEncounterManager.Instance.PlayerShip != null && int.TryParse(rel.Param, out num))
			{
				if (PLEncounterManager.Instance.PlayerShip.FactionID == num)
				{
					return true;
				}
				// Param -1 matches any flagged player ship, whatever its faction.
				if (num == -1 && PLEncounterManager.Instance.PlayerShip.IsFlagged)
				{
					return true;
				}
			}
			break;
		}
		case EShipActorIDRelationshipType.CREW_FACTION:
		{
			int num2 = 0;
			// Compares Param with the crew faction held by the server. An unparsable Param fails.
			if (int.TryParse(rel.Param, out num2) && PLServer.Instance.CrewFactionID == num2)
			{
				return true;
			}
			break;
		}
		case EShipActorIDRelationshipType.SECTOR_FACTION:
		{
			int num3 = 0;
			if (int.TryParse(rel.Param, out num3))
			{
				PLSectorInfo plsectorInfo = PLServer.GetCurrentSector();
				// While warping, the destination sector is checked instead of the current one,
				// provided the galaxy knows the target id. For example, warping toward sector 12
				// of faction 3 passes Param "3" even if the current sector belongs to another
				// faction.
				if (PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.InWarp)
				{
					int warpTargetID = PLEncounterManager.Instance.PlayerShip.WarpTargetID;
					if (PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(warpTargetID))
					{
						plsectorInfo = PLGlobal.Instance.Galaxy.AllSectorInfos[warpTargetID];
					}
				}
				if (plsectorInfo != null && plsectorInfo.MySPI.Faction == num3)
				{
					return true;
				}
			}
			break;
		}
		case EShipActorIDRelationshipType.SECTOR_TYPE:
		{
			int num4 = 0;
			if (int.TryParse(rel.Param, out num4))
			{
				PLSectorInfo plsectorInfo2 = PLServer.GetCurrentSector();
				if (PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.InWarp)
				{
					int warpTargetID2 = PLEncounterManager.Instance.PlayerShip.WarpTargetID;
					if (PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(warpTargetID2))
					{
						plsectorInfo2 = PLGlobal.Instance.Galaxy.AllSectorInfos[warpTargetID2];
					}
				}
				// Uses the same warp-target substitution as the faction case, but compares the
				// sector's VisualIndication cast to an integer.
				if (plsectorInfo2 != null && (int)plsectorInfo2.VisualIndication == num4)
				{
					return true;
				}
			}
			break;
		}
		}
		// Reached by every failed check and by any relationship type that has no case above.
		return false;
	}

	public string GetRandomActorIDForShipType(EShipType inShipType)
	{
		// Candidates are collected per relationship, not per actor, so an actor listed twice is
		// more likely to be picked. With two entries for A and one for B, A is chosen 2 times in
		// 3.
		List<string> list = new List<string>();
		foreach (ShipActorIDRel shipActorIDRel in this.m_CampaignData.ShipActorIDRelationships)
		{
			// Relationships that name an actor with no actorType definition are skipped. A
			// returned id therefore always resolves through GetActorTypeData.
			if (shipActorIDRel.ShipType == inShipType && this.GetActorTypeData(shipActorIDRel.ActorID) != null && this.ShipActorIDRelPassesRequirements(shipActorIDRel))
			{
				list.Add(shipActorIDRel.ActorID);
			}
		}
		if (list.Count > 0)
		{
			// The integer overload of Random.Range excludes its upper bound, so the index stays
			// within 0 to Count-1.
			return list[UnityEngine.Random.Range(0, list.Count)];
		}
		// An empty string, not null, signals that no actor qualified.
		return string.Empty;
	}

	private void ImportSectorXmlNode(XmlNode inNode, PickupMissionData inPickupMissionData)
	{
		// The sector is appended to the mission only after all of its ship children have been
		// read.
		PickupSectorData pickupSectorData = new PickupSectorData();
		foreach (object obj in inNode.Attributes)
		{
			XmlAttribute xmlAttribute = (XmlAttribute)obj;
			if (xmlAttribute.Name == "type")
			{
				pickupSectorData.SectorType = int.Parse(xmlAttribute.Value);
			}
			else if (xmlAttribute.Name == "distance")
			{
				pickupSectorData.Distance = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
			}
			else if (xmlAttribute.Name == "factionID")
			{
				pickupSectorData.FactionID = int.Parse(xmlAttribute.Value);
			}
			else if (xmlAttribute.Name == "name")
			{
				pickupSectorData.Name = xmlAttribute.Value;
			}
			else if (xmlAttribute.Name == "spawnregularshipstoo")
			{
				pickupSectorData.SpawnRegularShipsToo = (xmlAttribute.Value == "true");
			}
			else if (xmlAttribute.Name == "uniquetype")
			{
				pickupSectorData.UniqueType = (xmlAttribute.Value == "true");
			}
		}
		foreach (object obj2 in inNode.ChildNodes)
		{
			XmlNode xmlNode = (XmlNode)obj2;
			if (xmlNode.Name == "ship")
			{
				this.ImportShipXmlNode(xmlNode, pickupSectorData);
			}
		}
		inPickupMissionData.Sectors.Add(pickupSectorData);
	}

	private void ImportRewardXmlNode(XmlNode inNode, ref List<RewardData> inRwdList)
	{
		// Attributes that are absent keep RewardData's defaults. dataC is kept as text, and dataD
		// is parsed as an invariant-culture float.
		RewardData rewardData = new RewardData();
		foreach (object obj in inNode.Attributes)
		{
			XmlAttribute xmlAttribute = (XmlAttribute)obj;
			if (xmlAttribute.Name == "type")
			{
				rewardData.RwdType = int.Parse(xmlAttribute.Value);
			}
			else if (xmlAttribute.Name == "amount")
			{
				rewardData.RewardAmount = int.Parse(xmlAttribute.Value);
			}
			else if (xmlAttribute.Name == "dataA")
			{
				rewardData.RewardDataA = int.Parse(xmlAttribute.Value);
			}
			else if (xmlAttribute.Name == "dataB")
			{
				rewardData.RewardDataB = int.Parse(xmlAttribute.Value);
			}
			else if (xmlAttribute.Name == "dataC")
			{
				rewardData.RewardDataC = xmlAttribute.Value;
			}
			else if (xmlAttribute.Name == "dataD")
			{
				rewardData.RewardDataD = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
			}
		}
		inRwdList.Add(rewardData);
	}

	private void ImportRequirementXmlNode(XmlNode inNode, ref List<RequirementData> reqList)
	{
		// Only the type attribute is read here. The requirement's parameters come from data
		// children as key-value pairs.
		RequirementData requirementData = new RequirementData();
		foreach (object obj in inNode.Attributes)
		{
			XmlAttribute xmlAttribute = (XmlAttribute)obj;
			if (xmlAttribute.Name == "type")
			{
				requirementData.ReqType = int.Parse(xmlAttribute.Value);
			}
		}
		foreach (object obj2 in inNode.ChildNodes)
		{
			XmlNode xmlNode = (XmlNode)obj2;
			if (xmlNode.Name == "data")
			{
				this.ImportDataXmlNode(xmlNode, requirementData.Data);
			}
		}
		reqList.Add(requirementData);
	}

	private void ImportShipXmlNode(XmlNode inNode, PickupSectorData inSectorData)
	{
		PickupShipData pickupShipData = new PickupShipData();
		foreach (object obj in inNode.Attributes)
		{
			XmlAttribute xmlAttribute = (XmlAttribute)obj;
			if (xmlAttribute.Name == "name")
			{
				pickupShipData.Name = xmlAttribute.Value;
			}
			else if (xmlAttribute.Name == "type")
			{
				pickupShipData.ShipType = int.Parse(xmlAttribute.Value);
			}
			else if (xmlAttribute.Name == "faction")
			{
				pickupShipData.FactionID = int.Parse(xmlAttribute.Value);
			}
			else if (xmlAttribute.Name == "forcehostile")
			{
				pickupShipData.ForceHostileAgainstPlayerShip = (xmlAttribute.Value == "true");
			}
			else if (xmlAttribute.Name == "forcehostileall")
			{
				pickupShipData.ForceHostileAgainstAll = (xmlAttribute.Value == "true");
			}
			else if (xmlAttribute.Name == "forcehostilename")
			{
				pickupShipData.ForceHostileAgainstName = xmlAttribute.Value;
			}
			else if (xmlAttribute.Name == "flagged")
			{
				pickupShipData.Flagged = (xmlAttribute.Value == "true");
			}
			else if (xmlAttribute.Name == "creditstodrop")
			{
				pickupShipData.CreditsToDrop = int.Parse(xmlAttribute.Value);
			}
			else if (xmlAttribute.Name == "dropdefaultcredits")
			{
				pickupShipData.DropDefaultCredits = (xmlAttribute.Value == "true");
			}
			else if (xmlAttribute.Name == "immediatelystartdialogue")
			{
				pickupShipData.ImmediatelyStartDialogue = (xmlAttribute.Value == "true");
			}
			else if (xmlAttribute.Name == "randomizename")
			{
				pickupShipData.RandomizeName = (xmlAttribute.Value == "true");
			}
			else if (xmlAttribute.Name == "startinghullpercent")
			{
				// The file gives percentages and the stored value is a fraction: "75" becomes
				// 0.75. No clamping is applied, so "150" becomes 1.5.
				pickupShipData.StartingHullPercent = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture) * 0.01f;
			}
			else if (xmlAttribute.Name == "startingshieldspercent")
			{
				pickupShipData.StartingShldPercent = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture) * 0.01f;
			}
			else if (xmlAttribute.Name == "dialogueactorid")
			{
				pickupShipData.DialogueActorID = xmlAttribute.Value;
			}
		}
		foreach (object obj2 in inNode.ChildNodes)
		{
			XmlNode xmlNode = (XmlNode)obj2;
			if (xmlNode.Name == "component")
			{
				// Each component element adds one override entry. Nothing here checks for slot or
				// type conflicts between entries.
				this.ImportComponentXmlNode(xmlNode, pickupShipData);
			}
		}
		inSectorData.Ships.Add(pickupShipData);
	}

	private void ImportComponentXmlNode(XmlNode inNode, PickupShipData inShipData)
	{
		ComponentOverrideData componentOverrideData = new ComponentOverrideData();
		foreach (object obj in inNode.Attributes)
		{
			XmlAttribute xmlAttribute = (XmlAttribute)obj;
			if (xmlAttribute.Name == "ReplaceExistingComp")
			{
				componentOverrideData.ReplaceExistingComp = (xmlAttribute.Value == "true");
			}
			else if (xmlAttribute.Name == "CompTypeToReplace")
			{
				componentOverrideData.CompTypeToReplace = int.Parse(xmlAttribute.Value);
			}
			else if (xmlAttribute.Name == "CompSubTypeToReplace")
			{
				componentOverrideData.CompSubTypeToReplace = int.Parse(xmlAttribute.Value);
			}
			else if (xmlAttribute.Name == "SlotNumberToReplace")
			{
				componentOverrideData.SlotNumberToReplace = int.Parse(xmlAttribute.Value);
			}
			else if (xmlAttribute.Name == "CompType")
			{
				componentOverrideData.CompType = int.Parse(xmlAttribute.Value);
			}
			else if (xmlAttribute.Name == "CompSubType")
			{
				componentOverrideData.CompSubType = int.Parse(xmlAttribute.Value);
			}
			else if (xmlAttribute.Name == "CompLevel")
			{
				componentOverrideData.CompLevel = int.Parse(xmlAttribute.Value);
			}
			else if (xmlAttribute.Name == "IsCargo")
			{
				componentOverrideData.IsCargo = (xmlAttribute.Value == "true");
			}
		}
		inShipData.AllComponentOverrides.Add(componentOverrideData);
	}

	private void ImportDataXmlNode(XmlNode inNode, Dictionary<string, string> inData)
	{
		// Both values default to empty, so a data element without a value attribute still stores
		// an empty string.
		string text = string.Empty;
		string text2 = string.Empty;
		foreach (object obj in inNode.Attributes)
		{
			XmlAttribute xmlAttribute = (XmlAttribute)obj;
			if (xmlAttribute.Name == "key")
			{
				text = xmlAttribute.Value;
			}
			else if (xmlAttribute.Name == "value")
			{
				text2 = xmlAttribute.Value;
			}
		}
		// An element without a key is dropped. A repeated key overwrites the earlier value, so the
		// last data element with that key wins.
		if (text != string.Empty)
		{
			if (inData.ContainsKey(text))
			{
				inData[text] = text2;
			}
			else
			{
				inData.Add(text, text2);
			}
		}
	}

	private void ImportObjectiveXmlNode(XmlNode inNode, ref List<ObjectiveData> inObjList)
	{
		// Only the type attribute is read. Objective parameters arrive through data children,
		// which are merged into one dictionary.
		ObjectiveData objectiveData = new ObjectiveData();
		foreach (object obj in inNode.Attributes)
		{
			XmlAttribute xmlAttribute = (XmlAttribute)obj;
			if (xmlAttribute.Name == "type")
			{
				objectiveData.ObjType = int.Parse(xmlAttribute.Value);
			}
		}
		foreach (object obj2 in inNode.ChildNodes)
		{
			XmlNode xmlNode = (XmlNode)obj2;
			if (xmlNode.Name == "data")
			{
				this.ImportDataXmlNode(xmlNode, objectiveData.Data);
			}
		}
		inObjList.Add(objectiveData);
	}

	private void ImportLineActionXmlNode(LineData inParentLineData, XmlNode inNode)
	{
		// Type and parameter stay raw strings and are appended to the parent line in document
		// order.
		LineActionData lineActionData = new LineActionData();
		foreach (object obj in inNode.Attributes)
		{
			XmlAttribute xmlAttribute = (XmlAttribute)obj;
			if (xmlAttribute.Name == "type")
			{
				lineActionData.Type = xmlAttribute.Value;
			}
			else if (xmlAttribute.Name == "param")
			{
				lineActionData.Parameter = xmlAttribute.Value;
			}
		}
		inParentLineData.Actions.Add(lineActionData);
	}

	private void ImportLineRequirementXmlNode(LineData inParentLineData, XmlNode inNode)
	{
		// Type and parameter are kept unparsed and appended to the parent line in document order.
		LineRequirementData lineRequirementData = new LineRequirementData();
		foreach (object obj in inNode.Attributes)
		{
			XmlAttribute xmlAttribute = (XmlAttribute)obj;
			if (xmlAttribute.Name == "type")
			{
				lineRequirementData.Type = xmlAttribute.Value;
			}
			else if (xmlAttribute.Name == "param")
			{
				lineRequirementData.Parameter = xmlAttribute.Value;
			}
		}
		inParentLineData.Requirements.Add(lineRequirementData);
	}

	private void ImportLineXmlNode(LineData inParentLineData, XmlNode inNode, ActorTypeData inActorTypeData)
	{
		LineData lineData = new LineData();
		// A line with an option whose trimmed text is exactly TRADE is dropped along with its
		// whole subtree. It is never attached to anything and its children are never read.
		bool flag = true;
		foreach (object obj in inNode.ChildNodes)
		{
			XmlNode xmlNode = (XmlNode)obj;
			if (xmlNode.Name == "option" && xmlNode.InnerText != null && xmlNode.InnerText.Trim() == "TRADE")
			{
				flag = false;
				break;
			}
		}
		if (flag)
		{
			// Speakers alternate by depth. An opening line belongs to the actor, its replies to
			// the player, their replies to the actor again, and so on.
			if (inParentLineData != null)
			{
				lineData.ParentLineData = inParentLineData;
				inParentLineData.ChildLines.Add(lineData);
				lineData.IsPlayerLine = !inParentLineData.IsPlayerLine;
			}
			else if (inActorTypeData != null)
			{
				// With no parent, the line becomes one of the actor's opening lines. If neither a
				// parent nor an actor is given, the line is built but attached nowhere.
				inActorTypeData.OpeningLines.Add(lineData);
				lineData.IsPlayerLine = false;
			}
			foreach (object obj2 in inNode.ChildNodes)
			{
				XmlNode xmlNode2 = (XmlNode)obj2;
				if (xmlNode2.Name == "line")
				{
					// The line is already attached before this point, so recursion appends
					// children in document order. Nested calls pass no actor because only
					// top-level lines become opening lines.
					this.ImportLineXmlNode(lineData, xmlNode2, null);
				}
				else if (xmlNode2.Name == "action")
				{
					this.ImportLineActionXmlNode(lineData, xmlNode2);
				}
				else if (xmlNode2.Name == "requirement")
				{
					this.ImportLineRequirementXmlNode(lineData, xmlNode2);
				}
				else if (xmlNode2.Name == "option")
				{
					// Drops empty text, a lone newline or a lone space. Other whitespace, such as
					// a newline followed by indentation, is kept as an option.
					if (xmlNode2.InnerText != null && xmlNode2.InnerText != string.Empty && xmlNode2.InnerText != "\n" && xmlNode2.InnerText != " ")
					{
						lineData.TextOptions.Add(xmlNode2.InnerText);
					}
				}
				else if (xmlNode2.Name == "ScriptID")
				{
					lineData.ScriptID = xmlNode2.InnerText;
				}
				else if (xmlNode2.Name == "LineTag")
				{
					// Parsed as an integer and cast to the enum with no range check.
					lineData.LineTag = (ELineTag)int.Parse(xmlNode2.InnerText);
				}
				else if (xmlNode2.Name == "OneTimeLine")
				{
					// Only the exact text "1" enables this; "true" or padded text reads as false.
					lineData.OneTimeLine = (xmlNode2.InnerText == "1");
				}
				else if (xmlNode2.Name == "LineTimer")
				{
					lineData.LineTimer = int.Parse(xmlNode2.InnerText);
				}
			}
		}
	}
}
