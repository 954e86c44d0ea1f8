// Stand-in for the Fensanix WMS touch-screen data grid: a read-only WinForms DataGridView selecting whole rows,
// asking each row's height and, with a row renderer, drawing each row as a control.
using System;
using System.Windows.Forms;

namespace Fensanix.Foundation.WinGui.TouchScreen
{
    /// <summary>
    /// A grid of rows to choose from on a touch screen.
    /// </summary>
    public class DataGrid : DataGridView
    {
        public DataGrid()
        {
            ReadOnly = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            RowHeadersVisible = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        #region Properties

        /// <summary>The WinForms grid (the touch grid is one).</summary>
        public DataGridView DataGridView
        {
            get { return this; }
        }

        public int RowHeight
        {
            get { return RowTemplate.Height; }
            set { RowTemplate.Height = value; }
        }

        /// <summary>Draws each row as a control (none: the grid's own cells).</summary>
        public DataGridControlRowRenderer ControlRowRenderer { get; set; }

        #endregion

        #region Methods

        /// <summary>Up and down select the row above or below; true when the key was one of them.</summary>
        public bool ProcessKey(Keys key)
        {
            int step = key == Keys.Down ? 1 : key == Keys.Up ? -1 : 0;
            if (step == 0 || Rows.Count == 0)
            {
                return false;
            }

            int current = SelectedRows.Count > 0 ? SelectedRows[0].Index : -1;
            int next = Math.Max(0, Math.Min(Rows.Count - 1, current + step));
            ClearSelection();
            Rows[next].Selected = true;
            return true;
        }

        /// <summary>Raises Enter once the grid has the focus, so that a handler may move the focus on.</summary>
        protected override void OnEnter(EventArgs e)
        {
            BeginInvoke(new Action(() => base.OnEnter(e)));
        }

        /// <summary>Asks each row's height before painting.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (Rows.Count > 0)
            {
                UpdateRowHeightInfo(0, true);
            }
            base.OnPaint(e);
        }

        protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
            base.OnRowPostPaint(e);
            if (ControlRowRenderer != null)
            {
                ControlRowRenderer.DrawRow(Rows[e.RowIndex], e.Graphics, e.RowBounds);
            }
        }

        #endregion
    }
}
