/*
 * Card field a search filters on; None is the default (0).
 */
namespace NORLETO.Integra.Mobile.Common
{
    public enum CardFilterType
    {
        None,
        CardNumber,
        FirstName,
        LastName
    }
}
