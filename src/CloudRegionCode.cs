/// <summary>
/// Defines the CloudRegionCode values as used in the Photon Cloud for regions.
/// </summary>
public enum CloudRegionCode
{
    /// <remarks>Codes are sent by the server and need to be interpreted on the client. They can occasionally change.</remarks>

    eu = 0,

    us = 1,

    asia = 2,

    jp = 3,

    au = 5,

    usw = 6,

    sa = 7,

    cae = 8,

    /// <summary>
    /// none is 4, between jp and au, so declared order is not numeric.
    /// </summary>
    none = 4,
}
