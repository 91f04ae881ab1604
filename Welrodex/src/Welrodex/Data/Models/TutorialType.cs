/*
 * Tutorial kinds. Slides is 0 and is therefore the default value.
 */
namespace WELRODEX.Data.Models
{
    public enum TutorialType
    {
        Slides,
        Videos,
        PageSwipe,
    }
}
