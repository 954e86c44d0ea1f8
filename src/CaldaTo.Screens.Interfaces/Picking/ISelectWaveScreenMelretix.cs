using System.Data;
using Fensanix.Foundation.SlimScreen;

namespace CaldaTo.Screens.Interfaces.Picking
{
    /// <summary>
    /// The screen on which a wave is selected.
    /// </summary>
    [Screen]
    public interface ISelectWaveScreenMelretix
    {
        /// <summary>The key of the title.</summary>
        [ScreenInitialization]
        string TitleKey { set; }

        /// <summary>The waves to choose from (the WMS's wave data set).</summary>
        [ScreenInitialization]
        DataSet WaveDS { set; }

        /// <summary>The reply channel.</summary>
        [ScreenReplyInterface]
        ISelectWaveScreenMelretixReply ReplyChannel { set; }
    }

    /// <summary>
    /// The replies of <see cref="ISelectWaveScreenMelretix"/>.
    /// </summary>
    public interface ISelectWaveScreenMelretixReply
    {
        /// <summary>
        /// Sent with the internal key of the selected wave row.
        /// </summary>
        void WaveSelected(int waveKey);
        /// <summary>
        /// Asks for the wave data set to be reloaded.
        /// </summary>
        void RefreshRequested();
        /// <summary>
        /// Sent when the user leaves the screen.
        /// </summary>
        void BackRequested();
    }
}
