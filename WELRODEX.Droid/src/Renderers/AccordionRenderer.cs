/*
 * Android renderer for the Accordion component that keeps a typed reference to the attached
 * element and can ask for a new layout pass.
 */
using WELRODEX.Forms.Components;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Content;

namespace WELRODEX.Droid.Renderers
{
    public class AccordionRenderer : ViewRenderer
    {
        public AccordionRenderer(Context context) : base(context)
        {
        }

        Accordion accordion { get; set; }

        protected override void OnElementChanged(ElementChangedEventArgs<View> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // The cast has no type check, so attaching any view that is not an Accordion
                // throws InvalidCastException.
                this.accordion = (Accordion)e.NewElement;
            }
        }


        void RefreshView()
        {
            this.RequestLayout();
        }
    }
}
