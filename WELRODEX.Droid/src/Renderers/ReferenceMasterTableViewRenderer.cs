/*
 * Table view renderer that gives the list the element's background color, removes the list
 * dividers and recolors the label and separator of each TextCell row with DynamicStyles colors. It
 * does this by supplying its own model renderer. That renderer's GetView lets the base build the
 * row and then walks its child views by fixed positions.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using WELRODEX.Dynamic;
using Xamarin.Forms.Platform.Android;

namespace WELRODEX.Droid.Renderers
{
    public class ReferenceMasterTableViewRenderer : TableViewRenderer
    {
        public ReferenceMasterTableViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.TableView> e)
        {
            base.OnElementChanged(e);

            // Returns early when there is no native list or no new element, leaving the list
            // unstyled.
            if (Control == null)
                return;

            var listview = this.Control;

            if (e.NewElement == null)
                return;
            
            listview.SetBackgroundColor(e.NewElement.BackgroundColor.ToAndroid());
            // A divider height of zero hides the ListView's own dividers; each row's separator
            // view is recolored below instead.
            listview.DividerHeight = 0;
        }



        protected override TableViewModelRenderer GetModelRenderer (ListView listView, Xamarin.Forms.TableView view)
        {
            return new CustomTableViewModelRenderer(this.Context, listView, view);
        }

        public class CustomTableViewModelRenderer : TableViewModelRenderer
        {
            public CustomTableViewModelRenderer (Context Context, ListView ListView, Xamarin.Forms.TableView View) : base(Context, ListView, View)
            {
                
            }

            public override View GetView (int position, View convertView, ViewGroup parent)
            {
                var cellView = base.GetView(position, convertView, parent);

                // Matches the exact type only, so subclasses of TextCell are not restyled.
                if(GetCellForPosition(position).GetType() == typeof(Xamarin.Forms.TextCell))
                {
                    try
                    {
                        // Expects a LinearLayout row whose child 0 holds the label's layout at
                        // index 1 and whose child 1 is the separator; a different shape yields a
                        // null here and throws inside the try, leaving the row unstyled.
                        var linearLayout = (cellView as LinearLayout);
                        var stackLayout = (linearLayout.GetChildAt(0) as LinearLayout);
                        var button = (stackLayout.GetChildAt(1) as LinearLayout);
                        var buttonLabel = (button.GetChildAt(0) as TextView);

                        var seperatorView = (linearLayout as ViewGroup).GetChildAt(1);

                        buttonLabel.SetTextColor(DynamicStyles.ReferenceMasterTableSectionHeaderTextColor.ToAndroid());
                        seperatorView.SetBackgroundColor(DynamicStyles.ReferenceMasterTableSeparatorColor.ToAndroid());
                    }
                    catch (Exception e)
                    {

                    }
                }

                // The row is returned whether or not the styling succeeded.
                return cellView;
            }
        }
    }
}
