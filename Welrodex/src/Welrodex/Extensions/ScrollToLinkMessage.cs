/*
 * Messenger payload asking a view to scroll to the given link context.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Generic;

namespace Welrodex.Extensions;

public sealed class ScrollToLinkMessage(LinkContext link) : ValueChangedMessage<LinkContext>(link);
