namespace NORLETO.Integra.Mobile.Common
{
    /// <summary>
    /// Database modules numbered 1 to 19 with no zero member, so a default DatabaseModule value
    /// matches no named module.
    /// </summary>
    public enum DatabaseModule
    {
        Networks = 1,
        Panels = 2,
        AccessPoints = 3,
        Inputs = 4,
        Outputs = 5,
        Operators = 6,
        Schedules = 7,
        Holidays = 8,
        CardHolders = 9,
        SystemOptions = 10,
        AccessLevels = 11,
        SystemMessages = 12,
        Messages = 13,
        GlobalLinks = 14,
        Areas = 15,
        DVR = 16,
        Elevators = 17,
        Cards = 18,
        CardProperties = 19
    }
}
