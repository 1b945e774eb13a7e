// Stand-in for the phone: does the part of the Android head (MainActivity: Forms.Init,
// LoadApplication) and of the renderers. It starts the app, runs its main thread, shows the page on
// screen as text and takes typed taps. It is a device and a renderer, not a copy of either.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    /// <summary>The phone's main thread: a queue that the thread pumps, counting the async void handlers in flight.</summary>
    public sealed class MainThread : SynchronizationContext
    {
        /// <summary>
        /// Takes the place of Android's main looper: work posted from any thread waits in this
        /// queue until OnMainThread or Settle takes it, so nothing runs by itself in the
        /// background.
        /// </summary>
        readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        int busy;
        public int ThreadId;

        public int Busy => Volatile.Read(ref busy);
        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));
        /// <summary>
        /// An async void method calls OperationStarted on the current context when it starts and
        /// OperationCompleted when it ends, so Busy counts the event handlers still awaiting
        /// something; Android's looper keeps no such count.
        /// </summary>
        public override void OperationStarted() => Interlocked.Increment(ref busy);
        public override void OperationCompleted() => Interlocked.Decrement(ref busy);
        /// <summary>
        /// Every copy is this same instance, so all captured contexts share one queue and one
        /// count.
        /// </summary>
        public override SynchronizationContext CreateCopy() => this;

        public override void Send(SendOrPostCallback d, object state)
        {
            // On the main thread the callback runs at once; from any other thread it is posted and
            // the caller blocks until the main thread, which must be taking work, has run it.
            if (Environment.CurrentManagedThreadId == ThreadId) { d(state); return; }
            using var done = new ManualResetEventSlim();
            Post(_ => { try { d(state); } finally { done.Set(); } }, null);
            done.Wait();
        }

        public bool TryTake(out (SendOrPostCallback, object) work, TimeSpan wait) =>
            queue.TryTake(out work, wait);
    }

    /// <summary>Forms.Init's part: what Xamarin.Forms asks of the platform.</summary>
    sealed class PlatformServices : IPlatformServices, ISystemResourcesProvider
    {
        public static MainThread Thread;

        public bool IsInvokeRequired => Environment.CurrentManagedThreadId != Thread.ThreadId;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// Always Light whatever the device setting, unlike Android, which reports the system
        /// theme.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public void BeginInvokeOnMainThread(Action action) => Thread.Post(_ => action(), null);
        public Ticker CreateTicker() => new StillTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        /// <summary>
        /// Every named colour resolves to Color.Default here, where Android looks the name up.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;
        /// <summary>
        /// Every view measures 100 by 40 whatever its content or constraints, where Android's
        /// renderers measure the native view, so layout sizes here say nothing about a real screen.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 40));
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException("the phone has no network images");
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("the phone has no isolated storage");
        public void OpenUriAction(Uri uri) => Console.WriteLine("open " + uri);
        public void QuitApplication() => Environment.Exit(0);
        /// <summary>
        /// An empty dictionary: styles keyed by Device.Styles, which Android supplies, find nothing
        /// here.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Medium => 16, NamedSize.Large => 22,
            NamedSize.Header => 24, NamedSize.Title => 20, NamedSize.Subtitle => 16, NamedSize.Caption => 12, _ => 14,
        };

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            // The callback runs on the main thread, as with Device.StartTimer, but only while
            // Settle or OnMainThread is pumping the queue; returning false disposes the timer.
            timer = new Timer(_ => Thread.Post(__ => { if (!callback()) timer.Dispose(); }, null), null, interval, interval);
        }

        // No animations run on this screen.
        sealed class StillTicker : Ticker
        {
            protected override void EnableTimer() { }
            protected override void DisableTimer() { }
        }

        public sealed class Screen : DeviceInfo
        {
            /// <summary>
            /// 1080 by 2340 pixels divided by a factor of 3 gives the 360 by 780 scaled size.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 2340);
            public override Size ScaledScreenSize => new Size(360, 780);
            public override double ScalingFactor => 3;
        }
    }

    /// <summary>The phone: starts the app, shows its screen as text and carries out typed commands.</summary>
    public sealed partial class Phone : IDisposable
    {
        public static TimeSpan Patience = TimeSpan.FromSeconds(60);
        readonly TextWriter output;
        readonly MainThread thread = new MainThread();
        readonly List<object> dialogs = new List<object>();
        Page shown;
        Exception crash;

        public Phone(TextWriter output)
        {
            this.output = output;
            // DisplayAlert and DisplayActionSheet reach the platform through these MessagingCenter
            // signals. No dialog is drawn: each one is recorded and printed, and the awaiting
            // handler stays suspended until answer sets its result.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                dialogs.Add(alert);
                output.WriteLine(Describe(alert));
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, sheet) =>
            {
                dialogs.Add(sheet);
                output.WriteLine($"choose {sheet.Title}: [{string.Join("] [", sheet.Buttons.Append(sheet.Destruction).Append(sheet.Cancel).Where(b => b != null))}]");
            });
            MessagingCenter.Subscribe<VisualElement, string>(this, VisualElementExtension.ToastSignalName, (element, message) =>
                output.WriteLine("toast: " + message));
            MessagingCenter.Subscribe<Xamarin.CommunityToolkit.UI.Views.BasePopup>(this, NavigationExtensions.PopupSignalName, Show);
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<VisualElement, string>(this, VisualElementExtension.ToastSignalName);
            MessagingCenter.Unsubscribe<Xamarin.CommunityToolkit.UI.Views.BasePopup>(this, NavigationExtensions.PopupSignalName);
        }

        /// <summary>Forms.Init and LoadApplication, as MainActivity.OnCreate does them.</summary>
        public void Start() => OnMainThread(() =>
        {
            PlatformServices.Thread = thread;
            var services = new PlatformServices();
            Device.PlatformServices = services;
            Device.Info = new PlatformServices.Screen();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(services);
            DependencyService.RegisterSingleton<TellaVik.Services.IImpresora>(new Printer(output));
            var app = new TellaVik.App();
            app.SendStart();
        });

        /// <summary>Carries out one typed command, then lets the app settle.</summary>
        public void Do(string line) => OnMainThread(() => Command(line));

        /// <summary>The page on screen as `show` prints it.</summary>
        public string Screen()
        {
            var text = new StringWriter();
            OnMainThread(() => Show(text));
            return text.ToString();
        }

        void OnMainThread(Action action)
        {
            var previous = SynchronizationContext.Current;
            // Whichever thread calls becomes the main thread for this call, whereas Android has
            // one fixed UI thread.
            thread.ThreadId = Environment.CurrentManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(thread);
            try
            {
                Run(action);
                Settle();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
            if (crash != null)
            {
                var e = crash;
                crash = null;
                // Only the first crash is kept, and it is thrown only after the previous context
                // has been restored.
                throw new PhoneCrashException(e);
            }
        }

        void Run(Action action)
        {
            try { action(); }
            catch (CommandException) { throw; }
            catch (Exception e)
            {
                crash ??= e;
                output.WriteLine("crash: " + e);
            }
        }

        /// <summary>Runs the main thread's work until no handler runs but those awaiting an open dialog or popup, or until its deadline.</summary>
        void Settle()
        {
            var deadline = DateTime.UtcNow + Patience;
            while (crash == null)
            {
                while (thread.TryTake(out var work, TimeSpan.Zero))
                    Run(() => work.Item1(work.Item2));
                if (ScreenChanged())
                    continue;
                if (thread.Busy <= Open)
                    return;
                var left = deadline - DateTime.UtcNow;
                if (left <= TimeSpan.Zero)
                {
                    output.WriteLine("(the app is still busy)");
                    return;
                }
                // Each open dialog and popup holds the one handler that awaits it; what runs beside those is waited for.
                var wait = TimeSpan.FromMilliseconds(50);
                if (thread.TryTake(out var next, left < wait ? left : wait))
                    Run(() => next.Item1(next.Item2));
            }
        }

        int Open => dialogs.Count + (OpenPopup != null ? 1 : 0);

        /// <summary>When another page comes on screen, it appears and the one before disappears.</summary>
        bool ScreenChanged()
        {
            var page = CurrentPage();
            if (page == shown)
                return false;
            var before = shown;
            shown = page;
            before?.SendDisappearing();
            if (page != null)
            {
                if (Application.Current.MainPage != null)
                    Application.Current.MainPage.IsPlatformEnabled = true;
                page.IsPlatformEnabled = true;
                // Appearing runs through Run, so an exception in OnAppearing counts as a crash;
                // the previous page has already been sent Disappearing.
                Run(page.SendAppearing);
            }
            return true;
        }

        static Page CurrentPage()
        {
            var main = Application.Current?.MainPage;
            if (main == null)
                return null;
            return Top(main.Navigation.ModalStack.LastOrDefault() ?? main);
        }

        static Page Top(Page page)
        {
            switch (page)
            {
                case Shell shell:
                    var section = shell.CurrentItem?.CurrentItem;
                    if (section == null)
                        return shell;
                    if (section.Stack.Count > 1)
                        return Top(section.Stack[section.Stack.Count - 1]);
                    // A Shell tab with nothing pushed shows its content page, which is created
                    // here if Shell has not created it yet.
                    return Top(((IShellContentController)section.CurrentItem).GetOrCreateContent());
                case NavigationPage navigation:
                    return navigation.CurrentPage == null ? navigation : Top(navigation.CurrentPage);
                default:
                    return page;
            }
        }

        void Command(string line)
        {
            // The line splits into at most three words, so the last one keeps its spaces: "type
            // txtNombre Juan Perez" types "Juan Perez".
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;
            string Arg(int i) => words.Length > i ? words[i] : throw new CommandException($"{words[0]}: missing argument");
            switch (words[0])
            {
                case "show": Show(output); break;
                case "type": Type(Find(Arg(1)), words.Length > 2 ? words[2] : ""); break;
                case "tap": Tap(Find(string.Join(" ", words.Skip(1)))); break;
                case "pick": Pick(Find(Arg(1)), Arg(2)); break;
                case "date": SetDate(Find(Arg(1)), Read(Arg(2), t => DateTime.ParseExact(t, "yyyy-MM-dd", null))); break;
                case "time": SetTime(Find(Arg(1)), Read(Arg(2), t => TimeSpan.ParseExact(t, "hh\\:mm", null))); break;
                case "check":
                    // `check LIST N` ticks row N of a list; otherwise all the words name the element.
                    var row = words.Length > 2 && int.TryParse(words[2], out var n) ? n : -1;
                    Check(Find(row >= 0 ? Arg(1) : string.Join(" ", words.Skip(1))), row);
                    break;
                case "sign": Sign(Find(Arg(1))); break;
                case "row": Row(Find(Arg(1)), Read(Arg(2), int.Parse)); break;
                case "swipe": Swipe(Find(Arg(1)), Read(Arg(2).Split(' ')[0], int.Parse), Arg(2).Split(' ', 2).Last()); break;
                case "answer": Answer(string.Join(" ", words.Skip(1))); break;
                case "back": Back(); break;
                case "menu": Menu(string.Join(" ", words.Skip(1))); break;
                default: throw new CommandException("unknown command " + words[0]);
            }
        }

        // ---- reading the screen ----

        /// <summary>The x:Name of each element: the fields that the page's InitializeComponent fills.</summary>
        static Dictionary<Element, string> Names(Element root)
        {
            var names = new Dictionary<Element, string>();
            for (var type = root.GetType(); type != null && type.Assembly != typeof(Element).Assembly; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.GetValue(root) is Element element && !names.ContainsKey(element))
                        names[element] = field.Name;
            return names;
        }

        static IEnumerable<Element> Visible(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                yield break;
            yield return element;
            IEnumerable<Element> children = element is Xamarin.CommunityToolkit.UI.Views.BasePopup popup ? new Element[] { popup.Content } : ((IElementController)element).LogicalChildren;
            foreach (var child in children)
                foreach (var e in Visible(child))
                    yield return e;
        }

        Element Root => (Element)OpenPopup ?? CurrentPage();

        Element Find(string key)
        {
            var root = Root ?? throw new CommandException("nothing on screen");
            var names = Names(root is Page ? root : CurrentPage());
            foreach (var pair in Names(root))
                names[pair.Key] = pair.Value;
            var all = Visible(root).ToList();
            // TEXT#N: the Nth element that goes by TEXT.
            var nth = System.Text.RegularExpressions.Regex.Match(key, @"^(.*)#(\d+)$");
            var skip = nth.Success ? int.Parse(nth.Groups[2].Value) - 1 : 0;
            if (nth.Success)
                key = nth.Groups[1].Value;
            bool Named(Element e) => names.TryGetValue(e, out var n) && n == key;
            // Matches by x:Name first, then button text, image file, tappable label text and radio
            // content. A suffix #N counts from 1 within each kind, so Guardar#2 is the second
            // element of the first kind that has two.
            return all.Where(Named).Skip(skip).FirstOrDefault()
                ?? all.Where(e => e is Button b && b.Text == key).Skip(skip).FirstOrDefault()
                ?? all.Where(e => e is ImageButton i && i.Source is FileImageSource f && f.File == key).Skip(skip).FirstOrDefault()
                ?? all.Where(e => e is Label l && l.Text == key && l.GestureRecognizers.Count > 0).Skip(skip).FirstOrDefault()
                ?? all.Where(e => e is RadioButton r && r.Content as string == key).Skip(skip).FirstOrDefault()
                ?? throw new CommandException("nothing on screen called " + key);
        }

        void Show(TextWriter text)
        {
            if (Application.Current?.MainPage is Shell shell)
                text.WriteLine("menu: " + string.Join(" | ", MenuTitles(shell)));
            var page = CurrentPage();
            if (page == null)
            {
                text.WriteLine("(no page)");
                return;
            }
            text.WriteLine($"== {page.Title} ==");
            var names = Names(page);
            foreach (var element in Visible(page))
                Describe(element, names, text);
            if (OpenPopup is Element popup)
            {
                text.WriteLine("-- popup --");
                var popupNames = Names(popup);
                foreach (var element in Visible(popup))
                    Describe(element, popupNames, text);
            }
            foreach (var dialog in dialogs)
                text.WriteLine(dialog is AlertArguments a ? Describe(a) : $"choose {((ActionSheetArguments)dialog).Title}");
        }

        static string Describe(AlertArguments alert) =>
            $"alert {alert.Title}: {alert.Message} [{string.Join("] [", new[] { alert.Accept, alert.Cancel }.Where(b => b != null))}]";

        void Describe(Element element, Dictionary<Element, string> names, TextWriter text)
        {
            names.TryGetValue(element, out var name);
            var n = name == null ? "" : " " + name;
            var line = element switch
            {
                Label l when !string.IsNullOrEmpty(l.Text) || l.FormattedText != null => $"label{n}: {(l.FormattedText?.ToString() ?? l.Text).Replace("\n", " / ")}",
                Entry e => $"entry{n}: {(e.IsPassword && !string.IsNullOrEmpty(e.Text) ? "***" : e.Text)}" + (string.IsNullOrEmpty(e.Placeholder) ? "" : $"  ({e.Placeholder})"),
                Editor e => $"entry{n}: {e.Text}" + (string.IsNullOrEmpty(e.Placeholder) ? "" : $"  ({e.Placeholder})"),
                SearchBar e => $"entry{n}: {e.Text}" + (string.IsNullOrEmpty(e.Placeholder) ? "" : $"  ({e.Placeholder})"),
                Button b => $"button{n}: {b.Text}" + (b.IsEnabled ? "" : " (disabled)"),
                ImageButton i => $"button{n}: [{(i.Source as FileImageSource)?.File}]",
                Switch s => $"switch{n}: {(s.IsToggled ? "on" : "off")}",
                CheckBox c => $"check{n}: {(c.IsChecked ? "[x]" : "[ ]")}",
                RadioButton r => $"radio{n}: {(r.IsChecked ? "(x)" : "( )")} {r.Content}",
                Picker p => $"pick{n}: {(p.SelectedIndex < 0 ? "" : p.Items[p.SelectedIndex])}  {{{string.Join(" | ", p.Items)}}}",
                DatePicker d => $"date{n}: {d.Date:yyyy-MM-dd}",
                TimePicker t => $"time{n}: {t.Time:hh\\:mm}",
                ListView v => $"list{n}:" + Rows(v.ItemsSource, v.ItemTemplate),
                CollectionView v => $"list{n}:" + Rows(v.ItemsSource, v.ItemTemplate),
                _ => Describe(element, n),
            };
            if (line != null)
                text.WriteLine(line);
        }

        /// <summary>Each row as its cell shows it: the texts of the cell made from the list's template.</summary>
        static string Rows(IEnumerable items, DataTemplate template)
        {
            var text = new StringBuilder();
            var i = 0;
            foreach (var item in items ?? Array.Empty<object>())
            {
                var content = Cell(template, item);
                var root = content is ViewCell vc ? vc.View : content as Element;
                var texts = content is TextCell tc ? new[] { tc.Text, tc.Detail }
                    : root == null ? new[] { item?.ToString() }
                    : Visible(root).Select(e => e is Label l ? l.FormattedText?.ToString() ?? l.Text : e is InputView v ? v.Text
                        : e is Switch s ? (s.IsToggled ? "on" : "off") : e is CheckBox c ? (c.IsChecked ? "[x]" : "[ ]") : null);
                text.Append($"\n  [{i++}] " + string.Join(" | ", texts.Where(t => !string.IsNullOrEmpty(t))));
            }
            return text.ToString();
        }

        /// <summary>The cell that the list's template makes for an item, bound to it.</summary>
        static object Cell(DataTemplate template, object item)
        {
            var content = (template is DataTemplateSelector selector ? selector.SelectTemplate(item, null) : template)?.CreateContent();
            if (content is BindableObject bindable)
                bindable.BindingContext = item;
            return content;
        }

        /// <summary>A value typed with a command; one that doesn't read is the phone's error, not the app's.</summary>
        static T Read<T>(string text, Func<string, T> parse)
        {
            try { return parse(text); }
            catch (Exception e) when (e is FormatException || e is OverflowException) { throw new CommandException("can't read " + text); }
        }

        /// <summary>Item N of a list.</summary>
        static object Item(IEnumerable items, int row)
        {
            var list = (items ?? Array.Empty<object>()).Cast<object>().ToList();
            return row >= 0 && row < list.Count ? list[row] : throw new CommandException("the list has no row " + row);
        }

        static IEnumerable<string> MenuTitles(Shell shell) =>
            shell.Items.SelectMany(item => item.Items.SelectMany(section => section.Items.Select(content =>
                content.Title ?? section.Title ?? item.Title)));

        // ---- touching the screen ----

        static void Type(Element element, string text)
        {
            if (element is InputView input)
                input.Text = text;
            else
                Typed(element, text);
        }

        static void Tap(Element element)
        {
            switch (element)
            {
                // Pressed, Released and Clicked in that order, as a finger on an enabled button; a
                // disabled button falls through to the later cases.
                case IButtonController button when element is VisualElement v && v.IsEnabled:
                    button.SendPressed();
                    button.SendReleased();
                    button.SendClicked();
                    break;
                case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                        tap.SendTapped(view);
                    break;
                default:
                    throw new CommandException("can't tap that");
            }
        }

        static void Pick(Element element, string item)
        {
            if (element is Picker picker)
                picker.SelectedIndex = picker.Items.Contains(item) ? picker.Items.IndexOf(item) : int.TryParse(item, out var i) && i < picker.Items.Count ? i
                    : throw new CommandException("the list has no " + item);
            else
                Picked(element, item);
        }

        static void SetDate(Element element, DateTime date)
        {
            if (element is DatePicker picker)
                picker.Date = date;
            else
                Dated(element, date);
        }

        static void SetTime(Element element, TimeSpan time)
        {
            if (element is TimePicker picker)
                picker.Time = time;
            else
                Timed(element, time);
        }

        /// <summary>Ticks a check box or switch; in a list, the first one of row N.</summary>
        static void Check(Element element, int row)
        {
            if (row >= 0 && element is ItemsView<Cell> list)
            {
                // The cell is built fresh from the template and bound to the item, not taken from
                // the screen, so a toggle reaches the item only through the cell's bindings.
                var cell = Cell(list.ItemTemplate, Item(list.ItemsSource, row));
                element = Visible(cell is ViewCell vc ? vc.View : (Element)cell).FirstOrDefault(e => e is Switch || e is CheckBox)
                    ?? throw new CommandException("that row has nothing to check");
            }
            switch (element)
            {
                case CheckBox box: box.IsChecked = !box.IsChecked; break;
                case Switch toggle: toggle.IsToggled = !toggle.IsToggled; break;
                case RadioButton radio: radio.IsChecked = true; break;
                default: throw new CommandException("can't check that");
            }
        }

        static void Row(Element element, int index)
        {
            switch (element)
            {
                case ListView list:
                    Item(list.ItemsSource, index);
                    // The line above only checks that the row exists; this raises the list's tap
                    // and selection events with no cell.
                    list.NotifyRowTapped(index, null);
                    break;
                case CollectionView view:
                    view.SelectedItem = Item(view.ItemsSource, index);
                    break;
                default:
                    throw new CommandException("that is not a list");
            }
        }

        /// <summary>Swipes row N of a list open and taps its swipe item TEXT.</summary>
        static void Swipe(Element element, int row, string text)
        {
            if (!(element is ItemsView<Cell> list))
                throw new CommandException("that is not a list");
            var cell = Cell(list.ItemTemplate, Item(list.ItemsSource, row));
            var item = Visible(cell is ViewCell vc ? vc.View : (Element)cell).OfType<SwipeView>()
                .SelectMany(v => v.LeftItems.Concat(v.RightItems).Concat(v.TopItems).Concat(v.BottomItems)).OfType<SwipeItem>()
                .FirstOrDefault(i => i.Text == text) ?? throw new CommandException("that row has no " + text);
            item.OnInvoked();
        }

        void Answer(string button)
        {
            var dialog = dialogs.LastOrDefault() ?? throw new CommandException("no dialog is open");
            switch (dialog)
            {
                case AlertArguments alert when button == alert.Accept || button == alert.Cancel:
                    dialogs.Remove(dialog);
                    alert.SetResult(button == alert.Accept);
                    break;
                case ActionSheetArguments sheet when sheet.Buttons.Contains(button) || button == sheet.Cancel || button == sheet.Destruction:
                    dialogs.Remove(dialog);
                    sheet.SetResult(button);
                    break;
                default:
                    throw new CommandException("the dialog has no button " + button);
            }
        }

        void Back()
        {
            // Android would first ask the page through OnBackButtonPressed; this phone never calls
            // it and only closes a popup or pops a page.
            if (Dismissed())
                return;
            var main = Application.Current.MainPage;
            if (main.Navigation.ModalStack.Count > 0)
                main.Navigation.PopModalAsync();
            else if (main is Shell shell && shell.CurrentItem?.CurrentItem?.Stack.Count > 1)
                shell.Navigation.PopAsync();
            else if (main is NavigationPage navigation && navigation.StackDepth > 1)
                navigation.PopAsync();
            else
                output.WriteLine("(nothing to go back to)");
        }

        static void Menu(string title)
        {
            var shell = Application.Current.MainPage as Shell ?? throw new CommandException("this screen has no menu");
            foreach (var item in shell.Items)
                foreach (var section in item.Items)
                    foreach (var content in section.Items)
                        if ((content.Title ?? section.Title ?? item.Title) == title)
                        {
                            shell.CurrentItem = item;
                            item.CurrentItem = section;
                            section.CurrentItem = content;
                            return;
                        }
            throw new CommandException("the menu has no " + title);
        }
    }

    /// <summary>A typed command that the phone can't carry out: no element by that name, a value it can't read.</summary>
    public sealed class CommandException : Exception
    {
        public CommandException(string message) : base(message) { }
    }

    public sealed class PhoneCrashException : Exception
    {
        public PhoneCrashException(Exception inner) : base("the app crashed: " + inner.Message, inner) { }
    }

    static class Program
    {
        static int Main()
        {
            using var phone = new Phone(Console.Out);
            try
            {
                phone.Start();
                phone.Do("show");
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    // A command the phone can't carry out is printed and the loop goes on; a crash
                    // leaves the loop and Main returns 1.
                    try { phone.Do(line); }
                    catch (CommandException e) { Console.WriteLine("?? " + e.Message); }
                }
                return 0;
            }
            catch (PhoneCrashException)
            {
                return 1;
            }
        }
    }
}
