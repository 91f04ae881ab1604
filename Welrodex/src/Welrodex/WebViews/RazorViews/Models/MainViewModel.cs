/*
 * Carries the category list and the background image file name for the main view; both start null.
 */
using System.Collections.Generic;
using WELRODEX.Data.Models;

namespace WELRODEX.WebViews.RazorViews.Models
{
    public class MainViewModel
    {
        public MainViewModel()
        {
        }

        public List<Category> CategoryList { get; set; }

        public string BackgroundImageFile { get; set; }

    }
}
