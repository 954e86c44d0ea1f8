// Stand-in for the Fensanix WMS Slim-screen toolbar buttons that a screen enables on its device.
using System;

namespace Fensanix.Foundation.SlimScreen.WinGui
{
    /// <summary>
    /// The toolbar buttons of a device screen, as flags.
    /// </summary>
    [Flags]
    public enum ToolBarButtons
    {
        None = 0,
        CancelBack = 1,
        ConfirmForward = 2,
        ManualRefresh = 4,
        IndexMove = 8,
        BackNavigation = 16
    }
}
