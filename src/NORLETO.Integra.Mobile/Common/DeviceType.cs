/*
 * Device kinds. Values skip 2: Panel is 1, AccessPoint 3, Input 4, Output 5.
 */
namespace NORLETO.Integra.Mobile.Common
{
    public enum DeviceType
    {
        None = 0,
        Panel,
        AccessPoint = 3,
        Input,
        Output,
    }
}
