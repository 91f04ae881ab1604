// Phone stand-in: builds the app as a phone would (MauiProgram, IPlatformApplication, App, its first
// window), shows the current page as text and acts on the real page objects for the user's touches.
using System.Collections;
using System.Reflection;
using System.Text;
using HarmonyLib;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Hosting;
using Welrodex.Controls.ContentWebView;

namespace Welrodex.Phone;

public sealed class PhoneHost : IPlatformApplication
{
	public IServiceProvider Services { get; private set; } = null!;
	public IApplication Application { get; private set; } = null!;
	public Window Window { get; private set; } = null!;
	public string DataFolder { get; }

	/// <summary>The open alert, action sheet or prompt, answered by a tap on one of its buttons.</summary>
	public Dialog? OpenDialog { get; private set; }

	static PhoneHost? _current;
	readonly Dictionary<(object, object), View> _itemViews = new(ReferenceTuple.Comparer);
	int _webPages;
	readonly Dictionary<string, string> _webFiles = [];

	PhoneHost(string dataFolder) => DataFolder = dataFolder;

	/// <summary>Starts the app on the stand-in, with preferences and files under dataFolder.</summary>
	public static PhoneHost Start(string dataFolder, string packageFolder)
	{
		Device.Install(dataFolder, packageFolder);
		DispatcherProvider.SetCurrent(new InlineDispatcherProvider());
		DependencyService.RegisterSingleton<IFontNamedSizeService>(new NamedSizes());
		var host = new PhoneHost(dataFolder);
		_current = host;
		PatchDialogs();
		var mauiApp = MauiProgram.CreateMauiApp();
		host.Services = mauiApp.Services;
		IPlatformApplication.Current = host;
		// A new start is a new process on a phone: the app's static service provider is this start's.
		typeof(App).GetField("_serviceProvider", BindingFlags.Static | BindingFlags.NonPublic)!.SetValue(null, null);
		host.Application = mauiApp.Services.GetRequiredService<IApplication>();
		host.Window = (Window)host.Application.CreateWindow(new ActivationState(new MauiContext(mauiApp.Services)));
		((IWindow)host.Window).Created();
		((IWindow)host.Window).Activated();
		return host;
	}

	/// <summary>The page the user sees: the top modal page, else the window's page down to its shown child.</summary>
	public Page CurrentPage
	{
		get
		{
			Page page = Window.Navigation.ModalStack.LastOrDefault() ?? Window.Page!;
			while (true)
			{
				switch (page)
				{
					case FlyoutPage flyout:
						page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
						break;
					case NavigationPage navigation when navigation.CurrentPage != null:
						page = navigation.CurrentPage;
						break;
					case TabbedPage tabs when tabs.CurrentPage != null:
						return tabs;
					default:
						return page;
				}
			}
		}
	}

	/// <summary>Waits until the shown text stops changing (the app's own tasks have settled) and nothing shows busy.</summary>
	public string Settle(int timeoutMs = 20000)
	{
		var text = Show();
		var stable = 0;
		for (var waited = 0; waited < timeoutMs && stable < 15; waited += 100)
		{
			Thread.Sleep(100);
			var next = Show();
			stable = next == text && !next.Contains("<busy>") ? stable + 1 : 0;
			text = next;
		}
		return text;
	}

	/// <summary>Waits until the shown page has the given text; returns what it shows.</summary>
	public string WaitFor(string text, int timeoutMs = 30000)
	{
		for (var waited = 0; waited < timeoutMs; waited += 100)
		{
			var shown = Show();
			if (shown.Contains(text, StringComparison.OrdinalIgnoreCase))
				return shown;
			Thread.Sleep(100);
		}
		throw new TimeoutException($"the page never showed \"{text}\":\n{Show()}");
	}

	#region Showing

