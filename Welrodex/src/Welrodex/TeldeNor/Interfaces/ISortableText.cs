/*
 * Supplies the string that an implementer is sorted by.
 */
namespace Welrodex.TeldeNor.Interfaces;

public interface ISortableText
{
    string TextToSort { get; }
}
