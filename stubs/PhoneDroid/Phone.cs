// Phone stand-in for the older version, inside its own load context (a process of its own): launches WELRODEX.Droid's launcher activity on the main
// thread, does what Android's platform does for the pages (appearing, alerts, back), shows the current page as text and acts on the page objects.
using System.Collections;
using System.Reflection;
using System.Text;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace WELRODEX.PhoneDroid;

sealed class Phone
{
	const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	readonly string _data;
	readonly Action<string> _output;
	readonly ConsoleMainThread _main;
	readonly List<Page> _shown = [];
	readonly List<Dialog> _dialogs = [];
	readonly Dictionary<string, string> _webFiles = [];
	readonly HashSet<WebView> _scripted = [];
	int _webPages;
	Application _app;

	Phone(string data, Action<string> output)
	{
		_data = data;
		_output = output;
		Android.App.Application.HandOff = line => output("[phone] " + line);
		Android.OS.Process.Killed = () =>
		{
			output("[phone] the app ends (its process is killed)");
			Close();
		};
		Android.App.Activity.LastClosed = () =>
		{
			output("[phone] the app's activity closes: the home screen shows");
			Close();
		};
		ConsoleMainThread.Crashed = e => output("! the app failed: " + e.GetBaseException());
		FormsAppCompatActivity.ApplicationLoaded = (activity, app) =>
		{
			// As Android's platform does, the loaded app's page is shown at once, and a new main or modal page when it comes.
			_app = app;
			Sync();
			app.PropertyChanged += (sender, e) =>
			{
				if (e.PropertyName != nameof(Application.MainPage))
					return;
				// As Android's platform does on a new main page, the modal pages go with the old one.
				while (app.MainPage?.Navigation.ModalStack.Count > 0)
					app.MainPage.Navigation.PopModalAsync(false);
				_main.Post(Sync);
			};
			app.ModalPushed += (sender, e) => _main.Post(Sync);
			app.ModalPopped += (sender, e) => _main.Post(Sync);
		};
		_main = new ConsoleMainThread();
		Essentials.Install(output);
	}

	/// <summary>Starts the phone with the app's files under data: its launcher activity is created and started on the main thread.</summary>
	public static Phone Launch(string data, Action<string> output)
	{
		Environment.SetEnvironmentVariable("WELRODEX_DATA", data);
		Directory.CreateDirectory(data);
		var phone = new Phone(data, output);
		phone._main.Invoke(() =>
		{
			MessagingCenter.Subscribe<Page, AlertArguments>(phone, Page.AlertSignalName, (page, alert) =>
				phone.Open($"{alert.Title}: {alert.Message}", [alert.Accept, alert.Cancel], answer => alert.SetResult(answer != null && answer == alert.Accept)));
			MessagingCenter.Subscribe<Page, ActionSheetArguments>(phone, Page.ActionSheetSignalName, (page, sheet) =>
				phone.Open(sheet.Title, [.. sheet.Buttons ?? [], sheet.Destruction, sheet.Cancel], answer => sheet.SetResult(answer ?? sheet.Cancel)));
			MessagingCenter.Subscribe<Page, PromptArguments>(phone, Page.PromptSignalName, (page, prompt) =>
				phone.Open($"{prompt.Title}: {prompt.Message} (answer with: tap TEXT)", [prompt.Accept, prompt.Cancel], answer => prompt.SetResult(answer == null || answer == prompt.Cancel ? null : answer == prompt.Accept ? prompt.InitialValue : answer)));
			Activities.Launch();
			return true;
		});
		// Android lays the shown pages out again and again: here that is when pages appear and disappear.
		new Thread(() =>
		{
			while (!phone._main.IsStopped)
			{
				Thread.Sleep(50);
				phone._main.Post(phone.Sync);
			}
		}) { IsBackground = true }.Start();
		return phone;
	}

	/// <summary>Turns the phone off: its main thread ends and the app's work still in flight is dropped.</summary>
	public void Close() => _main.Stop();

	/// <summary>Whether the app has ended (its process killed, or the phone turned off).</summary>
	public bool Ended => _main.IsStopped;

	#region Pages

