// Stand-in for Xamarin.Forms' Android platform (not served here): the renderers of labels, editors, lists, search bars and tables, each over its Android control.
using System.ComponentModel;
using System.Linq;
using Android.Content;
using Android.Widget;
using AListView = Android.Widget.ListView;
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;

namespace Xamarin.Forms.Platform.Android
{
    public class LabelRenderer : ViewRenderer<Label, TextView>
    {
        public LabelRenderer(Context context)
            : base(context)
        {
        }

        protected override TextView CreateNativeControl() => new TextView(Context);

        /// <summary>
        /// Only the label's text reaches the TextView in this stub; the Xamarin.Forms label
        /// renderer also applies the label's font, colors, alignment and formatted text.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
                Control.Text = e.NewElement.Text;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Label.TextProperty.PropertyName)
                Control.Text = Element.Text;
        }
    }

    public class FormsEditText : EditText
    {
        public FormsEditText(Context context)
            : base(context)
        {
        }
    }

    public class EditorRenderer : ViewRenderer<Editor, FormsEditText>
    {
        public EditorRenderer(Context context)
            : base(context)
        {
        }

        /// <summary>
        /// The editor's text is never copied to or from the control in this stub, unlike the
        /// Xamarin.Forms editor renderer, which keeps the two in step.
        /// </summary>
        protected override FormsEditText CreateNativeControl() => new FormsEditText(Context);
    }

    public class ListViewRenderer : ViewRenderer<ListView, AListView>
    {
        public ListViewRenderer(Context context)
            : base(context)
        {
        }

        /// <summary>
        /// No adapter is set on this list, so it shows no rows; the Xamarin.Forms list view
        /// renderer fills the control from the element's items.
        /// </summary>
        protected override AListView CreateNativeControl() => new AListView(Context);
    }

    public class SearchBarRenderer : ViewRenderer<SearchBar, SearchView>
    {
        public SearchBarRenderer(Context context)
            : base(context)
        {
        }

        protected override SearchView CreateNativeControl() => new SearchView(Context);
    }

    public class TableViewRenderer : ViewRenderer<TableView, AListView>
    {
        public TableViewRenderer(Context context)
            : base(context)
        {
        }

        public TableViewModelRenderer Adapter { get; private set; }

        protected override AListView CreateNativeControl() => new AListView(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<TableView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
                Adapter = GetModelRenderer(Control, e.NewElement);
        }

        protected virtual TableViewModelRenderer GetModelRenderer(AListView listView, TableView view) => new TableViewModelRenderer(Context, listView, view);
    }

    public abstract class CellAdapter : Java.Lang.Object
    {
        protected CellAdapter(Context context)
        {
            Context = context;
        }

        protected Context Context { get; }

        protected virtual Cell GetCellForPosition(int position) => null;
    }

    /// <summary>The rows of a table view: each section's title (as a text cell), then the section's cells.</summary>
    public class TableViewModelRenderer : CellAdapter
    {
        readonly TableView view;

        public TableViewModelRenderer(Context context, AListView listView, TableView view)
            : base(context)
        {
            this.view = view;
        }

        public int Count => view.Root.Sum(section => section.Count + 1);

        /// <summary>
        /// Each row here is only a TextView showing a text cell's text, which is empty for other
        /// cells, and convertView is ignored; Xamarin.Forms renders each cell with that cell's own
        /// renderer.
        /// </summary>
        public virtual AView GetView(int position, AView convertView, AViewGroup parent)
        {
            var row = new LinearLayout(Context);
            var cell = GetCellForPosition(position);
            row.AddView(new TextView(Context) { Text = (cell as TextCell)?.Text });
            return row;
        }

        protected override Cell GetCellForPosition(int position)
        {
            foreach (var section in view.Root)
            {
                if (position == 0)
                    return new TextCell { Text = section.Title };
                if (position <= section.Count)
                    return section[position - 1];
                position -= section.Count + 1;
            }
            return null;
        }
    }
}
