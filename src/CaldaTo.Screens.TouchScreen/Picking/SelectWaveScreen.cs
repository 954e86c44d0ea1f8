using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using CaldaTo.Screens.Interfaces.Picking;
using Fensanix.Foundation;
using Fensanix.Foundation.Barcode;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.GS1;
using Fensanix.Foundation.SlimScreen.Interfaces.Definitions;
using Fensanix.Foundation.SlimScreen.WinGui;
using Fensanix.Foundation.SlimScreen.WinGui.TouchScreen;
using Fensanix.Foundation.WinGui;
using Fensanix.Foundation.WinGui.TouchScreen;

namespace CaldaTo.Screens.TouchScreen.Picking
{
    /// <summary>
    /// Screen for selecting the wave.
    /// </summary>
    public class SelectWaveScreen : BaseScreen, ISelectWaveScreenMelretix
    {
        private static readonly ILog s_log = LogProvider.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

	    #region the screen implements the ISelectWaveScreen interface

			// Private fields

			private ISelectWaveScreenMelretixReply m_replyChannel;
            private string m_title;
            /// <summary>
            /// Sets the reply channel of the screen.
            /// </summary>
            public ISelectWaveScreenMelretixReply ReplyChannel
            {
                set { m_replyChannel = value; }
            }

            /// <summary>
            /// Sets the title of the screen as defined by the given UI message key.
            /// </summary>
            public string TitleKey
            {
                // The text is resolved now but only assigned to Title in OnLoad.
                set { m_title = GetMessage(value); }
            }

            /// <summary>
            /// Sets the wave dataset that will be used to display data
            /// on this screen.
            /// </summary>
            public DataSet WaveDS
            {
                // The value is checked against the known wave layout before it is kept, because
                // the grid mapping, the row heights and the filter all read its columns by name.
                set
                {
                    // validate argument:
                    KnownDataSets.WaveDataSet.ValidateMatchesDataSet(value);

                    m_dsWave = value;
                }
            }

		    #endregion

        #region private routines

            private void SendRefreshRequested()
            {
                PrepareToSendReply();
                m_replyChannel.RefreshRequested();
            }

            private void SendBackRequested()
            {
                PrepareToSendReply();
                m_replyChannel.BackRequested();
            }

            /// <summary>
            /// Nothing is sent without a selected row; the user gets an error and the grid is
            /// focused instead.
            /// </summary>
            private void SendWaveSelected()
            {
                if (m_dgWave.DataGridView.SelectedRows.Count > 0)
                {
                    PrepareToSendReply();
                    // The INTERNAL_KEY cell of the selected row becomes waveKey; the grid does not
                    // allow multi-select, so row 0 is the only selected one.
                    m_replyChannel.WaveSelected(Convert.ToInt32(m_dgWave.DataGridView.SelectedRows[0].Cells[KnownDataSets.WaveDataSet.Columns.INTERNAL_KEY.Name].Value));
                }
                else
                {
                    NotifyInvalidInput(GetMessage("MSG_ERROR_NO_ITEM_SELECTED"), false);
                    // Entering the grid moves the focus straight on to the filter box
                    // (m_dgWave_Enter), so the cursor ends up in the filter field.
                    m_dgWave.Focus();
                }
            }

            /// <summary>
            /// Makes text usable inside a quoted DataColumn LIKE pattern: the bracket and wildcard
            /// characters are wrapped in brackets so they match literally, and a single quote is
            /// doubled so the literal stays closed. Example: 50%'s becomes 50[%]''s.
            /// </summary>
            private static string EscapeLikeValue(string value)
            {
                // Null and empty input come back unchanged.
                if (string.IsNullOrEmpty(value))
                {
                    return value;
                }

                StringBuilder escaped = new StringBuilder(value.Length);
                foreach (char c in value)
                {
                    switch (c)
                    {
                        case '[':
                        case ']':
                        case '*':
                        case '%':
                            escaped.Append('[').Append(c).Append(']');
                            break;
                        case '\'':
                            escaped.Append("''");
                            break;
                        default:
                            escaped.Append(c);
                            break;
                    }
                }
                return escaped.ToString();
            }

        #endregion

		private Fensanix.Foundation.WinGui.TouchScreen.DataGrid m_dgWave;
		private Fensanix.Foundation.WinGui.TouchScreen.TextBoxWithHint m_txtWave;

		/// <summary>
		/// The wave data.
		/// </summary>
		private DataSet m_dsWave = new DataSet();

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region BaseScreen implementation

