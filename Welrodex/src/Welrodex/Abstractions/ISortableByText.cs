/*
 * Contract exposing the single string by which an item is sorted.
 */
namespace WELRODEX.Abstractions
{
    public interface ISortableByText
    {
        string TextToSort { get; }
    }
}
