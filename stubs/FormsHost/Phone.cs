// Stand-in for the phone: it does what the Android platform does for Forms pages (makes them
// platform-enabled, sends Appearing and Disappearing as they are pushed and popped, shows alerts)
// and shows the current page as text that typed commands drive. No Android runs here.
using System.Collections;
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsHost
{
    public class Phone
    {
        private readonly PlatformServices _services;
        private readonly TextWriter _output;
        private List<(Element Element, string Name)> _controls = new List<(Element, string)>();
        private Page _shown;

        /// <summary>
        /// Every alert shown, as "title: message", oldest first.
        /// </summary>
        public ConcurrentQueue<string> Alerts { get; } = new ConcurrentQueue<string>();

        public NavigationPage Navigation { get; private set; }

        public Page CurrentPage => Navigation?.CurrentPage;

        /// <summary>
        /// Sets up the platform services on the calling thread, which becomes the main thread, with
        /// the settings store in the given file.
        /// </summary>
        public Phone(string storePath, TextWriter output)
        {
            _output = output;
            _services = new PlatformServices();
            Device.PlatformServices = _services;
            Device.SetIdiom(TargetIdiom.Phone);
            PropertiesStore.FilePath = storePath;
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.Register<IDeserializer, PropertiesStore>();
            // The Android side's assembly, so DependencyService finds DroidLocale in it.
            Assembly.Load("NORLETO.Integra.Mobile.Droid.Interface");
            MessagingCenter.Instance.Unsubscribe<Page, AlertArguments>(typeof(Phone), Page.AlertSignalName);
            MessagingCenter.Instance.Subscribe<Page, AlertArguments>(typeof(Phone), Page.AlertSignalName, (page, alert) =>
            {
                Alerts.Enqueue(alert.Title + ": " + alert.Message);
                _output.WriteLine("ALERT: " + alert.Title + (string.IsNullOrEmpty(alert.Message) ? "" : " - " + alert.Message) + " [" + (alert.Accept ?? alert.Cancel) + "]");
                // Every alert is answered at once with true, and the button printed is Accept, or
                // Cancel when there is no Accept. On Android, Xamarin.Forms shows a dialog and
                // completes DisplayAlert only when a button is tapped, with false for cancel, so
                // code that depends on the cancel branch never reaches it here.
                alert.SetResult(true);
            });
        }

        /// <summary>
        /// Starts the app as the phone does: its main page shown, then OnStart.
        /// </summary>
        public void Start(Application app)
        {
            Show(app.MainPage);
            app.SendStart();
            Pump();
        }

        /// <summary>
        /// Shows a page as the main screen; a page that is not a NavigationPage gets one, as the app's
        /// own start page does.
        /// </summary>
        public void Show(Page page)
        {
            Leave();
            Navigation = page as NavigationPage ?? new NavigationPage(page);
            var controller = (INavigationPageController)Navigation;
            controller.PushRequested += (s, e) => { Leave(); Enter(e.Page); };
            controller.PopRequested += (s, e) => { Leave(); _services.BeginInvokeOnMainThread(() => Appear(CurrentPage)); };
            controller.PopToRootRequested += (s, e) => { Leave(); _services.BeginInvokeOnMainThread(() => Appear(CurrentPage)); };
            controller.RemovePageRequested += (s, e) => { if (e.Page == _shown) Leave(); };
            Navigation.IsPlatformEnabled = true;
            Enter(Navigation.CurrentPage);
        }

        private void Enter(Page page)
        {
            page.IsPlatformEnabled = true;
            _services.BeginInvokeOnMainThread(() => Appear(page));
        }

        // Only the page on top appears, once the navigation has put it there.
        private void Appear(Page page)
        {
            if (page == CurrentPage && page != _shown)
            {
                _shown = page;
                page.SendAppearing();
            }
        }

        private void Leave()
        {
            _shown?.SendDisappearing();
            _shown = null;
        }

        /// <summary>
        /// Runs the main thread's queued work until it has been idle for a moment.
        /// </summary>
        public void Pump(double settleSeconds = 0.3) => _services.Pump(TimeSpan.FromSeconds(settleSeconds));

        /// <summary>
        /// Runs the main thread until the condition holds or the time is up; true when it holds.
        /// </summary>
        public bool PumpUntil(Func<bool> condition, double seconds = 15)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                _services.Pump(TimeSpan.FromMilliseconds(50));
            }
            return true;
        }

        #region Screen

        /// <summary>
        /// The current page as text: title, toolbar items, then each visible control numbered.
        /// </summary>
        public string Screen()
        {
            var w = new StringWriter();
            var page = CurrentPage;
            _controls = new List<(Element, string)>();
            w.WriteLine("== " + page.Title + " ==");
            for (int i = 0; i < page.ToolbarItems.Count; i++)
                w.WriteLine("  tool " + i + ": " + (string.IsNullOrEmpty(page.ToolbarItems[i].Text) ? Source(page.ToolbarItems[i].IconImageSource) : page.ToolbarItems[i].Text));
            var names = new Dictionary<Element, string>();
            Walk(page, names, "", w);
            return w.ToString();
        }

        // Names each x:Name (or other element field) of a page or custom view, prefixed inside a
        // nested custom view.
        private static void AddNames(Element owner, Dictionary<Element, string> names, string prefix)
        {
            for (var type = owner.GetType(); type.Assembly != typeof(Element).Assembly; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(owner) is Element element && !names.ContainsKey(element))
                        names[element] = prefix + field.Name;
                    else if (field.GetValue(owner) is Element[] array)
                        for (int i = 0; i < array.Length; i++)
                            names[array[i]] = prefix + field.Name + "[" + i + "]";
                }
        }

        private void Walk(Element element, Dictionary<Element, string> names, string prefix, StringWriter w)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            if ((element is Page || element is ContentView) && element.GetType().Assembly != typeof(Element).Assembly)
            {
                names.TryGetValue(element, out var own);
                AddNames(element, names, own == null ? "" : own + ".");
            }
            var text = Describe(element);
            if (text != null)
            {
                _controls.Add((element, names.TryGetValue(element, out var name) ? name : null));
                w.WriteLine(_controls.Count.ToString().PadLeft(3) + " " + (name ?? element.GetType().Name.ToLower()) + ": " + text);
                if (element is ListView list)
                    Rows(list, w);
                return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Walk(child, names, prefix, w);
        }

        private static string Describe(Element element)
        {
            switch (element)
            {
                case Label label: return label.Text;
                case SearchBar search: return "search \"" + search.Text + "\"";
                case Entry entry: return "entry \"" + (entry.IsPassword ? new string('*', (entry.Text ?? "").Length) : entry.Text) + "\" (" + entry.Placeholder + ")" + Disabled(entry);
                case Picker picker: return "picker [" + picker.SelectedItem + "] (" + string.Join(", ", picker.Items) + ")" + Disabled(picker);
                case Switch toggle: return "switch " + (toggle.IsToggled ? "on" : "off") + Disabled(toggle);
                case DatePicker date: return "date " + date.Date.ToString("yyyy-MM-dd") + Disabled(date);
                case TimePicker time: return "time " + time.Time.ToString(@"hh\:mm") + Disabled(time);
                case Button button: return "button " + (string.IsNullOrEmpty(button.Text) ? Source(button.ImageSource) : button.Text) + Disabled(button);
                case Image image: return "image " + Source(image.Source) + (image.GestureRecognizers.Count > 0 ? " (tap)" : "") + Disabled(image);
                case ActivityIndicator busy: return busy.IsRunning ? "busy ..." : "idle";
                case ListView list: return "list, " + Items(list).Count + " rows";
                default: return null;
            }
        }

        private static string Disabled(VisualElement element) => element.IsEnabled ? "" : " (disabled)";

        private static string Source(ImageSource source) => (source as FileImageSource)?.File ?? "";

        private static List<object> Items(ListView list) => (list.ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();

        // Each row as the list's ItemTemplate shows it.
        private static void Rows(ListView list, StringWriter w)
        {
            var items = Items(list);
            for (int i = 0; i < items.Count; i++)
            {
                var parts = new List<string>();
                if (list.ItemTemplate?.CreateContent() is ViewCell cell)
                {
                    cell.BindingContext = items[i];
                    Collect(cell.View, parts);
                }
                else
                    parts.Add(items[i]?.ToString());
                w.WriteLine("        [" + i + "] " + string.Join(" | ", parts));
            }
        }

        private static void Collect(Element element, List<string> parts)
        {
            if (element is Label label)
                parts.Add(label.Text);
            else if (element is Image image)
                parts.Add("(" + Source(image.Source) + ")");
            foreach (var child in ((IElementController)element).LogicalChildren)
                Collect(child, parts);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Runs one command on the last screen shown; false for quit. N is the number shown or the
        /// x:Name.
        /// </summary>
        public bool Run(string line)
        {
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return true;
            string Rest(int i) => words.Length > i ? words[i] : "";
            switch (words[0])
            {
                case "quit":
                    return false;
                case "back":
                    // The page is popped directly, so a page's OnBackButtonPressed override never
                    // runs. On Android the hardware back button first goes through
                    // SendBackButtonPressed, and a page that returns true there keeps itself on
                    // the stack.
                    Navigation.PopAsync();
                    break;
                case "wait":
                    var end = DateTime.Now.AddSeconds(double.Parse(Rest(1), CultureInfo.InvariantCulture));
                    while (DateTime.Now < end)
                        _services.Pump(TimeSpan.FromMilliseconds(50));
                    break;
                case "tool":
                    ((IMenuItemController)CurrentPage.ToolbarItems[int.Parse(Rest(1))]).Activate();
                    break;
                case "type":
                    var input = Control(Rest(1));
                    if (input is SearchBar search) search.Text = Rest(2);
                    else ((Entry)input).Text = Rest(2);
                    break;
                case "tap":
                    var target = Control(Rest(1));
                    if (target is Button button)
                        ((IButtonController)button).SendClicked();
                    else
                        foreach (var tap in ((View)target).GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                            tap.SendTapped((View)target);
                    break;
                case "pick":
                    var picker = (Picker)Control(Rest(1));
                    picker.SetValue(VisualElement.IsFocusedPropertyKey, true);
                    Pump();
                    picker.SelectedIndex = int.Parse(Rest(2));
                    picker.SetValue(VisualElement.IsFocusedPropertyKey, false);
                    break;
                case "toggle":
                    var toggle = (Switch)Control(Rest(1));
                    toggle.IsToggled = !toggle.IsToggled;
                    break;
                case "date":
                    ((DatePicker)Control(Rest(1))).Date = DateTime.ParseExact(Rest(2), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    break;
                case "time":
                    ((TimePicker)Control(Rest(1))).Time = TimeSpan.ParseExact(Rest(2), @"hh\:mm", CultureInfo.InvariantCulture);
                    break;
                case "select":
                    var list = (ListView)Control(Rest(1));
                    list.SelectedItem = Items(list)[int.Parse(Rest(2))];
                    break;
                default:
                    _output.WriteLine("commands: type N text | tap N | pick N i | toggle N | date N yyyy-mm-dd | time N hh:mm | select N i | tool i | back | wait seconds | quit");
                    break;
            }
            Pump();
            return !_services.QuitRequested;
        }

        private Element Control(string key)
        {
            if (int.TryParse(key, out var number) && number >= 1 && number <= _controls.Count)
                return _controls[number - 1].Element;
            var match = _controls.FirstOrDefault(c => c.Name == key).Element;
            return match ?? throw new ArgumentException("no control " + key + " on this screen");
        }

        /// <summary>
        /// The loop: show the screen, read a command, run it, until quit or the input ends.
        /// </summary>
        public void Loop(TextReader input)
        {
            while (true)
            {
                _output.Write(Screen());
                _output.Write("> ");
                var line = input.ReadLine();
                if (line == null)
                    break;
                _output.WriteLine(line);
                try
                {
                    if (!Run(line))
                        break;
                }
                catch (Exception ex)
                {
                    _output.WriteLine("error: " + ex.Message);
                }
            }
        }

        #endregion
    }
}
