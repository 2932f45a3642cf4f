// 크루원 외형
public enum CosmeticPawnType
{
    E_HUMAN_MALE = 0,	// 남성
    E_HUMAN_FEMALE,		// 여성
    E_SYLVASSI,			// 식물형
    E_ROBOT,			// 로봇
    /// <summary>
    /// E_MAX is 4, the count of appearances; it stays a count only while new ones go before it.
    /// </summary>
    E_MAX,
}
