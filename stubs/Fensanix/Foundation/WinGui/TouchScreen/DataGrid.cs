// Stand-in for the Fensanix WMS touch-screen data grid: a read-only WinForms DataGridView selecting whole rows,
// asking each row's height and, with a row renderer, drawing each row as a control.
using System;
using System.Windows.Forms;

namespace Fensanix.Foundation.WinGui.TouchScreen
{
    /// <summary>
    /// A grid of rows to choose from on a touch screen.
    /// </summary>
    public class DataGrid : UserControl
    {
        #region Fields

        private readonly RowGridView m_grid = new RowGridView();

        #endregion

        public DataGrid()
        {
            m_grid.Dock = DockStyle.Fill;
            m_grid.ReadOnly = true;
            m_grid.AllowUserToAddRows = false;
            m_grid.AllowUserToDeleteRows = false;
            m_grid.RowHeadersVisible = false;
            m_grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            m_grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            Controls.Add(m_grid);
        }

        #region Properties

        /// <summary>The WinForms grid inside.</summary>
        public DataGridView DataGridView
        {
            get { return m_grid; }
        }

        public object DataSource
        {
            get { return m_grid.DataSource; }
            set { m_grid.DataSource = value; }
        }

        public int RowHeight
        {
            get { return m_grid.RowTemplate.Height; }
            set { m_grid.RowTemplate.Height = value; }
        }

        public bool MultiSelect
        {
            get { return m_grid.MultiSelect; }
            set { m_grid.MultiSelect = value; }
        }

        public DataGridViewHeaderBorderStyle ColumnHeadersBorderStyle
        {
            get { return m_grid.ColumnHeadersBorderStyle; }
            set { m_grid.ColumnHeadersBorderStyle = value; }
        }

        public int ColumnHeadersHeight
        {
            get { return m_grid.ColumnHeadersHeight; }
            set { m_grid.ColumnHeadersHeight = value; }
        }

        public bool ColumnHeadersVisible
        {
            get { return m_grid.ColumnHeadersVisible; }
            set { m_grid.ColumnHeadersVisible = value; }
        }

        /// <summary>Draws each row as a control (none: the grid's own cells).</summary>
        public DataGridControlRowRenderer ControlRowRenderer
        {
            get { return m_grid.Renderer; }
            set { m_grid.Renderer = value; }
        }

        #endregion

        /// <summary>Up and down select the row above or below; true when the key was one of them.</summary>
        public bool ProcessKey(Keys key)
        {
            int step = key == Keys.Down ? 1 : key == Keys.Up ? -1 : 0;
            if (step == 0 || m_grid.Rows.Count == 0)
            {
                return false;
            }

            int current = m_grid.SelectedRows.Count > 0 ? m_grid.SelectedRows[0].Index : -1;
            int next = Math.Max(0, Math.Min(m_grid.Rows.Count - 1, current + step));
            m_grid.ClearSelection();
            m_grid.Rows[next].Selected = true;
            return true;
        }

        /// <summary>
        /// The grid that asks each row's height before it paints and draws the rows through the renderer.
        /// </summary>
        private class RowGridView : DataGridView
        {
            public DataGridControlRowRenderer Renderer;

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
                if (Renderer != null)
                {
                    Renderer.DrawRow(Rows[e.RowIndex], e.Graphics, e.RowBounds);
                }
            }
        }
    }
}
