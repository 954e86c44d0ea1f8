using System.Collections.ObjectModel;
using System.Data;
using Fensanix.Foundation.SlimScreen;

namespace CaldaTo.Screens.Interfaces.Packing
{
    /// <summary>
    /// The packing main screen: the header of the logistic unit being packed and the lines to pack.
    /// </summary>
    [Screen]
    public interface IPackingMainScreenMelretix
    {
        /// <summary>
        /// Key of an error shown as invalid input once the screen loads; null shows no error.
        /// </summary>
        [ScreenInitialization]
        string InitialErrorKey { set; }

        [ScreenInitialization]
        string TitleKey { set; }

        /// <summary>The lines to pack (the WMS's packing data set).</summary>
        [ScreenInitialization]
        DataSet DSPackingData { set; }

        /// <summary>
        /// SSCC of the logistic unit being packed, shown in the header.
        /// </summary>
        [ScreenInitialization]
        string SSCC { set; }

        /// <summary>
        /// Document numbers of the pick lists whose lines are being packed.
        /// </summary>
        [ScreenInitialization]
        Collection<int> PickListDocNumbers { set; }

        [ScreenInitialization]
        string CustomerName { set; }

        [ScreenInitialization]
        string ShipToAddress { set; }

        [ScreenInitialization]
        string PickPackRemarks { set; }

        /// <summary>
        /// Whether the pick lists are packed together.
        /// </summary>
        [ScreenInitialization]
        bool ConsolidationPacking { set; }

        /// <summary>The reply channel.</summary>
        [ScreenReplyInterface]
        IPackingMainScreenMelretixReply ReplyChannel { set; }
    }

    /// <summary>
    /// The replies of <see cref="IPackingMainScreenMelretix"/>.
    /// </summary>
    public interface IPackingMainScreenMelretixReply
    {
        /// <summary>
        /// Sent when the user leaves the packing screen with the back button.
        /// </summary>
        void BackRequested();
    }
}
