using System;

namespace NORLETO.Integra.Mobile.Common
{
    /// <summary>
    /// Bits of a door's status low byte; LockStatus set means the door is unlocked.
    /// </summary>
    [Flags]
    public enum DoorStatusEnum
    {
        DHO = 0x01,
        DHOAlarm = 0x02,
        ForcedEntryAlarm = 0x04,
        TemperAlarm = 0x08,
        LockStatus = 0x10
    }
}
