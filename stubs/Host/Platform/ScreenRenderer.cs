// Stand-in for the Android host: what the phone's screen would show, as text. Walks the page on top (navigation and
// modal stacks, flyout, tabs) and prints the visible elements; each element the user can act on gets a number.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MiteDex.Host
{
    /// <summary>
    /// One element on the screen the user can act on: <c>tap</c>, <c>type</c>, <c>pick</c> or <c>toggle</c>.
    /// </summary>
    public sealed class ScreenItem
    {
        public int Index { get; internal set; }
        public string Kind { get; internal set; }
        public string Name { get; internal set; }
        public string Text { get; internal set; }
        public Element Element { get; internal set; }
        internal Action Tap;
        internal Action<string> Type;
        internal Action<string> Pick;
        internal Action Toggle;
        internal bool Disabled;

        public override string ToString() => $"[{Index}] {Kind} {Name} {Text}".Trim();
    }

    /// <summary>
    /// Renders the current screen of an Application as text.
    /// </summary>
    internal sealed class ScreenRenderer
    {
        #region Fields
        private static readonly ConditionalWeakTable<ItemsView, Dictionary<(object, DataTemplate), View>> _ItemViews =
            new ConditionalWeakTable<ItemsView, Dictionary<(object, DataTemplate), View>>();
        private static readonly ConditionalWeakTable<ItemsView, IEnumerable> _ItemSources = new ConditionalWeakTable<ItemsView, IEnumerable>();
        private readonly List<string> _lines = new List<string>();
        private readonly List<string> _texts = new List<string>();
        #endregion Fields

        #region Properties
        public List<ScreenItem> Items { get; } = new List<ScreenItem>();
        public List<CarouselView> Carousels { get; } = new List<CarouselView>();
        #endregion Properties

        #region Pages
        /// <summary>The page on top: the modal stack's top, else MainPage.</summary>
        internal static Page TopPage(Application app)
        {
            var main = app?.MainPage;
            var modals = main?.Navigation.ModalStack;
            return modals != null && modals.Count > 0 ? modals[modals.Count - 1] : main;
        }

        /// <summary>The pages a phone has on screen (the flyout and its detail both count): these get Appearing.</summary>
        internal static IEnumerable<Page> ShownPages(Page page)
        {
            if (page == null)
                yield break;
            yield return page;
            var inner = page is FlyoutPage fp ? new[] { fp.Flyout, fp.Detail }
                : page is IPageContainer<Page> pc ? new[] { pc.CurrentPage } : new Page[0];
            foreach (var p in inner.SelectMany(ShownPages))
                yield return p;
        }

        /// <summary>From the top page down to the page in front (the flyout when presented, else the detail).</summary>
        internal static List<Page> FrontChain(Page page)
        {
            var chain = new List<Page>();
            while (page != null && !chain.Contains(page))
            {
                chain.Add(page);
                page = page is FlyoutPage fp ? (fp.IsPresented ? fp.Flyout : fp.Detail)
                    : page is IPageContainer<Page> pc ? pc.CurrentPage : null;
            }
            return chain;
        }

        public string Render(Application app)
        {
            var top = TopPage(app);
            if (top == null)
                return "== (no page)";
            var chain = FrontChain(top);
            var modal = top != app.MainPage;
            _lines.Add("== " + string.Join(" > ", chain.Select(p => p.GetType().Name + (string.IsNullOrEmpty(p.Title) ? "" : $" \"{p.Title}\"")))
                + (modal ? "  (modal)" : ""));
            foreach (var page in chain)
            {
                if (page is FlyoutPage fp)
                    _lines.Add(fp.IsPresented ? "  (menu open: `menu` closes it)" : "  (`menu` opens the menu)");
                if (page is NavigationPage np && np.StackDepth > 1)
                    _lines.Add("  (`back` goes back)");
                if (page is MultiPage<Page> mp)
                    foreach (var child in mp.Children)
                        Add(1, "Tab", child, Quote(child.Title) + (child == mp.CurrentPage ? " (current)" : ""), () => mp.CurrentPage = child);
                foreach (var tool in page.ToolbarItems)
                    Add(1, "Toolbar", tool, Quote(tool.Text), ((IMenuItemController)tool).Activate, !tool.IsEnabled);
            }
            var front = chain[chain.Count - 1];
            if (front.IsBusy)
                _lines.Add("  (busy)");
            foreach (var child in ((IElementController)front).LogicalChildren)
                Walk(child, 1);
            return string.Join(Environment.NewLine, _lines);
        }
        #endregion Pages

        #region Walk
        /// <summary>Exceptions the app's templates, bindings or converters threw while the screen was drawn.</summary>
        public List<Exception> Errors { get; } = new List<Exception>();

        private void Walk(Element e, int depth)
        {
            try
            {
                WalkElement(e, depth);
            }
            catch (Exception ex)
            {
                Errors.Add(ex);
                _lines.Add($"{Indent(depth)}! {e?.GetType().Name} could not be shown: {ex.GetType().Name}: {ex.Message}");
            }
        }

        /// <summary>A child of a grid row whose height is set to 0 takes no room on a phone: it is not shown.</summary>
        private static bool InZeroHeightRow(VisualElement e) => e.Parent is Grid grid && Grid.GetRow(e) < grid.RowDefinitions.Count
            && grid.RowDefinitions[Grid.GetRow(e)].Height is { IsAbsolute: true, Value: 0 };

        private void WalkElement(Element e, int depth)
        {
            if (e is Picker shownOrHidden)
            {
                shownOrHidden.FocusChangeRequested -= OpenPickerOnFocus;
                shownOrHidden.FocusChangeRequested += OpenPickerOnFocus;
            }
            if (e is VisualElement ve && (!ve.IsVisible || InZeroHeightRow(ve)))
                return;
            var taps = TapsOf(e as View);
            switch (e)
            {
                case Label label:
                    RenderLabel(label, depth, taps);
                    return;
                case Button button:
                    _texts.Add(button.Text);
                    // Only SendClicked runs here. A finger on a phone also raises Pressed and
                    // Released around the click.
                    Add(depth, "Button", button, Quote(button.Text), () => ((IButtonController)button).SendClicked());
                    return;
                case ImageButton button:
                    Add(depth, "ImageButton", button, SourceName(button.Source), () => ((IButtonController)button).SendClicked());
                    return;
                case InputView input:
                    RenderInput(input, depth);
                    return;
                case Switch sw:
                    Add(depth, "Switch", sw, sw.IsToggled ? "on" : "off", null).Toggle = () => sw.IsToggled = !sw.IsToggled;
                    return;
                case CheckBox box:
                    Add(depth, "CheckBox", box, box.IsChecked ? "checked" : "unchecked", null).Toggle = () => box.IsChecked = !box.IsChecked;
                    return;
                case Picker picker:
                    RenderPicker(picker, depth);
                    return;
                case DatePicker date:
                    Add(depth, "DatePicker", date, date.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), null).Pick =
                        text => date.Date = DateTime.Parse(text, CultureInfo.InvariantCulture);
                    return;
                case TimePicker time:
                    Add(depth, "TimePicker", time, time.Time.ToString(@"hh\:mm"), null).Pick = text => time.Time = TimeSpan.Parse(text, CultureInfo.InvariantCulture);
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning)
                        _lines.Add(Indent(depth) + "(loading)");
                    return;
                case Image image:
                    if (taps.Count > 0)
                        Add(depth, "Image", image, SourceName(image.Source), () => SendTaps(image, taps));
                    else if (image.Source != null)
                        _lines.Add($"{Indent(depth)}Image{(NameOf(image) != null ? " " + NameOf(image) : "")}: {SourceName(image.Source)}");
                    // A photo file in a list row is what the row shows.
                    if (image.Source is FileImageSource photo)
                        _texts.Add("Image " + photo.File);
                    return;
                case ListView list:
                    RenderListView(list, depth);
                    return;
                case ItemsView items:
                    RenderItemsView(items, depth);
                    return;
            }
            var children = Uncovered(e);
            var overlays = e is Layout ? children.OfType<BoxView>().Where(b => b.IsVisible && TapsOf(b).Count > 0).ToList() : null;
            if (overlays?.Count == 1)
            {
                // A tap area laid over its siblings (a custom button): the layout is the button, named as its control.
                var box = overlays[0];
                var owner = NameOf(e) == null && e.Parent is View parent && NameOf(parent) != null ? parent : e;
                Container(depth, NameOf(owner) != null ? owner.GetType().Name : "Tap", owner, () => SendTaps(box, TapsOf(box)),
                    () => WalkAll(children.Where(c => c != box), depth + 1), IsDisabled(box));
            }
            else if (taps.Count > 0)
                Container(depth, e is BoxView || e is Layout && NameOf(e) == null ? "Tap" : e.GetType().Name, e, () => SendTaps((View)e, taps), () => WalkAll(children, depth + 1));
            else
                WalkAll(children, depth);
        }

        /// <summary>
        /// The children that are not drawn over: in an AbsoluteLayout, a child filling the whole layout (not moved,
        /// scaled or faded) hides the children before it.
        /// </summary>
        private static List<Element> Uncovered(Element e)
        {
            var children = ((IElementController)e).LogicalChildren.ToList();
            if (!(e is AbsoluteLayout))
                return children;
            var cover = children.FindLastIndex(c => c is View v && v.IsVisible && !v.InputTransparent && v.Opacity > 0.99 && Math.Abs(v.Scale - 1) < 0.01
                && Math.Abs(v.TranslationX) < 1 && Math.Abs(v.TranslationY) < 1 && AbsoluteLayout.GetLayoutFlags(v).HasFlag(AbsoluteLayoutFlags.SizeProportional)
                && AbsoluteLayout.GetLayoutBounds(v).Width >= 1 && AbsoluteLayout.GetLayoutBounds(v).Height >= 1);
            return cover > 0 ? children.Skip(cover).ToList() : children;
        }

        private void WalkAll(IEnumerable<Element> children, int depth)
        {
            foreach (var child in children.ToList())
                Walk(child, depth);
        }

        private void RenderLabel(Label label, int depth, List<TapGestureRecognizer> taps)
        {
            var spans = label.FormattedText?.Spans;
            var text = spans != null ? string.Concat(spans.Select(s => s.Text)) : label.Text;
            if (IsIcon(text) && taps.Count == 0)
                return;
            text = IsIcon(text) ? "(icon)" : new string(text.Where(c => c < '\uE000' || c > '\uF8FF').ToArray()).Replace("\r", "").Replace("\n", " / ").Trim();
            _texts.Add(text);
            if (taps.Count > 0)
                Add(depth, "Label", label, Quote(text), () => SendTaps(label, taps));
            else
                _lines.Add(Indent(depth) + text);
            foreach (var span in spans ?? Enumerable.Empty<Span>())
            {
                var spanTaps = span.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                if (spanTaps.Count > 0)
                    Add(depth + 1, "Link", span, Quote(span.Text), () => SendTaps(label, spanTaps));
            }
        }

        private void RenderInput(InputView input, int depth)
        {
            var placeholder = (input as Entry)?.Placeholder ?? (input as Editor)?.Placeholder ?? (input as SearchBar)?.Placeholder;
            var password = input is Entry entry && entry.IsPassword;
            var text = input.Text ?? "";
            var shown = password ? new string('*', text.Length) : text;
            var item = Add(depth, input.GetType().Name, input,
                Quote(shown) + (text.Length == 0 && !string.IsNullOrEmpty(placeholder) && NameOf(input) != null ? $" ({placeholder})" : "")
                + (input.IsReadOnly ? " (read-only)" : ""), null, name: placeholder);
            // On a phone, Completed comes only when the user presses the keyboard's action key
            // (for an Editor, when it loses focus), and a SearchBar searches only on its search
            // key. Here every typed value triggers all of these at once.
            item.Type = value =>
            {
                // A phone ignores typing in a read-only field; here typing into one throws.
                if (input.IsReadOnly)
                    throw new ArgumentException("that field is read-only");
                input.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                input.Text = value;
                input.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                (input as Entry)?.SendCompleted();
                (input as Editor)?.SendCompleted();
                (input as SearchBar)?.OnSearchButtonPressed();
            };
        }

        private void RenderPicker(Picker picker, int depth)
        {
            var items = picker.Items.ToList();
            var shownItems = string.Join(" | ", items.Take(12)) + (items.Count > 12 ? $" | ...(+{items.Count - 12})" : "");
            var selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < items.Count ? Quote(items[picker.SelectedIndex]) : "(none)";
            var item = Add(depth, "Picker", picker, $"{selected} [{shownItems}]", null, name: picker.Title);
            item.Pick = text =>
            {
                var index = Choose(items, text);
                if (index < 0)
                    throw new ArgumentException($"no item '{text}' in the picker");
                // Pick sets the choice directly, with no dialog and no focus change. On a phone
                // the choice goes through the picker's dialog, which focuses the picker.
                picker.SelectedIndex = index;
            };
        }

        /// <summary>As on Android, Focus() on a Picker (shown or hidden) opens its choice dialog; `back` cancels it.</summary>
        private static void OpenPickerOnFocus(object sender, VisualElement.FocusRequestArgs args)
        {
            var picker = (Picker)sender;
            if (!args.Focus)
                return;
            args.Result = true;
            picker.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            var items = picker.Items.ToList();
            HostPlatform.Dialogs.Show("Picker", picker.Title, null, items.ToArray(), false, answer =>
            {
                if (answer != null)
                    picker.SelectedIndex = items.IndexOf(answer);
                picker.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            });
        }

        /// <summary>Index of the item the user meant: same text, else #k (k-th), else the one item containing the text.</summary>
        internal static int Choose(IList<string> items, string text)
        {
            var index = items.ToList().FindIndex(i => string.Equals(i?.Trim(), text.Trim(), StringComparison.OrdinalIgnoreCase));
            if (index < 0 && text.StartsWith("#") && int.TryParse(text.Substring(1), out var k) && k >= 1 && k <= items.Count)
                index = k - 1;
            if (index < 0)
            {
                var containing = items.Select((s, i) => (s, i)).Where(p => p.s?.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
                if (containing.Count == 1)
                    index = containing[0].i;
            }
            return index;
        }
        #endregion Walk

        #region Lists
        private void RenderListView(ListView list, int depth)
        {
            var controller = (IListViewController)list;
            if (controller.HeaderElement != null)
                Walk(controller.HeaderElement, depth);
            var templated = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (var g = 0; g < templated.Count; g++)
                {
                    var group = templated.GetGroup(g);
                    if (group.HeaderContent != null)
                        RenderCell(group.HeaderContent, depth);
                    else if (!string.IsNullOrEmpty(group.Name))
                        _lines.Add(Indent(depth) + group.Name);
                    for (var i = 0; i < group.Count; i++)
                        RenderRow(list, group[i], g, i, depth + 1);
                }
            }
            else
            {
                for (var i = 0; i < templated.Count; i++)
                    RenderRow(list, templated[i], -1, i, depth);
            }
            if (controller.FooterElement != null)
                Walk(controller.FooterElement, depth);
        }

        private void RenderRow(ListView list, Cell cell, int group, int index, int depth)
        {
            var controller = (IListViewController)list;
            Action tap = () =>
            {
                if (group < 0)
                    controller.NotifyRowTapped(index, cell);
                else
                    controller.NotifyRowTapped(group, index, cell);
            };
            var selected = list.SelectedItem != null && ReferenceEquals(list.SelectedItem, cell.BindingContext) ? "Row (selected)" : "Row";
            Container(depth, selected, cell, cell.IsEnabled && (list.SelectionMode != ListViewSelectionMode.None || HasItemTapped(list)) ? tap : null,
                () =>
                {
                    RenderCell(cell, depth + 1);
                    // The row's context actions (press and hold on a phone).
                    foreach (var action in cell.ContextActions)
                        Add(depth + 1, "Hold", action, Quote(action.Text), ((IMenuItemController)action).Activate, !action.IsEnabled);
                });
        }

        private static bool HasItemTapped(ListView list) =>
            typeof(ListView).GetField("ItemTapped", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(list) != null;

        private void RenderCell(Cell cell, int depth)
        {
            switch (cell)
            {
                case ViewCell vc when vc.View != null:
                    Walk(vc.View, depth);
                    break;
                case TextCell tc:
                    foreach (var text in new[] { tc.Text, tc.Detail }.Where(t => !string.IsNullOrEmpty(t)))
                    {
                        _texts.Add(text);
                        _lines.Add(Indent(depth) + text);
                    }
                    break;
                case SwitchCell sc:
                    Add(depth, "Switch", sc, Quote(sc.Text) + (sc.On ? " on" : " off"), null).Toggle = () => sc.On = !sc.On;
                    break;
                case EntryCell ec:
                    Add(depth, "Entry", ec, Quote(ec.Text) + $" ({ec.Label})", null).Type = value => { ec.Text = value; ec.SendCompleted(); };
                    break;
            }
        }

        private void RenderItemsView(ItemsView view, int depth)
        {
            var structured = view as StructuredItemsView;
            var cache = _ItemViews.GetValue(view, _ => new Dictionary<(object, DataTemplate), View>(new SameItem()));
            var used = new HashSet<(object, DataTemplate)>(new SameItem());
            // As a phone's renderer, a new ItemsSource gets new item views (bound afresh).
            if (_ItemSources.TryGetValue(view, out var source) && !ReferenceEquals(source, view.ItemsSource))
            {
                foreach (var old in cache.Values)
                    view.RemoveLogicalChild(old);
                cache.Clear();
            }
            _ItemSources.AddOrUpdate(view, view.ItemsSource);
            View Cached(object item, DataTemplate template)
            {
                var key = (item, template);
                used.Add(key);
                if (!cache.TryGetValue(key, out var itemView))
                    cache[key] = itemView = ItemView(view, item, template);
                return itemView;
            }
            void Loose(object content, DataTemplate template)
            {
                if (content is View v)
                    Walk(v, depth);
                else if (content != null && template != null)
                    Walk(Cached(content, template), depth);
                else if (content != null)
                    _lines.Add(Indent(depth) + content);
            }
            void Row(object item, DataTemplate template, int rowDepth, bool selectable)
            {
                var select = selectable ? view as SelectableItemsView : null;
                Action tap = null;
                if (select != null && select.SelectionMode != SelectionMode.None)
                    tap = () =>
                    {
                        if (select.SelectionMode == SelectionMode.Single)
                            select.SelectedItem = item;
                        else if (!select.SelectedItems.Remove(item))
                            select.SelectedItems.Add(item);
                    };
                var kind = select != null && (Equals(select.SelectedItem, item) || select.SelectedItems?.Contains(item) == true) ? "Item (selected)" : "Item";
                if (template == null)
                    Container(rowDepth, kind, null, tap, () => { _texts.Add(item?.ToString()); _lines.Add(Indent(rowDepth + 1) + item); });
                else
                {
                    var itemView = Cached(item, template);
                    Container(rowDepth, kind, itemView, tap, () => Walk(itemView, tap != null ? rowDepth + 1 : rowDepth));
                }
            }

            Loose(structured?.Header, structured?.HeaderTemplate);
            var items = view.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            if (items.Count == 0)
                Loose(view.EmptyView, view.EmptyViewTemplate);
            else if (view is CarouselView carousel)
            {
                Carousels.Add(carousel);
                // As the phone's renderer: the current item decides the position shown.
                var position = items.IndexOf(carousel.CurrentItem);
                position = position >= 0 ? position : Math.Max(0, Math.Min(carousel.Position, items.Count - 1));
                if (carousel.Position != position)
                    carousel.Position = position;
                _lines.Add(Indent(depth) + $"Carousel {position + 1}/{items.Count} (`swipe left` / `swipe right`)");
                Row(items[position], view.ItemTemplate, depth + 1, false);
            }
            else if (view is GroupableItemsView grouped && grouped.IsGrouped)
            {
                foreach (var group in items)
                {
                    if (grouped.GroupHeaderTemplate != null)
                        Walk(Cached(group, grouped.GroupHeaderTemplate), depth);
                    foreach (var item in (group as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>())
                        Row(item, view.ItemTemplate, depth + 1, true);
                    if (grouped.GroupFooterTemplate != null)
                        Walk(Cached(group, grouped.GroupFooterTemplate), depth);
                }
            }
            else
            {
                // Every item gets its view, template and bindings at once. A phone's
                // CollectionView creates views only for the rows in sight, as it scrolls.
                foreach (var item in items)
                    Row(item, view.ItemTemplate, depth, true);
            }
            Loose(structured?.Footer, structured?.FooterTemplate);
            foreach (var gone in cache.Keys.Where(k => !used.Contains(k)).ToList())
            {
                view.RemoveLogicalChild(cache[gone]);
                cache.Remove(gone);
            }
        }

        /// <summary>Creates an item's view from its template (or template selector), bound to the item.</summary>
        private static View ItemView(ItemsView view, object item, DataTemplate template)
        {
            var chosen = template is DataTemplateSelector selector ? selector.SelectTemplate(item, view) : template;
            var content = chosen.CreateContent();
            var itemView = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
            itemView.BindingContext = item;
            view.AddLogicalChild(itemView);
            return itemView;
        }

        /// <summary>Items are the same when they are the same object (or equal values) under the same template.</summary>
        private sealed class SameItem : IEqualityComparer<(object, DataTemplate)>
        {
            public bool Equals((object, DataTemplate) a, (object, DataTemplate) b) =>
                ReferenceEquals(a.Item2, b.Item2) && (a.Item1 is ValueType || a.Item1 is string ? Equals(a.Item1, b.Item1) : ReferenceEquals(a.Item1, b.Item1));

            public int GetHashCode((object, DataTemplate) k) =>
                (k.Item1 is ValueType || k.Item1 is string ? k.Item1.GetHashCode() : RuntimeHelpers.GetHashCode(k.Item1)) ^ RuntimeHelpers.GetHashCode(k.Item2);
        }
        #endregion Lists

        #region Helpers
        /// <summary>
        /// A row or a tappable container. When nothing inside it can be acted on, it prints as one line with its texts;
        /// otherwise as a header line with its content below.
        /// </summary>
        private void Container(int depth, string kind, Element element, Action tap, Action walkChildren, bool disabled = false)
        {
            ScreenItem item = tap != null ? Add(depth, kind, element, null, tap, disabled) : null;
            var header = _lines.Count - (item != null ? 1 : 0);
            var itemMark = Items.Count;
            var textMark = _texts.Count;
            walkChildren();
            var summary = string.Join(" | ", _texts.Skip(textMark).Where(t => !string.IsNullOrWhiteSpace(t)));
            if (item != null)
                item.Text = summary = summary.Length > 0 ? summary : "(empty area)";
            if (Items.Count == itemMark)
            {
                _lines.RemoveRange(header, _lines.Count - header);
                if (item != null || summary.Length > 0)
                    _lines.Add(Indent(depth) + (item != null ? $"[{item.Index}] {kind}{(item.Name != null ? " " + item.Name : "")}{(item.Disabled ? " (disabled)" : "")}: " : "- ") + summary);
            }
        }

        /// <summary>Text made only of an icon font's glyphs (Unicode private use area).</summary>
        private static bool IsIcon(string text) => string.IsNullOrWhiteSpace(text) || text.Trim().All(c => c >= '\uE000' && c <= '\uF8FF');

        private ScreenItem Add(int depth, string kind, Element element, string value, Action tap, bool disabled = false, string name = null)
        {
            var item = new ScreenItem
            {
                Index = Items.Count + 1,
                Kind = kind,
                Element = element,
                Name = NameOf(element) ?? (string.IsNullOrEmpty(name) ? null : name),
                Text = value,
                Tap = tap,
                Disabled = disabled || IsDisabled(element),
            };
            Items.Add(item);
            var shownName = item.Name != null && kind != "Tab" && kind != "Toolbar" ? " " + item.Name : "";
            _lines.Add($"{Indent(depth)}[{item.Index}] {kind}{shownName}{(value != null ? ": " + value : "")}{(item.Disabled ? " (disabled)" : "")}");
            return item;
        }

        internal static string NameOf(Element e) =>
            e == null ? null : new[] { e.AutomationId, e.StyleId, e.ClassId }.FirstOrDefault(n => !string.IsNullOrEmpty(n));

        /// <summary>A disabled element, or one inside a disabled layout (Android gives it no touches).</summary>
        private static bool IsDisabled(Element e)
        {
            for (; e != null; e = e.Parent)
                if (e is VisualElement ve && !ve.IsEnabled || e is Cell cell && !cell.IsEnabled)
                    return true;
            return false;
        }

        private static List<TapGestureRecognizer> TapsOf(View view) =>
            view?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() ?? new List<TapGestureRecognizer>();

        private static void SendTaps(View view, List<TapGestureRecognizer> taps)
        {
            foreach (var tap in taps)
                tap.SendTapped(view);
        }

        private static string SourceName(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file: return file.File;
                case UriImageSource uri: return uri.Uri?.ToString();
                case FontImageSource font: return "glyph " + font.Glyph;
                case null: return "(none)";
                default: return "(" + source.GetType().Name.Replace("ImageSource", "").ToLowerInvariant() + " image)";
            }
        }

        private static string Quote(string text) => "\"" + text + "\"";

        private static string Indent(int depth) => new string(' ', 2 * depth);
        #endregion Helpers
    }
}
