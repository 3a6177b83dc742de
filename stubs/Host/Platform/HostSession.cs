// Stand-in for the Android host: one run of the app. Creates App, sends start, sleep and resume, gives pages their
// Appearing/Disappearing as the phone's renderers would, shows alerts, and carries out the user's commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MiteDex.Host
{
    /// <summary>
    /// An alert, action sheet, prompt, or a device part's question, waiting for <c>answer</c>.
    /// </summary>
    public sealed class HostDialog
    {
        internal HostDialog(string kind, string title, string message, string[] buttons, bool freeText, Action<string> resolve)
        {
            Kind = kind;
            Title = title;
            Message = message;
            Buttons = buttons;
            FreeText = freeText;
            Resolve = resolve;
        }

        public string Kind { get; }
        public string Title { get; }
        public string Message { get; }
        public IReadOnlyList<string> Buttons { get; }
        public bool FreeText { get; }
        internal Action<string> Resolve { get; }

        public override string ToString() =>
            $"?? {Kind}{(string.IsNullOrEmpty(Title) ? "" : $" \"{Title}\"")}{(string.IsNullOrEmpty(Message) ? "" : ": " + Message.Replace("\n", " / "))}"
            + Environment.NewLine + "   answer " + (FreeText ? "<text>" + (Buttons.Count > 0 ? " or " : "") : "")
            + string.Join(" | ", Buttons);
    }

    /// <summary>
    /// One run of the app in the host. <see cref="Start"/> creates the App; <see cref="Run"/> carries out one command
    /// and returns the screen that follows.
    /// </summary>
    public sealed class HostSession : IDisposable
    {
        #region Fields
        private readonly Func<Application> _createApp;
        private readonly List<HostDialog> _dialogs = new List<HostDialog>();
        private readonly List<string> _notices = new List<string>();
        private readonly List<Exception> _errors = new List<Exception>();
        private List<Page> _shown = new List<Page>();
        private List<ScreenItem> _items = new List<ScreenItem>();
        private List<CarouselView> _carousels = new List<CarouselView>();
        private readonly HashSet<NavigationPage> _navigations = new HashSet<NavigationPage>();
        #endregion Fields

        /// <summary>A session for the app that <paramref name="createApp"/> makes (default: <c>new MiteDex.App()</c>).</summary>
        public HostSession(Func<Application> createApp = null)
        {
            HostPlatform.Init();
            _createApp = createApp ?? DefaultApp;
        }

        #region Properties
        /// <summary>The running session (the one dialogs and notices go to).</summary>
        public static HostSession Current { get; private set; }

        public Application App { get; private set; }

        /// <summary>The text of the last screen shown.</summary>
        public string Screen { get; private set; } = "";

        /// <summary>Dialogs waiting for an answer, oldest first.</summary>
        public IReadOnlyList<HostDialog> Alerts { get { lock (_dialogs) return _dialogs.ToList(); } }

        /// <summary>Exceptions that escaped the app's code on the UI thread (on a phone, crashes).</summary>
        public IReadOnlyList<Exception> Errors { get { lock (_errors) return _errors.ToList(); } }

        /// <summary>The elements of the last screen the user can act on.</summary>
        public IReadOnlyList<ScreenItem> Items => _items;

        /// <summary>True after <c>quit</c> or the app's own Quit.</summary>
        public bool Ended { get; private set; }

        /// <summary>Quiet time on the UI thread after which a command counts as done (ms; the app waits 500 ms before its fingerprint prompt).</summary>
        public int QuietMs { get; } = 600;

        /// <summary>Longest wait for a command to settle (ms); HTTP calls still running extend it up to 30 s.</summary>
        public int MaxWaitMs { get; } = 5000;
        #endregion Properties

        #region Start and commands
        /// <summary>Creates the App, sends OnStart, and returns the first screen.</summary>
        public string Start()
        {
            if (Current != null && Current != this)
                Current.Dispose();
            Current = this;
            Interlocked.Increment(ref HostPlatform.Generation);
            HostPlatform.Ui.InvokeUnless(() =>
            {
                App = _createApp();
                App.SendStart();
                return true;
            }, Asking);
            Settle();
            return Show(null);
        }

        /// <summary>Carries out one command line (see <see cref="Help"/>) and returns the screen that follows.</summary>
        public string Run(string command)
        {
            command = (command ?? "").Trim();
            if (command.Length == 0 || command.StartsWith("#"))
                return "";
            var verb = command.Split(' ')[0].ToLowerInvariant();
            var rest = command.Substring(verb.Length).Trim();
            string message = null;
            try
            {
                message = HostPlatform.Ui.InvokeUnless(() => Execute(verb, rest), Asking);
            }
            catch (Exception ex) when (ex is ArgumentException || ex is FormatException)
            {
                message = "? " + ex.Message;
            }
            catch (Exception ex)
            {
                ReportError(ex);
            }
            if (verb == "quit")
                return "";
            if (verb == "wait" && double.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
                Thread.Sleep(TimeSpan.FromSeconds(seconds));
            Settle();
            return Show(message);
        }

        /// <summary>Answers the oldest dialog with a button's text (or any text for a prompt).</summary>
        public string Answer(string text) => Run("answer " + text);

        /// <summary>Runs code on the UI thread (to read the app's state in a test).</summary>
        public T OnUi<T>(Func<T> func) => HostPlatform.Ui.Invoke(func);

        public const string Help =
            "show | tap <n|text|name> | type <n|name> <text> | pick <n|name> <item or #k> | toggle <n|name> | answer <button or text>\n"
            + "swipe left|right | back | menu | sleep | resume | wait <seconds> | theme dark|light | backdoor <method> [arg] | quit   (# starts a comment)";

        private string Execute(string verb, string rest)
        {
            var modal = new[] { "tap", "type", "pick", "toggle", "swipe", "menu" };
            if (Asking() && modal.Contains(verb))
                return "? a dialog is open: `answer` it first (or `back` to cancel it)";
            switch (verb)
            {
                case "show":
                    return null;
                case "help":
                    return Help;
                case "tap":
                    return Act(Find(rest, i => i.Tap != null || i.Toggle != null), i => (i.Tap ?? i.Toggle)());
                case "toggle":
                    return Act(Find(rest, i => i.Toggle != null), i => i.Toggle());
                case "type":
                case "pick":
                {
                    var space = rest.IndexOf(' ');
                    var target = space < 0 ? rest : rest.Substring(0, space);
                    var value = space < 0 ? "" : Unquote(rest.Substring(space + 1).Trim());
                    return verb == "type"
                        ? Act(Find(target, i => i.Type != null), i => i.Type(value))
                        : Act(Find(target, i => i.Pick != null), i => i.Pick(value));
                }
                case "answer":
                    return AnswerDialog(Unquote(rest));
                case "swipe":
                {
                    var carousel = _carousels.FirstOrDefault();
                    var items = carousel?.ItemsSource?.Cast<object>().ToList();
                    if (items == null || items.Count == 0)
                        return "? nothing to swipe";
                    var step = rest.StartsWith("l", StringComparison.OrdinalIgnoreCase) ? 1 : -1;
                    var count = items.Count;
                    var position = carousel.Loop ? (carousel.Position + step + count) % count : Math.Max(0, Math.Min(count - 1, carousel.Position + step));
                    carousel.Position = position;
                    carousel.CurrentItem = items[position];
                    return null;
                }
                case "back":
                {
                    if (Asking())
                        return AnswerDialog(null);
                    var top = ScreenRenderer.TopPage(App);
                    if (top == null || top.SendBackButtonPressed())
                        return null;
                    if (top != App.MainPage)
                    {
                        _ = App.MainPage.Navigation.PopModalAsync();
                        return null;
                    }
                    return "(back on the first page: the phone would leave the app)";
                }
                case "menu":
                {
                    var flyout = ScreenRenderer.FrontChain(ScreenRenderer.TopPage(App)).OfType<FlyoutPage>().FirstOrDefault();
                    if (flyout == null)
                        return "? no menu on this page";
                    flyout.IsPresented = !flyout.IsPresented;
                    return null;
                }
                case "sleep":
                    App.SendSleep();
                    return "(app sent to the background)";
                case "resume":
                    App.SendResume();
                    return "(app back in front)";
                case "wait":
                    return null;
                case "theme":
                {
                    // The system's dark/light setting changes, as the phone's settings would change it.
                    var dark = rest.Equals("dark", StringComparison.OrdinalIgnoreCase);
                    Xamarin.Essentials.AppInfo.RequestedTheme = dark ? Xamarin.Essentials.AppTheme.Dark : Xamarin.Essentials.AppTheme.Light;
                    App.TriggerThemeChanged(new AppThemeChangedEventArgs(dark ? OSAppTheme.Dark : OSAppTheme.Light));
                    return "(system theme: " + (dark ? "dark" : "light") + ")";
                }
                case "backdoor":
                {
                    // The UI-test hook the platform exposes: a named back-door method of the app and its argument.
                    var space = rest.IndexOf(' ');
                    return AppStart.BackDoor(space < 0 ? rest : rest.Substring(0, space), space < 0 ? "" : rest.Substring(space + 1));
                }
                case "quit":
                    Quit();
                    return null;
                default:
                    return "? unknown command. " + Help;
            }
        }

        private string Act(ScreenItem item, Action<ScreenItem> action)
        {
            if (item.Disabled)
                return $"? [{item.Index}] is disabled";
            action(item);
            return null;
        }

        /// <summary>The screen item a target names: its number, else its name, its text, or the one item whose text holds it.</summary>
        private ScreenItem Find(string target, Func<ScreenItem, bool> can)
        {
            target = Unquote(target);
            if (target.Length == 0)
                throw new ArgumentException("say which element (its number, name or text)");
            var items = _items.Where(can).ToList();
            if (int.TryParse(target, out var index))
                return items.FirstOrDefault(i => i.Index == index) ?? throw new ArgumentException($"no element [{index}] for that");
            bool Same(string s) => string.Equals(s?.Trim('"', ' '), target, StringComparison.OrdinalIgnoreCase);
            bool Holds(string s) => s != null && s.IndexOf(target, StringComparison.OrdinalIgnoreCase) >= 0;
            var found = items.FirstOrDefault(i => Same(i.Name)) ?? items.FirstOrDefault(i => Same(i.Text))
                ?? items.Where(i => Holds(i.Text) || Holds(i.Name)).OrderBy(i => (i.Text ?? "").Length).FirstOrDefault();
            return found ?? throw new ArgumentException($"nothing on the screen matches '{target}'");
        }

        private string AnswerDialog(string text)
        {
            HostDialog dialog;
            lock (_dialogs)
                dialog = _dialogs.FirstOrDefault();
            if (dialog == null)
                return "? no dialog is waiting";
            if (text == null)
            {
                lock (_dialogs)
                    _dialogs.Remove(dialog);
                dialog.Resolve(null);
                return "(dialog cancelled)";
            }
            var choice = dialog.Buttons.FirstOrDefault(b => string.Equals(b, text, StringComparison.OrdinalIgnoreCase));
            if (choice == null && int.TryParse(text, out var k) && k >= 1 && k <= dialog.Buttons.Count && !dialog.FreeText)
                choice = dialog.Buttons[k - 1];
            if (choice == null && dialog.FreeText)
                choice = text;
            if (choice == null)
                return $"? answer one of: {string.Join(" | ", dialog.Buttons)}";
            lock (_dialogs)
                _dialogs.Remove(dialog);
            dialog.Resolve(choice);
            return null;
        }

        private static string Unquote(string text)
        {
            text = (text ?? "").Trim();
            return text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"' ? text.Substring(1, text.Length - 2) : text;
        }
        #endregion Start and commands

        #region Settling and showing
        /// <summary>
        /// Lets the app's pending work run: waits until the UI thread has been quiet for <see cref="QuietMs"/> with no
        /// HTTP call in flight (or a dialog waits), then gives pages their Appearing/Disappearing, and again while that
        /// changes anything.
        /// </summary>
        public void Settle()
        {
            var clock = Stopwatch.StartNew();
            for (var round = 0; round < 10; round++)
            {
                while (true)
                {
                    var quiet = Math.Min(HostPlatform.Ui.QuietMs, HostPlatform.HttpQuietMs);
                    var http = HostPlatform.HttpInFlight > 0 || ThreadPool.PendingWorkItemCount > 0;
                    if (!http && (quiet >= QuietMs || quiet >= 50 && Alerts.Count > 0))
                        break;
                    if (clock.ElapsedMilliseconds > (http ? Math.Max(MaxWaitMs, 30000) : MaxWaitMs))
                        break;
                    Thread.Sleep(10);
                }
                if (!HostPlatform.Ui.InvokeUnless(UpdateShownPages, Asking))
                    break;
            }
            Directory.CreateDirectory(HostPlatform.CacheFolder);
        }

        /// <summary>What the phone's renderers do: pages that left the screen get Disappearing, new ones Appearing.</summary>
        private bool UpdateShownPages()
        {
            var now = ScreenRenderer.ShownPages(ScreenRenderer.TopPage(App)).Distinct().ToList();
            foreach (var page in now)
                page.IsPlatformEnabled = true;
            // A phone's navigation renderer ends a pop after its animation, not within the PopAsync call.
            foreach (var navigation in now.OfType<NavigationPage>().Where(_navigations.Add))
                ((INavigationPageController)navigation).PopRequested += (sender, e) => e.Task = PopAfterAnimation();
            var gone = _shown.Except(now).Reverse().ToList();
            var added = now.Except(_shown).ToList();
            _shown = now;
            foreach (var page in gone)
                page.SendDisappearing();
            foreach (var page in added)
                page.SendAppearing();
            return gone.Count + added.Count > 0;
        }

        private static async Task<bool> PopAfterAnimation()
        {
            await Task.Yield();
            return true;
        }

        private string Show(string message)
        {
            var renderer = new ScreenRenderer();
            var screen = HostPlatform.Ui.Invoke(() => renderer.Render(App));
            lock (_errors)
                _errors.AddRange(renderer.Errors);
            _items = renderer.Items;
            _carousels = renderer.Carousels;
            var text = new StringBuilder();
            lock (_notices)
            {
                foreach (var notice in _notices)
                    text.AppendLine("* " + notice);
                _notices.Clear();
            }
            if (message != null)
                text.AppendLine(message);
            text.AppendLine(screen);
            foreach (var dialog in Alerts)
                text.AppendLine(dialog.ToString());
            Screen = text.ToString().TrimEnd();
            return Screen;
        }
        #endregion Settling and showing

        private bool Asking() => Alerts.Count > 0;

        #region Reports from the platform
        internal void AddDialog(HostDialog dialog)
        {
            lock (_dialogs)
                _dialogs.Add(dialog);
        }

        internal void AddNotice(string text)
        {
            lock (_notices)
                _notices.Add(text);
        }

        internal void ReportError(Exception ex)
        {
            lock (_errors)
                _errors.Add(ex);
            AddNotice("error in the app: " + ex.GetType().Name + ": " + ex.Message);
        }

        internal void Quit() => Ended = true;

        /// <summary>Ends the session; dialogs still waiting are cancelled.</summary>
        public void Dispose()
        {
            Ended = true;
            foreach (var dialog in Alerts)
            {
                lock (_dialogs)
                    _dialogs.Remove(dialog);
                HostPlatform.Ui.Invoke(() => { dialog.Resolve(null); return true; });
            }
            if (Current == this)
                Current = null;
            Interlocked.Increment(ref HostPlatform.Generation);
        }
        #endregion Reports from the platform

        private static Application DefaultApp()
        {
            return AppStart.CreateApp();
        }
    }
}
