/*
 * Renders an HtmlLabel on Android by turning the label's text into styled HTML spans. On attach,
 * and whenever the text, the HTML flags or a font, alignment or color property changes, UpdateText
 * takes the text the base renderer already shows and strips tags if asked. It then builds HTML
 * with LabelRendererHelper, parses it with Html.FromHtml and a ListTagHandler, and sets the result
 * as spannable text. The maximum line count is applied separately.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AToolbar = Android.Support.V7.Widget.Toolbar;
using WELRODEX.Forms.Pages;
using WELRODEX.Forms.Components;
using Android.Content;
using System;
using System.ComponentModel;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Widget;
using DL = Android.Graphics.Drawables;
using Android.Content.Res;
using Android.Graphics.Drawables;
using ImageView = Android.Widget.ImageView;
using Android.Graphics;
using WELRODEX.Utilities;
using String = System.String;

namespace WELRODEX.Droid.Renderers
{
    public class HtmlLabelRenderer : LabelRenderer
    {
        public HtmlLabelRenderer(Context context) : base(context)
        {
        }
        

        public static new void Initialize()
        {
            // do nothing
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            
            base.OnElementChanged(e);

            // Control is null until the base renderer has created the native TextView, so neither
            // update can run yet.
            if (Control == null)
            {
                return;
            }
            
            UpdateText();
            UpdateMaxLines();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // A MaxLines change is handled alone and returns early, so it never rebuilds the text.
            if (e.PropertyName == HtmlLabel.MaxLinesProperty.PropertyName)
            {
                UpdateMaxLines();
                return;
            }

            if (e.PropertyName == Label.TextProperty.PropertyName
                || e.PropertyName == HtmlLabel.IsHtmlProperty.PropertyName
                || e.PropertyName == HtmlLabel.RemoveHtmlTagsProperty.PropertyName
                || e.PropertyName == Label.FontAttributesProperty.PropertyName
                || e.PropertyName == Label.FontFamilyProperty.PropertyName
                || e.PropertyName == Label.FontSizeProperty.PropertyName
                || e.PropertyName == Label.HorizontalTextAlignmentProperty.PropertyName
                || e.PropertyName == Label.TextColorProperty.PropertyName)
            {
                UpdateText();
            }
        }

        private void UpdateMaxLines()
        {

            var maxLines = HtmlLabel.GetMaxLines(Element);
            // Zero counts as no limit requested, and the TextView keeps whatever line limit it
            // already has.
            if (maxLines == 0)
            {
                return;
            }
            Control.SetMaxLines(maxLines);
        }

        private void UpdateText()
        {
            if (Control == null || Element == null)
            {
                return;
            }

            // This is the text the base renderer already put on the control. If it is empty there
            // is nothing to parse.
            if (string.IsNullOrEmpty(Control.Text))
            {
                return;
            }

            // Labels not flagged as HTML stay exactly as the base renderer drew them.
            if (!HtmlLabel.GetIsHtml(Element))
            {
                return;
            }

            // With tag removal on, the control's displayed text goes through HtmlToText. Otherwise
            // the raw Element.Text is used as the HTML source.
            var text = HtmlLabel.GetRemoveHtmlTags(Element)
                ? HtmlToText.ConvertHtml(Control.Text)
                : Element.Text;

            // LinkMovementMethod makes the link spans produced by Html.FromHtml respond to taps.
            Control.MovementMethod = LinkMovementMethod.Instance;
            var labelRendererHelper = new LabelRendererHelper(Element, text);
            var formattedText = labelRendererHelper.ToString();


            // On Android N (API 24) and later the compact-mode overload is used. Earlier versions
            // use the overload without flags.
            ISpanned spannable = Build.VERSION.SdkInt >= BuildVersionCodes.N
                ? Html.FromHtml(formattedText, FromHtmlOptions.ModeCompact, null, new ListTagHandler())
                : Html.FromHtml(formattedText, null, new ListTagHandler());

            Control.SetIncludeFontPadding(false);

            
            // Drops the final character of the parsed result before display.
            spannable = RemoveLastChar(spannable);

            Control.SetText(spannable, TextView.BufferType.Spannable);
        }
        
        public ISpanned RemoveLastChar(ISpanned text)
        {
            // Copies the spans into a mutable builder. For "abc" (length 3), Delete(2, 3) leaves
            // "ab". Empty input comes back as an empty builder.
            var builder = new SpannableStringBuilder(text);
            if (text.Length() > 0)
            {
                builder.Delete(text.Length() - 1, text.Length());
            }

            return builder;
        }
        
    }
}
