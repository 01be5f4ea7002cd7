/*
 * Contract for supplying the current locale as a string through GetLocale.
 */
namespace NORLETO.Integra.Mobile.Core
{
    public interface ILocale
    {
        string GetLocale(); 
    }
}
