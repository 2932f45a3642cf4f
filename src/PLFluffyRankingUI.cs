/*
 * Builds and refreshes a world-space ranking board on a ship's UI canvas. The board shows rival
 * ships ordered by biscuits sold, a crew list, a progress bar toward 5000, and a crown beside the
 * row whose contest flag is set. Update hides or shows the board, creates the root and the title
 * and progress widgets the first time the board is visible, then calls UpdateRivals and UpdateCrew
 * each frame. A row stays alive only while it is touched each frame through LastActivationFrame;
 * otherwise it fades out or is destroyed. On the master client, rankings come from the server's
 * ship infos; other clients read the server's virtual list plus values received in
 * OnPhotonSerializeView. The master also destroys rivals past a chaos-derived cutoff and starts a
 * gas attack on its own ship if that ship falls there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PLFluffyRankingUI : PLMonoBehaviour
{
	/// <summary>
	/// Returns the live field, not a snapshot: UpdateRivals clears and refills this same list every
	/// visible frame.
	/// </summary>
	public List<PLPersistantShipInfo_FBRival> GetSortedFBRivalList()
	{
		return this.SortedFBRivalList;
	}

	/// <summary>
	/// The entry that stands for this ship. It is set in UpdateRivals, so it stays null until the
	/// first visible frame, and it is also null when a non-player ship's persistent info is not the
	/// FBRival type.
	/// </summary>
	public PLPersistantShipInfo_FBRival GetMyActivePSI()
	{
		return this.myActivePSI;
	}

	/// <summary>
	/// Resolves the owning ship first from a parent PLFluffyShipInfo, then through a parent
	/// PLShipConnection's ship. If neither yields one, Update returns immediately on every frame
	/// and nothing is drawn.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		this.crownSprite = (Resources.Load("Icons/Crown") as Texture2D);
		this.MyShipInfo = base.GetComponentInParent<PLFluffyShipInfo>();
		if (this.MyShipInfo == null)
		{
			PLShipConnection componentInParent = base.GetComponentInParent<PLShipConnection>();
			if (componentInParent != null)
			{
				this.MyShipInfo = (componentInParent.MyShip as PLFluffyShipInfo);
			}
		}
	}

	/// <summary>
	/// Rebuilds the ranked list, shows a row per entry, refreshes quips now and then, fades and
	/// prunes stale rows, lays rows out in columns, updates rank-change arrows and places the
	/// crown. Update reads SortedFBRivalList and myActivePSI right after this call.
	/// </summary>
	private void UpdateRivals()
	{
		this.SortedFBRivalList.Clear();
		// A non-master client cannot read the server's ship infos. It reuses one private entry
		// filled from the two values received in OnPhotonSerializeView and from its own ship name.
		if (!PhotonNetwork.isMasterClient)
		{
			if (this.myInternalPSI == null)
			{
				this.myInternalPSI = new PLPersistantShipInfo_FBRival();
			}
			this.myInternalPSI.BiscuitsSold = this.Client_VirtualPSIList_ActivePSI_BisSold;
			this.myInternalPSI.WonFBContest = this.Client_VirtualPSIList_ActivePSI_WonFBContest;
			this.myInternalPSI.ShipName = this.MyShipInfo.ShipName;
			this.myActivePSI = this.myInternalPSI;
		}
		else if (this.MyShipInfo == PLEncounterManager.Instance.PlayerShip)
		{
			if (this.myInternalPSI == null)
			{
				this.myInternalPSI = new PLPersistantShipInfo_FBRival();
			}
			this.myInternalPSI.WonFBContest = PLServer.Instance.PlayerCrew_WonFBContest;
			if (PLServer.Instance.BiscuitContestIsOver)
			{
				this.myInternalPSI.BiscuitsSold = PLServer.Instance.PlayerCrew_BiscuitsSold_WhenContestEnded;
			}
			else
			{
				this.myInternalPSI.BiscuitsSold = PLServer.Instance.PlayerCrew_BiscuitsSold;
			}
			this.myInternalPSI.ShipName = this.MyShipInfo.ShipName;
			this.myActivePSI = this.myInternalPSI;
		}
		else
		{
			// For any other ship the active entry is the ship's own persistent info; if that is
			// not an FBRival, the cast yields null and the ship gets no row of its own.
			this.myActivePSI = (this.MyShipInfo.PersistantShipInfo as PLPersistantShipInfo_FBRival);
		}
		if (this.myActivePSI != null)
		{
			this.SortedFBRivalList.Add(this.myActivePSI);
		}
		// The master adds every FBRival ship info except the active one, which was added above, so
		// it is not listed twice. Non-master clients take the virtual list as a whole.
		if (PhotonNetwork.isMasterClient)
		{
			foreach (PLPersistantShipInfo plpersistantShipInfo in PLServer.Instance.AllPSIs)
			{
				if (plpersistantShipInfo != null)
				{
					PLPersistantShipInfo_FBRival plpersistantShipInfo_FBRival = plpersistantShipInfo as PLPersistantShipInfo_FBRival;
					if (plpersistantShipInfo_FBRival != null && plpersistantShipInfo_FBRival != this.myActivePSI)
					{
						this.SortedFBRivalList.Add(plpersistantShipInfo_FBRival);
					}
				}
			}
		}
		else
		{
			this.SortedFBRivalList.AddRange(PLServer.Instance.Client_VirtualPSIList);
		}
		// Orders by biscuits sold, highest first, with ties broken by ship name (see SortRivals).
		this.SortedFBRivalList.Sort(new Comparison<PLPersistantShipInfo_FBRival>(this.SortRivals));
		// The sorted index is passed as both the layout rank and the displayed number, so index 0
		// is shown as "#1". The active entry is flagged so its name is drawn brighter.
		for (int i = 0; i < this.SortedFBRivalList.Count; i++)
		{
			this.ShowRankingUIForShip(this.SortedFBRivalList[i], i, i, this.SortedFBRivalList[i] == this.myActivePSI);
		}
		if (PhotonNetwork.isMasterClient)
		{
			// Quips change only on the master: at least 120 seconds after the last change, then
			// with a 1-in-100 chance on each call (Random.Range with ints excludes 100). Because
			// the start value is -999, the time test passes from the first frame.
			if (Time.time - this.LastQuipUpdateTime > 120f)
			{
				if (UnityEngine.Random.Range(0, 100) == 0)
				{
					this.LastQuipUpdateTime = Time.time;
					this.SendNewPSIListToClients = true;
					// A destroyed ship gets a fixed line. Any other ship, except this ship's own
					// entry, has a 50% chance to try its actor's opening lines; the first line
					// whose requirements pass gives a random text option. If none is picked, the
					// quip is cleared.
					foreach (PLFluffyRankingUI.RankingUIElement_Rival rankingUIElement_Rival in this.DisplayedRankingUIElements_Rivals)
					{
						if (rankingUIElement_Rival != null && rankingUIElement_Rival.PSI != null)
						{
							if (rankingUIElement_Rival.PSI.IsShipDestroyed)
							{
								rankingUIElement_Rival.PSI.CurrentQuipStringToDisplay = "TAKEN OFFLINE FOR SPECIAL TRAINING";
							}
							else
							{
								bool flag = false;
								if (UnityEngine.Random.Range(0, 2) == 0)
								{
									if (rankingUIElement_Rival.PSI != this.myActivePSI)
									{
										ActorTypeData actorTypeData = PLCampaignIO.Instance.GetActorTypeData(rankingUIElement_Rival.PSI.GetQuipActorID());
										if (actorTypeData != null)
										{
											foreach (LineData lineData in actorTypeData.OpeningLines)
											{
												if (lineData != null && lineData.PassesRequirements(null, rankingUIElement_Rival.PSI, this))
												{
													rankingUIElement_Rival.PSI.CurrentQuipStringToDisplay = lineData.TextOptions[UnityEngine.Random.Range(0, lineData.TextOptions.Count)];
													flag = true;
													break;
												}
											}
										}
									}
								}
								if (!flag)
								{
									rankingUIElement_Rival.PSI.CurrentQuipStringToDisplay = string.Empty;
								}
							}
						}
					}
				}
			}
		}
		// Layout: 15 rows per column, 65 units per row; rows are laid out downward from half the
		// column height (487.5), and each further column starts 1650 units to the right.
		int num3 = 15;
		float num4 = 65f;
		float num5 = num3 * num4;
		float num6 = num5 * 0.5f;
		// Horizontal offset of the current column; it starts at 0 and grows by 1650 at each column
		// break below.
		float num7 = 0f;
		// A row not activated within the last 2 frames loses alpha at 1 per second, so a fully
		// shown row fades out in about one second. At zero its GameObject is destroyed. Active
		// rows fade back up, clamped to 1; new rows start at alpha 0, so they fade in. Score, rank
		// and quip copy the name color so all four texts share the same alpha.
		foreach (PLFluffyRankingUI.RankingUIElement_Rival rankingUIElement_Rival2 in this.DisplayedRankingUIElements_Rivals)
		{
			if (rankingUIElement_Rival2 != null)
			{
				if (Time.frameCount - rankingUIElement_Rival2.LastActivationFrame > 2)
				{
					rankingUIElement_Rival2.Alpha -= Time.deltaTime;
					if (rankingUIElement_Rival2.Alpha <= 0f)
					{
						this.SendNewPSIListToClients = true;
						UnityEngine.Object.Destroy(rankingUIElement_Rival2.Root);
						rankingUIElement_Rival2.Root = null;
					}
				}
				else
				{
					rankingUIElement_Rival2.Alpha = Mathf.Clamp(rankingUIElement_Rival2.Alpha + Time.deltaTime, 0f, 1f);
				}
				rankingUIElement_Rival2.Name.color = PLInGameUI.FromAlpha(rankingUIElement_Rival2.Name.color, rankingUIElement_Rival2.Alpha);
				rankingUIElement_Rival2.Score.color = rankingUIElement_Rival2.Name.color;
				rankingUIElement_Rival2.RankLabel.color = rankingUIElement_Rival2.Name.color;
				rankingUIElement_Rival2.Quip.color = rankingUIElement_Rival2.Name.color;
			}
		}
		// Drops rows whose GameObject was just destroyed, so the layout loop never touches a null
		// Root.
		this.DisplayedRankingUIElements_Rivals.RemoveAll((PLFluffyRankingUI.RankingUIElement_Rival item) => item == null || item.Root == null);
		// Sorting by Rank makes the vertical order below follow the current ranking.
		this.DisplayedRankingUIElements_Rivals.Sort(new Comparison<PLFluffyRankingUI.RankingUIElement_Rival>(this.SortRankingUIElements));
		// The first time more than one row exists, the current order is saved as the baseline for
		// the rank-change arrows. OnWarp later replaces it.
		if (this.shouldRunFirstCachedRivalOrderUpdate && this.DisplayedRankingUIElements_Rivals.Count > 1)
		{
			this.shouldRunFirstCachedRivalOrderUpdate = false;
			this.cachedRivalOrder = this.SortedFBRivalList.ToArray();
		}
		PLFluffyRankingUI.RankingUIElement_Rival rankingUIElement_Rival3 = null;
		// New rows snap to their slot on the first pass; after that they slide toward it at a rate
		// of 2 × deltaTime per frame, which is why rows animate when ranks change.
		foreach (PLFluffyRankingUI.RankingUIElement_Rival rankingUIElement_Rival4 in this.DisplayedRankingUIElements_Rivals)
		{
			if (rankingUIElement_Rival4 != null)
			{
				Vector3 b = new Vector3(num7, num6, 0f);
				Quaternion identity = Quaternion.identity;
				// If several rows have the flag set, the crown follows the last such row in rank
				// order.
				if (rankingUIElement_Rival4.PSI.WonFBContest)
				{
					rankingUIElement_Rival3 = rankingUIElement_Rival4;
				}
				if (!rankingUIElement_Rival4.InitCompleted)
				{
					rankingUIElement_Rival4.InitCompleted = true;
					rankingUIElement_Rival4.Root.transform.localPosition = b;
					rankingUIElement_Rival4.Root.transform.localRotation = identity;
				}
				else
				{
					rankingUIElement_Rival4.Root.transform.localPosition = Vector3.Lerp(rankingUIElement_Rival4.Root.transform.localPosition, b, Mathf.Clamp01(Time.deltaTime * 2f));
					rankingUIElement_Rival4.Root.transform.localRotation = Quaternion.Lerp(rankingUIElement_Rival4.Root.transform.localRotation, identity, Mathf.Clamp01(Time.deltaTime * 2f));
				}
				// Only rows activated recently move the y cursor down, so a fading row shares its
				// slot with the next active row instead of leaving a gap.
				if (Time.frameCount - rankingUIElement_Rival4.LastActivationFrame < 2)
				{
					num6 -= num4;
				}
				// After every 15th rank the offset resets to the top of the next column.
				if (rankingUIElement_Rival4.Rank > 0 && rankingUIElement_Rival4.Rank % num3 == 0)
				{
					// The break happens after the row is placed. With all rows active, rank r sits
					// at 487.5 − 65r, so rank 15 lands at −487.5 in the first column, and rank 16
					// starts the next column at x 1650, y 487.5.
					num6 = num5 * 0.5f;
					num7 += 1650f;
				}
				// The row's position in the saved order, or −1 when no snapshot exists or the ship
				// was not in it.
				int num8 = (this.cachedRivalOrder != null) ? Array.IndexOf<PLPersistantShipInfo_FBRival>(this.cachedRivalOrder, rankingUIElement_Rival4.PSI) : -1;
				if (rankingUIElement_Rival4.PSI == null || !rankingUIElement_Rival4.PSI.IsShipDestroyed)
				{
					if (num8 != -1)
					{
						// Delta is old position minus new rank, so a positive value means the ship
						// moved up. Example: index 4 in the snapshot and rank 1 now gives 3, a
						// green arrow turned 180 degrees and the label "3". Zero hides both; a
						// negative value shows red.
						int num9 = num8 - rankingUIElement_Rival4.Rank;
						rankingUIElement_Rival4.RankDelta_Arrow.enabled = (num9 != 0);
						rankingUIElement_Rival4.RankDelta_Label.enabled = (num9 != 0);
						rankingUIElement_Rival4.RankDelta_Arrow.color = ((num9 <= 0) ? Color.red : Color.green);
						rankingUIElement_Rival4.RankDelta_Label.color = rankingUIElement_Rival4.RankDelta_Arrow.color;
						rankingUIElement_Rival4.RankDelta_Arrow.transform.localEulerAngles = new Vector3(0f, 0f, (num9 <= 0) ? 0f : 180f);
						PLGlobal.SafeLabelSetText(rankingUIElement_Rival4.RankDelta_Label, Mathf.Abs(num9).ToString());
						// Skips the hiding below, which applies only to destroyed ships and ships
						// missing from the snapshot.
						continue;
					}
				}
				rankingUIElement_Rival4.RankDelta_Arrow.enabled = false;
				rankingUIElement_Rival4.RankDelta_Label.enabled = false;
			}
		}
		PLGlobal.SafeGameObjectSetActive(this.CrownImage.gameObject, rankingUIElement_Rival3 != null);
		if (rankingUIElement_Rival3 != null)
		{
			// The crown sits at a fixed x of −480 and takes the winning row's current y, so it
			// follows that row's slide.
			this.CrownImage.rectTransform.anchoredPosition3D = new Vector3(-480f, rankingUIElement_Rival3.Root.transform.localPosition.y, 0f);
		}
	}

	/// <summary>
	/// Activates a crew row for each player ID in the server's per-player tally since the last warp
	/// whose player can be resolved. Rows are sorted by count, highest first; ties go by player ID,
	/// or by name when either player reference is missing. Rows are then stacked and numbered.
	/// </summary>
	private void UpdateCrew()
	{
		foreach (int num in PLServer.Instance.PlayersToBiscuitsSoldSinceWarp.Keys)
		{
			PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(num);
			if (playerFromPlayerID != null)
			{
				this.ShowCrew(playerFromPlayerID, PLServer.Instance.PlayersToBiscuitsSoldSinceWarp[num]);
			}
		}
		this.DisplayedRankingUIElements_Crew.Sort((PLFluffyRankingUI.RankingUIElement_Crew a, PLFluffyRankingUI.RankingUIElement_Crew b) => (b.BiscuitsSold != a.BiscuitsSold) ? b.BiscuitsSold.CompareTo(a.BiscuitsSold) : ((!(a.Player != null) || !(b.Player != null)) ? b.Name.text.CompareTo(a.Name.text) : b.Player.GetPlayerID().CompareTo(a.Player.GetPlayerID())));
		float num2 = 300f;
		int num3 = 1;
		foreach (PLFluffyRankingUI.RankingUIElement_Crew rankingUIElement_Crew in this.DisplayedRankingUIElements_Crew)
		{
			if (rankingUIElement_Crew != null)
			{
				// ShowCrew stamps the current frame just above in this same call, so an exact
				// frame match means the player is still in the tally. Other crew rows are
				// destroyed at once, with no fade like the rival rows get.
				if (Time.frameCount == rankingUIElement_Crew.LastActivationFrame)
				{
					// Rows start at y 300 and step down 50 each, at x −1250; the first active row
					// gets "#1".
					rankingUIElement_Crew.Root.transform.localPosition = new Vector3(-1250f, num2);
					num2 -= 50f;
					rankingUIElement_Crew.Rank.text = "#" + num3;
					num3++;
				}
				else
				{
					UnityEngine.Object.Destroy(rankingUIElement_Crew.Root);
					rankingUIElement_Crew.Root = null;
				}
			}
		}
		this.DisplayedRankingUIElements_Crew.RemoveAll((PLFluffyRankingUI.RankingUIElement_Crew item) => item == null || item.Root == null);
	}

	/// <summary>
	/// Finds or creates the player's row, then records the count and the current frame so
	/// UpdateCrew keeps the row this frame.
	/// </summary>
	private void ShowCrew(PLPlayer player, int biscuitsSold)
	{
		PLFluffyRankingUI.RankingUIElement_Crew rankingUIElement_Crew = this.GetElementForCrew(player);
		if (rankingUIElement_Crew == null)
		{
			rankingUIElement_Crew = this.CreateElementForCrew(player);
		}
		rankingUIElement_Crew.BiscuitsSold = biscuitsSold;
		rankingUIElement_Crew.LastActivationFrame = Time.frameCount;
		rankingUIElement_Crew.Score.text = biscuitsSold.ToString();
		rankingUIElement_Crew.Name.text = PLReadableStringManager.Instance.GetFormattedResultFromInputString(player.GetPlayerName(false));
	}

	/// <summary>
	/// Matches by player reference and returns the first hit, or null so the caller creates a new
	/// row.
	/// </summary>
	private PLFluffyRankingUI.RankingUIElement_Crew GetElementForCrew(PLPlayer player)
	{
		foreach (PLFluffyRankingUI.RankingUIElement_Crew rankingUIElement_Crew in this.DisplayedRankingUIElements_Crew)
		{
			if (rankingUIElement_Crew != null && rankingUIElement_Crew.Player == player)
			{
				return rankingUIElement_Crew;
			}
		}
		return null;
	}

	/// <summary>
	/// Needs MyShipUIRootTransform to exist; Update creates it before UpdateCrew runs. The row has
	/// three texts across its root: rank at x 0, name at 280 with a 500-wide box, and count at 650.
	/// </summary>
	private PLFluffyRankingUI.RankingUIElement_Crew CreateElementForCrew(PLPlayer player)
	{
		PLFluffyRankingUI.RankingUIElement_Crew rankingUIElement_Crew = new PLFluffyRankingUI.RankingUIElement_Crew();
		rankingUIElement_Crew.Root = new GameObject("RankingUIElement_Crew");
		rankingUIElement_Crew.Root.transform.SetParent(this.MyShipUIRootTransform.transform);
		rankingUIElement_Crew.Root.transform.localPosition = Vector3.zero;
		rankingUIElement_Crew.Root.transform.localRotation = Quaternion.identity;
		rankingUIElement_Crew.Root.transform.localScale = Vector3.one;
		rankingUIElement_Crew.Rank = new GameObject("Rank", new Type[]
		{
			typeof(Text)
		}).GetComponent<Text>();
		rankingUIElement_Crew.Rank.transform.SetParent(rankingUIElement_Crew.Root.transform);
		rankingUIElement_Crew.Rank.transform.localPosition = Vector3.zero;
		rankingUIElement_Crew.Rank.transform.localRotation = Quaternion.identity;
		rankingUIElement_Crew.Rank.transform.localScale = Vector3.one;
		rankingUIElement_Crew.Rank.font = PLGlobal.Instance.MainFont;
		rankingUIElement_Crew.Rank.alignment = TextAnchor.UpperLeft;
		rankingUIElement_Crew.Rank.fontSize = 30;
		// Copies the local position into the RectTransform's anchored position so the UI layout
		// uses the same offset.
		rankingUIElement_Crew.Rank.GetComponent<RectTransform>().anchoredPosition3D = rankingUIElement_Crew.Rank.transform.localPosition;
		rankingUIElement_Crew.Name = new GameObject("Name", new Type[]
		{
			typeof(Text)
		}).GetComponent<Text>();
		rankingUIElement_Crew.Name.transform.SetParent(rankingUIElement_Crew.Root.transform);
		rankingUIElement_Crew.Name.transform.localPosition = new Vector3(280f, 0f);
		rankingUIElement_Crew.Name.transform.localRotation = Quaternion.identity;
		rankingUIElement_Crew.Name.transform.localScale = Vector3.one;
		rankingUIElement_Crew.Name.font = PLGlobal.Instance.MainFont;
		rankingUIElement_Crew.Name.fontSize = 25;
		rankingUIElement_Crew.Name.alignment = TextAnchor.UpperLeft;
		rankingUIElement_Crew.Name.GetComponent<RectTransform>().anchoredPosition3D = rankingUIElement_Crew.Name.transform.localPosition;
		rankingUIElement_Crew.Name.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 500f);
		rankingUIElement_Crew.Score = new GameObject("Score", new Type[]
		{
			typeof(Text)
		}).GetComponent<Text>();
		rankingUIElement_Crew.Score.transform.SetParent(rankingUIElement_Crew.Root.transform);
		rankingUIElement_Crew.Score.transform.localPosition = new Vector3(650f, 0f);
		rankingUIElement_Crew.Score.transform.localRotation = Quaternion.identity;
		rankingUIElement_Crew.Score.transform.localScale = Vector3.one;
		rankingUIElement_Crew.Score.font = PLGlobal.Instance.MainFont;
		rankingUIElement_Crew.Score.alignment = TextAnchor.UpperLeft;
		rankingUIElement_Crew.Score.fontSize = 30;
		rankingUIElement_Crew.Score.GetComponent<RectTransform>().anchoredPosition3D = rankingUIElement_Crew.Score.transform.localPosition;
		rankingUIElement_Crew.Player = player;
		this.DisplayedRankingUIElements_Crew.Add(rankingUIElement_Crew);
		return rankingUIElement_Crew;
	}

	/// <summary>
	/// Shows the board only when the player is on foot in first-person view and the ship's
	/// switchboard is on, then refreshes rivals, crew, progress bar and the elimination rules.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		if (this.MyShipInfo == null)
		{
			return;
		}
		// The board is hidden while the starmap is open, while the camera mode is not "LocalPawn",
		// while the switchboard is missing or its first late status is false, when there is no
		// local pawn, or while the exterior view is active.
		if (PLStarmap.Instance.IsActive || PLCameraSystem.Instance.CurrentCameraMode.GetModeString() != "LocalPawn" || this.MyShipInfo.StartupSwitchBoard == null || !this.MyShipInfo.StartupSwitchBoard.GetLateStatus(0) || PLNetworkManager.Instance.MyLocalPawn == null || PLNetworkManager.Instance.MyLocalPawn.ExteriorViewActive())
		{
			PLGlobal.SafeGameObjectSetActive(this.MyShipUIRootTransform, false);
			return;
		}
		PLGlobal.SafeGameObjectSetActive(this.MyShipUIRootTransform, true);
		// The root is created on the first visible frame under the ship's world UI canvas. It
		// matches this object's position and rotation and takes 0.16 of its world scale. The title
		// and progress widgets are built once, with it.
		if (this.MyShipUIRootTransform == null)
		{
			this.MyShipUIRootTransform = new GameObject("FluffyRankingUIRoot", new Type[]
			{
				typeof(RectTransform)
			});
			this.MyShipUIRootTransform.transform.SetParent(this.MyShipInfo.worldUiCanvas.transform);
			this.MyShipUIRootTransform.transform.position = base.transform.position;
			this.MyShipUIRootTransform.transform.localRotation = base.transform.rotation;
			this.MyShipUIRootTransform.transform.localScale = base.transform.lossyScale * 0.16f;
			this.CreateTitleAndProgressUI();
		}
		this.UpdateRivals();
		this.UpdateCrew();
		if (this.myActivePSI != null)
		{
			// The fill width is the fraction of 5000 times 1200. For example, 1250 sold gives 0.25
			// and a 300-wide fill. No clamp is applied, so a count above 5000 gives a fill wider
			// than 1200.
			float num = this.myActivePSI.BiscuitsSold / 5000f;
			this.CurrentProgressFill.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, num * 1200f);
			// "N0" adds group separators and no decimals, as in "1,250 / 5,000".
			this.CurrentProgressValue.text = this.myActivePSI.BiscuitsSold.ToString("N0") + " / " + 5000.ToString("N0");
			this.CurrentProgressFill.enabled = true;
			this.CurrentProgressValue.enabled = true;
		}
		else
		{
			this.CurrentProgressFill.enabled = false;
			this.CurrentProgressValue.enabled = false;
		}
		if (this.MyShipInfo != null && this.myActivePSI != null)
		{
			// Two cutoff indexes come from the chaos level. At chaos 1.0, num2 = 17 − round(2.0) =
			// 15 and num3 = 17 − round(3.2) = 14. So index 14 and beyond are shown red, and index
			// 15 and beyond are eliminated.
			int num2 = 17 - Mathf.RoundToInt(2f * PLServer.Instance.ChaosLevel);
			int num3 = 17 - Mathf.RoundToInt(2f * Mathf.Clamp(PLServer.Instance.ChaosLevel + 0.6f, 0f, 6f));
			for (int i = 0; i < this.SortedFBRivalList.Count; i++)
			{
				// Each sorted entry got a row from ShowRankingUIForShip earlier this frame, so the
				// lookup finds one.
				PLFluffyRankingUI.RankingUIElement_Rival rankingUIElementForPSI = this.GetRankingUIElementForPSI(this.SortedFBRivalList[i]);
				if (PLServer.Instance != null && !PLServer.Instance.BiscuitContestIsOver && !this.SortedFBRivalList[i].IsShipDestroyed && i >= num3)
				{
					// The red warning keeps the row's current alpha. Outside the warning zone, the
					// color saved by ShowRankingUIForShip is put back.
					rankingUIElementForPSI.Name.color = PLInGameUI.FromAlpha(Color.red, rankingUIElementForPSI.Alpha);
				}
				else
				{
					rankingUIElementForPSI.Name.color = PLInGameUI.FromAlpha(rankingUIElementForPSI.OriginalNameColor, rankingUIElementForPSI.Alpha);
				}
				// The elimination applies only on the master and only while the contest runs. If
				// this ship's own entry is in the zone, the gas attack starts once, and only when
				// the player ship exists and is not warping. Any other entry in the zone is marked
				// destroyed.
				if (i >= num2 && PhotonNetwork.isMasterClient)
				{
					if (!PLServer.Instance.BiscuitContestIsOver)
					{
						if (this.SortedFBRivalList[i] == this.myActivePSI)
						{
							if (!this.startedToxicAttack && PLEncounterManager.Instance.PlayerShip != null && !PLEncounterManager.Instance.PlayerShip.InWarp)
							{
								this.MyShipInfo.ToxicGasAttackActive = true;
								this.startedToxicAttack = true;
							}
						}
						else
						{
							this.SortedFBRivalList[i].IsShipDestroyed = true;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds the title, the crown and the progress bar under the root at y 570.
	/// </summary>
	private void CreateTitleAndProgressUI()
	{
		this.RootTitle = new GameObject("RootTitle", new Type[]
		{
			typeof(Text)
		}).GetComponent<Text>();
		this.RootTitle.transform.SetParent(this.MyShipUIRootTransform.transform);
		this.RootTitle.transform.localPosition = new Vector3(-132f, 570f);
		this.RootTitle.transform.localRotation = Quaternion.identity;
		this.RootTitle.transform.localScale = Vector3.one;
		this.RootTitle.font = PLGlobal.Instance.MainFont;
		this.RootTitle.fontSize = 50;
		this.RootTitle.text = "Rankings";
		this.RootTitle.rectTransform.anchoredPosition3D = this.RootTitle.transform.localPosition;
		this.RootTitle.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 400f);
		this.RootTitle.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 100f);
		this.RootTitle.alignment = TextAnchor.MiddleLeft;
		this.CrownImage = new GameObject("Crown", new Type[]
		{
			typeof(Image)
		}).GetComponent<Image>();
		this.CrownImage.transform.SetParent(this.MyShipUIRootTransform.transform);
		this.CrownImage.transform.localPosition = new Vector3(800f, 570f);
		this.CrownImage.transform.localRotation = Quaternion.identity;
		this.CrownImage.transform.localScale = Vector3.one;
		this.CrownImage.rectTransform.anchoredPosition3D = this.CrownImage.transform.localPosition;
		this.CrownImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 48f);
		this.CrownImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 48f);
		this.CrownImage.color = PLGlobal.Instance.Galaxy.FactionColors[3];
		// Builds the crown sprite from the texture loaded in Start, using a 128×128 rect with a
		// centered pivot.
		this.CrownImage.sprite = Sprite.Create(this.crownSprite, new Rect(0f, 0f, 128f, 128f), new Vector2(0.5f, 0.5f));
		float num = 40f;
		Image image = new GameObject("CurrentProgressFillBG", new Type[]
		{
			typeof(Image)
		}).GetComponent<Image>();
		image.transform.SetParent(this.MyShipUIRootTransform.transform);
		image.transform.localPosition = new Vector3(600f, 570f);
		image.transform.localRotation = Quaternion.identity;
		image.transform.localScale = Vector3.one;
		image.rectTransform.anchoredPosition3D = image.transform.localPosition;
		image.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 1200f);
		image.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, num);
		// Multiplying a Color scales all four channels, alpha included, so the background is a
		// half-strength, half-opaque copy of the fill color.
		image.color = PLGlobal.Instance.Galaxy.FactionColors[3] * 0.5f;
		this.CurrentProgressFill = new GameObject("CurrentProgressFill", new Type[]
		{
			typeof(Image)
		}).GetComponent<Image>();
		this.CurrentProgressFill.transform.SetParent(this.MyShipUIRootTransform.transform);
		this.CurrentProgressFill.transform.localPosition = new Vector3(600f, 570f);
		this.CurrentProgressFill.transform.localRotation = Quaternion.identity;
		this.CurrentProgressFill.transform.localScale = Vector3.one;
		this.CurrentProgressFill.rectTransform.anchoredPosition3D = this.CurrentProgressFill.transform.localPosition;
		this.CurrentProgressFill.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 1200f);
		this.CurrentProgressFill.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, num);
		this.CurrentProgressFill.color = PLGlobal.Instance.Galaxy.FactionColors[3];
		// The background is centered at x 600 and is 1200 wide, so it spans 0 to 1200. The fill's
		// left pivot, anchored at x 0, makes it grow rightward from the same left edge as its
		// width changes.
		this.CurrentProgressFill.rectTransform.pivot = new Vector2(0f, 0.5f);
		this.CurrentProgressFill.rectTransform.anchoredPosition = new Vector2(0f, 570f);
		this.CurrentProgressValue = new GameObject("CurrentProgressValue", new Type[]
		{
			typeof(Text)
		}).GetComponent<Text>();
		this.CurrentProgressValue.transform.SetParent(this.MyShipUIRootTransform.transform);
		this.CurrentProgressValue.transform.localPosition = new Vector3(600f, 570f);
		this.CurrentProgressValue.transform.localRotation = Quaternion.identity;
		this.CurrentProgressValue.transform.localScale = Vector3.one;
		this.CurrentProgressValue.font = PLGlobal.Instance.MainFont;
		this.CurrentProgressValue.fontSize = 20;
		this.CurrentProgressValue.text = string.Empty;
		this.CurrentProgressValue.alignment = TextAnchor.MiddleCenter;
		this.CurrentProgressValue.rectTransform.anchoredPosition3D = this.CurrentProgressValue.transform.localPosition;
		this.CurrentProgressValue.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 400f);
	}

	/// <summary>
	/// Returns a negative value when A should come first: higher biscuit counts first, and on a tie
	/// the ship names compared in reverse. If either entry is null it returns −1 without looking at
	/// the other.
	/// </summary>
	private int SortRivals(PLPersistantShipInfo_FBRival rivalA, PLPersistantShipInfo_FBRival rivalB)
	{
		if (rivalA != null && rivalB != null)
		{
			return (rivalB.BiscuitsSold != rivalA.BiscuitsSold) ? rivalB.BiscuitsSold.CompareTo(rivalA.BiscuitsSold) : rivalB.ShipName.CompareTo(rivalA.ShipName);
		}
		return -1;
	}

	/// <summary>
	/// Ascending by Rank, so rank 0 comes first; a null on either side returns −1.
	/// </summary>
	private int SortRankingUIElements(PLFluffyRankingUI.RankingUIElement_Rival a, PLFluffyRankingUI.RankingUIElement_Rival b)
	{
		if (a != null && b != null)
		{
			return a.Rank.CompareTo(b.Rank);
		}
		return -1;
	}

	/// <summary>
	/// Linear search by reference; it returns the first row bound to this entry, or null.
	/// </summary>
	public PLFluffyRankingUI.RankingUIElement_Rival GetRankingUIElementForPSI(PLPersistantShipInfo_FBRival psi)
	{
		foreach (PLFluffyRankingUI.RankingUIElement_Rival rankingUIElement_Rival in this.DisplayedRankingUIElements_Rivals)
		{
			if (rankingUIElement_Rival != null)
			{
				if (rankingUIElement_Rival.PSI == psi)
				{
					return rankingUIElement_Rival;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Finds or creates the entry's row, sets its rank and stamps the current frame so the fade
	/// step in UpdateRivals keeps it visible.
	/// </summary>
	public void ShowRankingUIForShip(PLPersistantShipInfo_FBRival psi, int currentRankID, int overallIndex, bool isActivePSI)
	{
		PLFluffyRankingUI.RankingUIElement_Rival rankingUIElement_Rival = this.GetRankingUIElementForPSI(psi);
		if (rankingUIElement_Rival == null)
		{
			rankingUIElement_Rival = this.CreateRankingUIElementForShip(psi);
		}
		rankingUIElement_Rival.Rank = currentRankID;
		rankingUIElement_Rival.LastActivationFrame = Time.frameCount;
		PLGlobal.SafeLabelSetText(rankingUIElement_Rival.RankLabel, "#" + (overallIndex + 1).ToString());
		PLGlobal.SafeLabelSetText(rankingUIElement_Rival.Name, psi.ShipName);
		PLGlobal.SafeLabelSetText(rankingUIElement_Rival.Score, psi.BiscuitsSold.ToString("N0"));
		// Reads the quip from the row's own entry, which is the same object as psi because the row
		// was matched or created for it.
		PLGlobal.SafeLabelSetText(rankingUIElement_Rival.Quip, rankingUIElement_Rival.PSI.CurrentQuipStringToDisplay);
		if (rankingUIElement_Rival.PSI != null && !rankingUIElement_Rival.PSI.IsShipDestroyed)
		{
			// The active entry uses the full faction color and other live ships 0.55 of it;
			// destroyed ships use 0.25 below. The result is saved so Update can restore it after
			// the red warning.
			rankingUIElement_Rival.Name.color = ((!isActivePSI) ? (PLGlobal.Instance.Galaxy.FactionColors[3] * 0.55f) : PLGlobal.Instance.Galaxy.FactionColors[3]);
		}
		else
		{
			rankingUIElement_Rival.Name.color = PLGlobal.Instance.Galaxy.FactionColors[3] * 0.25f;
		}
		rankingUIElement_Rival.OriginalNameColor = rankingUIElement_Rival.Name.color;
	}

	/// <summary>
	/// Builds one rival row under the root: arrow at x −210, change count at −170, rank at −110,
	/// score at 100, name at 350 and quip at 950. The row starts with alpha 0 and InitCompleted
	/// false, so it snaps into its slot and fades in.
	/// </summary>
	public PLFluffyRankingUI.RankingUIElement_Rival CreateRankingUIElementForShip(PLPersistantShipInfo_FBRival psi)
	{
		GameObject gameObject = new GameObject("RankingUI", new Type[]
		{
			typeof(RectTransform)
		});
		gameObject.transform.SetParent(this.MyShipUIRootTransform.transform);
		gameObject.transform.localPosition = new Vector3(0f, 0f);
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.transform.localScale = Vector3.one;
		gameObject.GetComponent<RectTransform>().anchoredPosition3D = gameObject.transform.localPosition;
		this.SendNewPSIListToClients = true;
		GameObject gameObject2 = new GameObject("Rank", new Type[]
		{
			typeof(Text)
		});
		Text component = gameObject2.GetComponent<Text>();
		GameObject gameObject3 = new GameObject("Score", new Type[]
		{
			typeof(Text)
		});
		Text component2 = gameObject3.GetComponent<Text>();
		GameObject gameObject4 = new GameObject("Name", new Type[]
		{
			typeof(Text)
		});
		Text component3 = gameObject4.GetComponent<Text>();
		GameObject gameObject5 = new GameObject("Quip", new Type[]
		{
			typeof(Text)
		});
		Text component4 = gameObject5.GetComponent<Text>();
		GameObject gameObject6 = new GameObject("RankDelta_Image", new Type[]
		{
			typeof(Image)
		});
		Image component5 = gameObject6.GetComponent<Image>();
		GameObject gameObject7 = new GameObject("RankDelta_Label", new Type[]
		{
			typeof(Text)
		});
		Text component6 = gameObject7.GetComponent<Text>();
		gameObject2.transform.SetParent(gameObject.transform);
		gameObject2.transform.localPosition = new Vector3(-110f, 0f);
		gameObject2.transform.localRotation = Quaternion.identity;
		gameObject2.transform.localScale = Vector3.one;
		component.font = PLGlobal.Instance.MainFont;
		component.fontSize = 30;
		// Rich text is off so names and quips show their markup characters literally.
		component.supportRichText = false;
		component.rectTransform.anchoredPosition3D = component.transform.localPosition;
		component.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 450f);
		component.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 70f);
		component.resizeTextForBestFit = false;
		component.alignment = TextAnchor.MiddleLeft;
		gameObject3.transform.SetParent(gameObject.transform);
		gameObject3.transform.localPosition = new Vector3(100f, 0f);
		gameObject3.transform.localRotation = Quaternion.identity;
		gameObject3.transform.localScale = Vector3.one;
		component2.font = PLGlobal.Instance.MainFont;
		component2.fontSize = 30;
		component2.supportRichText = false;
		component2.rectTransform.anchoredPosition3D = component2.transform.localPosition;
		component2.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 360f);
		component2.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 70f);
		component2.resizeTextForBestFit = false;
		component2.alignment = TextAnchor.MiddleLeft;
		gameObject4.transform.SetParent(gameObject.transform);
		gameObject4.transform.localPosition = new Vector3(350f, 0f);
		gameObject4.transform.localRotation = Quaternion.identity;
		gameObject4.transform.localScale = Vector3.one;
		component3.font = PLGlobal.Instance.MainFont;
		component3.fontSize = 30;
		component3.supportRichText = false;
		component3.rectTransform.anchoredPosition3D = component3.transform.localPosition;
		component3.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 450f);
		component3.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 70f);
		component3.resizeTextForBestFit = false;
		component3.alignment = TextAnchor.MiddleLeft;
		gameObject6.transform.SetParent(gameObject.transform);
		gameObject6.transform.localPosition = new Vector3(-210f, 0f);
		gameObject6.transform.localRotation = Quaternion.identity;
		gameObject6.transform.localScale = Vector3.one;
		component5.sprite = PLGlobal.Instance.TriangleSprite;
		component5.rectTransform.anchoredPosition3D = component5.transform.localPosition;
		component5.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 32f);
		component5.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 32f);
		gameObject7.transform.SetParent(gameObject.transform);
		gameObject7.transform.localPosition = new Vector3(-170f, 0f);
		gameObject7.transform.localRotation = Quaternion.identity;
		gameObject7.transform.localScale = Vector3.one;
		component6.font = PLGlobal.Instance.MainFont;
		component6.fontSize = 30;
		component6.supportRichText = false;
		component6.resizeTextForBestFit = false;
		component6.rectTransform.anchoredPosition3D = component6.transform.localPosition;
		component6.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 40f);
		component6.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 70f);
		component6.alignment = TextAnchor.MiddleLeft;
		gameObject5.transform.SetParent(gameObject.transform);
		gameObject5.transform.localPosition = new Vector3(950f, 0f);
		gameObject5.transform.localRotation = Quaternion.identity;
		gameObject5.transform.localScale = Vector3.one;
		component4.font = PLGlobal.Instance.MainFont;
		component4.fontSize = 16;
		component4.supportRichText = false;
		component4.rectTransform.anchoredPosition3D = component4.transform.localPosition;
		component4.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 650f);
		component4.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 70f);
		component4.resizeTextForBestFit = false;
		component4.alignment = TextAnchor.MiddleLeft;
		PLFluffyRankingUI.RankingUIElement_Rival rankingUIElement_Rival = new PLFluffyRankingUI.RankingUIElement_Rival();
		rankingUIElement_Rival.Name = component3;
		rankingUIElement_Rival.Score = component2;
		rankingUIElement_Rival.Quip = component4;
		rankingUIElement_Rival.RankLabel = component;
		rankingUIElement_Rival.RankDelta_Arrow = component5;
		rankingUIElement_Rival.RankDelta_Label = component6;
		rankingUIElement_Rival.Root = gameObject;
		rankingUIElement_Rival.PSI = psi;
		this.DisplayedRankingUIElements_Rivals.Add(rankingUIElement_Rival);
		return rankingUIElement_Rival;
	}

	/// <summary>
	/// The writer and reader must use the same order. First come the active entry's count and
	/// contest flag (0 and false if there is no entry). Then comes a bool; when true it is followed
	/// by the crew tally size and that many ID and count pairs. The writer sends the tally only on
	/// about half the calls, chosen at random.
	/// </summary>
	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			if (this.myActivePSI != null)
			{
				stream.SendNext(this.myActivePSI.BiscuitsSold);
				stream.SendNext(this.myActivePSI.WonFBContest);
			}
			else
			{
				stream.SendNext(0);
				stream.SendNext(false);
			}
			if (UnityEngine.Random.Range(0, 2) == 0 && PLServer.Instance != null)
			{
				stream.SendNext(true);
				stream.SendNext(PLServer.Instance.PlayersToBiscuitsSoldSinceWarp.Keys.Count);
				foreach (int key in PLServer.Instance.PlayersToBiscuitsSoldSinceWarp.Keys)
				{
					stream.SendNext(key);
					stream.SendNext(PLServer.Instance.PlayersToBiscuitsSoldSinceWarp[key]);
				}
			}
			else
			{
				stream.SendNext(false);
			}
			return;
		}
		// The two leading values feed the private entry that UpdateRivals uses on non-master
		// clients.
		this.Client_VirtualPSIList_ActivePSI_BisSold = (int)stream.ReceiveNext();
		this.Client_VirtualPSIList_ActivePSI_WonFBContest = (bool)stream.ReceiveNext();
		if ((bool)stream.ReceiveNext())
		{
			// A received tally replaces the server's map completely; when the flag is false the
			// local map is left unchanged.
			PLServer.Instance.PlayersToBiscuitsSoldSinceWarp.Clear();
			int num = (int)stream.ReceiveNext();
			for (int i = 0; i < num; i++)
			{
				int key2 = (int)stream.ReceiveNext();
				int value = (int)stream.ReceiveNext();
				PLServer.Instance.PlayersToBiscuitsSoldSinceWarp.Add(key2, value);
			}
		}
	}

	private void OnPhotonPlayerConnected(PhotonPlayer connected)
	{
		this.SendNewPSIListToClients = true;
	}

	/// <summary>
	/// Saves the current order as the new baseline, so the rank-change arrows show movement since
	/// this point.
	/// </summary>
	public void OnWarp()
	{
		this.cachedRivalOrder = this.SortedFBRivalList.ToArray();
	}

	/// <summary>
	/// The ship whose board this is; Start sets it, and Update does nothing while it is null.
	/// </summary>
	private PLFluffyShipInfo MyShipInfo;

	private int Client_VirtualPSIList_ActivePSI_BisSold;

	private bool Client_VirtualPSIList_ActivePSI_WonFBContest;

	/// <summary>
	/// All rival rows that exist, including ones still fading out; UpdateRivals prunes the
	/// destroyed ones.
	/// </summary>
	private List<PLFluffyRankingUI.RankingUIElement_Rival> DisplayedRankingUIElements_Rivals = new List<PLFluffyRankingUI.RankingUIElement_Rival>();

	private List<PLPersistantShipInfo_FBRival> SortedFBRivalList = new List<PLPersistantShipInfo_FBRival>();

	private bool SendNewPSIListToClients = true;

	private float LastUpdatedTime_SortedFBRivalList;

	/// <summary>
	/// Starting far below zero lets the 120-second quip wait pass on the first frame.
	/// </summary>
	private float LastQuipUpdateTime = -999f;

	/// <summary>
	/// Parent of every widget the board builds; Update creates it lazily and shows or hides it.
	/// </summary>
	public GameObject MyShipUIRootTransform;

	private PLPersistantShipInfo_FBRival myActivePSI;

	/// <summary>
	/// The entry reused frame to frame when this ship's totals come from the server or from the
	/// network rather than from the ship itself.
	/// </summary>
	private PLPersistantShipInfo_FBRival myInternalPSI;

	/// <summary>
	/// Baseline order for rank deltas; null until the first snapshot, which leaves all arrows
	/// hidden.
	/// </summary>
	private PLPersistantShipInfo_FBRival[] cachedRivalOrder;

	private bool shouldRunFirstCachedRivalOrderUpdate = true;

	private Text RootTitle;

	private Image CurrentProgressFill;

	private Text CurrentProgressValue;

	private Image CrownImage;

	private const float ProgressUI_Width = 1200f;

	/// <summary>
	/// Ensures the gas attack is started only once.
	/// </summary>
	private bool startedToxicAttack;

	private Texture2D crownSprite;

	private List<PLFluffyRankingUI.RankingUIElement_Crew> DisplayedRankingUIElements_Crew = new List<PLFluffyRankingUI.RankingUIElement_Crew>();

	/// <summary>
	/// One rival row and its widgets. LastActivationFrame decides whether it fades, Rank places it,
	/// Alpha drives the fade, InitCompleted picks snap or slide, and OriginalNameColor stores the
	/// color to restore after the red warning.
	/// </summary>
	public class RankingUIElement_Rival
	{
		public PLPersistantShipInfo_FBRival PSI;

		public GameObject Root;

		public Text Score;

		public Text Quip;

		public Text RankLabel;

		public Text Name;

		public Image RankDelta_Arrow;

		public Text RankDelta_Label;

		public int LastActivationFrame;

		public int Rank;

		public float Alpha;

		public bool InitCompleted;

		public Color OriginalNameColor;
	}

	/// <summary>
	/// One crew row. It is kept only in frames where LastActivationFrame equals the current frame.
	/// </summary>
	public class RankingUIElement_Crew
	{
		public PLPlayer Player;

		public int BiscuitsSold;

		public GameObject Root;

		public Text Rank;

		public Text Score;

		public Text Name;

		public int LastActivationFrame;
	}
}
