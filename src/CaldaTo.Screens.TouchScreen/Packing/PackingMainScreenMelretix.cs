using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CaldaTo.Screens.Interfaces.Packing;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.SlimScreen.WinGui;
using Fensanix.Foundation.SlimScreen.WinGui.TouchScreen;

namespace CaldaTo.Screens.TouchScreen.Packing
{
    /// <summary>
    /// The packing main screen: the header of the logistic unit being packed on top, the lines to pack below.
    /// </summary>
    public class PackingMainScreenMelretix : BaseScreen, IPackingMainScreenMelretix
    {
        private static readonly ILog s_log = LogProvider.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Fields

        private IPackingMainScreenMelretixReply m_replyChannel;
        private string m_initialErrorKey;
        private DataSet m_dsPackingData;
        private bool m_consolidationPacking;
        private PackingMainHeaderStatusVisualizer m_header;
        private Fensanix.Foundation.WinGui.TouchScreen.DataGrid m_dgPackingData;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public PackingMainScreenMelretix()
        {
            InitializeComponent();
            // Only back/cancel is offered, so BackRequested is the only reply this screen sends.
            EnableToolBarButtons(ToolBarButtons.CancelBack);
        }

        #region IPackingMainScreenMelretix implementation

        /// <summary>The key of the error to show when the screen opens (none: no error).</summary>
        public string InitialErrorKey
        {
            set { m_initialErrorKey = value; }
        }

        /// <summary>The key of the title.</summary>
        public string TitleKey
        {
            // The text is looked up when the key is set, so a key with no message is resolved at
            // that point.
            set { Title = GetMessage(value); }
        }

        /// <summary>The lines to pack.</summary>
        public DataSet DSPackingData
        {
            set { m_dsPackingData = value; }
        }

        /// <summary>The SSCC of the logistic unit being packed.</summary>
        public string SSCC
        {
            // m_header is created in the constructor, so these header setters can forward their
            // values before the screen loads.
            set { m_header.SSCC = value; }
        }

        /// <summary>The document numbers of the pick lists being packed.</summary>
        public Collection<int> PickListDocNumbers
        {
            set { m_header.DocNums = value; }
        }

        public string CustomerName
        {
            set { m_header.CustomerName = value; }
        }

        public string ShipToAddress
        {
            set { m_header.ShipToAddress = value; }
        }

        public string PickPackRemarks
        {
            set { m_header.PickPackRemarks = value; }
        }

        /// <summary>Whether the pick lists are packed together (the screen shows them the same way).</summary>
        public bool ConsolidationPacking
        {
            set { m_consolidationPacking = value; }
        }

        public IPackingMainScreenMelretixReply ReplyChannel
        {
            set { m_replyChannel = value; }
        }

        #endregion

        #region BaseScreen implementation

        /// <summary>
        /// Shows the lines to pack and the initial error, if any.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Only the first table is shown; a null data set or one with no tables leaves the grid
            // without a data source.
            if (m_dsPackingData != null && m_dsPackingData.Tables.Count > 0)
            {
                m_dgPackingData.DataSource = m_dsPackingData.Tables[0];
                s_log.DebugFormat("Packing {0} lines{1}", m_dsPackingData.Tables[0].Rows.Count, m_consolidationPacking ? " (consolidation packing)" : string.Empty);
            }

            // The key is kept until load and only looked up here, so it can be set in any order
            // with the other initialization values.
            if (m_initialErrorKey != null)
            {
                NotifyInvalidInput(GetMessage(m_initialErrorKey), false);
            }
        }

        /// <summary>
        /// Back: the user leaves the packing.
        /// </summary>
        protected override void Back()
        {
            // ReplyChannel must have been set before the user can go back, otherwise the call
            // below throws.
            PrepareToSendReply();
            m_replyChannel.BackRequested();
        }

        #endregion

        #region Layout

        /// <summary>
        /// The header sits at y=96 above the grid; the grid starts at y=240 and is 1024×468, so it
        /// reaches y=708 and stretches with the screen on all four sides.
        /// </summary>
        private void InitializeComponent()
        {
            m_header = new PackingMainHeaderStatusVisualizer();
            m_dgPackingData = new Fensanix.Foundation.WinGui.TouchScreen.DataGrid();
            SuspendLayout();
            m_header.Location = new Point(32, 96);
            m_header.Name = "m_header";
            m_header.SSCCLabelText = "SSCC:";
            m_dgPackingData.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            m_dgPackingData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_dgPackingData.Font = new Font(FontFamily.GenericSansSerif, 16F, GraphicsUnit.Pixel);
            m_dgPackingData.Location = new Point(0, 240);
            m_dgPackingData.Name = "m_dgPackingData";
            m_dgPackingData.RowHeight = 40;
            m_dgPackingData.Size = new Size(1024, 468);
            Controls.Add(m_header);
            Controls.Add(m_dgPackingData);
            Name = "PackingMainScreenMelretix";
            ResumeLayout(false);
        }

        #endregion
    }
}
