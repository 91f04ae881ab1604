/*
 * Messenger payload asking a view to scroll to the given category context.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Welrodex.Models.ContentDatabase;
using Welrodex.ViewModels.Flyout;

namespace Welrodex.Extensions;

public sealed class ScrollToCategoryMessage(CategoryContext category) : ValueChangedMessage<CategoryContext>(category);
