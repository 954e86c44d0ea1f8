/*
 * Shows a single message, looked up by key, on a bordered panel, with an optional OK button that
 * reports back through a reply channel. Callers set MessageKey, ShowButton and ReplyChannel before
 * the screen loads, because OnLoad reads them once to fill the label, choose the background colour
 * and show or hide the button. Pressing OK calls PrepareToSendReply and then the channel's OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CaldaTo.Screens.Interfaces;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.SlimScreen.WinGui;
using Fensanix.Foundation.SlimScreen.WinGui.PocketSize;
using Fensanix.Foundation.WinGui.PocketSize;
using CaldaTo.Screens.PocketSize.Properties; 

namespace CaldaTo.Screens.PocketSize
{
    /// <summary>
    /// The screen used for showing messages only.
    /// </summary>
    public class ShowMessageMelretixScreen : BaseScreen, IShowMessageMelretixScreen
    {
        private static readonly ILog s_log = LogProvider.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private IShowMessageMelretixScreenReply m_replyChannel;
        private string m_messageKey;
        private Panel m_pnlMessage;
        private Panel m_pnlBottom;
        private Panel m_pnlRight;
        private Panel m_pnlLeft;
        private Panel m_pnlTop;
        private Fensanix.Foundation.WinGui.PocketSize.Button m_btnOK;
        private TransparentStyledLabel m_lblMessage;
        /// <summary>
        /// Defaults to false, so the OK button stays hidden unless ShowButton is set to true before
        /// load.
        /// </summary>
        private bool m_showButton = false;
        private IContainer components = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ShowMessageMelretixScreen()
        {
            // Creates every control and wires the OK click handler; the control fields stay null
            // until this runs.
            InitializeComponent();
        }

        /// <summary>
        /// Overriden OnLoad function, handles showing message and button
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Visibility is applied only here, so setting ShowButton after load does not change
            // the button.
            m_btnOK.Visible = m_showButton;
            EnableToolBarButtons(ToolBarButtons.None);
            // A null key falls back to a fixed message key, logs a warning and switches to the
            // error colour.
            if (m_messageKey != null)
            {
                // The looked-up text is followed by a fixed sample line on its own row.
                m_lblMessage.Text = GetMessage(m_messageKey) + Environment.NewLine + "This is an example of additional screens for CaldaTo";
                m_pnlMessage.BackColor = MessageBackColor;
            }
            else
            {
                m_lblMessage.Text = GetMessage("MSG_NO_MESSAGE_KEY_AND_NO_PMX_ERROR_FILLED_IN");
                s_log.Warn("No message key has been filled in!");
                m_pnlMessage.BackColor = ErrorBackColor;
            }

            // Runs after the label text and colours are set.
            base.OnLoad(e);
        }

        /// <summary>
        /// Setter for showing button
        /// </summary>
        public bool ShowButton
        {
            set { m_showButton = value; }
        }

        /// <summary>
        /// Setter for the reply channel interface
        /// </summary>
        public IShowMessageMelretixScreenReply ReplyChannel
        {
            set { m_replyChannel = value; }
        }

        /// <summary>
        /// Setter for message key
        /// </summary>
        public string MessageKey
        {
            set { m_messageKey = value; }
        }

        #region Event handlers

        private void m_btnOK_Click(object sender, EventArgs e)
        {
            PrepareToSendReply();
            // Requires ReplyChannel to have been set, since the reference is used without a check.
            m_replyChannel.OK();
        }
        #endregion

        #region BaseScreen implementation

        /// <summary>
        /// These overrides do nothing, so the OK button is the only way this screen replies.
        /// </summary>
        protected override void Forward() { }
        protected override void RefreshContent() { }
        protected override void Stop() { }
        protected override void Back() { }
        protected override void DeleteContent() { }

        #endregion

        #region Auto-generated code

        protected override void Dispose(bool disposing)
        {
            // Nested components are released only on an explicit dispose, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            m_pnlMessage = new Panel();
            m_pnlBottom = new Panel();
            m_pnlRight = new Panel();
            m_pnlLeft = new Panel();
            m_pnlTop = new Panel();
            m_btnOK = new Fensanix.Foundation.WinGui.PocketSize.Button();
            m_lblMessage = new TransparentStyledLabel();
            m_pnlMessage.SuspendLayout();
            SuspendLayout();
            // 
            // m_pnlMessage
            // 
            m_pnlMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_pnlMessage.BackColor = Color.DarkOrange;
            m_pnlMessage.Controls.Add(m_pnlBottom);
            m_pnlMessage.Controls.Add(m_pnlRight);
            m_pnlMessage.Controls.Add(m_pnlLeft);
            m_pnlMessage.Controls.Add(m_pnlTop);
            m_pnlMessage.Controls.Add(m_btnOK);
            m_pnlMessage.Controls.Add(m_lblMessage);
            m_pnlMessage.Location = new Point(0, 0);
            m_pnlMessage.Name = "m_pnlMessage";
            m_pnlMessage.Size = new Size(240, 283);
            m_pnlMessage.TabIndex = 52;
            // 
            // m_pnlBottom
            // 
            m_pnlBottom.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_pnlBottom.BackColor = Color.MidnightBlue;
            m_pnlBottom.Location = new Point(3, 278);
            m_pnlBottom.Name = "m_pnlBottom";
            m_pnlBottom.Size = new Size(234, 2);
            m_pnlBottom.TabIndex = 59;
            // 
            // m_pnlRight
            // 
            m_pnlRight.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            m_pnlRight.BackColor = Color.MidnightBlue;
            m_pnlRight.Location = new Point(236, 3);
            m_pnlRight.Name = "m_pnlRight";
            m_pnlRight.Size = new Size(2, 277);
            m_pnlRight.TabIndex = 58;
            // 
            // m_pnlLeft
            // 
            m_pnlLeft.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            m_pnlLeft.BackColor = Color.MidnightBlue;
            m_pnlLeft.Location = new Point(2, 3);
            m_pnlLeft.Name = "m_pnlLeft";
            m_pnlLeft.Size = new Size(2, 277);
            m_pnlLeft.TabIndex = 55;
            // 
            // m_pnlTop
            // 
            m_pnlTop.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_pnlTop.BackColor = Color.MidnightBlue;
            m_pnlTop.Location = new Point(2, 3);
            m_pnlTop.Name = "m_pnlTop";
            m_pnlTop.Size = new Size(234, 2);
            m_pnlTop.TabIndex = 54;
            // 
            // m_btnOK
            // 
            m_btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_btnOK.BackColor = Color.WhiteSmoke;
            m_btnOK.FlatStyle = FlatStyle.Flat;
            m_btnOK.Font = new Font("Verdana", 11.25F);
            m_btnOK.ForeColor = Color.Black;
            m_btnOK.LocalizationKey = null;
            m_btnOK.Location = new Point(153, 230);
            m_btnOK.Name = "m_btnOK";
            m_btnOK.Size = new Size(80, 45);
            m_btnOK.TabIndex = 53;
            m_btnOK.Text = "OK";
            m_btnOK.UseVisualStyleBackColor = false;
            m_btnOK.Click += new EventHandler(m_btnOK_Click);
            // 
            // m_lblMessage
            // 
            m_lblMessage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_lblMessage.LocalizationKey = null;
            m_lblMessage.Location = new Point(2, 3);
            m_lblMessage.Name = "m_lblMessage";
            m_lblMessage.Size = new Size(234, 226);
            m_lblMessage.Style = Fensanix.Foundation.WinGui.TransparentLabelStyle.None;
            m_lblMessage.TabIndex = 52;
            m_lblMessage.Text = "Message comes here";
            m_lblMessage.TextAlign = ContentAlignment.MiddleCenter;
            m_lblMessage.UseMnemonic = false;
            // 
            // ShowMessageMelretixScreen
            // 
            AutoScaleDimensions = new SizeF(9F, 18F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(m_pnlMessage);
            Name = "ShowMessageMelretixScreen";
            Controls.SetChildIndex(m_pnlMessage, 0);
            m_pnlMessage.ResumeLayout(false);
            ResumeLayout(false);

        }

        #endregion
    }
}
