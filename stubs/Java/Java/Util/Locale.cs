// Stand-in for Android's java.util.Locale (Mono.Android's Java.Util.Locale): only the member that
// DroidLocale calls. Android cannot run here, so the locale comes from the machine's culture.
using System.Globalization;

namespace Java.Util
{
    public class Locale
    {
        private readonly string _name;

        private Locale(string name)
        {
            _name = name;
        }

        /// <summary>
        /// The device's locale: the current culture of this machine.
        /// </summary>
        public static Locale Default
        {
            get { return new Locale(CultureInfo.CurrentCulture.Name); }
        }

        /// <summary>
        /// Written the way Android writes a locale: language and country joined by an underscore,
        /// e.g. en_US.
        /// </summary>
        public override string ToString()
        {
            return _name.Replace('-', '_');
        }
    }
}