	/// <summary>The pages Android shows: the top modal page (else the main page), down through its navigation, flyout and tabs.</summary>
	IEnumerable<Page> ShownPages()
	{
		if (_app?.MainPage is not { } main)
			yield break;
		foreach (var page in Chain(main.Navigation.ModalStack.LastOrDefault() ?? main))
			yield return page;
	}

	static IEnumerable<Page> Chain(Page page)
	{
		if (page == null)
			yield break;
		yield return page;
		var inner = page switch
		{
			FlyoutPage flyout => Chain(flyout.Flyout).Concat(Chain(flyout.Detail)),
			NavigationPage navigation => Chain(navigation.CurrentPage),
			TabbedPage tabs => Chain(tabs.CurrentPage),
			CarouselPage carousel => Chain(carousel.CurrentPage),
			_ => []
		};
		foreach (var child in inner)
			yield return child;
	}

	/// <summary>On the main thread: pages that are no longer shown disappear, newly shown pages are enabled and appear.</summary>
	void Sync()
	{
		var shown = ShownPages().ToList();
		foreach (var gone in _shown.Except(shown).Reverse().ToList())
			gone.SendDisappearing();
		foreach (var page in shown)
		{
			// A page with a renderer is enabled: its pending alerts and busy signals go out.
			page.IsPlatformEnabled = true;
			if (_shown.Contains(page))
				continue;
			page.SendAppearing();
			if (page is not (NavigationPage or FlyoutPage or TabbedPage))
				_output($"[page] {page.GetType().Name}");
		}
		_shown.Clear();
		_shown.AddRange(shown);
	}

	/// <summary>The page the user sees: the top modal page, else the main page, down to the flyout's shown side, the navigation's top page or the tabs.</summary>
	public Page CurrentPage
	{
		get
		{
			var page = _app?.MainPage;
			page = page?.Navigation.ModalStack.LastOrDefault() ?? page;
			while (true)
			{
				switch (page)
				{
					case FlyoutPage flyout:
						page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
						break;
					case NavigationPage { CurrentPage: { } top }:
						page = top;
						break;
					case CarouselPage { CurrentPage: { } card }:
						page = card;
						break;
					default:
						return page;
				}
			}
		}
	}

	static PopupPage Popup => PopupNavigation.Instance.PopupStack.LastOrDefault();

	#endregion Pages

	#region Showing

	/// <summary>Waits until the app's work is idle and the shown text stops changing (nothing busy); returns it, and hands each text shown meanwhile to changed.</summary>
	public string Settle(int timeoutMs, Action<string> changed)
	{
		var text = Show();
		changed?.Invoke(text);
		var stable = 0;
		for (var waited = 0; waited < timeoutMs && stable < 15; waited += 100)
		{
			Thread.Sleep(100);
			var (next, idle) = Read();
			if (next != text)
				changed?.Invoke(next);
			stable = next == text && idle && !next.Contains("<busy>") ? stable + 1 : 0;
			text = next;
		}
		return text;
	}

	public string WaitFor(string text, int timeoutMs)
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

	/// <summary>The current page as text: its type, title, toolbar, tabs, the text of its visible elements, the open popup and dialog.</summary>
	public string Show() => Read().Text;

	/// <summary>The page as text, and whether no other work waited for the main thread meanwhile.</summary>
	(string Text, bool Idle) Read()
	{
		if (_main.IsStopped)
			return ("(the app has ended)\n", true);
		try
		{
			return _main.Invoke(() => (ShowPage(), _main.IsIdle), 5000);
		}
		catch (TimeoutException)
		{
			return ("(the app is busy)\n<busy>\n", false);
		}
	}

