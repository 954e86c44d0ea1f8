// Stand-in for the Fensanix WMS WinForms Slim screen: what its PocketSize and touch-screen BaseScreens share.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Fensanix.Foundation.SlimScreen.WinGui
{
    /// <summary>
    /// A screen on a device: its texts in the device's culture, the toolbar buttons it enables, and the
    /// actions that those buttons and the keys start.
    /// </summary>
    public class ScreenControl : UserControl
    {
        #region Properties

        /// <summary>The texts of message keys in the screen's culture (the device sets it; none: the keys as they are).</summary>
        public Func<string, string> Localize { get; set; }

        /// <summary>The toolbar buttons the screen enabled.</summary>
        public ToolBarButtons EnabledToolBarButtons { get; private set; }

        /// <summary>The back colour of a message.</summary>
        protected Color MessageBackColor
        {
            get { return Color.LightSkyBlue; }
        }

        /// <summary>The back colour of an error.</summary>
        protected Color ErrorBackColor
        {
            get { return Color.LightCoral; }
        }

        #endregion

        #region Methods

        /// <summary>The text of the message key in the screen's culture.</summary>
        protected string GetMessage(string key)
        {
            return Localize == null ? key : Localize(key);
        }

        /// <summary>Enables these toolbar buttons (and no others).</summary>
        protected void EnableToolBarButtons(ToolBarButtons buttons)
        {
            EnabledToolBarButtons = buttons;
        }

        /// <summary>Takes no more input: the screen is about to reply.</summary>
        protected void PrepareToSendReply()
        {
            Enabled = false;
        }

        /// <summary>The device's toolbar: forward, back or refresh.</summary>
        public void ToolBarButtonClicked(ToolBarButtons button)
        {
            if (button == ToolBarButtons.ConfirmForward)
            {
                Forward();
            }
            else if (button == ToolBarButtons.ManualRefresh)
            {
                RefreshContent();
            }
            else
            {
                Back();
            }
        }

        /// <summary>A key typed on the device.</summary>
        public virtual void InterceptKeyPress(KeyPressEventArgs e)
        {
        }

        /// <summary>A key pressed on the device.</summary>
        public virtual void InterceptKeyDown(KeyEventArgs e)
        {
        }

        protected virtual void Forward()
        {
        }

        protected virtual void Back()
        {
        }

        protected virtual void RefreshContent()
        {
        }

        protected virtual void Stop()
        {
        }

        protected virtual void DeleteContent()
        {
        }

        #endregion
    }
}
