// Stand-in for Xamarin.Forms' Android platform (not served here): the AppCompat renderers of pickers, navigation, tabbed and master-detail pages; nothing is drawn, so a push or pop has nothing to animate.
using System.Threading.Tasks;
using Android.Content;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    public class PickerRenderer : ViewRenderer<Picker, EditText>
    {
        public PickerRenderer(Context context)
            : base(context)
        {
        }

        /// <summary>
        /// The EditText is only created; unlike Xamarin.Forms, no tap opens a dialog to choose an
        /// item.
        /// </summary>
        protected override EditText CreateNativeControl() => new EditText(Context);
    }

    public class NavigationPageRenderer : VisualElementRenderer<NavigationPage>
    {
        public NavigationPageRenderer(Context context)
            : base(context)
        {
        }

        public Task<bool> PushViewAsync(Page page, bool animated) => OnPushAsync(page, animated);

        public Task<bool> PopViewAsync(Page page, bool animated) => OnPopViewAsync(page, animated);

        /// <summary>
        /// A push or pop completes at once with true and changes no fragments or toolbar, while
        /// Xamarin.Forms runs a fragment transaction here.
        /// </summary>
        protected virtual Task<bool> OnPushAsync(Page view, bool animated) => Task.FromResult(true);

        protected virtual Task<bool> OnPopViewAsync(Page page, bool animated) => Task.FromResult(true);
    }

    public class TabbedPageRenderer : VisualElementRenderer<TabbedPage>, TabLayout.IOnTabSelectedListener, BottomNavigationView.IOnNavigationItemSelectedListener
    {
        public TabbedPageRenderer(Context context)
            : base(context)
        {
        }

        /// <summary>Selects the page of the tab.</summary>
        void TabLayout.IOnTabSelectedListener.OnTabSelected(TabLayout.Tab tab)
        {
            if (Element != null && tab.Position >= 0 && tab.Position < Element.Children.Count)
                Element.CurrentPage = Element.Children[tab.Position];
        }

        void TabLayout.IOnTabSelectedListener.OnTabUnselected(TabLayout.Tab tab)
        {
        }

        void TabLayout.IOnTabSelectedListener.OnTabReselected(TabLayout.Tab tab)
        {
        }

        bool BottomNavigationView.IOnNavigationItemSelectedListener.OnNavigationItemSelected(IMenuItem item) => OnNavigationItemSelected(item);

        /// <summary>Selects the page of the bottom navigation item.</summary>
        public virtual bool OnNavigationItemSelected(IMenuItem item)
        {
            if (Element != null && item.ItemId >= 0 && item.ItemId < Element.Children.Count)
                Element.CurrentPage = Element.Children[item.ItemId];
            return true;
        }
    }

    public class FlyoutPageRenderer : global::Android.Views.ViewGroup, IVisualElementRenderer
    {
        public FlyoutPageRenderer(Context context)
            : base(context)
        {
        }

        public VisualElement Element { get; private set; }

        public global::Android.Views.ViewGroup ViewGroup => this;

        public global::Android.Views.View View => this;

        public event System.EventHandler<VisualElementChangedEventArgs> ElementChanged;

        /// <summary>
        /// The constraints come back as the size, while Xamarin.Forms measures the drawer's views.
        /// </summary>
        public SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint) => new SizeRequest(new Size(widthConstraint, heightConstraint));

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = element;
            if (element != null)
                Platform.SetRenderer(element, this);
            OnElementChanged(oldElement, element);
            ElementChanged?.Invoke(this, new VisualElementChangedEventArgs(oldElement, element));
        }

        /// <summary>
        /// The layout is left as it is, with nothing measured or arranged.
        /// </summary>
        public void UpdateLayout()
        {
        }

        protected virtual void OnElementChanged(VisualElement oldElement, VisualElement newElement)
        {
        }
    }

    public class MasterDetailPageRenderer : FlyoutPageRenderer
    {
        public MasterDetailPageRenderer(Context context)
            : base(context)
        {
        }
    }
}