	string ShowPage()
	{
		var output = new StringBuilder();
		var page = CurrentPage;
		if (page == null)
			return "(nothing shown yet)\n";
		output.AppendLine($"== {page.GetType().Name}: {page.Title}");
		if (page.IsBusy)
			output.AppendLine("<busy>");
		foreach (var item in ToolbarItems(page))
			output.AppendLine($"[toolbar {ToolbarText(item)}]");
		if (page is TabbedPage tabs)
		{
			output.AppendLine("tabs: " + string.Join(" | ", tabs.Children.Select(c => c == tabs.CurrentPage ? $"*{c.Title}*" : c.Title)));
			page = Chain(tabs.CurrentPage).LastOrDefault() ?? tabs;
			output.AppendLine($"-- {page.GetType().Name}: {page.Title}");
			foreach (var item in page.ToolbarItems)
				output.AppendLine($"[toolbar {ToolbarText(item)}]");
		}
		foreach (var line in Elements(page).Select(Describe).Where(l => !string.IsNullOrWhiteSpace(l)))
			output.AppendLine(line);
		if (Popup is { } popup)
		{
			output.AppendLine($"-- popup {popup.GetType().Name}");
			foreach (var line in Elements(popup).Select(Describe).Where(l => !string.IsNullOrWhiteSpace(l)))
				output.AppendLine(line);
		}
		if (_dialogs.FirstOrDefault() is { } dialog)
			output.AppendLine($"** {dialog}");
		return output.ToString();
	}

	/// <summary>The toolbar items Android's action bar shows: the page's, and those of the navigation and flyout pages around it.</summary>
	static IEnumerable<ToolbarItem> ToolbarItems(Page page)
	{
		for (Element element = page; element is Page shown; element = element.Parent)
			foreach (var item in shown.ToolbarItems)
				yield return item;
	}

	string Describe(Element element) => element switch
	{
		Label label => label.FormattedText?.ToString() is { Length: > 0 } formatted ? formatted : label.Text,
		Button button => $"[{button.Text}]",
		ImageButton image => $"[image {image.Source}]",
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
		TextCell cell => string.IsNullOrEmpty(cell.Detail) ? cell.Text : $"{cell.Text}: {cell.Detail}",
		SwitchCell cell => $"({(cell.On ? "on" : "off")}) {cell.Text}",
		EntryCell cell => $"{{{cell.Label} {cell.Placeholder}: {cell.Text}}}",
		Image image when image.Source != null => $"<image {image.Source}>",
		Xamarin.Forms.Maps.Map { VisibleRegion: { } region } => $"<map at {region.Center.Latitude:0.####},{region.Center.Longitude:0.####} {region.LatitudeDegrees:0.####}° high>",
		Xamarin.Forms.Maps.Pin pin => $"<pin {pin.Label} at {pin.Position.Latitude:0.####},{pin.Position.Longitude:0.####}>",
		_ => null
	};

	string WriteWebPage(WebView web)
	{
		if (_scripted.Add(web))
			// Android's web view runs the app's scripts; this one has no JS engine: a script is written out and returns nothing.
			((IWebViewController)web).EvaluateJavaScriptRequested += script =>
			{
				_output($"[js] {(script.Length > 300 ? script[..300] + "…" : script)}");
				return Task.FromResult<string>(null);
			};
		if (Activities.Native(web) is { Data: null, Url: { } loaded })
			return loaded;
		switch (web.Source)
		{
			case HtmlWebViewSource html:
				// The same HTML keeps its file, so a page that shows it again reads the same (and settles).
				if (_webFiles.TryGetValue(html.Html ?? string.Empty, out var written))
					return written;
				var folder = Directory.CreateDirectory(Path.Combine(_data, "web")).FullName;
				var file = Path.Combine(folder, $"page{++_webPages % 50}.html");
				foreach (var stale in _webFiles.Where(f => f.Value == file).ToList())
					_webFiles.Remove(stale.Key);
				File.WriteAllText(file, (string.IsNullOrEmpty(html.BaseUrl) ? string.Empty : $"<base href=\"{html.BaseUrl}\">\n") + html.Html);
				return _webFiles[html.Html ?? string.Empty] = file;
			case UrlWebViewSource url:
				return url.Url;
			default:
				return "(empty)";
		}
	}

