// Stand-in for the Android host: the platform services Xamarin.Forms 5 asks of a device (Forms.Init's part): runtime
// platform "Android", the main-thread dispatcher, timers, the animation ticker, named sizes, system styles, the
// isolated store, and the DependencyService's assemblies. Init once per process; each HostSession then creates an App.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MiteDex.Host
{
    /// <summary>
    /// Sets Xamarin.Forms up to run without a device. Everything the app does runs on <see cref="Ui"/>.
    /// </summary>
    public static class HostPlatform
    {
        #region Fields
        private static readonly object _Lock = new object();
        private static readonly List<Assembly> _Assemblies = new List<Assembly>();
        private static readonly object _Subscriber = new object();
        #endregion Fields

        #region Properties
        /// <summary>The app's UI thread.</summary>
        public static UiThread Ui { get; private set; }

        /// <summary>Folder for the isolated store and other files the host keeps (MITEDEX_HOST_DATA, default: a temp folder).</summary>
        public static string DataFolder { get; private set; }

        /// <summary>The app's cache folder, which Path.GetTempPath() returns in this process.</summary>
        public static string CacheFolder { get; private set; }

        /// <summary>HTTP requests started and not yet finished, in this process.</summary>
        public static int HttpInFlight => HttpWatch.InFlight;

        /// <summary>Milliseconds since an HTTP request last started or finished.</summary>
        public static long HttpQuietMs => HttpWatch.Clock.ElapsedMilliseconds - Volatile.Read(ref HttpWatch.LastEventMs);

        /// <summary>Raised by timers and tickers of former sessions: they stop when this changes.</summary>
        internal static int Generation;
        #endregion Properties

        #region Methods
        /// <summary>
        /// Installs the platform services (once per process). The given assemblies (the app's and its Android part's)
        /// are searched by DependencyService for [assembly: Dependency].
        /// </summary>
        public static void Init(params Assembly[] appAssemblies)
        {
            appAssemblies = appAssemblies.Concat(AppStart.Assemblies()).ToArray();
            lock (_Lock)
            {
                foreach (var asm in appAssemblies.Where(a => a != null && !_Assemblies.Contains(a)))
                    _Assemblies.Add(asm);
                if (Ui != null)
                    return;
                DataFolder = Environment.GetEnvironmentVariable("MITEDEX_HOST_DATA") is string dir && dir.Length > 0
                    ? dir : Path.Combine(Path.GetTempPath(), "MiteDex.Host");
                Directory.CreateDirectory(DataFolder);
                // The app's cache folder: Path.GetTempPath() is the app's own cache on Android (the app clears it at
                // logout), so here it must not be the machine's shared temp folder.
                CacheFolder = Path.Combine(DataFolder, "cache");
                Directory.CreateDirectory(CacheFolder);
                Environment.SetEnvironmentVariable("TMPDIR", CacheFolder);
                // The app's documents folder (SpecialFolder.MyDocuments), which a phone always has; .NET gives "" for it
                // when the folder is missing.
                Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Directory.CreateDirectory(Path.Combine(DataFolder, "documents")).FullName);
                Ui = new UiThread();
                Ui.UnhandledException += ex => HostSession.Current?.ReportError(ex);
                DiagnosticListener.AllListeners.Subscribe(new HttpWatch());
                Device.PlatformServices = new HostPlatformServices();
                Device.Info = new HostDeviceInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                Device.SetFlowDirection(FlowDirection.LeftToRight);
                Device.SetFlags(new List<string>());
                DependencyService.Register<ISystemResourcesProvider, HostSystemResources>();
                Subscribe();
                AppStart.Hook();
            }
        }

        /// <summary>All assemblies DependencyService and the Registrar look through.</summary>
        internal static Assembly[] GetAssemblies()
        {
            lock (_Lock)
            {
                var loaded = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && !IsFramework(a.GetName().Name));
                return _Assemblies.Concat(loaded).Distinct().ToArray();
            }
        }

        private static bool IsFramework(string name) =>
            name == null || name == "netstandard" || name == "mscorlib" || name.StartsWith("System", StringComparison.Ordinal)
            || name.StartsWith("Microsoft.", StringComparison.Ordinal) || name.StartsWith("xunit", StringComparison.Ordinal)
            || name.StartsWith("testhost", StringComparison.Ordinal);

        /// <summary>Alerts, action sheets and prompts arrive as MessagingCenter messages from Page.</summary>
        private static void Subscribe()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(_Subscriber, Page.AlertSignalName, (page, a) =>
                Dialogs.Show("Alert", a.Title, a.Message, new[] { a.Accept, a.Cancel }.Where(b => b != null).ToArray(), false,
                    answer => a.SetResult(answer == a.Accept)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(_Subscriber, Page.ActionSheetSignalName, (page, a) =>
                Dialogs.Show("Action sheet", a.Title, null,
                    (a.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { a.Destruction, a.Cancel }).Where(b => b != null).ToArray(), false,
                    answer => a.SetResult(answer)));
            MessagingCenter.Subscribe<Page, PromptArguments>(_Subscriber, Page.PromptSignalName, (page, a) =>
                Dialogs.Show("Prompt", a.Title, a.Message, new[] { a.Accept, a.Cancel }, true,
                    answer => a.SetResult(answer == a.Cancel ? null : answer)));
        }

        /// <summary>
        /// Asks the user something on behalf of a device part (camera, biometric sensor, review flow): shown like an
        /// alert; <c>answer &lt;option or text&gt;</c> completes the task. With no options any text is an answer.
        /// </summary>
        public static Task<string> AskAsync(string title, string message, params string[] options)
        {
            var answered = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            Dialogs.Show("Question", title, message, options ?? new string[0], options == null || options.Length == 0, answered.SetResult);
            return answered.Task;
        }

        /// <summary>
        /// Asks the user and waits for the answer, for device parts whose callers wait (the biometric sensor, the review
        /// card). On the UI thread, queued work keeps running meanwhile, so the answer can come as a later command.
        /// </summary>
        public static string Ask(string title, string message, params string[] options)
        {
            var answer = AskAsync(title, message, options);
            if (Ui.IsCurrent)
                Ui.PumpUntil(() => answer.IsCompleted);
            return answer.GetAwaiter().GetResult();
        }

        /// <summary>Reports something a device part did (opened a link, dialled a number): shown above the next screen.</summary>
        public static void Notice(string text)
        {
            if (HostSession.Current != null)
                HostSession.Current.AddNotice(text);
            else
                Console.WriteLine("* " + text);
        }
        #endregion Methods

        #region Nested types
        /// <summary>Routes dialogs to the running session.</summary>
        internal static class Dialogs
        {
            internal static void Show(string kind, string title, string message, string[] buttons, bool freeText, Action<string> resolve)
            {
                var dialog = new HostDialog(kind, title, message, buttons, freeText, resolve);
                if (HostSession.Current != null)
                    HostSession.Current.AddDialog(dialog);
                else
                {
                    Console.WriteLine(dialog + " (no session: cancelled)");
                    resolve(null);
                }
            }
        }

        /// <summary>Counts HTTP requests in flight (System.Net.Http's diagnostic events) so the host waits for the server.</summary>
        private sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            internal static int InFlight;
            internal static long LastEventMs;
            internal static readonly Stopwatch Clock = Stopwatch.StartNew();

            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(this, (Predicate<string>)(name => name.StartsWith("System.Net.Http.HttpRequestOut", StringComparison.Ordinal)));
            }

            public void OnNext(KeyValuePair<string, object> e)
            {
                Volatile.Write(ref LastEventMs, Clock.ElapsedMilliseconds);
                if (e.Key.EndsWith(".Start", StringComparison.Ordinal))
                    Interlocked.Increment(ref InFlight);
                else if (e.Key.EndsWith(".Stop", StringComparison.Ordinal))
                    Interlocked.Decrement(ref InFlight);
            }

            public void OnCompleted() { }

            public void OnError(Exception error) { }
        }
        #endregion Nested types
    }

    /// <summary>
    /// Xamarin.Forms' IPlatformServices for the host.
    /// </summary>
    internal sealed class HostPlatformServices : IPlatformServices
    {
        private static readonly ConcurrentDictionary<Timer, bool> _Timers = new ConcurrentDictionary<Timer, bool>();
        private static readonly HttpClient _Http = new HttpClient();

        public bool IsInvokeRequired => !HostPlatform.Ui.IsCurrent;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => Xamarin.Essentials.AppInfo.RequestedTheme == Xamarin.Essentials.AppTheme.Dark ? OSAppTheme.Dark : OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => HostPlatform.Ui.Enqueue(action);

        public Ticker CreateTicker() => new HostTicker();

        public Assembly[] GetAssemblies() => HostPlatform.GetAssemblies();

        public string GetHash(string input) => Hex(SHA1.HashData(Encoding.UTF8.GetBytes(input)));

        public string GetMD5Hash(string input) => Hex(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        private static string Hex(byte[] bytes) => Convert.ToHexString(bytes).ToLowerInvariant();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Medium => 16, NamedSize.Large => 20, NamedSize.Body => 16,
            NamedSize.Caption => 12, NamedSize.Header => 22, NamedSize.Title => 24, NamedSize.Subtitle => 18, _ => 14,
        };

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await _Http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync().ConfigureAwait(false) : null;
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new HostIsolatedStorage(Path.Combine(HostPlatform.DataFolder, "isolated"));

        public void OpenUriAction(Uri uri) => HostPlatform.Notice("open " + uri);

        /// <summary>Runs the callback on the UI thread every interval while it returns true (until the session ends).</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var generation = HostPlatform.Generation;
            Timer timer = null;
            timer = new Timer(_ => HostPlatform.Ui.Enqueue(() =>
            {
                if (generation == HostPlatform.Generation && callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else if (_Timers.TryRemove(timer, out bool _))
                    timer.Dispose();
            }));
            _Timers[timer] = true;
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication() => HostSession.Current?.Quit();

        /// <summary>Without native views: text takes 8 x 20 per character, anything else 40 x 40.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as InputView)?.Text;
            var size = text == null ? new Size(40, 40) : new Size(Math.Min(widthConstraint, 8 * text.Length + 8), 20);
            return new SizeRequest(size, size);
        }
    }

    /// <summary>
    /// Drives Xamarin.Forms animations from a 16 ms timer on the UI thread, so ScaleTo, FadeTo, TranslateTo complete.
    /// </summary>
    internal sealed class HostTicker : Ticker
    {
        private Timer _timer;
        private int _queued;

        protected override void EnableTimer()
        {
            _timer = new Timer(_ =>
            {
                if (Interlocked.Exchange(ref _queued, 1) == 0)
                    HostPlatform.Ui.Enqueue(() =>
                    {
                        _queued = 0;
                        SendSignals();
                    });
            }, null, 16, 16);
        }

        protected override void DisableTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }

    /// <summary>A phone screen of 360 x 640 at scale 3.</summary>
    internal sealed class HostDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    /// <summary>
    /// The system styles Device.Styles refers to (TitleStyle, SubtitleStyle, BodyStyle, CaptionStyle, ListItemTextStyle,
    /// ListItemDetailTextStyle); Application reads them through this provider.
    /// </summary>
    internal sealed class HostSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary
        {
            [Device.Styles.TitleStyleKey] = LabelStyle(24),
            [Device.Styles.SubtitleStyleKey] = LabelStyle(18),
            [Device.Styles.BodyStyleKey] = LabelStyle(16),
            [Device.Styles.CaptionStyleKey] = LabelStyle(12),
            [Device.Styles.ListItemTextStyleKey] = LabelStyle(16),
            [Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(14),
        };

        private static Style LabelStyle(double size) =>
            new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = size } } };
    }

    /// <summary>Xamarin.Forms' isolated store, as a folder.</summary>
    internal sealed class HostIsolatedStorage : IIsolatedStorageFile
    {
        private readonly string _root;

        public HostIsolatedStorage(string root) => Directory.CreateDirectory(_root = root);

        private string Full(string path) => Path.Combine(_root, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }
}
