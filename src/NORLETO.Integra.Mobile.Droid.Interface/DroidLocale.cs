/*
 * Supplies ILocale through Xamarin.Forms dependency registration by reading Android's default Java
 * locale.
 */
using System;
using NORLETO.Integra.Mobile.Core;

[assembly: Xamarin.Forms.Dependency(typeof(NORLETO.Integra.Mobile.Droid.Interface.DroidLocale))]

namespace NORLETO.Integra.Mobile.Droid.Interface
{
    public class DroidLocale : ILocale
    {
        public string GetLocale()
        {
            // Lowercases the locale and swaps hyphens for underscores, so "en_US" becomes "en_us".
            return Java.Util.Locale.Default.ToString().ToLower().Replace('-', '_');
        }
    }
}
