// Stand-in for the Fensanix WMS row renderer: one control per grid row, filled from the row's cells, drawn in the row.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

namespace Fensanix.Foundation.WinGui.TouchScreen
{
    /// <summary>
    /// Draws each row of a <see cref="DataGrid"/> as a control of one type, whose properties the mappings fill.
    /// </summary>
    public class DataGridControlRowRenderer
    {
        private readonly Type m_controlType;

        public DataGridControlRowRenderer(Type controlType)
        {
            m_controlType = controlType;
            PropertyMappings = new Collection<DataGridControlRowRendererPropertyMapping>();
        }

        /// <summary>Which column fills which property of the row's control.</summary>
        public Collection<DataGridControlRowRendererPropertyMapping> PropertyMappings { get; private set; }

        /// <summary>Draws the row's control (made once per row) in the row's bounds, framed when selected.</summary>
        public void DrawRow(DataGridViewRow row, Graphics graphics, Rectangle bounds)
        {
            Control control = row.Tag as Control ?? CreateRowControl(row);
            row.Tag = control;
            control.Size = bounds.Size;
            using (var bitmap = new Bitmap(bounds.Width, bounds.Height))
            {
                Draw(control, bitmap, new Rectangle(Point.Empty, bounds.Size));
                graphics.DrawImage(bitmap, bounds.Location);
            }

            if (row.Selected)
            {
                using (var pen = new Pen(SystemColors.Highlight, 4))
                {
                    graphics.DrawRectangle(pen, bounds.X + 2, bounds.Y + 2, bounds.Width - 4, bounds.Height - 4);
                }
            }
        }

        /// <summary>Draws the control and then its children over it.</summary>
        private static void Draw(Control control, Bitmap bitmap, Rectangle bounds)
        {
            control.DrawToBitmap(bitmap, bounds);
            for (int i = control.Controls.Count - 1; i >= 0; i--)
            {
                Control child = control.Controls[i];
                Draw(child, bitmap, new Rectangle(bounds.X + child.Left, bounds.Y + child.Top, child.Width, child.Height));
            }
        }

        /// <summary>A control of the renderer's type, its mapped properties set from the row's cells.</summary>
        private Control CreateRowControl(DataGridViewRow row)
        {
            var control = (Control)Activator.CreateInstance(m_controlType);
            var init = control as ISupportInitialize;
            if (init != null)
            {
                init.BeginInit();
            }

            foreach (DataGridControlRowRendererPropertyMapping mapping in PropertyMappings)
            {
                if (row.DataGridView.Columns.Contains(mapping.ColumnName))
                {
                    object value = row.Cells[mapping.ColumnName].Value;
                    PropertyInfo property = m_controlType.GetProperty(mapping.PropertyName);
                    property.SetValue(control, value is DBNull ? null : Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture));
                }
            }

            if (init != null)
            {
                init.EndInit();
            }
            return control;
        }
    }

    /// <summary>
    /// A column whose value goes into a property of the row's control.
    /// </summary>
    public class DataGridControlRowRendererPropertyMapping
    {
        public DataGridControlRowRendererPropertyMapping(string columnName, string propertyName)
        {
            ColumnName = columnName;
            PropertyName = propertyName;
        }

        public string ColumnName { get; private set; }
        public string PropertyName { get; private set; }
    }
}
