/*
 * Builds an infected sector with black ambient light, orange-brown fog, no asteroids and shields
 * disabled. PlayerEnter marks the encounter as a mine field when the hub ID mod 15 is below 5, and
 * then removes the sector's persistent ships. On level load, a generator seeded from the galaxy
 * seed scatters large and small mines, rejecting spots too close to earlier mines. Once a player
 * is inside, Update starts a single coroutine on the server that sends an explode RPC for each
 * small mine within 50 units of any ship, and it eases the special fog toward the viewed ship.
 * IsMineEncounter starts false and is set only in PlayerEnter, so the mines and music depend on
 * PlayerEnter having run first.
 */
using System.Collections;
using UnityEngine;
using Photon;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

public class PLInfectedEncounter : PLPersistantEncounterInstance
{

	public PLInfectedEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		this.LevelID = 22;
		this.DisableShieldsInSector = true;
		this.SpaceAmbienceSFX = "sx_space_infected_ambience";
	}
	
	public override void InitGame(int inHubID)
	{
		base.InitGame(inHubID);
		RenderSettings.ambientSkyColor = new Color(0f, 0f, 0f);
		this.m_SkyboxMaterial = PLGlobal.Instance.SkyboxMats[2];
		this.m_FogColor = new Color(0.4f, 0.2f, 0.0f);
		this.m_FogAmt = 2.0f;
		this.m_FogMaxAmt = 0.9f;
		this.m_FogMultiplier = 2.0f;
	}
	
	protected override void CreateAsteroids(int inHubID)
	{
	}
	
	public override void OnEndWarp()
	{
		base.OnEndWarp();
		// Mine encounters get the infected music, and other infected sectors keep whatever is
		// playing.
		if(IsMineEncounter)
		{
			PLMusic.Instance.PlayMusic("mx_infected_ambient", false, false);
		}
	}
	
	public override void PlayerEnter(int inHubID)
	{
		PLSectorInfo lWarpSctorInfo = PLServer.GetSectorWithID(inHubID);
		if(lWarpSctorInfo != null)
		{
			PLRand lRand = new PLRand(PLServer.Instance.GalaxySeed + inHubID);
			PLFactionInfo lFactionInfo = PLGlobal.Instance.Galaxy.AllFactions[lWarpSctorInfo.MySPI.Faction];
			float clampedShipStrengthPerSector = lWarpSctorInfo.LastCalculatedSectorStength / lFactionInfo.AvgSectorFactionStrength;

			// For example, hub 17 gives 17 % 15 = 2, which is a mine field, and hub 20 gives 5,
			// which is not; a negative ID gives a remainder of zero or less and so also counts.
			this.IsMineEncounter = (inHubID % 15) < 5;
			if(IsMineEncounter == true)
			{
                // Matches are gathered first and removed afterwards, so AllPSIs isn't changed
                // while it is being enumerated.
                List<PLPersistantShipInfo> lPSIsInSector = new List<PLPersistantShipInfo>();
                foreach (PLPersistantShipInfo lPSI in PLServer.Instance.AllPSIs)
                {
                    if (lPSI != null && lPSI.MyCurrentSector == lWarpSctorInfo)
                    {
                        lPSIsInSector.Add(lPSI);
                    }
                }

                if (lPSIsInSector.Count != 0)
                {
                    foreach (PLPersistantShipInfo lPSI in lPSIsInSector)
                    {
                        PLServer.Instance.AllPSIs.Remove(lPSI);
                    }
                }
			}
		}
		
		base.PlayerEnter(inHubID);
	}
	
	public override void InitGameCustomLoadFunction(int data0, int data1)
	{
		base.InitGameCustomLoadFunction(data0, data1);

		this.InfectedSpecialFog = GameObject.Find("InfectedSpecialFog");

		if(IsMineEncounter)
		{
			// Seeding with GalaxySeed plus data0 gives the same layout for every run that passes
			// the same values, as long as the draws happen in the same order.
			PLRand lRand = new PLRand(PLServer.Instance.GalaxySeed + data0);
			//create big mines
			{
				List<GameObject> MineList = new List<GameObject>();
				// Each large mine gets up to 15 tries at a free spot, and one whose tries all
				// collide is not placed, so fewer than 110 can appear.
				for(int lMine = 0; lMine < 110; lMine++)
				{
					for(int lAttempt = 0; lAttempt < 15; lAttempt++)
					{
						float x = (float)((lRand.NextDouble() * 2.0) - 1.0);
						float y = (float)((lRand.NextDouble() * 2.0) - 1.0);
						float z = (float)((lRand.NextDouble() * 2.0) - 1.0);
					
						// The radius is 1200 plus 12000 times the product of three draws, which
						// crowds mines toward the inner shell: 0.5 cubed is 0.125, giving 1200 +
						// 1500 = 2700, and the maximum is 13200.
						Vector3 LocalPos = new Vector3(x, y, z).normalized * (1200 + lRand.NextFloat() * lRand.NextFloat() * lRand.NextFloat() * 12000);
						bool CollisionDetected = false;
						foreach(var mine in MineList)
						{
							float lengthSq = Vector3.SqrMagnitude(mine.transform.position - LocalPos);
							// The clearance grows with the earlier mine's scale and a random
							// exponent from 2 to 2.2: at scale 1, an exponent of 2 means 400
							// units, and 2.2 means about 728. These extra draws also shift every
							// later position.
							float checkLength = Mathf.Pow(mine.transform.localScale.x * 400, 2 + lRand.NextFloat() * 0.2f);
							if(lengthSq < checkLength)
							{
								CollisionDetected = true;
								break;
							}
						}
						// A colliding try goes on to the next attempt; the block below runs only
						// for a clear spot, and the break then ends the attempts for this mine.
						if(CollisionDetected) continue;
						{
							GameObject LocalInfectedMine = GameObject.Instantiate(PLGlobal.Instance.InfectedMinePrefab, LocalPos, Quaternion.Euler(new Vector3(lRand.NextFloat(), lRand.NextFloat(), lRand.NextFloat()) * 360f));
							// Large mine scale is uniform in 0.3–1.8. These mines live only in the
							// local MineList, which exists just for spacing.
							float lScale = 0.3f + lRand.NextFloat() * 1.5f;
							LocalInfectedMine.transform.localScale = new Vector3(lScale, lScale, lScale);
							MineList.Add(LocalInfectedMine);
						}
						break;
					}
				}

				//create small mines
				if(PLGlobal.Instance.InfectedMineSmallPrefab != null)
				{
					// Small mines get 600 slots with 5 tries each, at radii from 600 to 9600, and
					// keep a factor-500 clearance from large mines and a factor-300 clearance from
					// the small mines already placed.
					for(int lMine = 0; lMine < 600; lMine++)
					{
						for(int lAttempt = 0; lAttempt < 5; lAttempt++)
						{
							float x = (float)((lRand.NextDouble() * 2.0) - 1.0);
							float y = (float)((lRand.NextDouble() * 2.0) - 1.0);
							float z = (float)((lRand.NextDouble() * 2.0) - 1.0);
							Vector3 LocalPos = new Vector3(x, y, z).normalized * (600 + lRand.NextFloat() * lRand.NextFloat() * lRand.NextFloat() * 9000);
							bool CollisionDetected = false;
							foreach(var mine in MineList)
							{
								if(mine != null)
								{
									float lengthSq = Vector3.SqrMagnitude(mine.transform.position - LocalPos);
									float checkLength = Mathf.Pow(mine.transform.localScale.x * 500, 2 + lRand.NextFloat() * 0.2f);
									if(lengthSq < checkLength)
									{
										CollisionDetected = true;
										break;
									}
								}
							}
							foreach(var mine in InfectedSmallMines)
							{
								if(mine != null)
								{
									float lengthSq = Vector3.SqrMagnitude(mine.transform.position - LocalPos);
									float checkLength = Mathf.Pow(mine.transform.localScale.x * 300, 2 + lRand.NextFloat() * 0.2f);
									if(lengthSq < checkLength)
									{
										CollisionDetected = true;
										break;
									}
								}
							}
							if(CollisionDetected) continue;
							{
								GameObject LocalInfectedMine = GameObject.Instantiate(PLGlobal.Instance.InfectedMineSmallPrefab, LocalPos, Quaternion.Euler(new Vector3(lRand.NextFloat(), lRand.NextFloat(), lRand.NextFloat()) * 360f));
								float lScale = 0.3f + lRand.NextFloat() * 0.5f;
								// The final scale is 0.06–0.16, so at exponent 2 the clearance
								// around a small mine is 18–48 units.
								LocalInfectedMine.transform.localScale = new Vector3(lScale, lScale, lScale) * 0.2f;
						
								// Only instances carrying PLInfectedMine are listed and
								// registered; without it the object stays in the scene but is
								// never checked by MineUpdate.
								PLInfectedMine lNewMine = LocalInfectedMine.GetComponent<PLInfectedMine>();
								if(lNewMine != null)
								{
									this.InfectedSmallMines.Add(lNewMine);
									PLSpecialEncounterNetObject.InitNewObject(lNewMine, this);
								}
							}
							break;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Runs for as long as the application plays. While a player is in the encounter, it copies the
	/// ships and small mines each pass, because the lists can change during its yields.
	/// </summary>
	IEnumerator MineUpdate()
	{
		int counter = 0;
		while(Application.isPlaying)
		{
			if(PlayerInEncounter)
			{
				List<PLShipInfoBase> allShips = new List<PLShipInfoBase>(PLEncounterManager.Instance.AllShips.Values);
				foreach(var ship in allShips)
				{
					if(ship != null)
					{
						int mineIndex = 0;
						List<PLInfectedMine> cachedMines = new List<PLInfectedMine>(InfectedSmallMines);
						foreach(var smallMine in cachedMines)
						{
							if(smallMine != null && ship.Exterior != null)
							{
								float distSq = Vector3.SqrMagnitude(smallMine.transform.position - ship.Exterior.transform.position);
								// Squared distances avoid a square root; the 50-unit trigger is
								// compared as 2500.
								if(distSq < (50 * 50))
								{
									PLServer.Instance.photonView.RPC("InfectedMineExplode", PhotonTargets.All, smallMine.EncounterNetID);
								}
								counter++;
								// The counter lasts across ships and passes and yields after every
								// 301 checks: 4 ships against 600 mines is 2400 checks, about 7
								// mid-pass yields plus the one at the end of the pass.
								if(counter > 300)
								{
									counter = 0;
									yield return new WaitForEndOfFrame();
								}
							}
							mineIndex++;
						}
					}
				}
				yield return new WaitForEndOfFrame();
			}
			else
			{
				// Outside the encounter it only checks once a second whether a player has entered.
				yield return new WaitForSeconds(1.0f);
			}
		}
	}

	public override void Update()
	{
		base.Update();
		if(PlayerInEncounter)
		{
			// The flag keeps this to one coroutine, which is hosted on PLServer.Instance and waits
			// until that exists.
			if(!IsMineUpdateStarted)
			{
				if(PLServer.Instance != null)
				{
					IsMineUpdateStarted = true;
					PLServer.Instance.StartCoroutine(MineUpdate());
				}
			}
		}
		
		if(this.InfectedSpecialFog != null && PlayerInEncounter)
		{
			PLShipInfoBase lViewed = null;
			// Follows the locally viewed pawn's ship, and falls back to the player's own ship when
			// no pawn is viewed.
			if (PLNetworkManager.Instance.ViewedPawn == null)
			{
				lViewed = PLEncounterManager.Instance.PlayerShip;
			}
			else
			{
				lViewed = PLNetworkManager.Instance.ViewedPawn.CurrentShip;
			}

			if (lViewed != null && lViewed.Exterior != null)
			{
				// Lerping by deltaTime moves the fog that fraction of the remaining gap each
				// frame, about 1/60 at 60 fps, so it trails the ship smoothly.
				this.InfectedSpecialFog.transform.position = Vector3.Lerp(this.InfectedSpecialFog.transform.position, lViewed.Exterior.transform.position, Time.deltaTime);
			}
		}
	}

	bool IsMineEncounter = false;
	GameObject InfectedSpecialFog = null;
	List<PLInfectedMine> InfectedSmallMines = new List<PLInfectedMine>();
	bool IsMineUpdateStarted = false;

	protected override Vector3 GetEmptyLocationForEnemy()
	{
		// Uses Unity's unseeded Random, so enemy spots 2000 units out are not tied to the galaxy
		// seed.
		return UnityEngine.Random.onUnitSphere * 2000;
	}
}