            /// <summary>
            /// Constructor.
            /// </summary>
            public SelectWaveScreen()
            {
                InitializeComponent();
				
				// Inform the container that this screen should allow the following buttons
				EnableToolBarButtons(ToolBarButtons.CancelBack | ToolBarButtons.ConfirmForward | ToolBarButtons.ManualRefresh);

                //custom DataGridViewRowRenderer
                var waveVisualizerRenderer = new DataGridControlRowRenderer(typeof(WaveVisualizer));
                // Each grid row is drawn as a WaveVisualizer; these mappings copy the named data
                // set columns into its properties.
                waveVisualizerRenderer.PropertyMappings.Add(new DataGridControlRowRendererPropertyMapping(KnownDataSets.WaveDataSet.Columns.INTERNAL_KEY.Name, "WaveNumber"));
                waveVisualizerRenderer.PropertyMappings.Add(new DataGridControlRowRendererPropertyMapping(KnownDataSets.WaveDataSet.Columns.DESCRIPTION.Name, "WaveDescription"));
                waveVisualizerRenderer.PropertyMappings.Add(new DataGridControlRowRendererPropertyMapping(KnownDataSets.WaveDataSet.Columns.CUSTOM_DESCR.Name, "WaveCustomDescription"));
                m_dgWave.ControlRowRenderer = waveVisualizerRenderer;
            }

        /// <summary>
        /// Handles the Load event; sets the title and initializes
        /// the fields.
        /// </summary>
        /// <param name="e">Load event arguments</param>
        protected override void OnLoad(EventArgs e)
        {
            // m_title was resolved in TitleKey; it is applied here so the title is set before the
            // base screen loads.
            Title = m_title;

            base.OnLoad(e);

            // Without a table the grid gets no data source and no row height handler.
            if (m_dsWave.Tables.Count > 0)
            {
                //set the wave data source to the grid
                m_dgWave.DataSource = m_dsWave.Tables[0];
                // Row heights are supplied per row by DataGridView_RowHeightInfoNeeded.
                m_dgWave.DataGridView.RowHeightInfoNeeded += DataGridView_RowHeightInfoNeeded;
            }

            // set the cursor
            m_txtWave.Focus();
        }

        private void DataGridView_RowHeightInfoNeeded(object sender, DataGridViewRowHeightInfoNeededEventArgs e)
        {
            // Rows with a non-empty custom description get 104 pixels, which matches the designer
            // RowHeight; all others get 65. The column check keeps data sets without CUSTOM_DESCR
            // working.
            e.Height = (m_dgWave.DataGridView.Columns.Contains(KnownDataSets.WaveDataSet.Columns.CUSTOM_DESCR.Name) && !string.IsNullOrEmpty(Convert.ToString(m_dgWave.DataGridView[KnownDataSets.WaveDataSet.Columns.CUSTOM_DESCR.Name, e.RowIndex].Value))) ? 104 : 65;
        }

