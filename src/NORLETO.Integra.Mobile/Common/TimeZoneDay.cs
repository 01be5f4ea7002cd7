using System;

namespace NORLETO.Integra.Mobile.Common
{
    /// <summary>
    /// Day codes from Sunday 1 through Saturday 7, plus Holiday 8 and None 0.
    /// </summary>
    [Flags]
    public enum TimeZoneDay
    {
        None = 0,
        Sunday = 1,
        Monday = 2,
        Tuesday = 3,
        Wednesday = 4,
        Thursday = 5,
        Friday = 6,
        Saturday = 7,
        Holiday = 8
    }
}
