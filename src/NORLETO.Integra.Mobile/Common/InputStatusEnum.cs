using System;

namespace NORLETO.Integra.Mobile.Common
{
    /// <summary>
    /// Bits of an input's status; Unknown is the whole value zero, an input without Disarmed is
    /// armed.
    /// </summary>
    [Flags]
    public enum InputStatusEnum
    {
        Unknown = 0x00,
        Normal = 0x01,
        Abnormal = 0x02,
        Trouble = 0x04,
        Alarmed = 0x08,
        Disarmed = 0x10
    }
}
