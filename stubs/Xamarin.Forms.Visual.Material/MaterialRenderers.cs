// Stand-in for Xamarin.Forms' Material visual on Android (not served here): FormsMaterial.Init and the material progress bar and editor renderers over their Android controls.
using Android.Content;
using Android.OS;
using Xamarin.Forms.Platform.Android;
using AEditText = Android.Widget.EditText;
using AProgressBar = Android.Widget.ProgressBar;

namespace Xamarin.Forms
{
    public static class FormsMaterial
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Context context, Bundle bundle)
        {
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms.Material.Android
{
    public class MaterialProgressBarRenderer : ViewRenderer<ProgressBar, AProgressBar>
    {
        public MaterialProgressBarRenderer(Context context)
            : base(context)
        {
        }

        protected override AProgressBar CreateNativeControl() => new AProgressBar(Context);
    }

    public class MaterialEditorRenderer : ViewRenderer<Editor, AEditText>
    {
        public MaterialEditorRenderer(Context context)
            : base(context)
        {
        }

        protected override AEditText CreateNativeControl() => new AEditText(Context);
    }
}
