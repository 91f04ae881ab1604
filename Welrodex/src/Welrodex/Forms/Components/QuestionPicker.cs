/*
 * Adds a replaceable async callback to the app's picker, which callers set to react to the done
 * button.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace WELRODEX.Forms.Components
{
    public class QuestionPicker : WelrodexPicker
    {
        /// <summary>
        /// When a user hits the done toolbar button, this is the method we will invoke.  
        /// Default implemented so as not to require a task to be created for no reason.
        /// </summary>
        public Func<Task> OnDoneTapped { get; set; } = async () => { };
    }
}
