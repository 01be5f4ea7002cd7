/*
 * Access levels, ordered from NoAccess (0) through ReadWrite (2).
 */
namespace NORLETO.Integra.Mobile.Common
{
    public enum AccessType
    {
        NoAccess = 0,
        ReadOnly,
        ReadWrite
    }
}
