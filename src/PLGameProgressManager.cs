/*
 * Keeps lifetime player statistics, completed mission IDs, opened cosmetic unlocks and a bitfield
 * of visited sector types, and stores them in a binary file named progress.data in the working
 * directory. Awake publishes the static Instance and Start loads the file. Gameplay code then
 * calls the On... methods, which bump counters and set a dirty flag. Every five seconds Update
 * saves when dirty, raises the crew and chaos maxima, records the current sector's type and
 * recomputes the visited percentage. Saving writes the current layout, while loading stops at the
 * version number the file carries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class PLGameProgressManager : MonoBehaviour
{
  /// <summary>
  /// Property setters only assign the backing field and leave FlagDataAsDirty unset, so a change
  /// made through them is written only when some other change or the sector check in Update
  /// triggers Save.
  /// </summary>
  public int JumpsCompleted
  {
    get { return this.m_JumpsCompleted; }
    set { this.m_JumpsCompleted = value; }
  }

  public int[] JumpsCompletedPerClass
  {
    get { return this.m_JumpsCompletedPerClass; }
    set { this.m_JumpsCompletedPerClass = value; }
  }

  public int BlindJumpsCompleted
  {
    get { return this.m_BlindJumpsCompleted; }
    set { this.m_BlindJumpsCompleted = value; }
  }

  public int LevelsEarned
  {
    get { return this.m_LevelsEarned; }
    set { this.m_LevelsEarned = value; }
  }

  public int[] LevelsEarnedPerClass
  {
    get { return this.m_LevelsEarnedPerClass; }
    set { this.m_LevelsEarnedPerClass = value; }
  }

  public int PawnDeathsTotal
  {
    get { return this.m_PawnDeathsTotal; }
    set { this.m_PawnDeathsTotal = value; }
  }

  public int CrewDeathsTotal
  {
    get { return this.m_CrewDeathsTotal; }
    set { this.m_CrewDeathsTotal = value; }
  }

  public int BiscuitsSoldIndividualTotal
  {
    get { return this.m_BiscuitsSoldIndividualTotal; }
    set { this.m_BiscuitsSoldIndividualTotal = value; }
  }

  public int MaxCrewLevelReached
  {
    get { return this.m_MaxCrewLevelReached; }
    set { this.m_MaxCrewLevelReached = value; }
  }

  public int MissionsCompleted
  {
    get { return this.m_MissionsCompleted; }
    set { this.m_MissionsCompleted = value; }
  }

  public bool VulrogDiscovered
  {
    get { return this.m_VulrogDiscovered; }
    set { this.m_VulrogDiscovered = value; }
  }

  public int[] LevelsEarnedPerFaction
  {
    get { return this.m_LevelsEarnedPerFaction; }
    set { this.m_LevelsEarnedPerFaction = value; }
  }

  public int EnemyShipsDestroyed
  {
    get { return this.m_EnemyShipsDestroyed; }
    set { this.m_EnemyShipsDestroyed = value; }
  }

  public int TalentsUnlocked
  {
    get { return this.m_TalentsUnlocked; }
    set { this.m_TalentsUnlocked = value; }
  }

  public int CreditsEarned
  {
    get { return this.m_CreditsEarned; }
    set { this.m_CreditsEarned = value; }
  }

  public int CreditsSpent
  {
    get { return this.m_CreditsSpent; }
    set { this.m_CreditsSpent = value; }
  }

  public int DamageDealt_Pawn
  {
    get { return this.m_DamageDealt_Pawn; }
    set { this.m_DamageDealt_Pawn = value; }
  }

  public int DamageTaken_Pawn
  {
    get { return this.m_DamageTaken_Pawn; }
    set { this.m_DamageTaken_Pawn = value; }
  }

  public int DamageDealt_Ship
  {
    get { return this.m_DamageDealt_Ship; }
    set { this.m_DamageDealt_Ship = value; }
  }

  public int DamageTaken_Ship
  {
    get { return this.m_DamageTaken_Ship; }
    set { this.m_DamageTaken_Ship = value; }
  }

  public int ShotsFired
  {
    get { return this.m_ShotsFired; }
    set { this.m_ShotsFired = value; }
  }

  public float SystemHealthHealed
  {
    get { return this.m_SystemHealthHealed; }
    set { this.m_SystemHealthHealed = value; }
  }

  public int FootstepsTaken
  {
    get { return this.m_FootstepsTaken; }
    set { this.m_FootstepsTaken = value; }
  }

  public float MaxChaosLevelReached
  {
    get { return this.m_MaxChaosLevelReached; }
    set { this.m_MaxChaosLevelReached = value; }
  }

  public List<int> MissionIDsCompleted
  {
    get { return this.m_MissionIDsCompleted; }
    set { this.m_MissionIDsCompleted = value; }
  }

  public List<UnlockID> UnlocksOpened
  {
    get { return this.m_UnlocksOpened; }
    set { this.m_UnlocksOpened = value; }
  }

  public int TurretShotsFired
  {
    get { return this.m_TurretShotsFired; }
    set { this.m_TurretShotsFired = value; }
  }

  private void Awake()
  {
    PLGameProgressManager.Instance = this;
  }

  /// <summary>
  /// The write order here is the file format. ReadFromBinary reads the same values in the same
  /// order behind version gates, so new data must be appended at the end, CurrentVersion raised and
  /// a matching gate added to the reader. Arrays are written by fixed index, so the per-class
  /// arrays need at least 5 entries and the per-faction array at least 6.
  /// </summary>
  private void WriteToBinary(BinaryWriter writer)
  {
    writer.Write(PLGameProgressManager.FileHeader);
    writer.Write(this.VisitedSectorType_maxEntryID);
    // The bitfield list is length-prefixed so the reader knows how many ints follow.
    writer.Write(this.VisitedSectorType_Bitfield_Datasets.Count);
    using (List<int>.Enumerator enumerator = this.VisitedSectorType_Bitfield_Datasets.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        int num = enumerator.Current;
        writer.Write(num);
      }
    }
    // The reader compares this number with its gates to decide how many later sections the file
    // holds.
    writer.Write(this.CurrentVersion);
    writer.Write(this.CompletedFBCampaign);
    writer.Write(this.m_JumpsCompleted);
    writer.Write(this.m_JumpsCompletedPerClass[0]);
    writer.Write(this.m_JumpsCompletedPerClass[1]);
    writer.Write(this.m_JumpsCompletedPerClass[2]);
    writer.Write(this.m_JumpsCompletedPerClass[3]);
    writer.Write(this.m_JumpsCompletedPerClass[4]);
    writer.Write(this.m_BlindJumpsCompleted);
    writer.Write(this.m_LevelsEarned);
    writer.Write(this.m_LevelsEarnedPerClass[0]);
    writer.Write(this.m_LevelsEarnedPerClass[1]);
    writer.Write(this.m_LevelsEarnedPerClass[2]);
    writer.Write(this.m_LevelsEarnedPerClass[3]);
    writer.Write(this.m_LevelsEarnedPerClass[4]);
    writer.Write(this.m_PawnDeathsTotal);
    writer.Write(this.m_CrewDeathsTotal);
    writer.Write(this.m_BiscuitsSoldIndividualTotal);
    writer.Write(this.m_MaxCrewLevelReached);
    writer.Write(this.m_MissionsCompleted);
    writer.Write(this.m_VulrogDiscovered);
    writer.Write(this.m_LevelsEarnedPerFaction[0]);
    writer.Write(this.m_LevelsEarnedPerFaction[1]);
    writer.Write(this.m_LevelsEarnedPerFaction[2]);
    writer.Write(this.m_LevelsEarnedPerFaction[3]);
    writer.Write(this.m_LevelsEarnedPerFaction[4]);
    writer.Write(this.m_LevelsEarnedPerFaction[5]);
    writer.Write(this.m_EnemyShipsDestroyed);
    writer.Write(this.m_TalentsUnlocked);
    writer.Write(this.m_CreditsEarned);
    writer.Write(this.m_CreditsSpent);
    writer.Write(this.m_DamageDealt_Pawn);
    writer.Write(this.m_DamageTaken_Pawn);
    writer.Write(this.m_DamageDealt_Ship);
    writer.Write(this.m_DamageTaken_Ship);
    writer.Write(this.m_ShotsFired);
    writer.Write(this.m_SystemHealthHealed);
    writer.Write(this.m_FootstepsTaken);
    writer.Write(this.m_MaxChaosLevelReached);
    writer.Write(this.m_MissionIDsCompleted.Count);
    for (var i = 0; i < this.m_MissionIDsCompleted.Count; i = i + 1)
    {
      writer.Write(this.m_MissionIDsCompleted[i]);
    }
    writer.Write(this.m_UnlocksOpened.Count);
    for (var j = 0; j < this.m_UnlocksOpened.Count; j = j + 1)
    {
      // Each unlock is three values in pawnType, cosmeticType, cosmeticID order, read back as
      // 32-bit ints.
      writer.Write(this.m_UnlocksOpened[j].pawnType);
      writer.Write(this.m_UnlocksOpened[j].cosmeticType);
      writer.Write(this.m_UnlocksOpened[j].cosmeticID);
    }
    writer.Write(this.m_TurretShotsFired);
  }

  /// <summary>
  /// Reads the visited-sector section, which is the whole content of a file without the header. In
  /// such a file the first int, already consumed by ReadFromBinary, is the max entry ID and is
  /// reused. In a headered file the max entry ID follows the header. The bitfield list is cleared
  /// and refilled from the count-prefixed ints.
  /// </summary>
  private void ReadInOriginalFile(BinaryReader reader, int firstInt, bool postB16File)
  {
    if (!postB16File)
    {
      this.VisitedSectorType_maxEntryID = firstInt;
    }
    else
    {
      this.VisitedSectorType_maxEntryID = reader.ReadInt32();
    }
    if (this.DebugLogEnabled)
    {
      Debug.Log("ReadFromBinary() VisitedSectorType_maxEntryID: " + this.VisitedSectorType_maxEntryID.ToString());
    }
    this.VisitedSectorType_Bitfield_Datasets.Clear();
    var num = reader.ReadInt32();
    if (this.DebugLogEnabled)
    {
      Debug.Log("ReadFromBinary() VisitedSectorType_Bitfield_Datasets_Count: " + num.ToString());
    }
    for (var i = 0; i < num; i = i + 1)
    {
      var num2 = reader.ReadInt32();
      if (this.DebugLogEnabled)
      {
        Debug.Log("ReadFromBinary() index:" + i + "   value:" + num2);
      }
      this.VisitedSectorType_Bitfield_Datasets.Add(num2);
    }
  }

  /// <summary>
  /// The first int picks the layout. If it equals FileHeader, the sector section follows and then a
  /// version number; otherwise the file is only the sector section and reading stops after it. Each
  /// version gate returns early, so fields from newer versions keep their in-memory values.
  /// Example: a version-3 file fills everything through MaxChaosLevelReached and leaves mission
  /// IDs, unlocks and turret shots untouched.
  /// </summary>
  private void ReadFromBinary(BinaryReader reader)
  {
    var num = reader.ReadInt32();
    this.ReadInOriginalFile(reader, num, num == PLGameProgressManager.FileHeader);
    if (num != PLGameProgressManager.FileHeader)
    {
      return;
    }
    var num2 = reader.ReadInt32();
    // Version 1 adds only the campaign flag; the counters need version 2.
    if (num2 >= 1)
    {
      this.CompletedFBCampaign = reader.ReadBoolean();
    }
    if (num2 < 2)
    {
      return;
    }
    
    this.m_JumpsCompleted = reader.ReadInt32();
    this.m_JumpsCompletedPerClass[0] = reader.ReadInt32();
    this.m_JumpsCompletedPerClass[1] = reader.ReadInt32();
    this.m_JumpsCompletedPerClass[2] = reader.ReadInt32();
    this.m_JumpsCompletedPerClass[3] = reader.ReadInt32();
    this.m_JumpsCompletedPerClass[4] = reader.ReadInt32();
    this.m_BlindJumpsCompleted = reader.ReadInt32();
    this.m_LevelsEarned = reader.ReadInt32();
    this.m_LevelsEarnedPerClass[0] = reader.ReadInt32();
    this.m_LevelsEarnedPerClass[1] = reader.ReadInt32();
    this.m_LevelsEarnedPerClass[2] = reader.ReadInt32();
    this.m_LevelsEarnedPerClass[3] = reader.ReadInt32();
    this.m_LevelsEarnedPerClass[4] = reader.ReadInt32();
    this.m_PawnDeathsTotal = reader.ReadInt32();
    this.m_CrewDeathsTotal = reader.ReadInt32();
    this.m_BiscuitsSoldIndividualTotal = reader.ReadInt32();
    this.m_MaxCrewLevelReached = reader.ReadInt32();
    this.m_MissionsCompleted = reader.ReadInt32();
    this.m_VulrogDiscovered = reader.ReadBoolean();
    if (num2 < 3)
    {
      return;
    }
    this.m_LevelsEarnedPerFaction[0] = reader.ReadInt32();
    this.m_LevelsEarnedPerFaction[1] = reader.ReadInt32();
    this.m_LevelsEarnedPerFaction[2] = reader.ReadInt32();
    this.m_LevelsEarnedPerFaction[3] = reader.ReadInt32();
    this.m_LevelsEarnedPerFaction[4] = reader.ReadInt32();
    this.m_LevelsEarnedPerFaction[5] = reader.ReadInt32();
    this.m_EnemyShipsDestroyed = reader.ReadInt32();
    this.m_TalentsUnlocked = reader.ReadInt32();
    this.m_CreditsEarned = reader.ReadInt32();
    this.m_CreditsSpent = reader.ReadInt32();
    this.m_DamageDealt_Pawn = reader.ReadInt32();
    this.m_DamageTaken_Pawn = reader.ReadInt32();
    this.m_DamageDealt_Ship = reader.ReadInt32();
    this.m_DamageTaken_Ship = reader.ReadInt32();
    this.m_ShotsFired = reader.ReadInt32();
    this.m_SystemHealthHealed = reader.ReadSingle();
    this.m_FootstepsTaken = reader.ReadInt32();
    this.m_MaxChaosLevelReached = reader.ReadSingle();
    if (num2 < 4)
    {
      return;
    }
    // Both lists are cleared before refilling, so loading replaces their entries rather than
    // appending to them.
    this.m_MissionIDsCompleted.Clear();
    var num3 = reader.ReadInt32();
    for (var i = 0; i < num3; i = i + 1)
    {
      this.m_MissionIDsCompleted.Add(reader.ReadInt32());
    }
    this.m_UnlocksOpened.Clear();
    var num4 = reader.ReadInt32();
    for (var j = 0; j < num4; j = j + 1)
    {
      UnlockID item;
      item.pawnType = reader.ReadInt32();
      item.cosmeticType = reader.ReadInt32();
      item.cosmeticID = reader.ReadInt32();
      this.m_UnlocksOpened.Add(item);
    }
    this.m_TurretShotsFired = reader.ReadInt32();
  }

  /// <summary>
  /// Saves at once instead of waiting for the five-second dirty check in Update; calls after the
  /// first do nothing.
  /// </summary>
  public void FlagFBCampaignAsCompleted()
  {
    if (!this.CompletedFBCampaign)
    {
      this.CompletedFBCampaign = true;
      this.Save();
    }
  }

  /// <summary>
  /// The total always grows. The per-class counter grows only when a local player exists and its
  /// class ID is in 0..4, so an ID of 5 or -1 counts only toward the total.
  /// </summary>
  public void OnWarpCompleted()
  {
    this.JumpsCompleted++;
    if (PLNetworkManager.Instance != null && PLNetworkManager.Instance.LocalPlayer != null)
    {
      if (PLNetworkManager.Instance.LocalPlayer.GetClassID() >= 0 && PLNetworkManager.Instance.LocalPlayer.GetClassID() < this.m_JumpsCompletedPerClass.Length)
      {
        this.m_JumpsCompletedPerClass[PLNetworkManager.Instance.LocalPlayer.GetClassID()]++;
      }
    }
    this.FlagDataAsDirty = true;
  }

  public void OnEnemyShipDestroyed()
  {
    this.m_EnemyShipsDestroyed++;
    this.FlagDataAsDirty = true;
  }

  public void OnTalentUnlocked()
  {
    this.m_TalentsUnlocked++;
    this.FlagDataAsDirty = true;
  }

  /// <summary>
  /// Amounts of zero or less are ignored but still flag the data dirty; OnCreditsSpent has no such
  /// check and adds negative amounts as well.
  /// </summary>
  public void OnCreditsEarned(int amt)
  {
    if (amt > 0)
    {
      this.m_CreditsEarned += amt;
    }
    this.FlagDataAsDirty = true;
  }

  public void OnCreditsSpent(int amt)
  {
    this.m_CreditsSpent += amt;
    this.FlagDataAsDirty = true;
  }

  public void OnPawnDamageDealt(int amt)
  {
    this.m_DamageDealt_Pawn += amt;
    this.FlagDataAsDirty = true;
  }

  public void OnPawnDamageTaken(int amt)
  {
    this.m_DamageTaken_Pawn += amt;
    this.FlagDataAsDirty = true;
  }

  public void OnShipDamageDealt(int amt)
  {
    this.m_DamageDealt_Ship += amt;
    this.FlagDataAsDirty = true;
  }

  public void OnShipDamageTaken(int amt)
  {
    this.m_DamageTaken_Ship += amt;
    this.FlagDataAsDirty = true;
  }

  public void OnFiredShot()
  {
    this.m_ShotsFired++;
    this.FlagDataAsDirty = true;
  }

  public void OnFiredTurretShot()
  {
    this.m_TurretShotsFired++;
    this.FlagDataAsDirty = true;
  }

  public void OnSystemHealed(float amt)
  {
    this.m_SystemHealthHealed += amt;
    this.FlagDataAsDirty = true;
  }

  public void OnBlindJumpCompleted()
  {
    this.m_BlindJumpsCompleted++;
    this.FlagDataAsDirty = true;
  }

  public void OnFootstep()
  {
    this.m_FootstepsTaken++;
    this.FlagDataAsDirty = true;
  }

  /// <summary>
  /// The faction counter is updated only inside the local-player check, so with no local player
  /// only the total grows. Faction IDs outside 0..5 are skipped.
  /// </summary>
  public void OnCrewLevelUp()
  {
    this.m_LevelsEarned++;
    if (PLNetworkManager.Instance != null && PLNetworkManager.Instance.LocalPlayer != null)
    {
      if (PLNetworkManager.Instance.LocalPlayer.GetClassID() >= 0 && PLNetworkManager.Instance.LocalPlayer.GetClassID() < this.m_LevelsEarnedPerClass.Length)
      {
        this.m_LevelsEarnedPerClass[PLNetworkManager.Instance.LocalPlayer.GetClassID()]++;
      }
      if (PLServer.Instance != null && PLServer.Instance.CrewFactionID >= 0 && PLServer.Instance.CrewFactionID < this.m_LevelsEarnedPerFaction.Length)
      {
        this.m_LevelsEarnedPerFaction[PLServer.Instance.CrewFactionID]++;
      }
    }
    this.FlagDataAsDirty = true;
  }

  public void OnPawnDeath()
  {
    this.m_PawnDeathsTotal++;
    this.FlagDataAsDirty = true;
  }

  public void OnCrewDeath()
  {
    this.m_CrewDeathsTotal++;
    this.FlagDataAsDirty = true;
  }

  public void OnBiscuitsSold(int numSold)
  {
    this.m_BiscuitsSoldIndividualTotal += numSold;
    this.FlagDataAsDirty = true;
  }

  /// <summary>
  /// MissionsCompleted counts every call while the ID list keeps each ID once, so repeating a
  /// mission makes the count exceed the list's size.
  /// </summary>
  public void OnMissionCompleted(int id)
  {
    this.m_MissionsCompleted++;
    if (!this.m_MissionIDsCompleted.Contains(id))
    {
      this.m_MissionIDsCompleted.Add(id);
    }
    this.FlagDataAsDirty = true;
  }

  /// <summary>
  /// Flags dirty only on the first discovery, so repeat calls cause no save.
  /// </summary>
  public void OnVulrogDiscovered()
  {
    if (!this.m_VulrogDiscovered)
    {
      this.m_VulrogDiscovered = true;
      this.FlagDataAsDirty = true;
    }
  }

  public bool IsFBCampaignCompleted()
  {
    return this.CompletedFBCampaign;
  }

  public bool IsMissionOfIDCompleted(int id)
  {
    return this.m_MissionIDsCompleted.Contains(id);
  }

  /// <summary>
  /// Each sector-type ID maps to a bit in a list of 32-bit ints. ID 37 gives index 37/32 = 1 and
  /// bit 37%32 = 5, tested with the mask 1&lt;&lt;5 = 32. The query also grows the list with zeros
  /// if needed and raises VisitedSectorType_maxEntryID, so it changes state.
  /// </summary>
  private bool GetHasVisitedSectorTypeOfID(int inID)
  {
    int num1 = inID / 32;
    var num2 = inID % 32;
    var intAtIndex = this.GetOrCreate_VisitedSectorType_BitField_AtIndex(num1);
    this.VisitedSectorType_maxEntryID = Mathf.Max(this.VisitedSectorType_maxEntryID, inID);
    return (intAtIndex & 1 << num2) != 0;
  }

  /// <summary>
  /// Does the same list growth and max-ID update as the getter but sets no bit, so a sector type
  /// known to the galaxy enters the percentage count before it is visited.
  /// </summary>
  private void Setup_HasVisitedSectorTypeOfID(int inID)
  {
    int num1 = inID / 32;
    var num2 = inID % 32;
    var intAtIndex = this.GetOrCreate_VisitedSectorType_BitField_AtIndex(num1);
    this.VisitedSectorType_maxEntryID = Mathf.Max(this.VisitedSectorType_maxEntryID, inID);
  }

  private void SetHasVisitedSectorTypeOfID(int inID)
  {
    int num1 = inID / 32;
    var num2 = inID % 32;
    var intAtIndex = this.GetOrCreate_VisitedSectorType_BitField_AtIndex(num1);
    this.VisitedSectorType_maxEntryID = Mathf.Max(this.VisitedSectorType_maxEntryID, inID);
    // Direct indexing works here because GetOrCreate above has already grown the list to cover
    // num1.
    this.VisitedSectorType_Bitfield_Datasets[num1] |= 1 << num2;
  }

  /// <summary>
  /// Pads the list with zero ints up to and including datasetIndex, then returns the stored int by
  /// value, so bit writes must go through the list itself. Example: with Count 1 and index 3, three
  /// zeros are added, giving Count 4. datasetIndex must be non-negative.
  /// </summary>
  private int GetOrCreate_VisitedSectorType_BitField_AtIndex(int datasetIndex)
  {
    if (this.VisitedSectorType_Bitfield_Datasets.Count <= datasetIndex)
    {
      for (var i = this.VisitedSectorType_Bitfield_Datasets.Count; i <= datasetIndex; i = i + 1)
      {
        this.VisitedSectorType_Bitfield_Datasets.Add(0);
      }
    }
    return this.VisitedSectorType_Bitfield_Datasets[datasetIndex];
  }

  private void Start()
  {
    this.Load();
  }

  /// <summary>
  /// Clears the dirty flag first, then rewrites the whole file with File.Create, which replaces any
  /// existing progress.data.
  /// </summary>
  private void Save()
  {
    this.FlagDataAsDirty = false;
    var fileStream = File.Create("progress.data");
    var writer = new BinaryWriter(fileStream);
    if (fileStream != null && fileStream.CanWrite && writer != null)
    {
      this.WriteToBinary(writer);
    }
    writer.Close();
    fileStream.Close();
  }

  /// <summary>
  /// A read exception is logged and LoadedFromFile stays false. Fields read before the failure keep
  /// their new values. The reader and stream are closed after a successful or a failed read.
  /// </summary>
  private void Load()
  {      
    if (File.Exists("progress.data"))
    {
      var fileStream = File.Open("progress.data", FileMode.Open, FileAccess.Read);
      var reader = new BinaryReader(fileStream);
      if (fileStream != null && fileStream.CanRead && reader != null)
      {
        try
        {
          this.ReadFromBinary(reader);
          this.LoadedFromFile = true;
        }
        catch (Exception exception)
        {
          Debug.Log("GameProgressManager.Load() EXCEPTION" + exception.Message);
        }
      }
      reader.Close();
      fileStream.Close();
    }
    else
    {
      Debug.Log("Attempted to load 'progress.data' which does not exist!");
    }
  }

  /// <summary>
  /// An item counts as opened if it is in the saved list, or if its unlock info has
  /// UnlockMethod.NONE. That second check needs PLUIPawnAppearanceMenu.Instance to be set whenever
  /// the item is not in the list.
  /// </summary>
  public bool IsCosmeticItemOpened(int pawnType, int cosmeticType, int cosmeticID)
  {
    foreach (var id in this.m_UnlocksOpened)
    {
      if (id.pawnType == pawnType && id.cosmeticType == cosmeticType && id.cosmeticID == cosmeticID)
      {
        return true;
      }
    }
    var unlockInfoForCosmetic = PLUIPawnAppearanceMenu.Instance.UnlockCosmeticManager.GetUnlockInfoForCosmetic(pawnType, cosmeticType, cosmeticID);
    if (unlockInfoForCosmetic.UnlockMethod == UnlockMethod.NONE)
    {
      return true;
    }
    return false;
  }

  /// <summary>
  /// Because of that fallback, items with no unlock method are never added to the list or saved.
  /// </summary>
  public void SetCosmeticItemAsOpened(int pawnType, int cosmeticType, int cosmeticID)
  {
    if (!this.IsCosmeticItemOpened(pawnType, cosmeticType, cosmeticID))
    {
      UnlockID item;
      item.pawnType = pawnType;
      item.cosmeticType = cosmeticType;
      item.cosmeticID = cosmeticID;
      this.m_UnlocksOpened.Add(item);
      this.FlagDataAsDirty = true;
    }
  }

  private void Update()
  {

    // LastTime_VistedSectorTypeUpdateTime starts at -10, so the very first Update already passes
    // this five-second check.
    if (Time.time - this.LastTime_VistedSectorTypeUpdateTime > 5f)
    {
      this.LastTime_VistedSectorTypeUpdateTime = Time.time;
      // Crew and chaos maxima are sampled only after the server has run for more than 60 s. They
      // are set through the property setters and so do not mark the data dirty on their own.
      if (PLServer.Instance != null && PLServer.Instance.lifetime > 60f)
      {
        this.MaxCrewLevelReached = Mathf.Max(this.MaxCrewLevelReached, PLServer.Instance.CurrentCrewLevel);
        this.MaxChaosLevelReached = Mathf.Max(this.MaxChaosLevelReached, PLServer.Instance.ChaosLevel);
      }
      if (this.FlagDataAsDirty)
      {
        this.Save();
      }
      // Registers each sector type in the galaxy so that maxEntryID covers all of them before
      // counting.
      if (PLGlobal.Instance.Galaxy != null)
      {
        foreach (var sectorInfo in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
        {
          if (sectorInfo != null)
          {
            this.Setup_HasVisitedSectorTypeOfID((int)sectorInfo.VisualIndication);
          }
        }
      }
      var num = 0;
      this.TotalSectorVistedCount = 0;
      // Counts IDs from 0 up to but not including maxEntryID, and each query may extend the list.
      // Example: maxEntryID 40 with 10 set bits among IDs 0..39 gives a percentage of 10/40 =
      // 0.25.
      for (var j = 0; j < this.VisitedSectorType_maxEntryID; j = j + 1)
      {
        if (this.GetHasVisitedSectorTypeOfID(j))
        {
          num++;
        }
        this.TotalSectorVistedCount++;
      }
      // On every pass where a current sector exists, its type bit is set and the file is saved,
      // whatever the dirty flag says.
      if (PLServer.GetCurrentSector() != null)
      {
        this.SetHasVisitedSectorTypeOfID((int)PLServer.GetCurrentSector().VisualIndication);
        this.Save();
      }
      // Guards against dividing by zero when maxEntryID is 0 and no IDs were counted.
      if (this.TotalSectorVistedCount == 0)
      {
        this.PercentSectorTypeVisted = 0f;
      }
      else
      {
        this.PercentSectorTypeVisted = num / (float)this.TotalSectorVistedCount;
      }
    }
  }

  /// <summary>
  /// Assigned in Awake, so when several instances exist the last one to wake is kept.
  /// </summary>
  public static PLGameProgressManager Instance;

  /// <summary>
  /// Highest sector-type ID seen. It bounds the counting loop in Update and is the first value
  /// after the header in the file.
  /// </summary>
  private int VisitedSectorType_maxEntryID;

  private List<int> VisitedSectorType_Bitfield_Datasets = new List<int>();

  /// <summary>
  /// A fraction in 0..1, recomputed every five seconds in Update.
  /// </summary>
  public float PercentSectorTypeVisted;

  private float LastTime_VistedSectorTypeUpdateTime = -10f;

  private bool HasSetup_HasVisitedSectorTypeOfID;

  [HideInInspector]
  public bool LoadedFromFile;

  private bool CompletedFBCampaign;

  private int m_JumpsCompleted;

  private int[] m_JumpsCompletedPerClass = new int[5];

  private int m_BlindJumpsCompleted;

  private int m_LevelsEarned;

  private int[] m_LevelsEarnedPerClass = new int[5];

  private int m_PawnDeathsTotal;

  private int m_CrewDeathsTotal;

  private int m_BiscuitsSoldIndividualTotal;

  private int m_MaxCrewLevelReached;

  private int m_MissionsCompleted;

  private bool m_VulrogDiscovered;

  private int[] m_LevelsEarnedPerFaction = new int[6];

  private int m_EnemyShipsDestroyed;

  private int m_TalentsUnlocked;

  private int m_CreditsEarned;

  private int m_CreditsSpent;

  private int m_DamageDealt_Pawn;

  private int m_DamageTaken_Pawn;

  private int m_DamageDealt_Ship;

  private int m_DamageTaken_Ship;

  private int m_ShotsFired;

  private float m_SystemHealthHealed;

  private int m_FootstepsTaken;

  private List<int> m_MissionIDsCompleted = new List<int>();

  private List<UnlockID> m_UnlocksOpened = new List<UnlockID>();

  /// <summary>
  /// Written into each save; raise it whenever fields are appended to WriteToBinary.
  /// </summary>
  private int CurrentVersion = 4;

  /// <summary>
  /// Marker that tells headered files apart from files whose first int is the max sector-type ID.
  /// </summary>
  private const int FileHeader = -9854;

  private float m_MaxChaosLevelReached;

  private int m_TurretShotsFired;

  private bool DebugLogEnabled;

  public int TotalSectorVistedCount;

  /// <summary>
  /// Set by the On... methods and cleared by Save; Update saves when it is set.
  /// </summary>
  private bool FlagDataAsDirty;
}
