// Stand-in for the Fensanix WMS styled label: a see-through WinForms label whose style sets its font and colour.
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Fensanix.Foundation.WinGui.TouchScreen
{
    /// <summary>
    /// A label with a see-through background and a text style.
    /// </summary>
    public class TransparentStyledLabel : Label
    {
        private TransparentLabelStyle m_style;

        public TransparentStyledLabel()
        {
            BackColor = Color.Transparent;
        }

        /// <summary>The key of the label's text.</summary>
        public string LocalizationKey { get; set; }

        /// <summary>The style: Bold or Regular, Blue or Black, the pixel height of its line at its end (else 20), RightBottom aligned.</summary>
        public TransparentLabelStyle Style
        {
            get
            {
                return m_style;
            }

            set
            {
                m_style = value;
                if (value == TransparentLabelStyle.None)
                {
                    return;
                }

                string name = value.ToString();
                Match size = Regex.Match(name, @"\d+$");
                Font = new Font(FontFamily.GenericSansSerif, (size.Success ? int.Parse(size.Value) : 20) * 0.8F, name.Contains("Bold") ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel);
                ForeColor = name.Contains("Blue") ? Color.Navy : Color.Black;
                if (name.EndsWith("RightBottom"))
                {
                    TextAlign = ContentAlignment.BottomRight;
                }
            }
        }
    }
}