	/// <summary>The current page as text: its type, title, and the text of its visible elements.</summary>
	public string Show()
	{
		var output = new StringBuilder();
		try
		{
			var page = CurrentPage;
			output.AppendLine($"== {page.GetType().Name}: {page.Title}");
			foreach (var item in page.ToolbarItems)
				output.AppendLine($"[toolbar {ToolbarText(item)}]");
			if (page is TabbedPage tabs)
			{
				output.AppendLine("tabs: " + string.Join(" | ", tabs.Children.Select(c => c == tabs.CurrentPage ? $"*{c.Title}*" : c.Title)));
				page = tabs.CurrentPage is NavigationPage { CurrentPage: { } shownInTab } ? shownInTab : tabs.CurrentPage;
				output.AppendLine($"-- {page.GetType().Name}: {page.Title}");
				foreach (var item in page.ToolbarItems)
					output.AppendLine($"[toolbar {ToolbarText(item)}]");
			}
			foreach (var element in Elements(page))
			{
				var line = Describe(element);
				if (!string.IsNullOrWhiteSpace(line))
					output.AppendLine(line);
			}
			if (CommunityToolkit.Maui.Views.Popup.OpenPopups.LastOrDefault() is { } popup)
			{
				output.AppendLine("-- popup");
				foreach (var line in Elements(popup).Select(Describe).Where(l => !string.IsNullOrWhiteSpace(l)))
					output.AppendLine(line);
			}
			if (OpenDialog != null)
				output.AppendLine($"** {OpenDialog}");
		}
		catch (Exception exception)
		{
			output.AppendLine($"(page changing: {exception.Message})");
		}
		return output.ToString();
	}

	string Describe(Element element) => element switch
	{
		Label label => label.FormattedText?.ToString() is { Length: > 0 } formatted ? formatted : label.Text,
		Button button => $"[{button.Text}]",
		ImageButton image => $"[image {Glyph(image.Source)}]",
		SearchBar search => $"{{search {search.Placeholder}: {search.Text}}}",
		Entry entry => $"{{{entry.Placeholder}: {(entry.IsPassword ? "***" : entry.Text)}}}",
		Editor editor => $"{{{editor.Placeholder}: {editor.Text}}}",
		Switch toggle => $"({(toggle.IsToggled ? "on" : "off")})",
		CheckBox box => $"({(box.IsChecked ? "x" : " ")})",
		RadioButton radio => $"({(radio.IsChecked ? "o" : " ")}) {radio.Content}",
		Picker picker => $"<{picker.Title}: {picker.SelectedItem}> of {string.Join(" / ", picker.Items)}",
		DatePicker date => $"<date {date.Date:d}>",
		TimePicker time => $"<time {time.Time}>",
		Slider slider => $"<slider {slider.Value} ({slider.Minimum}-{slider.Maximum})>",
		Stepper stepper => $"<stepper {stepper.Value}>",
		ProgressBar progress => $"<progress {progress.Progress:P0}>",
		ActivityIndicator { IsRunning: true } => "<busy>",
		WebView web => $"<web {WriteWebPage(web)}>",
		TextCell cell => $"{cell.Text}: {cell.Detail}",
		SwitchCell cell => $"({(cell.On ? "on" : "off")}) {cell.Text}",
		CommunityToolkit.Maui.Views.MediaElement media => $"<video {media.Source} {media.CurrentState} {media.Position:mm\\:ss}/{media.Duration:mm\\:ss}>",
		Image image when image.Source != null => $"<image {image.Source}>",
		OxyPlot.Maui.Skia.PlotView plot => $"<plot {Plot(plot.Model)}>",
		_ => null!
	};

	/// <summary>A plot as text: its category labels, then each series with its values (bars, slices, a line's first level).</summary>
	static string Plot(OxyPlot.PlotModel? model) => model == null ? "(empty)" : string.Join("; ",
		model.Axes.OfType<OxyPlot.Axes.CategoryAxis>().Select(axis => $"{axis.Title}: {string.Join(", ", axis.ActualLabels)}").Concat(
		model.Series.Select(series => series switch
		{
			OxyPlot.Series.BarSeries bars => $"{bars.Title}: {string.Join(", ", bars.Items.Select(item => item.Value))}",
			OxyPlot.Series.PieSeries pie => string.Join(", ", pie.Slices.Select(slice => $"{slice.Label} {slice.Value}")),
			OxyPlot.Series.DataPointSeries line => $"{line.Title}: {line.Points.FirstOrDefault().Y}",
			_ => series.Title
		})));

