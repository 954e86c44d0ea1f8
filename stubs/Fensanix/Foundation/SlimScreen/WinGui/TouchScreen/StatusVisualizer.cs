// Stand-in for the Fensanix WMS touch-screen status visualizer: the header panel a screen shows its state in.
using System.Windows.Forms;

namespace Fensanix.Foundation.SlimScreen.WinGui.TouchScreen
{
    /// <summary>
    /// A panel showing the state of a screen's work.
    /// </summary>
    public class StatusVisualizer : UserControl
    {
    }
}
