using System;

/// <summary>
/// Defines the CloudRegionCode values as used in the Photon Cloud for regions.
/// </summary>
[Flags]
public enum CloudRegionFlag
{
    /// <remarks>Codes are sent by the server and need to be interpreted on the client. They can occasionally change.</remarks>
    eu = 0x1 << 0,

    us = 0x1 << 1,

    asia = 0x1 << 2,

    jp = 0x1 << 3,

    au = 0x1 << 4,

    usw = 0x1 << 5,

    sa = 0x1 << 6,

    cae = 0x1 << 7
}
