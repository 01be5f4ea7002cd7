namespace NORLETO.Integra.Mobile.Common
{
    /// <summary>
    /// Main menu entries, numbered in declared order from Home (0).
    /// </summary>
    public enum MainMenuItemType
    {
        Home,
        Search,
        History,
        Doors,
        Inputs,
        Outputs,
        Holiday,
        Schedule
    }
}
