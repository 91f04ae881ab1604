/*
 * Read-only view model contract pairing a target Guid with a url string.
 */
using System;

namespace WELRODEX.WebViews.RazorViews.Models
{
    public interface IContentViewModel
    {
        Guid TargetId { get; }

        string url { get; }
    }
}
