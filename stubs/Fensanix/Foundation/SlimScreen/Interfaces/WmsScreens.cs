// Stand-in for the WMS's own Slim screens that the workflows show (the device shows them as console prompts).
using Fensanix.Foundation.SlimScreen.WinGui;

namespace Fensanix.Foundation.SlimScreen.Interfaces
{
    /// <summary>A question answered with yes or no.</summary>
    [Screen]
    public interface IDecisionScreen
    {
        [ScreenInitialization]
        string TitleKey { set; }

        [ScreenInitialization]
        string MessageKey { set; }

        [ScreenReplyInterface]
        IDecisionScreenReply ReplyChannel { set; }
    }

    public interface IDecisionScreenReply
    {
        void Yes();
        void No();
    }

    /// <summary>A message, with an optional OK button.</summary>
    [Screen]
    public interface IShowMessageScreen
    {
        [ScreenInitialization]
        string MessageKey { set; }

        [ScreenInitialization]
        bool ShowButton { set; }

        [ScreenInitialization]
        bool NoTranslationOfMessageKey { set; }

        [ScreenInitialization]
        bool IsError { set; }

        [ScreenInitialization]
        string PmxError { set; }

        [ScreenReplyInterface]
        IShowMessageScreenReply ReplyChannel { set; }
    }

    public interface IShowMessageScreenReply
    {
        void OK();
    }

    /// <summary>A choice among buttons.</summary>
    [Screen]
    public interface ISelectButtonScreen
    {
        [ScreenInitialization]
        string InitialErrorKey { set; }

        [ScreenInitialization]
        string TitleKey { set; }

        [ScreenInitialization]
        string[] AllowedButtons { set; }

        [ScreenInitialization]
        ToolBarButtons EnabledToolBarButtons { set; }

        [ScreenReplyInterface]
        ISelectButtonScreenReply ReplyChannel { set; }
    }

    public interface ISelectButtonScreenReply
    {
        void ButtonClicked(string buttonKey);
        void BackRequested();
        void StopRequested();
    }
}
