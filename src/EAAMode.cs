/// <summary>
/// NONE is -1, so FXAA2 is 0 and default(EAAMode) is FXAA2, not NONE.
/// </summary>
public enum EAAMode
{
    NONE = -1,
    FXAA2,
    FXAA3Console,
    FXAA1PresetA,
    FXAA1PresetB,
    NFAA,
    SSAA,
    DLAA,
}