        /// <summary>
        /// This method handles the input scans. We need to override the way
        /// the adaptive screen handles input.
        /// </summary>
        /// <param name="e">detailed information about the event, including the pressed key</param>
        public override void InterceptKeyPress(System.Windows.Forms.KeyPressEventArgs e)
        {
            Fensanix.Foundation.Validate.IsNotNull(e, "e");

            // Enter in the filter box, e.g. at the end of a scan, selects the wave only when the
            // filter leaves exactly one row; with zero or several rows the Enter is swallowed and
            // nothing is sent.
            if (m_txtWave.Focused)
            {
                if (e.KeyChar == '\r')
                {
                    //if scanning in the wave field just select the first one grid row
                    if(m_dgWave.DataSource is DataTable && ((DataTable)m_dgWave.DataSource).Rows.Count == 1)
                    {
                        SendWaveSelected();
                    }

                    e.Handled = true;
                }
            }

            // must call OnKeyPress in order to make sure invisible
            // ToolBar buttons work as well
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Filters the wave grid based on the entered pattern.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">arguments</param>
        private void m_txtWave_TextChanged(object sender, EventArgs e)
        {
            // prepare the search string
            string search = KnownDataSets.WaveDataSet.Columns.DESCRIPTION.Name + " like '*" + EscapeLikeValue(BarcodeHelper.StripAimIds(m_txtWave.Text)) + "*' OR " + KnownDataSets.WaveDataSet.Columns.INTERNAL_KEY_AS_STRING.Name + " like '*" + EscapeLikeValue(BarcodeHelper.StripAimIds(m_txtWave.Text)) + "*'";
            // Scanner AIM prefixes are stripped so a scanned code matches the same rows as typed
            // text. CUSTOM_DESCR is optional in the wave data set, so it is only searched when the
            // column exists. Example: typing 12 keeps every row whose description, key text or
            // custom description contains 12.
            if (m_dsWave.Tables[0].Columns.Contains(KnownDataSets.WaveDataSet.Columns.CUSTOM_DESCR.Name))
            {
                search += " OR " + KnownDataSets.WaveDataSet.Columns.CUSTOM_DESCR.Name + " like '*" + EscapeLikeValue(BarcodeHelper.StripAimIds(m_txtWave.Text)) + "*'";
            }

            // clone the structure of the dataset
            DataSet newData = m_dsWave.Clone();

            // copy the filtered rows to the new dataset
            foreach (DataRow row in m_dsWave.Tables[0].Select(search))
            {
                // Rows are copied into a clone so that m_dsWave always keeps every row and each
                // change filters the full set again.
                newData.Tables[0].Rows.Add(row.ItemArray);
            }

            // InterceptKeyPress counts the rows of this filtered table when deciding whether Enter
            // selects.
            m_dgWave.DataSource = newData.Tables[0];
        }

		/// <summary>
		/// This method is invoked by the container if user taps the down arrow
        /// key on the form
		/// </summary>
		protected override void Forward()
		{
			// Same path as Enter on a single match: a row must be selected or an error is shown.
			SendWaveSelected();
		}

		/// <summary>
		/// This method is invoked by the container if user taps the refresh arrow
		/// key on the form
		/// </summary>
		protected override void RefreshContent()
		{
			SendRefreshRequested();
		}

        /// <summary>
        /// This method handles all additional BarCodes that need handling explicitly.  
        /// We need to override this method in order to prevent the 
        /// BaseScreen.InterceptKeyDown(ScreenKeys key) event from firing when user scans BarCodes.  
        /// If the KeyEventArgs parameter is being set to Handled = true then this method should also 
        /// be used in order to handle the entered BarCode and make sure it discards the BaseScreen.InterceptKeyDown(ScreenKeys key) event.
        /// </summary>
        /// <param name="e">KeyEventArgs</param>
        public override void InterceptKeyDown(KeyEventArgs e)
        {
            // The grid sees the key first; Handled tells the base screen whether the grid already
            // used it.
            e.Handled = m_dgWave.ProcessKey(e.KeyCode);
            base.InterceptKeyDown(e);
        }

        /// <summary>
		/// This method invoked by the container if user taps the escape key
		/// on the form
		/// </summary>
		protected override void Back()
		{
			SendBackRequested();
		}

        private void m_dgWave_Enter(object sender, EventArgs e)
        {
            // The grid never keeps the focus, so typed text and scans always land in the filter
            // box.
            m_txtWave.Focus();
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_dgWave = new Fensanix.Foundation.WinGui.TouchScreen.DataGrid();
            this.m_txtWave = new Fensanix.Foundation.WinGui.TouchScreen.TextBoxWithHint();
            this.SuspendLayout();
            // 
            // m_dgWave
            // 
            this.m_dgWave.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.m_dgWave.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.m_dgWave.ColumnHeadersHeight = 23;
            this.m_dgWave.ColumnHeadersVisible = false;
            this.m_dgWave.DataSource = null;
            this.m_dgWave.Location = new System.Drawing.Point(0, 149);
            this.m_dgWave.Margin = new System.Windows.Forms.Padding(2);
            this.m_dgWave.MultiSelect = false;
            this.m_dgWave.Name = "m_dgWave";
            this.m_dgWave.RowHeight = 104;
            this.m_dgWave.Size = new System.Drawing.Size(1024, 559);
            this.m_dgWave.TabIndex = 26;
            this.m_dgWave.Enter += this.m_dgWave_Enter;
            // 
            // m_txtWave
            // 
            this.m_txtWave.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_txtWave.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_txtWave.Font = new System.Drawing.Font("Verdana", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtWave.ForeColor = System.Drawing.Color.Black;
            this.m_txtWave.LocalizationKey = null;
            this.m_txtWave.Location = new System.Drawing.Point(3, 96);
            this.m_txtWave.Margin = new System.Windows.Forms.Padding(2);
            this.m_txtWave.Name = "m_txtWave";
            this.m_txtWave.Size = new System.Drawing.Size(1018, 40);
            this.m_txtWave.TabIndex = 27;
            this.m_txtWave.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_txtWave.TextChanged += this.m_txtWave_TextChanged;
            // 
            // SelectWaveScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.m_txtWave);
            this.Controls.Add(this.m_dgWave);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "SelectWaveScreen";
            this.Controls.SetChildIndex(this.m_keyboard, 0);
            this.Controls.SetChildIndex(this.m_dgWave, 0);
            this.Controls.SetChildIndex(this.m_txtWave, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
