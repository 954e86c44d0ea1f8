// Stand-in for the Fensanix WMS touch-screen Slim screen base: title, invalid-input message and keyboard area.
using System.Drawing;
using System.Windows.Forms;

namespace Fensanix.Foundation.SlimScreen.WinGui.TouchScreen
{
    /// <summary>
    /// A screen of a touch-screen device: its title on top, below it the message of invalid input.
    /// </summary>
    public class BaseScreen : ScreenControl
    {
        #region Fields

        /// <summary>The on-screen keyboard (not shown: the device's keyboard types).</summary>
        protected Panel m_keyboard = new Panel();

        private readonly Label m_lblTitle = new Label();
        private readonly Label m_lblMessage = new Label();

        #endregion

        public BaseScreen()
        {
            Size = new Size(1024, 708);
            m_keyboard.Visible = false;
            m_lblTitle.SetBounds(0, 0, 1024, 48);
            m_lblTitle.Font = new Font(FontFamily.GenericSansSerif, 24, FontStyle.Bold, GraphicsUnit.Pixel);
            m_lblMessage.SetBounds(0, 48, 1024, 44);
            m_lblMessage.Font = new Font(FontFamily.GenericSansSerif, 20, GraphicsUnit.Pixel);
            m_lblMessage.Visible = false;
            Controls.AddRange(new Control[] { m_keyboard, m_lblTitle, m_lblMessage });
        }

        /// <summary>The title shown on top.</summary>
        public string Title
        {
            get { return m_lblTitle.Text; }
            set { m_lblTitle.Text = value; }
        }

        /// <summary>Shows the message of invalid input in the error colour; clears the input when asked.</summary>
        protected void NotifyInvalidInput(string message, bool clearContent)
        {
            m_lblMessage.Text = message;
            m_lblMessage.BackColor = ErrorBackColor;
            m_lblMessage.Visible = true;
            if (clearContent)
            {
                DeleteContent();
            }
        }
    }
}
