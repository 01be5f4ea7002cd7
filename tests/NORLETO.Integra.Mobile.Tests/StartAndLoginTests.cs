/*
 * Drives the app through a harness that starts it on a simulated phone, types into named fields,
 * picks and taps, then waits for alerts and checks the rendered screen text, the store file and
 * the AppCache singleton. The first test saves settings and a login history, clears the in-memory
 * config and restarts on the same store path to show they come back from disk. The second connects
 * until the licence alert and then calls LoginViewModel directly. The third fills the server page
 * one field at a time and ends with two servers that do not answer as expected.
 */
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using NORLETO.Integra.Mobile.Core;
using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.ViewModels;
using Xunit;

namespace NORLETO.Integra.Mobile.Tests
{
    /// <summary>
    /// The start page, the saved settings and the login up to the licence check.
    /// </summary>
    public class StartAndLoginTests
    {
        [Fact]
        public void StartShowsServerPageAndRestoresSavedSettingsAndLastLogin()
        {
            string store;
            using (var first = new Harness())
            {
                // The path is kept so the second harness reads the same store.
                store = first.StorePath;
                first.Phone.Start(new App());
                AppCache.Instance.ServerConfig = new ServerViewModel { Protocol = "HTTP", Server = "127.0.0.1", Port = first.Port, SiteID = "Annex", Configured = true };
                AppCache.Instance.SaveConfigs();
                AppCache.Instance.SaveLoginHistories(new LoginHistory { Protocol = "HTTP", Server = "127.0.0.1", Port = first.Port, Site = "Annex", UserName = "guard", Password = "guard" });
                // Clearing the singleton's config means the restart can only see these values by
                // loading them from the store.
                AppCache.Instance.ServerConfig = null;

                // Nested inside the first harness, so its server is still listening on the saved
                // port.
                using (var second = new Harness(store))
                {
                    // the first server's port was saved, so the restart talks to it
                    second.Phone.Start(new App());
                    Assert.IsType<ServerConfig>(second.Phone.CurrentPage);
                    var screen = second.Screen;
                    Assert.Contains("txtServer: entry \"127.0.0.1\"", screen);
                    Assert.Contains("txtPort: entry \"" + first.Port + "\"", screen);
                    // Both site names in the picker show that the restarted app fetched the site
                    // list from the server, with the saved site selected.
                    Assert.Contains("dropSite: picker [Annex] (Main, Annex)", screen);
                    Assert.Contains("txtUsername: entry \"guard\"", screen);
                    Assert.Equal("Annex", AppCache.Instance.SiteId);
                }
            }
        }

        [Fact]
        public void ConnectLoadsSitesAndEndsAtTheLicenceCheck()
        {
            using (var h = new Harness())
            {
                h.Phone.Start(new App());
                h.Do("type txtServer 127.0.0.1", "type txtPort " + h.Port, "pick dropSite 1",
                     "type txtUsername Admin", "type txtPassword admin", "tap 13");
                // Reaching this alert means the connection and site load succeeded; the page stays
                // on ServerConfig.
                Assert.True(h.UntilAlert(Strings.NoLicense));
                Assert.Contains("dropSite: picker [Annex] (Main, Annex)", h.Screen);
                Assert.IsType<ServerConfig>(h.Phone.CurrentPage);
                // connecting configured the server and saved it
                Assert.Contains("\\\"Configured\\\":true", File.ReadAllText(h.StorePath));

                // the user validation that follows the check
                var login = new LoginViewModel("Main") { UserName = "admin", Password = "admin" };
                Assert.True(login.LoginAsync(CancellationToken.None).Result.IsAuthenticated);
                login.Password = "wrong";
                // A rejected password gives a null result rather than an unauthenticated one.
                Assert.Null(login.LoginAsync(CancellationToken.None).Result);
                // a password with characters that have a meaning in a URL
                var clerk = new LoginViewModel("Main") { UserName = "clerk", Password = "p@ss/w#rd?" };
                Assert.True(clerk.LoginAsync(CancellationToken.None).Result.IsAuthenticated);
            }
        }

        [Fact]
        public void ServerPageAlertsOnMissingFieldsAndUnreachableServer()
        {
            using (var h = new Harness())
            {
                h.Phone.Start(new App());
                // Server is left empty, so the first check to fail is the server name.
                h.Do("type txtPort " + h.Port, "tap 13");
                Assert.True(h.UntilAlert(Strings.Prompt_ProvideServerName));

                // A port of 0 is rejected as if no port had been given.
                h.Do("type txtServer 127.0.0.1", "type txtPort 0", "tap 13");
                Assert.True(h.UntilAlert(Strings.Required_port));

                h.Do("type txtPort " + h.Port, "tap 13");
                Assert.True(h.UntilAlert(Strings.Required_username));

                h.Do("type txtUsername admin", "tap 13");
                Assert.True(h.UntilAlert(Strings.Required_password));

                // Stopping the server before the last field is filled lets every check pass, so
                // only the connection attempt fails.
                h.StopServer();
                h.Do("type txtPassword admin", "tap 13");
                Assert.True(h.UntilAlert(Strings.Prompt_UnreachableHost));

                // another web server on the port answers the ping with an error page
                var other = WebApplication.Create(new[] { "--urls", "http://127.0.0.1:0" });
                other.Run(ctx => { ctx.Response.StatusCode = 404; return ctx.Response.WriteAsync("<html>Not Found</html>"); });
                other.StartAsync().Wait();
                // Later checks skip this many alerts so earlier unreachable alerts can't satisfy
                // them.
                var alerts = h.Phone.Alerts.Count;
                h.Do("type txtPort " + new Uri(other.Urls.First()).Port, "tap 13");
                Assert.True(h.Until(() => h.Phone.Alerts.Skip(alerts).Any(a => a.Contains(Strings.Prompt_UnreachableHost))));
                // A 404 HTML page must count as unreachable, not as an unknown error.
                Assert.DoesNotContain(h.Phone.Alerts.Skip(alerts), a => a.Contains(Strings.ErrorUnknown_TryAgain));
                other.StopAsync().Wait();
            }
        }
    }
}
