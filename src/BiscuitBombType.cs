// 비스킷 폭탄 타입
public enum BiscuitBombType
{
    NORMAL = 0,
    /// <summary>
    /// MAX is 1, the count of bomb types listed before it.
    /// </summary>
    MAX
}
