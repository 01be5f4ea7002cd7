namespace NORLETO.Integra.Mobile.Common
{
    /// <summary>
    /// Log entry groups numbered 0 to 11. The explicit values 4 and 8 match the implicit sequence.
    /// </summary>
    public enum LogGroupType
    {
        None = 0,
        System,
        AccessGranted,
        AccessDenied,
        AccessPoint = 4,
        ModeChanged,
        Input,
        Output,
        AuditMessage = 8,
        CardHolder,
        AccessRequested,
        FloorGroup
    }
}
