namespace NORLETO.Integra.Mobile.Common
{
    /// <summary>
    /// Values of an output's status low byte.
    /// </summary>
    public enum OutputStatusEnum
    {
        Off = 0,
        On = 1,
        Unknown = 2
    }
}
