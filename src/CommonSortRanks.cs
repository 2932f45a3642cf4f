/// <summary>
/// Fixed sort ranks, from highest to lowest: ALERT 500, DIALOGUE 300, CLASS_INFO 100 and PAWN_INFO
/// 0.
/// </summary>
public enum CommonSortRanks
{
    ALERT = 500,
    DIALOGUE = 300,
    CLASS_INFO = 100,
    PAWN_INFO = 0,
}
