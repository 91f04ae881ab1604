/*
 * Internal orientation enum. Portrait is 0, so default(ScreenOrientation) is Portrait.
 */
namespace WELRODEX.Forms.Pages
{
    internal enum ScreenOrientation
    {
        Portrait, 
        Landscape        
    };
}