	/// <summary>The visible elements under root in reading order, with the cells and item views of its lists.</summary>
	IEnumerable<Element> Elements(Element root)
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
			case ListView list:
				if (list.Header is View header)
					yield return header;
				var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
				if (list.IsGroupingEnabled)
				{
					for (var group = 0; group < cells.Count; group++)
					{
						var groupCells = cells.GetGroup(group);
						if (groupCells.HeaderContent is { } groupHeader)
							yield return groupHeader;
						foreach (var cell in groupCells)
							yield return cell;
					}
				}
				else
				{
					foreach (var cell in cells)
						yield return cell;
				}
				if (list.Footer is View footer)
					yield return footer;
				break;
			case TableView table:
				foreach (var cell in table.Root.SelectMany(section => section))
					yield return cell;
				break;
			case WELRODEX.Forms.Components.WelrodexMap map:
				foreach (var pin in map.CustomPins)
					yield return pin;
				break;
			case ViewCell cell:
				if (cell.View != null)
					yield return cell.View;
				break;
			case ItemsView items:
				foreach (var view in ItemViews(items))
					yield return view;
				break;
			case Page:
			case Layout:
				foreach (var child in ((IElementController)element).LogicalChildren)
					yield return child;
				break;
		}
	}

	readonly Dictionary<(object, object), View> _itemViews = new(ReferenceTuple.Comparer);

	IEnumerable<View> ItemViews(ItemsView items)
	{
		if (items is StructuredItemsView { Header: View header })
			yield return header;
		var list = items.ItemsSource?.Cast<object>().ToList() ?? [];
		if (list.Count == 0 && items.EmptyView is View empty)
			yield return empty;
		foreach (var item in list)
		{
			if (items is GroupableItemsView { IsGrouped: true } grouped && item is IEnumerable group)
			{
				yield return ItemView(items, item, grouped.GroupHeaderTemplate);
				foreach (var member in group)
					yield return ItemView(items, member, items.ItemTemplate);
			}
			else
				yield return ItemView(items, item, items.ItemTemplate);
		}
	}

	View ItemView(ItemsView items, object item, DataTemplate template)
	{
		if (_itemViews.TryGetValue((items, item), out var cached))
			return cached;
		if (template is DataTemplateSelector selector)
			template = selector.SelectTemplate(item, items);
		var view = template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
		view.BindingContext = item;
		view.Parent = items;
		return _itemViews[(items, item)] = view;
	}

	#endregion Showing

	#region Touching

	/// <summary>Taps the element whose text is, or else contains, the given text (an open dialog's button first, then the popup's, the toolbar's, a tab).</summary>
	public void Tap(string text) => _main.Invoke(() =>
	{
		if (_dialogs.FirstOrDefault() is { } dialog)
		{
			_dialogs.Remove(dialog);
			dialog.Answer(text);
			return true;
		}
		var page = CurrentPage ?? throw new InvalidOperationException("no page is shown");
		if (Popup is { } popup)
		{
			Activate(Find(Elements(popup).ToList(), text) ?? throw new InvalidOperationException($"nothing in the popup shows \"{text}\""));
			return true;
		}
		var tabs = page as TabbedPage;
		if (tabs?.Children.FirstOrDefault(c => c.Title == text) is { } tab)
		{
			tabs.CurrentPage = tab;
			return true;
		}
		var shown = tabs == null ? page : Chain(tabs.CurrentPage).LastOrDefault() ?? tabs;
		if (ToolbarItems(shown).FirstOrDefault(i => ToolbarText(i) == text) is { } item)
		{
			((IMenuItemController)item).Activate();
			return true;
		}
		Activate(Find(Elements(shown).ToList(), text) ?? throw new InvalidOperationException($"nothing shows \"{text}\""));
		return true;
	});

	Element Find(List<Element> elements, string text) =>
		elements.FirstOrDefault(e => Describe(e)?.Trim('[', ']') == text)
		?? elements.FirstOrDefault(e => Describe(e)?.Contains(text, StringComparison.OrdinalIgnoreCase) == true);

	static string ToolbarText(ToolbarItem item) => string.IsNullOrEmpty(item.Text) ? item.IconImageSource?.ToString() : item.Text;

	void Activate(Element target)
	{
		switch (target)
		{
			case Button button:
				button.SendClicked();
				return;
			case ImageButton image:
				image.SendClicked();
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
			case WELRODEX.Forms.Components.WelrodexMapPin pin:
				// As Android's map does: the pin's info window is tapped (WELRODEX.Droid's map renderer hands it to the map).
				ShownElements().OfType<WELRODEX.Forms.Components.WelrodexMap>().First(m => m.CustomPins.Contains(pin)).OnCalloutActionTapped?.Invoke(pin);
				return;
		}
		for (var element = target; element != null; element = element.Parent)
		{
			if (element is Cell cell)
			{
				if (cell.Parent is ListView list)
				{
					// As Android's list does: the row is selected and tapped.
					var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
					var (group, index) = cells.GetGroupAndIndexOfItem(cell.BindingContext);
					if (list.IsGroupingEnabled)
						list.NotifyRowTapped(group, index, cell);
					else
						list.NotifyRowTapped(index, cell);
				}
				else
					typeof(Cell).GetMethod("OnTapped", Instance)!.Invoke(cell, null);
				return;
			}
			if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is { } tap)
			{
				tap.SendTapped(view);
				return;
			}
			if (element.Parent is SelectableItemsView selectable && _itemViews.ContainsValue(element as View))
			{
				if (selectable.SelectionMode == SelectionMode.Multiple)
					selectable.SelectedItems.Add(element.BindingContext);
				else
				{
					selectable.SelectedItem = null;
					selectable.SelectedItem = element.BindingContext;
				}
				return;
			}
		}
		if (target is PopupPage popup)
		{
			popup.SendBackgroundClick();
			return;
		}
		throw new InvalidOperationException($"{target.GetType().Name} takes no tap");
	}

	Element[] ShownElements() => Elements((Element)Popup ?? (CurrentPage is TabbedPage tabs ? Chain(tabs.CurrentPage).LastOrDefault() ?? tabs : CurrentPage)).ToArray();

	/// <summary>Types text into the field whose placeholder (or the label before it) names it, and completes it (a search bar searches).</summary>
	public void Enter(string field, string text) => _main.Invoke(() =>
	{
		var elements = ShownElements();
		InputView input = elements.OfType<InputView>().FirstOrDefault(i => Placeholder(i)?.Contains(field, StringComparison.OrdinalIgnoreCase) == true || i.AutomationId == field
			|| (i is SearchBar && field.Equals("search", StringComparison.OrdinalIgnoreCase)));
		if (input == null)
		{
			var label = Array.FindIndex(elements, e => e is Label l && Describe(l)?.Contains(field, StringComparison.OrdinalIgnoreCase) == true);
			input = label < 0 ? null : elements.Skip(label + 1).OfType<InputView>().FirstOrDefault();
		}
		if (input != null)
		{
			input.Text = text;
			if (input is SearchBar search)
				search.OnSearchButtonPressed();
			else if (input is Entry entry)
				entry.SendCompleted();
			return true;
		}
		var cell = elements.OfType<EntryCell>().FirstOrDefault(c => $"{c.Label} {c.Placeholder}".Contains(field, StringComparison.OrdinalIgnoreCase))
			?? throw new InvalidOperationException($"no field \"{field}\"");
		cell.Text = text;
		cell.SendCompleted();
		return true;
	});

	static string Placeholder(InputView input) => input switch
	{
		Entry entry => entry.Placeholder,
		Editor editor => editor.Placeholder,
		SearchBar search => search.Placeholder,
		_ => input.Placeholder
	};

	/// <summary>Picks an item of the picker whose title names it, else of the picker (or the date, in a date picker) after the label naming it.</summary>
	public void Pick(string field, string item) => _main.Invoke(() =>
	{
		var elements = ShownElements();
		var label = Array.FindIndex(elements, e => e is Label l && Describe(l)?.Contains(field, StringComparison.OrdinalIgnoreCase) == true);
		var after = label < 0 ? null : elements.Skip(label + 1).FirstOrDefault(e => e is Picker or DatePicker);
		var picker = elements.OfType<Picker>().FirstOrDefault(p => p.Title?.Contains(field, StringComparison.OrdinalIgnoreCase) == true) ?? after as Picker;
		if (picker == null)
		{
			var date = after as DatePicker ?? throw new InvalidOperationException($"no picker \"{field}\"");
			date.Date = DateTime.Parse(item, System.Globalization.CultureInfo.InvariantCulture);
			return true;
		}
		var index = picker.Items.IndexOf(item);
		picker.SelectedIndex = index >= 0 ? index : throw new InvalidOperationException($"no item \"{item}\" in \"{field}\"");
		return true;
	});

	/// <summary>A link tapped inside the current page's web view: through the web view's Android client, as Android's web view sends it; what the client leaves, the web view's Navigating event gets.</summary>
	public void Link(string url) => _main.Invoke(() =>
	{
		// As Android's web view canonicalizes a URL, its scheme comes lower-cased (talraFen:// arrives as talrafen://).
		url = url.IndexOf(':') is > 0 and var colon ? url[..colon].ToLowerInvariant() + url[colon..] : url;
		// A web view behind an open drawer still sends its page's links.
		var web = ShownElements().OfType<WebView>().FirstOrDefault() ?? ShownPages().SelectMany(Elements).OfType<WebView>().FirstOrDefault() ?? throw new InvalidOperationException("no web view on this page");
		if (Activities.ClientTakes(web, url, out var native))
			return true;
		var args = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, web.Source, url);
		web.SendNavigating(args);
		if (args.Cancel)
			return true;
		if (native != null)
			native.LoadUrl(url);
		else
			web.Source = new UrlWebViewSource { Url = url };
		return true;
	});

	/// <summary>Android's back button: an open dialog, the popup, then the page's own handling (navigation, flyout), then the modal stack.</summary>
	public void Back() => _main.Invoke(() =>
	{
		if (_dialogs.FirstOrDefault() is { } dialog)
		{
			_dialogs.Remove(dialog);
			dialog.Answer(null);
			return true;
		}
		if (Popup is { } popup)
		{
			if (!popup.SendBackButtonPressed())
				PopupNavigation.Instance.RemovePageAsync(popup);
			return true;
		}
		var main = _app?.MainPage;
		var top = main?.Navigation.ModalStack.LastOrDefault() ?? main;
		if (top == null || top.SendBackButtonPressed())
			return true;
		if (main.Navigation.ModalStack.Count > 0)
			main.Navigation.PopModalAsync();
		else if (Android.App.Activity.Stack.LastOrDefault() is { } activity)
		{
			// Nothing in the app takes the back: its activity closes, as Android closes it.
			activity.OnBackPressed();
		}
		return true;
	});

	/// <summary>Opens or closes the flyout (the master of a MasterDetailPage).</summary>
	public void Menu() => _main.Invoke(() =>
	{
		var main = _app?.MainPage;
		var flyout = Chain(main?.Navigation.ModalStack.LastOrDefault() ?? main).OfType<FlyoutPage>().FirstOrDefault()
			?? throw new InvalidOperationException("no menu on this page");
		flyout.IsPresented = !flyout.IsPresented;
		return true;
	});

	/// <summary>The shown list's pull-to-refresh, as Android's swipe-refresh layout sends it to the list.</summary>
	public void Refresh() => _main.Invoke(() =>
	{
		var list = ShownElements().OfType<ListView>().FirstOrDefault(l => l.IsPullToRefreshEnabled) ?? throw new InvalidOperationException("no list to pull on this page");
		((IListViewController)list).SendRefreshing();
		return true;
	});

	/// <summary>The next photo the camera takes or the album gives.</summary>
	public void Photo(string file) => Plugin.Media.MediaImplementation.PhotoFiles.Enqueue(Path.GetFullPath(file));

	#endregion Touching

	#region Dialogs

	sealed class Dialog(string text, string[] buttons, Action<string> answer)
	{
		public void Answer(string button) => answer(button);

		public override string ToString() => $"{text} " + string.Join(" ", buttons.Where(b => b != null).Select(b => $"[{b}]"));
	}

	void Open(string text, string[] buttons, Action<string> answer)
	{
		var dialog = new Dialog(text, buttons, answer);
		_dialogs.Add(dialog);
		_output($"[dialog] {dialog}");
	}

	#endregion Dialogs

	sealed class ReferenceTuple : IEqualityComparer<(object, object)>
	{
		public static readonly ReferenceTuple Comparer = new();

		public bool Equals((object, object) x, (object, object) y) => ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);

		public int GetHashCode((object, object) obj) => HashCode.Combine(System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj.Item1), System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj.Item2));
	}
}
