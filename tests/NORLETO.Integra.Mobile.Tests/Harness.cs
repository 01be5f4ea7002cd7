using System.Net;
using System.Net.Sockets;
using FormsHost;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;
using NORLETO.Integra.Mobile.Core;
using NORLETO.Integra.Mobile.ViewModels;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NORLETO.Integra.Mobile.Tests
{
    /// <summary>
    /// One test's world: the server stand-in on a free local port with a fresh seed, and the phone
    /// stand-in with its own settings file, driven by the same commands a user types.
    /// </summary>
    public sealed class Harness : IDisposable
    {
        public int Port { get; }
        public WebApplication Server { get; private set; }
        public Phone Phone { get; }
        public string StorePath { get; }
        public StringWriter Output { get; } = new StringWriter();

        public Harness(string storePath = null)
        {
            // The server stand-in shares this process's thread pool with the app, which blocks on
            // many of its calls; on a two-core machine the pool then grows too slowly for the half
            // second that the holiday and schedule pages give a save.
            ThreadPool.SetMinThreads(32, 32);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Server = IntegraServer.Server.Create(new[] { "--urls", "http://127.0.0.1:" + Port });
            Server.StartAsync().Wait();
            StorePath = storePath ?? Path.Combine(Path.GetTempPath(), "integra-test-" + Guid.NewGuid() + ".json");
            Phone = new Phone(StorePath, Output);
        }

        /// <summary>
        /// Sets what a successful login sets (the server config, the client context and the user
        /// the server validated) and opens the main menu, as ServerConfig does past the licence
        /// check.
        /// </summary>
        public void LoginBehindCheck(string user = "admin", string password = "admin")
        {
            var server = new ServerViewModel { Protocol = "HTTP", Server = "127.0.0.1", Port = Port, SiteID = "Main", Configured = true };
            Assert.True(server.PingAsync(CancellationToken.None).Result);
            AppCache.Instance.ServerConfig = server;
            AppCache.Instance.CurrentUser = new LoginViewModel("Main") { UserName = user, Password = password }.LoginAsync(CancellationToken.None).Result;
            Assert.True(AppCache.Instance.CurrentUser.IsAuthenticated);
            Open(new Pages.MainPage());
        }

        public void Open(Page page)
        {
            Phone.Show(page);
            Phone.Pump();
        }

        /// <summary>
        /// Types each command at the current screen.
        /// </summary>
        public void Do(params string[] commands)
        {
            foreach (var command in commands)
            {
                Phone.Screen();
                Phone.Run(command);
            }
        }

        public string Screen => Phone.Screen();

        public string Title => Phone.CurrentPage.Title;

        public bool Until(Func<bool> condition, double seconds = 15) => Phone.PumpUntil(condition, seconds);

        public bool UntilAlert(string text) => Until(() => Phone.Alerts.Any(a => a.Contains(text)));

        public bool UntilTitle(string title) => Until(() => Phone.CurrentPage.Title == title);

        /// <summary>
        /// What the server holds now, read over its own routes.
        /// </summary>
        public T Get<T>(string route)
        {
            using (var client = new HttpClient())
                return JsonConvert.DeserializeObject<T>(client.GetStringAsync("http://127.0.0.1:" + Port + "/" + route).Result);
        }

        /// <summary>
        /// Changes the server as another operator would, over its own routes.
        /// </summary>
        public void Post(string route)
        {
            using (var client = new HttpClient())
                client.PostAsync("http://127.0.0.1:" + Port + "/" + route, null).Result.EnsureSuccessStatusCode();
        }

        public void StopServer()
        {
            Server.StopAsync().Wait();
            Server = null;
        }

        public void Dispose()
        {
            Server?.StopAsync().Wait();
            File.Delete(StorePath);
        }
    }
}
