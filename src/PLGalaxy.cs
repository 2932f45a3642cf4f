/*
 * Generates and queries a procedural galaxy of sectors stored in a dictionary keyed by integer ID.
 * Reset clears the sectors, stores the seed and registers the five factions. On the master client,
 * Setup then seeds a shared PLRand from Seed and CreateSectors places stars along spiral arms. It
 * next runs the warp network, faction spreading, special, mission, shop and planet passes, and
 * finally ships and rivals. Most passes pick candidates through GetRandomSectorInfo with a draw
 * from that shared generator, so adding, removing or reordering a pass changes which sectors later
 * passes pick for the same seed. GetPathToSector runs an A* search over sector neighbours, using a
 * 1-based binary heap and per-sector search fields. Update keeps sector faction strengths in step
 * and makes sure certain sector types have persistent encounters.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Holds the sector dictionary, the faction list and the shared random generator that every
/// generation step draws from in sequence.
/// </summary>
public class PLGalaxy : PLMonoBehaviour {
	public GameObject WarpRangeCircleGO;
	public GameObject PlayerTriangleGO;
	public Texture2D Tex_Star_Far_Discovered;
	public Texture2D Tex_Star_Far_Close;
	public Texture2D Tex_Star_Far_Discovered_Visited;
	public Texture2D Tex_Star_Far_Close_Visited;
	public GameObject UIRoot;
	public UIPanel UIRootPanel;
	public GameObject SectorMarkerPrefab;
	public GameObject StarmapPanelPrefab;
	public PLStarmapCamera m_StarmapCamera;
	public Camera m_Camera;
	public float GalaxyScale = 1.0f;
	public UILabel SectorInfoLabel;
	/// <summary>
	/// Indexed directly by faction ID in GetFactionColorForID for every ID other than -1 and 4, so
	/// it needs an entry for each such ID in use.
	/// </summary>
	public Color[] FactionColors;
	private bool mouseUpFrame;
	private Vector3 mousePosition;

	/// <summary>
	/// Stored through Seed by Reset. Setup seeds m_RandomGenerator from this value, and generated
	/// star names use it plus the sector ID.
	/// </summary>
	private int m_Seed;
	/// <summary>
	/// Set to 2000 in CreateSectors and used as a scale elsewhere: faction spread limits in
	/// SetupFactions and the general-store target in CreateExoticShops (2000/80 = 25). The
	/// dictionary can hold fewer entries than this, because failed placements skip their ID.
	/// </summary>
	private int m_NumberOfSectors;
	/// <summary>
	/// Keyed by sector ID, with ID 0 for the default sector. IDs whose placement failed are never
	/// added, so the keys can have gaps; GetMinimumFreeSectorNumber returns the lowest one.
	/// </summary>
	private Dictionary<int, PLSectorInfo> m_AllSectorInfos = new Dictionary<int, PLSectorInfo>();
	private List<UIPanel> m_AllStarmapPanels = new List<UIPanel>();
	private List<PLFactionInfo> m_AllFactions = new List<PLFactionInfo>();
	/// <summary>
	/// Created only in Setup on the master client; every generation method reads it, so none of
	/// them can run before Setup has created it.
	/// </summary>
	private PLRand m_RandomGenerator;
	private PLMarkovStringGenerator m_StarNameGenerator;
	/// <summary>
	/// Cleared by Reset. Update sets it once it has created a persistent encounter, which ends its
	/// per-frame scan.
	/// </summary>
	public bool completedDistressSignalSetup;

    /// <summary>
    /// Linear scan for the lowest ID in 0..19999 not yet used as a key. For example, keys 0, 1, 2
    /// and 4 give 3, because failed placements in CreateSectors leave such gaps below the highest
    /// ID.
    /// </summary>
    public int GetMinimumFreeSectorNumber() {
	    for (int i = 0; i < 20000; ++i) {
		    if(!m_AllSectorInfos.ContainsKey(i)) return i;
	    }
	    // Reached only when all 20000 IDs in the range are taken.
	    return -1;
    }

	public PLMarkovStringGenerator StarNameGenerator {
		get{ return m_StarNameGenerator; }
		set{ m_StarNameGenerator = value; }
	}

	public List<PLFactionInfo> AllFactions {
		get{ return m_AllFactions; }
		set{ m_AllFactions = value; }
	}

	/// <summary>
	/// Must run before Setup: it empties the sectors, stores the seed that Setup feeds to the
	/// generator, and rebuilds the faction list. Update looks up AllFactions by a sector's faction
	/// number, so the order of these AddFaction calls fixes which faction each number 0 to 4 refers
	/// to.
	/// </summary>
	public void Reset(int inSeed) {
		// Clearing first keeps sectors from an earlier galaxy out of the new one, because
		// CreateSectors adds IDs with Dictionary.Add, which throws on an existing key.
		ClearSectors();//clean house
		Seed = inSeed;
		completedDistressSignalSetup = false;
		m_AllFactions.Clear();
		// AddFaction runs each faction's Setup with this galaxy before appending it, so a faction
		// has its galaxy reference before SetupFactions uses it.
		AddFaction(new PLFactionInfo_ColonialUnion());
		AddFaction(new PLFactionInfo_Gentlemen());
		AddFaction(new PLFactionInfo_WD());
		AddFaction(new PLFactionInfo_FluffyBiscuit());
		AddFaction(new PLFactionInfo_Infected());
	}

	/// <summary>
	/// Only the master client generates the galaxy; on other clients this leaves the sector
	/// dictionary as it is. The generator is seeded from the Seed property, so the seed must
	/// already have been set, normally through Reset.
	/// </summary>
	public void Setup(int inSeed) {
		if (PhotonNetwork.isMasterClient) {
			// The name generator has to exist before CreateSectors, because the mission and planet
			// passes name sectors through StarNameGenerator.
			m_StarNameGenerator = new PLMarkovStringGenerator(PLMarkovStringGenerator.LoadFromResource("exo_names"), 3, 4);
			m_RandomGenerator = new PLRand(Seed);
			// Runs the whole generation pipeline; both generators created above must be ready
			// first.
			CreateSectors();
		}
	}

	/// <summary>
	/// Only empties the sector dictionary; the factions and the distress-signal flag are reset in
	/// Reset, not here.
	/// </summary>
	public void ClearSectors() {
		m_AllSectorInfos.Clear();
	}

	/// <summary>
	/// Copies all sector values into a new list and returns one chosen by a PLRand seeded with
	/// inSeed. The same seed over the same dictionary contents returns the same sector. Each call
	/// copies the whole dictionary, so the loops that call it thousands of times do that much
	/// copying each time. Callers pass m_RandomGenerator.Next(), so each call uses one draw from
	/// the shared sequence.
	/// </summary>
	public PLSectorInfo GetRandomSectorInfo(int inSeed) {
		PLRand rand = new PLRand(inSeed);
		List<PLSectorInfo> TempList = AllSectorInfos.Values.ToList();
		return TempList[rand.Next(0, TempList.Count)];
	} 

	// heuristic for the A* search algo
	private float Heuristic(PLSectorInfo a, PLSectorInfo b) {
		return (a.Position - b.Position).magnitude;
	}

	/// <summary>
	/// A* search from inStartSector to inEndSector. OpenList is a min-heap on FCost stored from
	/// index 1, so the children of i are 2i and 2i+1 and its parent is i/2. Search state (Category,
	/// costs, SearchParentNode) lives on the PLSectorInfo objects themselves, so each call first
	/// resets every sector's Category, and two searches at once would overwrite each other. Returns
	/// the path from start to end inclusive, or an empty list when the heap empties before the
	/// target is closed.
	/// </summary>
	public List<PLSectorInfo> GetPathToSector(PLSectorInfo inStartSector, PLSectorInfo inEndSector) {
		bool bFoundPath = false;
		List<PLSectorInfo> OpenList = new List<PLSectorInfo>();
		List<PLSectorInfo> SolutionList = new List<PLSectorInfo>();

		// Clears open/closed marks left by any earlier search before this one starts.
		foreach(PLSectorInfo item in AllSectorInfos.Values) {
			item.Category = NodeCategory.NODE_DEF;
		}

		OpenList.Clear();
		// The null at index 0 keeps the heap 1-based so that the index arithmetic below holds.
		OpenList.Add(null); //add a null to position 0
		OpenList.Add(inStartSector); //add the root node to the list
		// The start node's SearchParentNode is null, which is what stops PrepareSolution's walk
		// back from the target.
		inStartSector.FCost = 0.0f;
		inStartSector.SearchParentNode = null;

		PLSectorInfo iter = null;
		// Count > 1 means at least one real node is left besides the placeholder.
		while(OpenList.Count > 1 && !bFoundPath) {
			// pop topmost node and insert it to the list of closed nodes
			iter = OpenList[1]; // first pos is 1 not 0
			iter.Category = NodeCategory.NODE_CLOSED;

			// Moves the last element into the root and shrinks the list; the sift-down below then
			// restores heap order.
			OpenList[1] = OpenList[OpenList.Count - 1];
			OpenList.RemoveAt(OpenList.Count - 1);	// pop it off
			//sort tree heap
			int posCheck = 1;
			// Sift-down: each round picks the smallest of the parent and its children (ties go to
			// the child) and swaps. For example, [null, 7, 3, 4]: the left child 3 <= 7 gives 2;
			// the right child 4 is not <= 3, so 2 stays; after the swap the list is [null, 3, 7,
			// 4], and index 2 has no children, so the loop ends.
			while(true) {
				int startPos = posCheck;
				//make sure there are actually items to check for
				if(2*startPos + 1 <= OpenList.Count-1) {// if both childs are available
					//if left child is smaller or equal to current, this is new bottom
					if (OpenList[startPos].FCost >= OpenList[2*startPos].FCost)
						posCheck = 2*startPos;

					// Compares the right child against whichever of the parent or left child is
					// smaller so far, so posCheck ends on the smallest of the three.
					if ( OpenList[posCheck].FCost >= OpenList[2*startPos+1].FCost)
						posCheck = 2*startPos + 1;

				}
				else if(2*startPos <= OpenList.Count-1) { //if only one child
					//if left child is smaller or equal to current, this is new bottom
					if ( OpenList[startPos].FCost >= OpenList[2*startPos].FCost)
						posCheck = 2*startPos;
				}

				// No change of posCheck means the heap property holds here, so the sift-down
				// stops; otherwise the loop continues from the child position.
				if(startPos != posCheck) {// bottom state
					PLSectorInfo _temp = OpenList[startPos];
					OpenList[startPos] = OpenList[posCheck];
					OpenList[posCheck] = _temp;
				}
				else break;
			}
			//if we just closed the target node
			if(iter == inEndSector) {
				bFoundPath = true;
				break;
			}
			//if a neighbour is not in closed list and is in bounds already, push it
			float maxSectorNavigationSquared = 0.05f;
			if (PLEncounterManager.Instance != null && PLEncounterManager.Instance.PlayerShip != null) {
				// Read inside the loop, so the current range of the player's ship applies on every
				// expansion.
				maxSectorNavigationSquared = PLEncounterManager.Instance.PlayerShip.MyStats.WarpRange;
			}
			foreach (PLSectorInfo item in iter.Neighbors) {
				// A neighbour is taken only if it is not closed, its starmap background is shown,
				// and its XY distance from iter is within range. For example, with range 0.05 a
				// neighbour 0.03 and 0.04 away in x and y gives 0.0025 against 0.0025 and is
				// accepted.
				if (item.Category != NodeCategory.NODE_CLOSED && PLStarmap.ShouldShowSectorBG(item) && (new Vector2(iter.Position.x,iter.Position.y) - new Vector2(item.Position.x, item.Position.y)).sqrMagnitude <= (maxSectorNavigationSquared * maxSectorNavigationSquared)) {
					//calculate what it would be if we made the move
					float thisNodeGCost = Heuristic(item, iter);
					// A first visit: the node is appended, marked open and given costs from iter,
					// then moved up the heap.
					if ((item.Category == NodeCategory.NODE_DEF)) {

						// The Contains check keeps a node from appearing twice in the heap, which
						// would break the heap index arithmetic.
						if(!OpenList.Contains(item)) OpenList.Add(item);

						item.Category = NodeCategory.NODE_OPEN;
						item.SearchParentNode = iter;
						float gCost = Heuristic(item, inEndSector);
						// With HWeight 0.5, take iter.GCost 0.2, hop 0.1 and distance to target
						// 0.4: GCost = 0.2 + 0.05 = 0.25, HCost = 0.2, and FCost = 0.25 + 0.2*0.5
						// = 0.35.
						item.GCost = iter.GCost + thisNodeGCost * HWeight;
						item.HCost = gCost * HWeight;

						item.FCost = item.GCost + item.HCost*HWeight;
						// The new node sits at the end of the list, so SortOpenList moves it up to
						// its heap position.
						SortOpenList(ref OpenList);

					}
					else {
						// For a node already open, a cheaper route through iter (by this test)
						// updates its costs and parent. A lower FCost can only move the node up,
						// so it is sifted up from where it is.
						if (item.GCost > (iter.GCost + thisNodeGCost)) { 
							item.GCost = iter.GCost + thisNodeGCost * HWeight;
							item.FCost = item.GCost + item.HCost * HWeight;
							item.SearchParentNode = iter;
							// Linear lookup of the node's current heap slot, since the heap does
							// not track positions.
							int pos = OpenList.IndexOf(item);
							// Sift-up: swap with the parent pos/2 while not larger than it,
							// stopping at the root (index 1).
							while (pos > 1 && OpenList[pos].FCost <= OpenList[pos/2].FCost)
							{
								PLSectorInfo _temp = OpenList[pos];
								OpenList[pos] = OpenList[pos/2];
								OpenList[pos/2] = _temp;
								pos /= 2;
							}
						}
					}
				}
			}
		}

		if(bFoundPath) {
			// PrepareSolution collects nodes from the target back to the start by following parent
			// links.
			PrepareSolution(ref SolutionList, iter);
			SolutionList.Reverse();//put from beginning to end
		}

		return SolutionList;
	}

	/// <summary>
	/// Rebuilds the path by following SearchParentNode from FromNode until a node without a parent,
	/// which is the search's start node. The list is cleared first, so a null FromNode yields an
	/// empty list.
	/// </summary>
	private void PrepareSolution(ref List<PLSectorInfo> ReturnSolution, PLSectorInfo FromNode) {
		PLSectorInfo iter = FromNode;
		ReturnSolution.Clear();
		if(iter == null) return;
		while(iter.SearchParentNode != null) {
			ReturnSolution.Add(iter);
			iter = iter.SearchParentNode;
		}
		// The loop stops before adding the parentless start node, so it is appended here.
		ReturnSolution.Add(iter);//add iter =root aswell
	}

	/// <summary>
	/// Sift-up of the element just appended at the end of the heap. Callers use it right after an
	/// Add, so the starting index is at least 1. For example, FCosts [_, 2, 5, 9] plus 1 at index
	/// 4: parent index 2 (5) swaps, then parent index 1 (2) swaps, and 1 ends at the root.
	/// </summary>
	private void SortOpenList(ref List<PLSectorInfo> OpenList) {
		int pos = OpenList.Count - 1;//start from the bottom up
		while (pos != 1)
		{
			int parentPos = pos/2;
			if(OpenList[pos].FCost <= OpenList[parentPos].FCost) {
				PLSectorInfo _temp = OpenList[pos];
				OpenList[pos] = OpenList[parentPos];
				OpenList[parentPos] = _temp;
				pos = parentPos;
			}
			else break;
		}
	}

	/// <summary>
	/// Produces one candidate star position. It starts from a point jittered 0.05 to 0.1 in x and y
	/// away from a randomly chosen existing sector. That point is kept as-is only if it lies inside
	/// the ±0.9 square and the random check below chooses a fragment. Otherwise it is replaced by a
	/// point on one of numArms spiral arms at radius a, twisted by a*rotationFactor. Z is always a
	/// small positive value below 0.0225.
	/// </summary>
	private Vector3 GenerateStarPosition(int numArms, float rotationFactor) {
		PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
		// 0.5 + [0,1)*0.5 gives a factor in [0.5, 1), so the jitter below is 0.05 to 0.1 per axis;
		// Mathf.Sign of a value around zero picks its direction.
		float randInfluence = 0.5f+m_RandomGenerator.NextFloat() * 0.5f;
		float randInfluence2 = 0.5f+m_RandomGenerator.NextFloat() * 0.5f;
		float posX = (tInfo.Position.x ) + (randInfluence*0.1f)*Mathf.Sign(m_RandomGenerator.NextFloat()-0.5f);
		float posY = (tInfo.Position.y ) + (randInfluence2*0.1f)*Mathf.Sign(m_RandomGenerator.NextFloat()-0.5f);

		// Angular width of one arm; with 4 arms it is PI/2, about 1.571 radians.
		float rotF = Mathf.PI * 2.0f / numArms;
		float spiralLength = 0.7f;
		float dispersion = 0.06f;
		bool generateFragment = true;

		// Points outside the ±0.9 square never stay as fragments and always go through the spiral
		// path.
		if(posX > 0.9f || posX < -0.9f || posY > 0.9f || posY < -0.9f) {
			generateFragment = false;
		}
		
		// The spiral path runs whenever fragments are disallowed or the draw modulo 8 is not zero.
		if(!generateFragment || (m_RandomGenerator.Next()%8 != 0)) 
		{
			float a = (float)m_RandomGenerator.NextDouble();
			// Radius: NextDouble in [0,1) becomes [0.009, 0.909).
			a = (a + 0.01f)*0.9f;
			float b = (float)m_RandomGenerator.NextDouble() * 2.0f*Mathf.PI;
			float tempAdjust = (float)m_RandomGenerator.NextDouble() * spiralLength;
			tempAdjust -= spiralLength/2.0f;
			// Dividing by the radius makes the offset larger near the centre; at a = 0.5, an
			// offset in [-0.35, 0.35) becomes [-0.7, 0.7).
			tempAdjust *= 1.0f/a; //reduce the effect of the arm grip factor by the radial distance
			float weirdTwistyThing = Mathf.Pow(tempAdjust, 1.2f); //make outer regions slower to twist
			// The power result is negated when the offset was negative.
			if(tempAdjust < 0.0f) {
				weirdTwistyThing *= -1.0f;
			}
			tempAdjust = weirdTwistyThing;
			float rotAmt = a * rotationFactor; //rotation function

			// Snaps the angle down to the start of its arm and then adds the twist. For example, b
			// = 2.0 with rotF ≈ 1.571 gives (int)1.27 = 1, so the arm angle is 1.571, plus
			// tempAdjust and a*rotationFactor.
			b = (int)(b/rotF) * rotF + tempAdjust + rotAmt;

			// Cos(-b) equals Cos(b), so the point lies on the circle of radius a at angle b.
			posX = (Mathf.Cos(-b) * a);
			posY = (Mathf.Sin(b) * a);

			// Both offsets are non-negative, so the dispersion of up to 0.06 only ever moves stars
			// toward +x and +y.
			float rOffX = (float)m_RandomGenerator.NextDouble()*dispersion;
			float rOffY = (float)m_RandomGenerator.NextDouble()*dispersion;
			posX += rOffX;
			posY += rOffY;
		}
		
		return new Vector3(posX,posY,(float)m_RandomGenerator.NextDouble()*0.0225f);
	}

	/// <summary>
	/// Builds sector 0: discovered, unvisited, placed with x and y magnitudes in [0.04, 0.06) and
	/// |z| below 0.02. It belongs to faction 0, is locked to it, has strength 7800, is part of the
	/// long-range warp network and shows as COLONIAL_HUB.
	/// </summary>
	private void CreateDefaultSector() {
		PLSectorInfo tInfo = new PLSectorInfo();
		tInfo.Discovered = true;
		tInfo.Visited = false;
		float randOffX = 0.04f + (float)m_RandomGenerator.NextDouble()*0.02f;
		float randOffY = 0.04f + (float)m_RandomGenerator.NextDouble()*0.02f;
		float randOffZ = 0.0f + (float)m_RandomGenerator.NextDouble()*0.02f;
		randOffX *= Mathf.Sign((float)m_RandomGenerator.NextDouble());
		randOffY *= Mathf.Sign((float)m_RandomGenerator.NextDouble());
		randOffZ *= Mathf.Sign((float)m_RandomGenerator.NextDouble());
		tInfo.Position = new Vector3(randOffX,randOffY,randOffZ);
		// Added under key 0 before SectorProceduralInfo.Create is called with this galaxy and the
		// sector.
		m_AllSectorInfos.Add(0, tInfo);
		tInfo.ID = 0;
		tInfo.MySPI = SectorProceduralInfo.Create(this,ref tInfo,0);
		tInfo.MySPI.Faction = 0;
		tInfo.FactionStrength = 7800.0f;
		tInfo.LockedToFaction = true;
		tInfo.IsPartOfLongRangeWarpNetwork = true;
		tInfo.Name = "Outpost 448 (0)";
		// A visual other than NONE makes every later pass that requires NONE skip this sector; the
		// network flag also keeps warp stations away from it in CreateWarpNetwork.
		tInfo.VisualIndication = ESectorVisualIndication.COLONIAL_HUB;
	}

	/// <summary>
	/// Looks for three eligible sectors A, B and C (no visual, no mission ID, faction below 4). B
	/// must be within 0.07 of A. C's distance from B must be within 0.02 of the A–B distance. The
	/// direction from A to C must be within about 11.5 degrees of A to B (dot &gt; 0.98). A and C
	/// become SWARM_KEEPER and B becomes SWARM_CMDR. The search stops at the first such triple and
	/// may find none within its 1000×100 tries.
	/// </summary>
	private void CreateSpecialSectors() {
		bool hasSurroundingSCKeepers = false;
		//swarmkeeper special sectors
		for(int i = 0; i < 1000 && !hasSurroundingSCKeepers;i++) {
			PLSectorInfo tempIter = GetRandomSectorInfo(m_RandomGenerator.Next());
			// Runs after SetupFactions, so Faction < 4 is tested against the factions already
			// spread; it excludes faction 4.
			if(tempIter.VisualIndication == ESectorVisualIndication.NONE && tempIter.MissionSpecificID == -1 && (tempIter.MySPI.Faction < 4)) {
				for(int j = 0; j < 100 && !hasSurroundingSCKeepers;j++) {
					PLSectorInfo tempIter2 = GetRandomSectorInfo(m_RandomGenerator.Next());
					if(tempIter2.VisualIndication == ESectorVisualIndication.NONE && tempIter2.MissionSpecificID == -1 && (tempIter2.MySPI.Faction < 4) && tempIter2 != tempIter) {
						float targetDist = Vector3.Distance(tempIter.Position, tempIter2.Position);
						if(targetDist < 0.07f) {
							
							Vector3 targetDir = (tempIter2.Position - tempIter.Position).normalized;
							// Every sector is scanned for C; the !hasSurroundingSCKeepers term
							// keeps later matches from overwriting the first triple.
							foreach(PLSectorInfo tempIter3 in AllSectorInfos.Values) {
								if(tempIter3.VisualIndication == ESectorVisualIndication.NONE && tempIter3.MissionSpecificID == -1&& (tempIter3.MySPI.Faction < 4) && tempIter3 != tempIter && tempIter3 != tempIter2 && !hasSurroundingSCKeepers) {
									float dist2 = Vector3.Distance(tempIter2.Position, tempIter3.Position);
									if(Mathf.Abs(dist2 - targetDist) < 0.02f) {
										Vector3 targetDir3 = (tempIter3.Position - tempIter.Position).normalized;
										if(Vector3.Dot(targetDir, targetDir3) > 0.98f) {
											hasSurroundingSCKeepers = true;
											tempIter.VisualIndication = ESectorVisualIndication.SWARM_KEEPER;
											tempIter2.VisualIndication = ESectorVisualIndication.SWARM_CMDR;
											tempIter3.VisualIndication = ESectorVisualIndication.SWARM_KEEPER;
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs the generation pipeline: default sector, star placement, then the feature passes in a
	/// fixed order. Each pass claims only sectors whose visual is still NONE, so earlier passes get
	/// first pick. The biscuit counters are set last for every sector.
	/// </summary>
	private void CreateSectors() {
		// Fixed at 2000, so densityAdjust is 0.
		m_NumberOfSectors = 2000;
		float densityAdjust = Mathf.Clamp01((m_NumberOfSectors - 2000) / 6000.0f);
		float sectorDistThreshold = Mathf.Lerp(0.01f, 0.0005f, densityAdjust);

		//set up default sector first
		CreateDefaultSector();

		// These two values come from Unity's global random state, not m_RandomGenerator, so they
		// do not follow from Seed.
		int numArms = UnityEngine.Random.Range(4, 5);
		float rotFactor = UnityEngine.Random.Range(3.0f, 6.0f);
		// IDs 1 to 1999; each gets up to 30 placement attempts, and its ID is left unused if all
		// of them fail.
		for(int i = 1; i < m_NumberOfSectors; i++)
		{
			PLSectorInfo tInfo = new PLSectorInfo();
			int attempts = 0;
			int maxAttempts = 30;
			bool success = false;
			do {
				tInfo.Position = GenerateStarPosition(numArms,rotFactor);
				// A position is accepted when it is a valid vector, its squared distance from the
				// origin exceeds 0.0045 plus up to 0.01 (radius above about 0.067 to 0.12), and no
				// existing sector lies within 0.016 of it in XY.
				success = PLGlobal.IsVector3Valid(tInfo.Position) && Vector3.SqrMagnitude(tInfo.Position) > ((0.15f*0.15f*0.2f) + ((float)m_RandomGenerator.NextDouble()*0.01f)) && (m_AllSectorInfos.Count < 1 || !IsSectorWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), 0.016f, false));
				attempts++;
			}while(!success && attempts < maxAttempts);
			if(success) {
				tInfo.Discovered = false;
				tInfo.Visited = false;
				// Added before the procedural info is created, with the same ID as key and as
				// tInfo.ID.
				m_AllSectorInfos.Add(i, tInfo);
				tInfo.ID = i;
				tInfo.MySPI = SectorProceduralInfo.Create(this,ref tInfo, tInfo.ID);
				tInfo.FactionStrength = 0.5f;
			}
		}
		// The warp network comes before faction spreading, and the feature passes after it, so the
		// passes that test faction values see spread factions.
		CreateWarpNetwork();
		SetupFactions();
		CreateSpecialSectors();
		CreateMissionSpecificSectors();
		CreateExoticShops();
		CreatePlanets();
		// Eight black holes, each from up to 1500 random picks that must have no visual and a
		// faction other than 4; a pick that finds none within its tries is skipped.
		for(int i = 0; i < 8; i++) {
			for(int j = 0; j < 1500;j++) {
				PLSectorInfo tempIter = GetRandomSectorInfo(m_RandomGenerator.Next());
				if(tempIter.VisualIndication == ESectorVisualIndication.NONE && tempIter.MySPI.Faction != 4) {
					tempIter.VisualIndication = ESectorVisualIndication.BLACKHOLE;
					break;
				}
			}
		}
		// Eight seed nebulae, with the extra condition that the squared distance from the origin
		// exceeds 0.1 (radius above about 0.316).
		for(int i = 0; i < 8; i++) {
			for(int j = 0; j < 1500;j++) {
				PLSectorInfo tempIter = GetRandomSectorInfo(m_RandomGenerator.Next());
				if(tempIter.VisualIndication == ESectorVisualIndication.NONE && tempIter.MySPI.Faction != 4 && tempIter.Position.sqrMagnitude > 0.1f) {
					tempIter.VisualIndication = ESectorVisualIndication.NEBULA;
					break;
				}
			}
		}
		// 150 nebula growth steps. A pick qualifies only within 0.065 in XY of an existing nebula,
		// so nebulae spread out from the eight seeds; each success adds to the area later picks
		// can join.
		for(int i = 0; i < 150; i++)
        {
			for(int j = 0; j < 1500; j++)
            {
                PLSectorInfo tempIter = GetRandomSectorInfo(m_RandomGenerator.Next());
                if (tempIter.VisualIndication == ESectorVisualIndication.NONE && tempIter.MySPI.Faction != 4 && IsSectorOfTypeWithinRange2D(new Vector2(tempIter.Position.x, tempIter.Position.y), 0.065f, ESectorVisualIndication.NEBULA)) {
                    tempIter.VisualIndication = ESectorVisualIndication.NEBULA;
                    break;
                }
			}
        }
		for(int i = 0; i < 15; i++) {
			for(int j = 0; j < 1500;j++) {
				PLSectorInfo tempIter = GetRandomSectorInfo(m_RandomGenerator.Next());
				if(tempIter.VisualIndication == ESectorVisualIndication.NONE && tempIter.MySPI.Faction != 4) {
					tempIter.VisualIndication = ESectorVisualIndication.SPACE_CAVE;
					break;
				}
			}
		}
		// One loop with a break, so at most one SPACE_CAVE_2 within 2500 tries.
		for(int i = 0; i < 2500; i++) {
			PLSectorInfo tempIter = GetRandomSectorInfo(m_RandomGenerator.Next());
			if (tempIter.VisualIndication == ESectorVisualIndication.NONE && tempIter.MySPI.Faction != 4) {
				tempIter.VisualIndication = ESectorVisualIndication.SPACE_CAVE_2;
				break;
			}
		}
		for(int i = 0; i < 25; i++) {
			for(int j = 0; j < 1500;j++) {
				PLSectorInfo tempIter = GetRandomSectorInfo(m_RandomGenerator.Next());
				if(tempIter.VisualIndication == ESectorVisualIndication.NONE && tempIter.MySPI.Faction != 4) {
					tempIter.VisualIndication = ESectorVisualIndication.MINE_FIELD;
					break;
				}
			}
		}
		for(int i = 0; i < 100; i++) {
			for(int j = 0; j < 1500;j++) {
				PLSectorInfo tempIter = GetRandomSectorInfo(m_RandomGenerator.Next());
				if(tempIter.VisualIndication == ESectorVisualIndication.NONE && tempIter.MySPI.Faction != 4) {
					tempIter.VisualIndication = ESectorVisualIndication.GRAVEYARD;
					break;
				}
			}
		}
		// Ships are added after all visuals are assigned, because CreateStartingShips only fills
		// sectors whose visual is NONE, NEBULA or ASTEROID_FIELD.
		CreateStartingShips();
		CreateFBRivals();
		
		//buying slots for factories
		foreach (PLSectorInfo item in AllSectorInfos.Values){
			if (item != null){
				if(item.MySPI.Faction == 3){
					item.BiscuitsSoldCounter = 32767;
				}
				else{ 
					item.BiscuitsSoldCounter = UnityEngine.Random.Range(25, 200);
				}
			}
		}
	}
	/// <summary>
	/// Adds six named rival ships and then six with shuffled generic names. Each goes to a random
	/// sector that has no visual and a faction other than 4, found within 2500 tries. Sectors are
	/// not marked, so two rivals can land in the same sector. Every rival is created with faction
	/// 3; its last constructor argument comes from Unity's global random state.
	/// </summary>
	private void CreateFBRivals()
	{
		for (int j = 0; j < 2500; j++)
		{
			PLSectorInfo info = GetRandomSectorInfo(m_RandomGenerator.Next());
			if (info.VisualIndication == ESectorVisualIndication.NONE && info.MySPI.Faction != 4)
			{
				PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo_FBRival(EShipType.E_FLUFFY_RIVAL1, 3, info, "Tea Timers", UnityEngine.Random.Range(400, 1000)));
				break;
			}
		}

		for (int j = 0; j < 2500; j++)
		{
			PLSectorInfo info = GetRandomSectorInfo(m_RandomGenerator.Next());
			if (info.VisualIndication == ESectorVisualIndication.NONE && info.MySPI.Faction != 4)
			{
				PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo_FBRival(EShipType.E_FLUFFY_RIVAL2, 3, info, "Flavor’s Fury", UnityEngine.Random.Range(200, 700)));
				break;
			}
		}

		for (int j = 0; j < 2500; j++)
		{
			PLSectorInfo info = GetRandomSectorInfo(m_RandomGenerator.Next());
			if (info.VisualIndication == ESectorVisualIndication.NONE && info.MySPI.Faction != 4)
			{
				PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo_FBRival(EShipType.E_FLUFFY_RIVAL3, 3, info, "Hungry Hucksters", UnityEngine.Random.Range(400, 1200)));
				break;
			}
		}

		for (int j = 0; j < 2500; j++)
		{
			PLSectorInfo info = GetRandomSectorInfo(m_RandomGenerator.Next());
			if (info.VisualIndication == ESectorVisualIndication.NONE && info.MySPI.Faction != 4)
			{
				PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo_FBRival(EShipType.E_FLUFFY_RIVAL4, 3, info, "Necessary Nutritions", UnityEngine.Random.Range(0, 1000)));
				break;
			}
		}


		for (int j = 0; j < 2500; j++)
		{
			PLSectorInfo info = GetRandomSectorInfo(m_RandomGenerator.Next());
			if (info.VisualIndication == ESectorVisualIndication.NONE && info.MySPI.Faction != 4)
			{
				PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo_FBRival(EShipType.E_FLUFFY_RIVAL5, 3, info, "Biscuit Boys", UnityEngine.Random.Range(0, 1000)));
				break;
			}
		}

		for (int j = 0; j < 2500; j++)
		{
			PLSectorInfo info = GetRandomSectorInfo(m_RandomGenerator.Next());
			if (info.VisualIndication == ESectorVisualIndication.NONE && info.MySPI.Faction != 4)
			{
				PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo_FBRival(EShipType.E_FLUFFY_RIVAL6, 3, info, "Wandering Wafer", UnityEngine.Random.Range(200, 1400)));
				break;
			}
		}
		//Used to populate rivals with random names that are unique in the same galaxy
		string[] blockedNames = new string[] 
		{"Muffin Mashers", "Crispy Cruiser", "Tasty Toasters", "Delivery Dogs", "Hunger Hinderers", "Bombastic Bites", "Goodstuff Foodstuff",
			"Merry Meals", "Fasting Foodies", "Sugar Speeders", "Generic Grillers", "Ham Hoarders", "Ration Replacers", "Rapid Responders",
		"Mad Merchants", "Voracious Vendors", "Palatable Peddlers" };
		// Shuffle them
		System.Random rng = new System.Random();
		// Fisher–Yates shuffle with an unseeded System.Random, so which generic names are used
		// differs between runs even for the same Seed.
		int n = blockedNames.Length;
		while (n > 1)
		{
			// k is drawn from [0, n) before n is decremented, so slot n is swapped with a slot at
			// or below it.
			int k = rng.Next(n);
			n--;
			string temp = blockedNames[n];
			blockedNames[n] = blockedNames[k];
			blockedNames[k] = temp;
		}

		// Takes the first six shuffled names, so no two generic rivals share a name.
		for (int i = 0; i < 6; i++)
		{
			for (int j = 0; j < 2500; j++)
			{
				PLSectorInfo info = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (info.VisualIndication == ESectorVisualIndication.NONE && info.MySPI.Faction != 4)
				{
					PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo_FBRival(EShipType.E_FLUFFY_RIVAL_GENERIC, 3, info, blockedNames[i], UnityEngine.Random.Range(40, 500)));
					break;
				}
			}
		}
    }

    /// <summary>
    /// Adds persistent ships to each sector whose visual is NONE, NEBULA or ASTEROID_FIELD, for
    /// factions 0, 1 and 2 only. The roll uses a PLRand seeded from the server's GalaxySeed and the
    /// sector ID, not the shared generator, so the same seed and ID always give the same ships. It
    /// also leaves the shared sequence untouched.
    /// </summary>
    private void CreateStartingShips() {
		foreach(PLSectorInfo sectorInfo in m_AllSectorInfos.Values) {
			if(sectorInfo != null) {
				if(sectorInfo.VisualIndication == ESectorVisualIndication.NONE || sectorInfo.VisualIndication == ESectorVisualIndication.NEBULA || sectorInfo.VisualIndication == ESectorVisualIndication.ASTEROID_FIELD) {
					// Integer seed formula: G%5222 + G/(3+ID+ID%14) * (3 + G%(31+ID%4)). For G =
					// 10000 and ID = 5: 4778 + 769*(3+16) = 4778 + 14611 = 19389. Both divisors
					// are at least 3.
					PLRand rand = new PLRand((PLServer.Instance.GalaxySeed%5222+PLServer.Instance.GalaxySeed/(3+sectorInfo.ID+sectorInfo.ID%14)*(3+PLServer.Instance.GalaxySeed%(31+sectorInfo.ID%4))));
					float randVal = (float)rand.NextDouble();
					// Faction 0 bands: below 0.15, 0.30 and 0.45 give one ship each; below 0.70
					// gives two drones; anything higher gives two WDDRONE1. So every faction-0
					// sector gets at least one ship.
					if(sectorInfo.MySPI.Faction == 0) {
						//colonial union
						if(randVal < 0.15f)
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_INTREPID,sectorInfo.MySPI.Faction,sectorInfo));
						else if(randVal < 0.30f)
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_OUTRIDER,sectorInfo.MySPI.Faction,sectorInfo));
                        else if (randVal < 0.45f)
                            PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_ROLAND, sectorInfo.MySPI.Faction, sectorInfo));
                        else if (randVal < 0.70f)
						{
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_WDDRONE2, sectorInfo.MySPI.Faction, sectorInfo));
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_WDDRONE1, sectorInfo.MySPI.Faction, sectorInfo));
						}
						else
						{
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_WDDRONE1, sectorInfo.MySPI.Faction, sectorInfo));
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_WDDRONE1, sectorInfo.MySPI.Faction, sectorInfo));
						}
							
					}
					else if(sectorInfo.MySPI.Faction == 1) {
						//gentlemen
						if(randVal < 0.15f)
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_CARRIER,sectorInfo.MySPI.Faction,sectorInfo));
						else if(randVal < 0.30f)
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_STARGAZER,sectorInfo.MySPI.Faction,sectorInfo));
						else if(randVal < 0.50f) {
							// In faction 1 sectors, the drone groups are registered with faction 0
							// or 2 rather than the sector's own faction.
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_WDDRONE2,0,sectorInfo));
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_WDDRONE1,0,sectorInfo));
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_WDDRONE1,0,sectorInfo));
						}
						else if(randVal < 0.60f) {
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_WDDRONE2,2,sectorInfo));
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_WDDRONE1,2,sectorInfo));
						}
						else if(randVal < 0.70f) {
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_WDDRONE1,2,sectorInfo));
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_WDDRONE1,2,sectorInfo));
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_WDDRONE1,2,sectorInfo));
						}
						else if(randVal < 0.8f) {
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_WDDRONE1,0,sectorInfo));
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_WDDRONE2,0,sectorInfo));
						}
						else if(randVal < 0.9f)
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_WDCRUISER,2,sectorInfo));
						else
						{
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_WDDRONE1,2,sectorInfo));
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_WDDRONE1,2,sectorInfo));
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_WDDRONE1,2,sectorInfo));
						}
					}
					else if(sectorInfo.MySPI.Faction == 2) {
						//wd
						if(randVal < 0.2f)
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_WDCRUISER,sectorInfo.MySPI.Faction,sectorInfo));
						else if(randVal < 0.45f)
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_DESTROYER,sectorInfo.MySPI.Faction,sectorInfo));
						else if(randVal < 0.50f) {
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_WDDRONE3,sectorInfo.MySPI.Faction,sectorInfo));
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_WDDRONE1,sectorInfo.MySPI.Faction,sectorInfo));
						}
						else if(randVal < 0.60f) {
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_WDDRONE2,sectorInfo.MySPI.Faction,sectorInfo));
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_WDDRONE1,sectorInfo.MySPI.Faction,sectorInfo));
						}
						else if(randVal <0.9f)
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_WDDRONE2,sectorInfo.MySPI.Faction,sectorInfo));
						else
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_WDDRONE1,sectorInfo.MySPI.Faction,sectorInfo));
					}

				}
			}
		}
	}

	/// <summary>
	/// Eight passes, each claiming at most one sector that has no visual and a faction other than
	/// 4, within 1500 tries. Each sets a mission visual and a name, sets HasPlanet when procedural
	/// info exists, and, in all but the last pass, sets a MissionSpecificID. Names from
	/// StarNameGenerator depend only on m_Seed plus the sector ID.
	/// </summary>
	private void CreateMissionSpecificSectors() {
		//medical supply sector
		for(int i = 0; i < 1500;i++) {
			PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
			if(tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4) {
				tInfo.VisualIndication = ESectorVisualIndication.MS_MEDICAL_SUPPLY_MISSION_CU;
				tInfo.Name = "Meuva 7 (" + tInfo.ID.ToString() + ")";
				tInfo.MissionSpecificID = 0; //medical supplies mission ID
				if(tInfo.MySPI != null)
					tInfo.MySPI.HasPlanet = true; //has planets
				break;
			}
		}

		//leto
		for(int i = 0; i < 1500 ;i++) {
			PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
			if(tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4) {
				tInfo.VisualIndication = ESectorVisualIndication.BANDIT_BASE_1;
				tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
				tInfo.MissionSpecificID = 68; //leto
				if(tInfo.MySPI != null)
					tInfo.MySPI.HasPlanet = true;
				break;
			}
		}

		//poc
		for(int i = 0; i < 1500;i++) {
			PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
			if(tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4) {
				tInfo.VisualIndication = ESectorVisualIndication.BANDIT_MISSION_1;
				tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
				tInfo.MissionSpecificID = 25; //poc
				if(tInfo.MySPI != null)
					tInfo.MySPI.HasPlanet = true;
				break;
			}
		}

		//bandit ship
		for(int i = 0; i < 1500; i++) {
			PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
			if(tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4) {
				tInfo.VisualIndication = ESectorVisualIndication.BANDIT_SHIP;
				// Named with just the ID digits, unlike the other mission sectors.
				tInfo.Name = tInfo.ID.ToString();
				tInfo.MissionSpecificID = 69; //bandit ship ID
				if(tInfo.MySPI != null)
					tInfo.MySPI.HasPlanet = true;
				break;
			}
		}

		//ant colony
		for(int i = 0; i < 1500; i++) {
			PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
			if(tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4) {
				tInfo.VisualIndication = ESectorVisualIndication.ANT_COLONY_1;
				tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
				tInfo.MissionSpecificID = 71; //ant colony ID
				if(tInfo.MySPI != null)
					tInfo.MySPI.HasPlanet = true;
				break;
			}
		}

		//artifacts 1
		for(int i = 0; i < 1500; i++) {
			PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
			if(tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4) {
				tInfo.VisualIndication = ESectorVisualIndication.ARTIFACT_PLANET;
				tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
				tInfo.MissionSpecificID = 72; //artifacts 1 ID
				if(tInfo.MySPI != null)
					tInfo.MySPI.HasPlanet = true;
				break;
			}
		}

		//artifacts 2
		for(int i = 0; i < 1500; i++) {
			PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
			if(tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4) {
				tInfo.VisualIndication = ESectorVisualIndication.ARTIFACT_PLANET_2;
				tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
				tInfo.MissionSpecificID = 780; //artifacts 2 ID
				if(tInfo.MySPI != null)
					tInfo.MySPI.HasPlanet = true;
				break;
			}
		}

		//nebulae planet
		for(int i = 0; i < 1500; i++) {
			PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
			if(tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4) {
				// No MissionSpecificID is set here, so this sector keeps whatever value it already
				// had.
				tInfo.VisualIndication = ESectorVisualIndication.MISSION_FROZEN1;
				tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
				if(tInfo.MySPI != null)
					tInfo.MySPI.HasPlanet = true;
				break;
			}
		}
	}

	/// <summary>
	/// A long series of single-placement passes. Each tries up to maximumAttempts random sectors
	/// and needs no visual, a faction other than 4, and no other feature sector (anything but NONE,
	/// NEBULA or WARP_NETWORK_STATION) within planetDistThreshold in XY. The first match gets the
	/// visual and usually a name; if none matches, that feature is absent from the galaxy. Because
	/// of the spacing test, each feature placed here pushes later ones away.
	/// </summary>
	private void CreatePlanets() {
		int maximumAttempts = 16000;//prevent infinite loops cause they fail sometimes horribly
		// A spacing radius; it is compared against squared XY distances as 0.045² = 0.002025.
		float planetDistThreshold = 0.045f;
		//cornelia
		for(int i = 0; i < maximumAttempts;i++) {
			PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
			if(tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold)) {
				tInfo.VisualIndication = ESectorVisualIndication.CORNELIA_HUB;
				tInfo.Name = "Cornelia Station (WIP)";
				break;
			}
		}

		// Internal-build passes still use draws from the shared generator, so switching
		// IsInternalBuild changes every later pick for the same seed.
		if (PLNetworkManager.Instance.IsInternalBuild)
		{
			//alien cave
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.ALIEN_SPACE_CAVE;
					break;
				}
			}
		}

		//Snow Planet
		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.SNOW_TRAIN;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}


		// A second SNOW_TRAIN pass, so up to two sectors get this visual.
		for (int j = 0; j < 1; j++)
		{

			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.SNOW_TRAIN;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.POISON_STATION_02;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.CRASH_03;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.CRASH_04;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.PURPLE_STORM_01;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.DIMENSION_STATION;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.DESERT_HUB;
					tInfo.Name = "The Burrow";
					break;
				}
			}
		}


		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.FLUFFY_FACTORY_01;
					tInfo.Name = "Fluffy Factory 1 (" + tInfo.ID.ToString() + ")";
					// Factory sectors are moved to faction 3 and joined to the long-range warp
					// network after they are chosen.
					tInfo.MySPI.Faction = 3;
					tInfo.IsPartOfLongRangeWarpNetwork = true;
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.FLUFFY_FACTORY_02;
					tInfo.Name = "Fluffy Factory 2 (" + tInfo.ID.ToString() + ")";
					tInfo.MySPI.Faction = 3;
					tInfo.IsPartOfLongRangeWarpNetwork = true;
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.FLUFFY_FACTORY_03;
					tInfo.Name = "Fluffy Factory 3 (" + tInfo.ID.ToString() + ")";
					tInfo.MySPI.Faction = 3;
					tInfo.IsPartOfLongRangeWarpNetwork = true;
					break;
				}
			}
		}

		if (PLNetworkManager.Instance.IsInternalBuild)
		{
			for (int j = 0; j < 1; j++)
			{
				for (int i = 0; i < maximumAttempts; i++)
				{
					PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
					if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
					{
						tInfo.VisualIndication = ESectorVisualIndication.RACING_SECTOR;
						break;
					}
				}
			}

			for (int j = 0; j < 1; j++)
			{
				for (int i = 0; i < maximumAttempts; i++)
				{
					PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
					if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
					{
						tInfo.VisualIndication = ESectorVisualIndication.WD_INFECTEDFLAGSHIP;
						break;
					}
				}
			}
			
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.GREY_PLAINS;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.TOXIC_CRATERS_1;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.TOXIC1;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.ALIEN_PLAINS;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.ROCKY_PLAINS;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.DESERT_ALIEN_RUINS_01;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.PLANET_CAVES_02;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.PLANET_CAVES_03;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}


		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.ARTIFACT_PLANET_4;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.CLIFFSIDE;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.SANDSHARK_STATION;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.WD_BASE_1;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.SNOWY_TUNDRA_2;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.CRASHED_ROLAND;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.ICE_PLANES;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.SPACE_ALIENPUZZLE;
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.TOXIC2;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.TOXIC3;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.CUBECAVES;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.STORMPLANET;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		if (PLNetworkManager.Instance.IsInternalBuild)
		{
			for (int j = 0; j < 1; j++)
			{
				for (int i = 0; i < maximumAttempts; i++)
				{
					PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
					if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
					{
						tInfo.VisualIndication = ESectorVisualIndication.ABANDONEDSHIP1;
						break;
					}
				}
			}
		}


		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.ASTEROID_REFINERY;
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.TALLROCK;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.WASTE3;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}
		// This pass has no spacing test, so PLANETCRASH2 can land next to another feature sector.
		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4)
				{
					tInfo.VisualIndication = ESectorVisualIndication.PLANETCRASH2;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		
		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.THE_HARBOR;
					tInfo.Name = "The Harbor";
					break;
				}
			}
		}


		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.SNOWY_TUNDRA_RUINS;
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.AOG_HIDEOUT_PLANET;
					tInfo.Name = "Karattis (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.CU_FARM;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}


		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.WASTE1;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.WASTE2;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.BARREN1;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{

			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.ELDER_ORE_CAVE;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < maximumAttempts; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.MOLTEN_ASTEROID;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}


		for (int j = 0; j < 1; j++)
		{
			// This pass and the ones after it use 1500 tries instead of maximumAttempts, so they
			// give up sooner.
			for (int i = 0; i < 1500; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))// lava
				{
					tInfo.VisualIndication = ESectorVisualIndication.LAVA2;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}


		// Three separate LAVA1 placements.
		for (int k = 0; k < 3; k++)
		{
			for (int j = 0; j < 1500; j++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))// lava
				{
					tInfo.VisualIndication = ESectorVisualIndication.LAVA1;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < 1500; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.DESERT_PLANET;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					// These later passes also set HasPlanet when procedural info exists.
					if(tInfo.MySPI != null)
						tInfo.MySPI.HasPlanet = true;
					break;
				}
			}
		}
		
		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < 1500; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.CRASHED_SHIP;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					if(tInfo.MySPI != null)
						tInfo.MySPI.HasPlanet = true;
					break;
				}
			}
		}
		
		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < 1500; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.SANDY_RUINS;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					if(tInfo.MySPI != null)
						tInfo.MySPI.HasPlanet = true;
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < 1500; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.TERRAFORMING_PLANET;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					if(tInfo.MySPI != null)
						tInfo.MySPI.HasPlanet = true;
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < 1500; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.CAVE_PLANET;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					if (tInfo.MySPI != null)
						tInfo.MySPI.HasPlanet = true;
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < 1500; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.SNOWY_MOUNTAIN;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					if (tInfo.MySPI != null)
						tInfo.MySPI.HasPlanet = true;
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < 1500; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.STAR_SPECIAL;
					break;
				}
			}
		}

		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < 1500; i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
					tInfo.VisualIndication = ESectorVisualIndication.SNOWY_MOUNTAIN_TERRA;
					tInfo.Name = StarNameGenerator.GetName(m_Seed + tInfo.ID) + " Sys (" + tInfo.ID.ToString() + ")";
					if (tInfo.MySPI != null)
						tInfo.MySPI.HasPlanet = true;
					break;
				}
			}
		}

		// Places AOG_HUB with up to 48000 tries. A candidate also needs no sector of any non-NONE
		// visual, nebulae and warp stations included, within 0.06 (0.0036 squared). When it
		// passes, every sector in that radius becomes GREEN_NEBULA in faction 1.
		for (int j = 0; j < 1; j++)
		{
			for (int i = 0; i < (maximumAttempts*3); i++)
			{
				PLSectorInfo tInfo = GetRandomSectorInfo(m_RandomGenerator.Next());
				if (tInfo.VisualIndication == ESectorVisualIndication.NONE && tInfo.MySPI.Faction != 4 && IsNonDefaultSectorNOTWithinRange2D(new Vector2(tInfo.Position.x, tInfo.Position.y), planetDistThreshold))
				{
                    bool isTooCloseToNebulaCapital = false;
                    float nebulaBlockDistance = 0.06f * 0.06f;
                    foreach (PLSectorInfo iter in AllSectorInfos.Values) {
                        if(iter != null) {
							float _dist = (iter.Position - tInfo.Position).sqrMagnitude;
							if(_dist < nebulaBlockDistance) {
								// Once set, the flag stays true and the break ends the scan; the
								// candidate is then dropped and the next pick is tried.
								isTooCloseToNebulaCapital |= iter.VisualIndication != ESectorVisualIndication.NONE;
								if (isTooCloseToNebulaCapital)
									break; //this one failed
							}
	                    }
                    }

                    if (!isTooCloseToNebulaCapital)
                    {
                        foreach (PLSectorInfo iter in AllSectorInfos.Values) {
                            if (iter != null)
                            {
                                float _dist = (iter.Position - tInfo.Position).sqrMagnitude;
                                if (_dist < nebulaBlockDistance)
                                {
                                    iter.VisualIndication = ESectorVisualIndication.GREEN_NEBULA;
									iter.MySPI.Faction = 1;
                                }
                            }
                        }
                        tInfo.VisualIndication = ESectorVisualIndication.AOG_HUB;
                        tInfo.Name = "The Estate";
						tInfo.MySPI.Faction = 1;
                        break;
                    }
				}
			}
		}
	}

	/// <summary>
	/// Places 13 + m_RandomGenerator.Next(5) warp stations, each from up to 700 picks. A pick must
	/// have no visual and not be in the network. Counting itself, it needs more than four sectors
	/// within squared distance 0.05 (radius about 0.224), and no network sector within 0.15 (about
	/// 0.387). The default sector counts as a network sector, so no station lands that close to it.
	/// </summary>
	private void CreateWarpNetwork() {
		int amount = 13+m_RandomGenerator.Next(5);
		for (int i = 0; i < amount; i++) {
			//find a slot that's not occupied, is not a default sector and is not covered by another special sector
			for(int j = 0; j < 700;j++) {
				// This line uses one draw from the shared generator on every iteration; removing
				// it would change every later pick for the same seed.
				int blah = m_RandomGenerator.Next();
				PLSectorInfo temp = GetRandomSectorInfo(m_RandomGenerator.Next());
				if(!temp.IsPartOfLongRangeWarpNetwork && temp.VisualIndication == ESectorVisualIndication.NONE) { //empty slot for warp hubs between sector
					bool isTooClose = false;
					int numCloseToIt = 0;
					foreach(PLSectorInfo item in AllSectorInfos.Values) {
						float _sqrDist = Vector3.SqrMagnitude(temp.Position - item.Position);
						// Counts the candidate itself, since its own distance is 0, so four
						// neighbours are needed besides it.
						if(_sqrDist < 0.05f) numCloseToIt++;
						if(_sqrDist < 0.15f && item.IsPartOfLongRangeWarpNetwork) {
							isTooClose = true;
							break;
						}
					}

					if(!isTooClose && numCloseToIt > 4) { //placement is valid, do it!
						SetupLongRangeWarpNetworkSector(temp);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Marks a sector as a warp station: joined to the network, owned by faction 0, with strength
	/// 50.
	/// </summary>
	private void SetupLongRangeWarpNetworkSector(PLSectorInfo inSector) {
		inSector.IsPartOfLongRangeWarpNetwork = true;
		inSector.VisualIndication = ESectorVisualIndication.WARP_NETWORK_STATION;
		inSector.MySPI.Faction = 0;
		inSector.FactionStrength = 50.0f;
	}

	/// <summary>
	/// Places general stores first, then the three exotic shops, the sentry, the Intrepid commander
	/// and the alchemist. The store target is m_NumberOfSectors/80 = 25. Stores need no visual, no
	/// other store within 0.08 and a warp station within 0.17, so they cluster around the warp
	/// network. Each loop iteration that computes randomizeFactionAreaRadius uses one NextDouble
	/// draw, which shifts the shared sequence.
	/// </summary>
	private void CreateExoticShops() {
		int targetValue = m_NumberOfSectors/80;
		int currentCounter = 0;
		for(int i = 0; i < 5500; i++) {
			PLSectorInfo temp = GetRandomSectorInfo(m_RandomGenerator.Next());
			float randomizeFactionAreaRadius = ((float)m_RandomGenerator.NextDouble() * 0.65f);
			float minRange = 0.45f + randomizeFactionAreaRadius;
			if(temp.VisualIndication == ESectorVisualIndication.NONE && !IsSectorOfTypeWithinRange2D(new Vector2(temp.Position.x, temp.Position.y), 0.08f, ESectorVisualIndication.GENERAL_STORE) && IsSectorOfTypeWithinRange2D(new Vector2(temp.Position.x, temp.Position.y), 0.17f, ESectorVisualIndication.WARP_NETWORK_STATION)) {
				temp.VisualIndication = ESectorVisualIndication.GENERAL_STORE;
				currentCounter++;
				if(currentCounter >= targetValue) break;
			}
		}

		for(int i = 0; i < 2500; i++) {
			PLSectorInfo temp = GetRandomSectorInfo(m_RandomGenerator.Next());
			float randomizeFactionAreaRadius = ((float)m_RandomGenerator.NextDouble() * 0.65f);
			float minRange = 0.1f + randomizeFactionAreaRadius;
			// Needs a faction-1 sector with no visual, outside minRange from the origin and with
			// no store within 0.05. For example, a draw of 0.5 gives minRange 0.1 + 0.325 = 0.425,
			// so the squared magnitude must exceed 0.180625.
			if(temp.Position.sqrMagnitude > (minRange*minRange) && temp.MySPI.Faction == 1 && temp.VisualIndication == ESectorVisualIndication.NONE && !IsSectorOfTypeWithinRange2D(new Vector2(temp.Position.x, temp.Position.y), 0.05f, ESectorVisualIndication.GENERAL_STORE)) {
				temp.VisualIndication = ESectorVisualIndication.EXOTIC1;
				break;
			}
		}

		for(int i = 0; i < 2500; i++) {
			PLSectorInfo temp = GetRandomSectorInfo(m_RandomGenerator.Next());
			float randomizeFactionAreaRadius = ((float)m_RandomGenerator.NextDouble() * 0.65f);
			float minRange = 0.2f + randomizeFactionAreaRadius;
			if(temp.Position.sqrMagnitude > (minRange*minRange) && temp.MySPI.Faction == 1 && temp.VisualIndication == ESectorVisualIndication.NONE && !IsSectorOfTypeWithinRange2D(new Vector2(temp.Position.x, temp.Position.y), 0.05f, ESectorVisualIndication.GENERAL_STORE)) {
				temp.VisualIndication = ESectorVisualIndication.EXOTIC2;
				break;
			}
		}

		for(int i = 0; i < 2500; i++) {
			PLSectorInfo temp = GetRandomSectorInfo(m_RandomGenerator.Next());
			float randomizeFactionAreaRadius = ((float)m_RandomGenerator.NextDouble() * 0.65f);
			float minRange = 0.35f + randomizeFactionAreaRadius;
			if(temp.Position.sqrMagnitude > (minRange*minRange) && temp.MySPI.Faction == 1 && temp.VisualIndication == ESectorVisualIndication.NONE && !IsSectorOfTypeWithinRange2D(new Vector2(temp.Position.x, temp.Position.y), 0.05f, ESectorVisualIndication.GENERAL_STORE)) {
				temp.VisualIndication = ESectorVisualIndication.EXOTIC3;
				break;
			}
		}

		//one guarding the borders of the FC
		for(int i = 0; i < 2500; i++) {
			PLSectorInfo temp = GetRandomSectorInfo(m_RandomGenerator.Next());
			float maxRange = 0.4f;
			// The sentry needs a squared distance between 0.02 and 0.16, a radius of about 0.141
			// to 0.4, in a faction-1 sector with no visual.
			if(temp.Position.sqrMagnitude > 0.02f) {
				if(temp.Position.sqrMagnitude < (maxRange*maxRange) && temp.VisualIndication == ESectorVisualIndication.NONE && temp.MySPI.Faction == 1) {
					temp.VisualIndication = ESectorVisualIndication.ANCIENT_SENTRY;
					temp.MySPI.Faction = 1;
					break;
				}
			}

		}
		//Intrepid Sector Commander, a load of gentlemen overlords in force
		for(int i = 0; i < 2500; i++) {
			PLSectorInfo temp = GetRandomSectorInfo(m_RandomGenerator.Next());
			if(temp.MySPI.Faction == 0 && temp.VisualIndication == ESectorVisualIndication.NONE) {
				temp.VisualIndication = ESectorVisualIndication.INTREPID_SECTOR_CMDR;
				break;
			}
		}

		//Alchemist
		for(int i = 0; i < 2500; i++) {
			PLSectorInfo temp = GetRandomSectorInfo(m_RandomGenerator.Next());
			if(temp.MySPI.Faction == 1 && temp.VisualIndication == ESectorVisualIndication.NONE) {
				temp.VisualIndication = ESectorVisualIndication.ALCHEMIST;
				break;
			}
		}
	}

	/// <summary>
	/// Axis-aligned overlap test with strict inequalities, so rectangles that only share an edge do
	/// not count as intersecting.
	/// </summary>
	bool RectIntersection(Rect rect1, Rect rect2) {
		return (rect1.x < rect2.x + rect2.width &&
					rect1.x + rect1.width > rect2.x &&
					rect1.y < rect2.y + rect2.height &&
					rect1.height + rect1.y > rect2.y);
	}

	/// <summary>
	/// Linear scan over all sectors of the given visual type, comparing XY only; it returns true on
	/// the first one strictly within inDist.
	/// </summary>
	public bool IsSectorOfTypeWithinRange2D(Vector2 inPosition, float inDist, ESectorVisualIndication inSectorType) {
		foreach(PLSectorInfo item in m_AllSectorInfos.Values) {
			if(item.VisualIndication == inSectorType) {
				float _sqrDist = (new Vector2(item.Position.x,item.Position.y) - inPosition).sqrMagnitude;
				if(_sqrDist < inDist*inDist)
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True when no feature sector (any visual other than NONE, NEBULA or WARP_NETWORK_STATION)
	/// lies strictly within inDist in XY. A NONE candidate never blocks itself, so callers can test
	/// a sector's own position.
	/// </summary>
	public bool IsNonDefaultSectorNOTWithinRange2D(Vector2 inPosition, float inDist) {
		foreach(PLSectorInfo item in m_AllSectorInfos.Values) {
			if(item.VisualIndication != ESectorVisualIndication.NONE 
				&& item.VisualIndication != ESectorVisualIndication.NEBULA
			   && item.VisualIndication != ESectorVisualIndication.WARP_NETWORK_STATION) {
				float _sqrDist = (new Vector2(item.Position.x,item.Position.y) - inPosition).sqrMagnitude;
				if(_sqrDist < inDist*inDist)
					return false;
			}
		}
		return true;
	}

	/// <summary>
	/// True as soon as any sector of any type lies strictly within inDist of inPosition in XY.
	/// CreateSectors calls it with 0.016 and randomOrder false to keep new stars apart.
	/// </summary>
	public bool IsSectorWithinRange2D(Vector2 inPosition, float inDist, bool randomOrder = false) {
		if(randomOrder) {
			PLRand sRand = new PLRand(Mathf.FloorToInt(inPosition.x * -500.0f + inPosition.y*1500.0f*2500.0f) % Int32.MaxValue);
			List<PLSectorInfo> randomList = new List<PLSectorInfo>(m_AllSectorInfos.Values);
			int n = randomList.Count;  
			while (n > 1) {  
				n--;  
				int k = sRand.Next(n + 1);  
				PLSectorInfo temp = randomList[k];  
				randomList[k] = randomList[n];  
				randomList[n] = temp;  
			}
			
			foreach(PLSectorInfo item in m_AllSectorInfos.Values) {
				float _sqrDist = (new Vector2(item.Position.x,item.Position.y) - inPosition).sqrMagnitude;
				if(_sqrDist < inDist*inDist)
					return true;
			}
			return false;
			
		}
		
		foreach(PLSectorInfo item in m_AllSectorInfos.Values) {
			float _sqrDist = (new Vector2(item.Position.x,item.Position.y) - inPosition).sqrMagnitude;
			if(_sqrDist < inDist*inDist)
				return true;
		}
		return false;
	}

	/// <summary>
	/// The 3D counterpart of IsSectorWithinRange2D, which also compares z.
	/// </summary>
	bool IsSectorWithinRange(Vector3 inPosition, float inDist, bool randomOrder = false) {
		foreach(PLSectorInfo item in m_AllSectorInfos.Values) {
			float _sqrDist = (item.Position - inPosition).sqrMagnitude;
			if(_sqrDist < inDist*inDist)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Maps a sector ID onto numSide*numSide panel slots by modulo; for example, with numSide 4, ID
	/// 37 gives slot 5.
	/// </summary>
	int GetPanelIDForSectorID(int inSectorID) {
		return inSectorID % (numSide*numSide);
	}
	/// <summary>
	/// Weight on both the hop cost and the heuristic in GetPathToSector. FCost applies it to HCost
	/// a second time, so at 0.5 the distance estimate counts for 0.25.
	/// </summary>
	float HWeight = 0.5f;
	private int DepthCounter = 0;
	int numSide;
	/// <summary>
	/// Setup runs before the faction is added, so a faction never appears in the list without a
	/// galaxy reference.
	/// </summary>
	private void AddFaction(PLFactionInfo inFactionInfo) {
		inFactionInfo.Setup(this);
		m_AllFactions.Add(inFactionInfo);
	}
	/// <summary>
	/// Spreads factions over the galaxy. Each faction creates its starting points, and each
	/// starting point becomes its own ParentSector. Then, for 30 rounds, every faction below its
	/// spread limit calls IterateGalaxy once against each other faction. Sectors still at -1 go to
	/// faction 1, and each faction's starting point is set last.
	/// </summary>
	private void SetupFactions() {
		int maxNumberOfIterations = 30;
		foreach(PLFactionInfo item in m_AllFactions) {
			item.CreateStartingPoints();
		}
		//assigns everyone with a parent
		foreach(PLFactionInfo item in m_AllFactions) {
			foreach(PLSectorInfo item2 in item.StartingPoints) {
				item2.ParentSector = item2;
			}
		}
		for(int i = 0; i < maxNumberOfIterations; i++) {
			foreach(PLFactionInfo item in m_AllFactions) {
				foreach(PLFactionInfo item2 in m_AllFactions) {
					// The limit is a fraction of m_NumberOfSectors; for example, a spread limit of
					// 0.25 lets a faction keep iterating until it holds 500 sectors.
					if(item != item2 && item.FactionAI_Initial_GalaxySpreadLimit*m_NumberOfSectors > item.GetNumSectors())
						item.IterateGalaxy(item2, true);
				}
			}
		}
		//ending housekeeping
		foreach(PLSectorInfo item in m_AllSectorInfos.Values) {
			// No sector is left without an owner: anything still unassigned after the rounds
			// becomes faction 1.
			if(item.MySPI.Faction == -1) 
				item.MySPI.Faction = 1;
		}
		foreach(PLFactionInfo item in m_AllFactions)
			item.LateSetFactionStartingPoint();
	}

	/// <summary>
	/// -1 gives black. 4 pulses between full red and 80% red on a one-second cycle taken from
	/// Time.time. Any other ID indexes FactionColors directly, so an ID outside that array throws.
	/// </summary>
	public Color GetFactionColorForID(int inID) {
		if(inID == -1) {
			return Color.black;
		}
		else if (inID == 4) { // external pirates
			return Color.Lerp(Color.red, Color.red * 0.8f, Time.time % 1.0f);
		}
		else {
			return FactionColors[inID];
		}
	}

	/// <summary>
	/// Each frame on the master client, until the flag is set, this copies each faction's strength
	/// into its sectors (for valid faction indexes) and makes sure MISSION_FROZEN1, STORMPLANET and
	/// SWARM_KEEPER sectors have a persistent encounter. The flag is set only when an encounter is
	/// created in a pass, so if they all exist already the scan keeps running every frame.
	/// </summary>
	private void Update() {
		//check if you have to setup wild ships
		if (PhotonNetwork.isMasterClient && !completedDistressSignalSetup) {
			foreach(PLSectorInfo sector in m_AllSectorInfos.Values) {
				if(sector != null) {
					if(sector.MySPI.Faction >= 0 && sector.MySPI.Faction < AllFactions.Count) {
						sector.FactionStrength = AllFactions[sector.MySPI.Faction].FactionStrength;
					}
					
					// check for ship setups
					if(sector.VisualIndication == ESectorVisualIndication.MISSION_FROZEN1 || sector.VisualIndication == ESectorVisualIndication.STORMPLANET || sector.VisualIndication == ESectorVisualIndication.SWARM_KEEPER) {
						// Looks up the persistent encounter stored under this sector's ID and
						// creates it when missing.
						PLPersistantEncounterInstance encounter = PLEncounterManager.Instance.GetPersistantEncounterInstanceAtID(sector.ID);
						if(encounter == null) {
							encounter = PLEncounterManager.Instance.CreatePersistantEncounterInstanceOfID(sector.ID, true);
							completedDistressSignalSetup = true;
						}
						
						// EnforceShip is called on every swarm-keeper encounter found in each
						// pass, not only on newly created ones.
						PLSwarmKeeperEncounter swarmykeeper = encounter as PLSwarmKeeperEncounter;
						if(swarmykeeper != null) {
							swarmykeeper.EnforceShip();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Coroutine that waits for two end-of-frame points, then assigns the texture. It toggles the
	/// widget and its parent panel off and on and forces a panel refresh and draw-call rebuild so
	/// the new texture is drawn. The texture's parent must carry a UIPanel.
	/// </summary>
	public IEnumerator DelayedTextureUpdate(UITexture inUITexture, Texture2D inTexture2D) {
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		UITexture _tUITexture = inUITexture;
		if(_tUITexture != null)  {
			_tUITexture.mainTexture = inTexture2D; ///set the texture
			_tUITexture.enabled = false;  //re-enable the texture
			_tUITexture.enabled = true;
			_tUITexture.MarkAsChanged(); //mark it as changed to get it to re-update
			UIPanel _uiPanel = _tUITexture.transform.parent.GetComponent<UIPanel>();
			_uiPanel.enabled = false;
			_uiPanel.enabled = true;
			_uiPanel.Refresh();
			_uiPanel.RebuildAllDrawCalls();
		}
		yield break;
	}

	/// <summary>
	/// Replacing the dictionary here changes what every query and generation method works on, since
	/// they all read m_AllSectorInfos or this property.
	/// </summary>
	public Dictionary<int, PLSectorInfo> AllSectorInfos {
		get{ return m_AllSectorInfos; }
		set{ m_AllSectorInfos = value; }
	}

	public int Seed {
		get{ return m_Seed; }
		set{ m_Seed = value; }
	}
}
