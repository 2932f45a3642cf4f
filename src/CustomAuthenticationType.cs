/// <summary>
/// Options for authentication modes.
/// </summary>
public enum CustomAuthenticationType : byte
{
    Custom = 0,
    Steam = 1,
    Facebook = 2,
    /// <summary>
    /// None is 255, the largest byte, apart from the low values of the other modes.
    /// </summary>
    None = byte.MaxValue
};
