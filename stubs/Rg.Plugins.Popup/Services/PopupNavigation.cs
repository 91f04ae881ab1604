// Stand-in for Rg.Plugins.Popup (not served here): the stack of open popups; pushing makes a popup appear, popping makes it disappear.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }

    public static class PopupNavigation
    {
        static readonly Lazy<IPopupNavigation> instance = new Lazy<IPopupNavigation>(() => new PopupNavigationImpl());

        public static IPopupNavigation Instance => instance.Value;
    }

    class PopupNavigationImpl : IPopupNavigation
    {
        readonly List<PopupPage> stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get { lock (stack) return stack.ToArray(); }
        }

        /// <summary>
        /// The animate flag is ignored and nothing is drawn: the page only joins the list and gets
        /// its Appearing call, where the real plugin shows it on screen, animated if asked.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            lock (stack)
            {
                if (stack.Contains(page))
                    throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");
                stack.Add(page);
            }
            if (page.Parent == null && Application.Current != null)
                page.Parent = Application.Current;
            page.SendAppearing();
            return Task.FromResult(true);
        }

        public Task PopAsync(bool animate = true)
        {
            PopupPage top;
            lock (stack)
            {
                if (stack.Count == 0)
                    throw new InvalidOperationException("No Page in PopupStack");
                top = stack[stack.Count - 1];
            }
            return RemovePageAsync(top, animate);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            foreach (var page in PopupStack)
                await RemovePageAsync(page, animate);
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            lock (stack)
                if (!stack.Remove(page))
                    throw new InvalidOperationException("The page has not been pushed yet or has been removed already");
            page.SendDisappearing();
            if (page.Parent == Application.Current)
                page.Parent = null;
            return Task.FromResult(true);
        }
    }
}
