/*
 * Orders ISortableByText items by ordinal comparison of their TextToSort, with a flag fixed at
 * construction that reverses the whole order, nulls included.
 */
using System.Collections.Generic;
using WELRODEX.Abstractions;

namespace WELRODEX.Utilities
{
    public class AlphabeticComparer : IComparer<ISortableByText>
    {

        private readonly bool _sortAscending;

        public AlphabeticComparer(bool sortAscending)
        {
            _sortAscending = sortAscending;
        }

        // Method that defines what returning nagative one, zero, or positive one is 
        // when comparing any two given categories.
        public int Compare(ISortableByText x, ISortableByText y)
        {
            if (x == null && y == null)
            {
                return 0;
            }

            // A null sorts before any item when ascending and after every item when descending,
            // since the direction is applied to this result as well.
            if (x == null)
            {
                return ApplySortDirection(-1);
            }

            if (y == null)
            {
                return ApplySortDirection(1);
            }

            return ApplySortDirection(SortByText(x, y));
        }

        private int SortByText(ISortableByText x, ISortableByText y)
        {
            // Ordinal compares character codes, so capitals come before lower case: "Zebra" sorts
            // before "apple".
            var value = string.Compare(x.TextToSort, y.TextToSort, System.StringComparison.Ordinal);
            if (value != 0)
            {
                return value;
            }

            return string.Compare(x.TextToSort, y.TextToSort, System.StringComparison.Ordinal);
        }

        private int ApplySortDirection(int result)
        {
            if (!_sortAscending)
            {
                // Negation flips the sign of whatever magnitude string.Compare returned; zero
                // stays zero.
                return result *= -1;
            }

            return result;
        }
    }
}
