using System;

namespace WELRODEX.Settings
{
    /// <summary>
    /// Occurs when there's a problem with an application setting on
    /// the reference tool
    /// </summary>
    public class ApplicationSettingException : Exception
    {
        public ApplicationSettingException(string message) : base(message)
        {
        }
    }
}
