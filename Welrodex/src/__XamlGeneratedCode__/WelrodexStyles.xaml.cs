/*
 * Backs the resource dictionary markup at Resources/Styles/WelrodexStyles.xaml, which is compiled
 * ahead of time rather than parsed at run time, and is hidden from editor suggestions.
 */
namespace __XamlGeneratedCode__;

// Its XamlFilePath attribute comes from the XAML source generator (WelrodexStyles.xaml names this class).
[global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
public partial class __TypeD92FCAA01EBD5357 : global::Microsoft.Maui.Controls.ResourceDictionary
{
    /// <summary>
    /// Auto generated method for MAUI reference tooling support. DO NOT DELETE.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
    public __TypeD92FCAA01EBD5357()
    {
        // Loads the entries declared in the markup into this dictionary; without this call an
        // instance holds no keys.
        this.InitializeComponent();
    }
}
