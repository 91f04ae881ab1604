/*
 * A content view model that only holds a url string, which starts null. Its TargetId is always
 * Guid.Empty.
 */
using System;
using WELRODEX.Data.Models;
using WELRODEX.Data.Lib;
using WELRODEX.Utilities;
using WELRODEX.Settings;

namespace WELRODEX.WebViews.RazorViews.Models
{
    public class SingleUrlContentPage : IContentViewModel
    {
        public SingleUrlContentPage()
        {
        }

        private string mp_url;
        public string url
        {
            get
            {
                return mp_url;
            }

            set
            {
                mp_url = value;
            }
        }

        /// <summary>
        /// Has no setter and no backing field, so every instance reports the same empty id.
        /// </summary>
        public Guid TargetId
        {
            get
            {
                return Guid.Empty;
            }
        }
    }
}
