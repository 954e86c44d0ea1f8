using Fensanix.Foundation.SlimScreen;

namespace CaldaTo.Screens.Interfaces
{
    /// <summary>
    /// The screen that shows one message, with an optional OK button.
    /// </summary>
    [Screen]
    public interface IShowMessageMelretixScreen
    {
        /// <summary>The key of the message to show.</summary>
        [ScreenInitialization]
        string MessageKey { set; }

        /// <summary>Whether the OK button shows.</summary>
        [ScreenInitialization]
        bool ShowButton { set; }

        /// <summary>The reply channel.</summary>
        [ScreenReplyInterface]
        IShowMessageMelretixScreenReply ReplyChannel { set; }
    }

    /// <summary>
    /// The replies of <see cref="IShowMessageMelretixScreen"/>.
    /// </summary>
    public interface IShowMessageMelretixScreenReply
    {
        /// <summary>
        /// Sent when the user confirms the message with the OK button; with ShowButton false the
        /// screen shows no such button.
        /// </summary>
        void OK();
    }
}
