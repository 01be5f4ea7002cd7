// Stand-in for the phone's platform (what Xamarin.Forms.Platform.Android does for Forms): a main
// thread run by the host's loop, timers, assemblies, named sizes, hashes, system resources and the
// settings store behind Application.Properties. No Android runs here.
using System.Collections.Concurrent;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsHost
{
    /// <summary>
    /// Device.PlatformServices: work sent to the main thread waits in a queue that Pump runs on the
    /// thread that created this instance.
    /// </summary>
    public class PlatformServices : IPlatformServices
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly int _mainThread = Environment.CurrentManagedThreadId;

        public bool IsInvokeRequired => Environment.CurrentManagedThreadId != _mainThread;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public bool QuitRequested { get; private set; }

        public void BeginInvokeOnMainThread(Action action) => _queue.Add(action);

        /// <summary>
        /// Runs queued work until none arrives for the settle time.
        /// </summary>
        public void Pump(TimeSpan settle)
        {
            while (_queue.TryTake(out var action, settle))
                action();
        }

        public Ticker CreateTicker() => new HostTicker(this);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            return string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Large: return 20;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
            new HttpClient().GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) => Console.WriteLine("open: " + uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => BeginInvokeOnMainThread(() =>
            {
                if (!callback())
                    timer.Dispose();
            }), null, interval, interval);
        }

        public void QuitApplication() => QuitRequested = true;

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(100, 20));

        /// <summary>
        /// Animation frames, sent on the main thread about sixty times a second.
        /// </summary>
        private class HostTicker : Ticker
        {
            private readonly PlatformServices _services;
            private Timer _timer;

            public HostTicker(PlatformServices services) => _services = services;

            protected override void EnableTimer() =>
                _timer = new Timer(_ => _services.BeginInvokeOnMainThread(() => SendSignals()), null, 0, 16);

            protected override void DisableTimer() => _timer?.Dispose();
        }
    }

    /// <summary>
    /// The platform's default styles; the app uses none of them.
    /// </summary>
    public class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// The settings store behind Application.Properties: one JSON file, so saved values survive a
    /// restart.
    /// </summary>
    public class PropertiesStore : IDeserializer
    {
        public static string FilePath { get; set; }

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> properties = File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
                : new Dictionary<string, object>();
            return Task.FromResult(properties);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            lock (typeof(PropertiesStore))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(properties, Formatting.Indented));
            }
            return Task.CompletedTask;
        }
    }
}
