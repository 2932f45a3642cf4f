/*
 * Stores one crew member's AI priority list, player name, gender flag, race ID and four appearance
 * records. It also finds a priority either by its displayed list type or by its numeric ID. Both
 * lookups scan the list in order, return the first match and give null when nothing matches.
 */
using System;
using System.Collections.Generic;

public class AIDataIndividual
{
    public List<AIPriority> Priorities = new List<AIPriority>();
    public string PlayerName = string.Empty;
    public bool Gender_IsMale;
    public int RaceID;
    public CustomPawnData CustomPawnAppearanceData_Male = new CustomPawnData();
    public CustomPawnData CustomPawnAppearanceData_Female = new CustomPawnData();
    public CustomPawnData CustomPawnAppearanceData_Sylvassi = new CustomPawnData();
    public CustomPawnData CustomPawnAppearanceData_Robot = new CustomPawnData();

    /// <summary>
    /// Only top-level entries are checked, and null entries are skipped. An entry matches when its
    /// Type is main, class-main or tweak and its TypeData equals the enum value cast to int.
    /// Subpriorities are not searched.
    /// </summary>
    public AIPriority GetMainPriority(EAIPriorityListDisplayed inPriType)
    {
        for (int index = 0; index < this.Priorities.Count; ++index)
        {
            if (this.Priorities[index] != null && (this.Priorities[index].Type == AIPriorityType.E_MAIN || this.Priorities[index].Type == AIPriorityType.E_CLASS_MAIN || this.Priorities[index].Type == AIPriorityType.E_TWEAK) && this.Priorities[index].TypeData == (int)inPriType)
                return this.Priorities[index];
        }
        return null;
    }

    /// <summary>
    /// The search goes only two levels deep: each top-level priority is checked first, then its
    /// direct subpriorities. Sub-subpriorities are never reached.
    /// </summary>
    public AIPriority GetPriorityWithPriID(int inPriID)
    {
        for (int index = 0; index < this.Priorities.Count; ++index)
        {
            if (this.Priorities[index].PriID == inPriID)
                return this.Priorities[index];
            for (int index1 = 0; index1 < this.Priorities[index].Subpriorities.Count; ++index1)
            {
                AIPriority subpriority = this.Priorities[index].Subpriorities[index1];
                if (subpriority.PriID == inPriID)
                    return subpriority;
            }
        }
        return null;
    }
}
