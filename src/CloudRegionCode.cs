/// <summary>Defines the Photon Cloud Regions, which are currently available.</summary>
public enum CloudRegionCode
{
    /// <summary>Code for the European Photon Cloud servers.</summary>
    eu = 0,
    /// <summary>Code for the US Photon Cloud servers.</summary>
    us = 1,
    /// <summary>Code for the Asian Photon Cloud servers.</summary>
    asia = 2,
    /// <summary>Code for the Japanese Photon Cloud servers.</summary>
    jp = 3,
    /// <summary>Code for the Australian Photon Cloud servers.</summary>
    au = 5,
    /// <summary>Used when entering some undefined region code.</summary>
    none = 4
}

/// <summary>Photon Cloud Regions as combinable flags.</summary>
[System.Flags]
public enum CloudRegionFlag
{
    /// <summary>
    /// Flag bits do not follow the CloudRegionCode values: au is code 5 but flag 1 &lt;&lt; 4 (16),
    /// and none has no flag, so 1 &lt;&lt; code does not give the matching flag.
    /// </summary>
    eu = 1 << 0,
    us = 1 << 1,
    asia = 1 << 2,
    jp = 1 << 3,
    au = 1 << 4
}
