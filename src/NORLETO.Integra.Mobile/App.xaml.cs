/*
 * Sets up the app: it opens on a NavigationPage rooted at ServerConfig, restores cached configs
 * and auth status on start, and reads the device locale through a platform service.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Newtonsoft.Json.Linq;

using NORLETO.Integra.Mobile.Core;

namespace NORLETO.Integra.Mobile
{
    public partial class App : Application
    {
        public static readonly string Tag = "=INTEGRA_LOG=";

        public App()
        {
            InitializeComponent();

            // Wrapping the page in a NavigationPage gives the pages a navigation stack to push
            // onto.
            MainPage = new NavigationPage(new ServerConfig());
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e) {
        }

        public static string GetLocale() {
            // DependencyService.Get returns null when no platform implementation is registered,
            // and the locale then stays empty.
            var gLocale = DependencyService.Get<ILocale>();
            string locale = string.Empty;
            if (gLocale != null) {
                locale = gLocale.GetLocale();
            }

            return locale;
        }

        protected override void OnStart()
        {
            AppCache.Instance.LoadConfigs();
            AppCache.Instance.LoadAuthStatus();
        }

        protected override void OnSleep()
        {
            
        }

        protected override void OnResume()
        {
            
        }
    }
}
