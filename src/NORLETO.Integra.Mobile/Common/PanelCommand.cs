namespace NORLETO.Integra.Mobile.Common
{
    /// <summary>
    /// Panel command codes, each set explicitly and not consecutive: 6–9, 12, 22, 23 and 29.
    /// </summary>
    public enum PanelCommand
    {
        Disarm = 6,
        Arm = 7,
        TurnOn = 8,
        TurnOff = 9,
        GrantAccess = 12,
        UnlockDoor = 22,
        LockDoor = 23,
        LogOnPanel = 29
    }
}
