// Stand-in for the WMS screens' toolbar buttons.
using System;

namespace Fensanix.Foundation.SlimScreen.WinGui
{
    [Flags]
    public enum ToolBarButtons
    {
        None = 0,
        IndexMove = 1,
        BackNavigation = 2,
    }
}