	string WriteWebPage(WebView web)
	{
		switch (web.Source)
		{
			case HtmlWebViewSource html:
				// The same HTML keeps its file, so a page that shows it again reads the same (and settles).
				if (_webFiles.TryGetValue(html.Html ?? string.Empty, out var written))
					return written;
				var folder = Directory.CreateDirectory(Path.Combine(DataFolder, "web")).FullName;
				var file = Path.Combine(folder, $"page{++_webPages % 50}.html");
				foreach (var stale in _webFiles.Where(f => f.Value == file).ToList())
					_webFiles.Remove(stale.Key);
				File.WriteAllText(file, html.Html ?? string.Empty);
				return _webFiles[html.Html ?? string.Empty] = file;
			case UrlWebViewSource url:
				return url.Url;
			default:
				return "(empty)";
		}
	}

	/// <summary>The page's visible elements in reading order, with the item views of its lists.</summary>
	public IEnumerable<Element> Elements(Element root)
	{
		if (root is VisualElement { IsVisible: false })
			yield break;
		yield return root;
		foreach (var child in Children(root))
			foreach (var element in Elements(child))
				yield return element;
	}

	IEnumerable<Element> Children(Element element)
	{
		switch (element)
		{
			case ItemsView items:
				if (items is StructuredItemsView { Header: Element itemsHeader })
				{
					// As the platform's list does, the header view takes the list's binding context.
					if (itemsHeader.Parent == null) itemsHeader.Parent = items;
					yield return itemsHeader;
				}
				var list = (items.ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? [];
				if (list.Count == 0)
				{
					if (items.EmptyView is View emptyView) yield return emptyView;
					else if (items.EmptyView is string emptyText) yield return new Label { Text = emptyText };
					else if (items.EmptyViewTemplate?.CreateContent() is View emptyTemplate) yield return emptyTemplate;
				}
				foreach (var item in list)
				{
					if (items is GroupableItemsView { IsGrouped: true } grouped && item is IEnumerable group)
					{
						if (ItemView(items, item, grouped.GroupHeaderTemplate) is { } header) yield return header;
						foreach (var member in group)
							if (ItemView(items, member, items.ItemTemplate) is { } view) yield return view;
					}
					else if (ItemView(items, item, items.ItemTemplate) is { } view)
						yield return view;
				}
				break;
			case ListView listView:
				foreach (var item in (listView.ItemsSource as IEnumerable)?.Cast<object>() ?? [])
				{
					if (listView.IsGroupingEnabled && item is IEnumerable group)
					{
						if (ItemView(listView, item, listView.GroupHeaderTemplate) is { } header) yield return header;
						foreach (var member in group)
							if (ItemView(listView, member, listView.ItemTemplate) is { } view) yield return view;
					}
					else if (ItemView(listView, item, listView.ItemTemplate) is { } view)
						yield return view;
				}
				break;
			case TableView table:
				foreach (var cell in table.Root.SelectMany(section => section))
					yield return cell;
				break;
			case TemplatedView templated when templated.ControlTemplate != null:
				foreach (var child in ((IVisualTreeElement)templated).GetVisualChildren().OfType<Element>())
					yield return child;
				break;
			default:
				foreach (var child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>())
					yield return child;
				break;
		}
	}

	View? ItemView(Element list, object item, DataTemplate? template)
	{
		if (_itemViews.TryGetValue((list, item), out var cached))
			return cached;
		if (template is DataTemplateSelector selector)
			template = selector.SelectTemplate(item, list);
		View view = template?.CreateContent() switch
		{
			View content => content,
			ViewCell cell => cell.View,
			TextCell cell => new Label { Text = cell.Text },
			_ => new Label { Text = item.ToString() }
		};
		view.BindingContext = item;
		view.Parent = list;
		_itemViews[(list, item)] = view;
		return view;
	}

	#endregion Showing

	#region Touching

	/// <summary>Taps the first visible element whose text is, or else contains, the given text.</summary>
	public void Tap(string text)
	{
		if (OpenDialog != null)
		{
			var dialog = OpenDialog;
			OpenDialog = null;
			dialog.Answer(text);
			return;
		}
		var page = CurrentPage;
		if (page.ToolbarItems.FirstOrDefault(i => ToolbarText(i) == text) is { } toolbarItem)
		{
			((IMenuItemController)toolbarItem).Activate();
			return;
		}
		if (page is TabbedPage tabs)
		{
			if (tabs.Children.FirstOrDefault(c => c.Title == text) is { } tab)
			{
				tabs.CurrentPage = tab;
				return;
			}
			page = tabs.CurrentPage is NavigationPage { CurrentPage: { } shownInTab } ? shownInTab : tabs.CurrentPage;
			if (page.ToolbarItems.FirstOrDefault(i => ToolbarText(i) == text) is { } tabToolbarItem)
			{
				((IMenuItemController)tabToolbarItem).Activate();
				return;
			}
		}
		var elements = Elements(CommunityToolkit.Maui.Views.Popup.OpenPopups.LastOrDefault() ?? (Element)page).ToList();
		var target = elements.FirstOrDefault(e => Describe(e)?.Trim('[', ']') == text)
			?? elements.FirstOrDefault(e => Describe(e)?.Contains(text, StringComparison.OrdinalIgnoreCase) == true)
			?? InRow(elements, text)
			?? throw new InvalidOperationException($"nothing shows \"{text}\"");
		Activate(target);
	}

	/// <summary>"TEXT in ROW": the element showing TEXT within the nearest group around the element showing ROW (e.g. a link's favorite star).</summary>
	Element? InRow(List<Element> elements, string text)
	{
		var split = text.LastIndexOf(" in ", StringComparison.OrdinalIgnoreCase);
		if (split < 0)
			return null;
		var (part, row) = (text[..split], text[(split + 4)..]);
		var shown = elements.FirstOrDefault(e => Describe(e)?.Contains(row, StringComparison.OrdinalIgnoreCase) == true);
		for (var group = shown?.Parent; group != null; group = group.Parent)
		{
			var inGroup = Elements(group).ToList();
			if ((inGroup.FirstOrDefault(e => Describe(e)?.Trim('[', ']') == part) ?? inGroup.FirstOrDefault(e => Describe(e)?.Contains(part, StringComparison.OrdinalIgnoreCase) == true)) is { } target)
				return target;
		}
		return null;
	}

	/// <summary>A toolbar item by its text, or by its icon when it has no text.</summary>
	static string? ToolbarText(ToolbarItem item) => string.IsNullOrEmpty(item.Text) ? Glyph(item.IconImageSource) : item.Text;

	/// <summary>An icon font glyph by its name in the app's icon set (e.g. BiStarFill), any other image source as it is.</summary>
	static string? Glyph(ImageSource source) => source is FontImageSource font
		? typeof(Welrodex.Constants.BootstrapIcons).GetFields().FirstOrDefault(f => (string?)f.GetValue(null) == font.Glyph)?.Name ?? font.Glyph
		: source?.ToString();

	void Activate(Element target)
	{
		switch (target)
		{
			case Button button:
				((IButtonController)button).SendClicked();
				return;
			case ImageButton image:
				((IButtonController)image).SendClicked();
				return;
			case Switch toggle:
				toggle.IsToggled = !toggle.IsToggled;
				return;
			case CheckBox box:
				box.IsChecked = !box.IsChecked;
				return;
			case RadioButton radio:
				radio.IsChecked = true;
				return;
			case SwitchCell switchCell:
				switchCell.On = !switchCell.On;
				return;
			case Cell cell:
				typeof(Cell).GetMethod("OnTapped", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)!.Invoke(cell, null);
				return;
		}
		for (Element? element = target; element != null; element = element.Parent)
		{
			if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is { } tap)
			{
				typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic)!
					.Invoke(tap, [view, null]);
				return;
			}
			if (element.Parent is SelectableItemsView selectable && element.BindingContext is { } item)
			{
				if (selectable.SelectionMode == SelectionMode.Multiple)
					selectable.SelectedItems.Add(item);
				else
				{
					selectable.SelectedItem = null;
					selectable.SelectedItem = item;
				}
				return;
			}
			if (element.Parent is ListView listView && element.BindingContext is { } row)
			{
				listView.SelectedItem = row;
				var index = (listView.ItemsSource as IEnumerable)?.Cast<object>().ToList().IndexOf(row) ?? -1;
				listView.GetType().GetMethod("NotifyRowTapped", BindingFlags.Instance | BindingFlags.NonPublic, [typeof(int), typeof(int), typeof(Cell), typeof(bool)])
					?.Invoke(listView, [0, index, null, false]);
				return;
			}
		}
		throw new InvalidOperationException($"{target.GetType().Name} takes no tap");
	}

	/// <summary>Types text into the field whose placeholder or preceding label names it, and completes it.</summary>
	public void Enter(string field, string text)
	{
		var elements = Elements(CurrentPage is TabbedPage tabs ? tabs.CurrentPage : CurrentPage).ToList();
		InputView? input = elements.OfType<InputView>().FirstOrDefault(i => i.Placeholder?.Contains(field, StringComparison.OrdinalIgnoreCase) == true || i.AutomationId == field
			|| (i is SearchBar && field.Equals("search", StringComparison.OrdinalIgnoreCase)));
		if (input == null)
		{
			var label = elements.FindIndex(e => e is Label l && (l.Text ?? l.FormattedText?.ToString())?.Contains(field, StringComparison.OrdinalIgnoreCase) == true);
			input = label < 0 ? null : elements.Skip(label + 1).OfType<InputView>().FirstOrDefault();
		}
		if (input == null)
			throw new InvalidOperationException($"no field \"{field}\"");
		input.Text = text;
		switch (input)
		{
			case SearchBar search:
				((ISearchBarController)search).OnSearchButtonPressed();
				break;
			case Entry entry:
				((IEntryController)entry).SendCompleted();
				break;
		}
	}

	/// <summary>Picks an item of the picker whose title names it, else of the picker (or a date, month/day/year, in the date picker) after the label naming it.</summary>
	public void Pick(string field, string item)
	{
		var elements = Elements(CurrentPage).ToList();
		var label = elements.FindIndex(e => e is Label l && (l.Text ?? l.FormattedText?.ToString())?.Contains(field, StringComparison.OrdinalIgnoreCase) == true);
		if ((elements.OfType<Picker>().FirstOrDefault(p => p.Title?.Contains(field, StringComparison.OrdinalIgnoreCase) == true)
			?? (label < 0 ? null : elements.Skip(label + 1).FirstOrDefault(e => e is Picker or DatePicker) as Picker)) is not { } picker)
		{
			var date = (label < 0 ? null : elements.Skip(label + 1).OfType<DatePicker>().FirstOrDefault())
				?? throw new InvalidOperationException($"no picker \"{field}\"");
			date.Date = DateTime.Parse(item, System.Globalization.CultureInfo.InvariantCulture);
			return;
		}
		var index = picker.Items.IndexOf(item);
		picker.SelectedIndex = index >= 0 ? index : throw new InvalidOperationException($"no item \"{item}\" in \"{field}\"");
	}

	/// <summary>A link tapped inside the current page's web view: the web view's navigating event, as the platform raises it.</summary>
	public void Link(string url)
	{
		var web = Elements(CurrentPage is TabbedPage tabs ? tabs.CurrentPage : CurrentPage).OfType<WebView>().FirstOrDefault()
			?? throw new InvalidOperationException("no web view on this page");
		LinkHandler(web, url);
	}

	/// <summary>How a tapped web link reaches the app; the app's start sets it to go through its web view client.</summary>
	public static Action<WebView, string> LinkHandler { get; set; } = (web, url) =>
	{
		// The app's Android web view client sees the tap first; what it leaves, the web view loads.
		if (web is ContentWebView content && new ContentWebViewClient(content.ClientHandler).ShouldOverrideUrlLoading(new Android.Webkit.WebView(), new WebRequest(url)))
			return;
		var args = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, web.Source, url);
		((IWebViewController)web).SendNavigating(args);
		if (!args.Cancel)
			web.Source = new UrlWebViewSource { Url = url };
	};

	/// <summary>The phone's back button.</summary>
	public void Back()
	{
		if (OpenDialog != null)
		{
			var dialog = OpenDialog;
			OpenDialog = null;
			dialog.Answer(null);
			return;
		}
		var page = CurrentPage;
		if (page.SendBackButtonPressed())
			return;
		if (Window.Navigation.ModalStack.Count > 0)
			Window.Navigation.PopModalAsync();
		else if (page.Parent is NavigationPage navigation && navigation.Navigation.NavigationStack.Count > 1)
			navigation.PopAsync();
		else if (page.Parent is TabbedPage { Parent: NavigationPage tabsNavigation } && tabsNavigation.Navigation.NavigationStack.Count > 1)
			tabsNavigation.PopAsync();
	}

	/// <summary>Opens or closes the flyout menu (of the top modal page when that is a flyout page, e.g. a form's drafts).</summary>
	public void Menu()
	{
		Page page = Window.Navigation.ModalStack.LastOrDefault() as FlyoutPage ?? Window.Page!;
		if (page is FlyoutPage flyout)
			flyout.IsPresented = !flyout.IsPresented;
	}

	sealed class WebRequest(string url) : Android.Webkit.IWebResourceRequest
	{
		public Android.Net.Uri Url { get; } = Android.Net.Uri.Parse(url);
	}

	#endregion Touching

	#region Dialogs

	public sealed class Dialog(string text, string[] buttons, Action<string?> answer)
	{
		public string Text { get; } = text;
		public string[] Buttons { get; } = buttons;

		internal void Answer(string? button) => answer(button);

		public override string ToString() => $"{Text} " + string.Join(" ", Buttons.Where(b => b != null).Select(b => $"[{b}]"));
	}

	static void PatchDialogs()
	{
		var harmony = new Harmony("welrodex.phone.dialogs");
		var page = typeof(Page);
		harmony.Patch(page.GetMethod(nameof(Page.DisplayAlertAsync), [typeof(string), typeof(string), typeof(string), typeof(string), typeof(FlowDirection)]),
			prefix: new HarmonyMethod(typeof(PhoneHost), nameof(AlertPrefix)));
		harmony.Patch(page.GetMethod(nameof(Page.DisplayActionSheetAsync), [typeof(string), typeof(string), typeof(string), typeof(FlowDirection), typeof(string[])]),
			prefix: new HarmonyMethod(typeof(PhoneHost), nameof(ActionSheetPrefix)));
		harmony.Patch(page.GetMethod(nameof(Page.DisplayPromptAsync)),
			prefix: new HarmonyMethod(typeof(PhoneHost), nameof(PromptPrefix)));
	}

	/// <summary>
	/// As a Harmony prefix returning false, this skips Page.DisplayAlertAsync entirely, so no
	/// platform alert appears. The returned task stays pending until Tap answers with a button
	/// (true only for accept) or Back answers with null (false).
	/// </summary>
	static bool AlertPrefix(string title, string message, string accept, string cancel, ref Task<bool> __result)
	{
		var answer = new TaskCompletionSource<bool>();
		Open($"{title}: {message}", [accept, cancel], button => answer.TrySetResult(button != null && button == accept));
		__result = answer.Task;
		return false;
	}

	static bool ActionSheetPrefix(string title, string cancel, string destruction, string[] buttons, ref Task<string> __result)
	{
		var answer = new TaskCompletionSource<string>();
		// The destruction and cancel buttons are appended after the others, so either can be null
		// in Buttons; ToString leaves such null buttons out. Back gives the cancel text, and a
		// tapped text that matches no button is returned as it is.
		Open(title, [.. buttons ?? [], destruction, cancel], button => answer.TrySetResult(button ?? cancel));
		__result = answer.Task;
		return false;
	}

	static bool PromptPrefix(string title, string message, string accept, string cancel, string initialValue, ref Task<string> __result)
	{
		var answer = new TaskCompletionSource<string>();
		// Unlike MAUI's prompt, there is no input field: any tapped text other than the two
		// buttons becomes the answer. Tapping accept returns initialValue unchanged, and tapping
		// cancel returns null.
		Open($"{title}: {message} (answer with: tap TEXT)", [accept, cancel], button => answer.TrySetResult(button == cancel ? null! : button == accept ? initialValue : button!));
		__result = answer.Task;
		return false;
	}

	static void Open(string text, string[] buttons, Action<string?> answer)
	{
		var dialog = new Dialog(text, buttons, answer);
		_current!.OpenDialog = dialog;
		Device.Output($"[dialog] {dialog}");
	}

	#endregion Dialogs

	sealed class ReferenceTuple : IEqualityComparer<(object, object)>
	{
		public static readonly ReferenceTuple Comparer = new();

		public bool Equals((object, object) x, (object, object) y) => ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);

		public int GetHashCode((object, object) obj) => HashCode.Combine(System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj.Item1), System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj.Item2));
	}

	/// <summary>Android's sizes for the named font sizes (Small, Medium, Large …).</summary>
	sealed class NamedSizes : IFontNamedSizeService
	{
		public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
		{
			NamedSize.Micro => 10,
			NamedSize.Small => 14,
			NamedSize.Large => 22,
			NamedSize.Header => 96,
			NamedSize.Title => 24,
			NamedSize.Subtitle => 16,
			NamedSize.Caption => 12,
			_ => 18
		};
	}

	sealed class InlineDispatcherProvider : IDispatcherProvider
	{
		static readonly InlineDispatcher Dispatcher = new();

		public IDispatcher GetForCurrentThread() => Dispatcher;
	}

	/// <summary>Runs the app's UI work on the calling thread; timers tick on the thread pool.</summary>
	sealed class InlineDispatcher : IDispatcher
	{
		/// <summary>
		/// IsDispatchRequired is always false here, so the app never hands work to another thread.
		/// MAUI's own dispatcher reports true when called off the UI thread and then queues the
		/// work on that thread.
		/// </summary>
		public bool IsDispatchRequired => false;

		/// <summary>
		/// Runs the action at once on the caller's thread and returns only after it ends. MAUI's
		/// dispatcher instead posts the action to the UI thread's queue and returns before it runs.
		/// </summary>
		public bool Dispatch(Action action)
		{
			action();
			return true;
		}

		public bool DispatchDelayed(TimeSpan delay, Action action)
		{
			// After the delay, the action runs on a thread-pool continuation rather than on the UI
			// thread as with MAUI's dispatcher. The true is returned at once, without waiting for
			// the action.
			Task.Delay(delay).ContinueWith(_ => action());
			return true;
		}

		public IDispatcherTimer CreateTimer() => new Timer();

		sealed class Timer : IDispatcherTimer
		{
			System.Threading.Timer? _timer;

			public TimeSpan Interval { get; set; }
			public bool IsRepeating { get; set; } = true;
			public bool IsRunning => _timer != null;
			public event EventHandler? Tick;

			public void Start()
			{
				Stop();
				// Tick is raised on a thread-pool thread of System.Threading.Timer, unlike MAUI's
				// dispatcher timer, which raises it on the UI thread. Two ticks can therefore
				// overlap when a handler runs longer than Interval.
				_timer = new System.Threading.Timer(_ =>
				{
					if (!IsRepeating) Stop();
					Tick?.Invoke(this, EventArgs.Empty);
				}, null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
			}

			public void Stop()
			{
				_timer?.Dispose();
				_timer = null;
			}
		}
	}
}
