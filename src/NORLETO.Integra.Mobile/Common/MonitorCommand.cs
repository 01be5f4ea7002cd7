namespace NORLETO.Integra.Mobile.Common
{
    /// <summary>
    /// Monitor command codes numbered consecutively from 234, so Panels is 255. Reordering or
    /// inserting members shifts every later code.
    /// </summary>
    public enum MonitorCommand
    {
        ResetArea = 234,
        SetArea,
        ScheduleInq,
        Backup,
        HistoryRpt,
        DatabaseRpt,
        programs,
        ViewModes,
        FullDownload,
        PauseLog,
        ClearMonitorLog,
        ClearAlarm,
        UnackAlarm,
        AckAlarm,
        AlarmsWindow,
        LogWindow,
        Areas,
        Cards,
        Outputs,
        Inputs,
        AccessPoints,
        Panels,
    }
}
