// Stand-in for the WMS's screen that selects a purchase order, and the names of its replies.
namespace Fensanix.Foundation.SlimScreen.Interfaces.Reception
{
    /// <summary>A list of purchase orders to choose from.</summary>
    [Screen]
    public interface ISelectPOScreen
    {
        [ScreenInitialization]
        string InitialErrorKey { set; }

        [ScreenInitialization]
        string TitleKey { set; }

        [ScreenInitialization]
        System.Data.DataSet POs { set; }
    }

    /// <summary>The replies of <see cref="ISelectPOScreen"/>: each reply's message name and its parameters.</summary>
    public interface ISelectPOScreenReply
    {
        public static class BackRequested
        {
            public const string Name = "ISelectPOScreenReply.BackRequested";
        }

        public static class RefreshRequested
        {
            public const string Name = "ISelectPOScreenReply.RefreshRequested";
        }

        public static class POSelected
        {
            public const string Name = "ISelectPOScreenReply.POSelected";
            public const string DocEntry = "docEntry";
        }
    }
}
