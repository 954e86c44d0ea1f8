namespace CaldaTo.Screens.TouchScreen.Picking
{
    partial class WaveVisualizer
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private Fensanix.Foundation.WinGui.TouchScreen.TransparentStyledLabel m_lblWaveDescription;
        private Fensanix.Foundation.WinGui.TouchScreen.TransparentStyledLabel m_lblWaveNumber;
        private Fensanix.Foundation.WinGui.TouchScreen.TransparentStyledLabel m_lblWaveCustomDescription;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lblWaveDescription = new Fensanix.Foundation.WinGui.TouchScreen.TransparentStyledLabel();
            this.m_lblWaveNumber = new Fensanix.Foundation.WinGui.TouchScreen.TransparentStyledLabel();
            this.m_lblWaveCustomDescription = new Fensanix.Foundation.WinGui.TouchScreen.TransparentStyledLabel();
            this.SuspendLayout();
            // 
            // m_lblWaveDescription
            // 
            this.m_lblWaveDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblWaveDescription.LocalizationKey = null;
            this.m_lblWaveDescription.Location = new System.Drawing.Point(0, 22);
            this.m_lblWaveDescription.Name = "m_lblWaveDescription";
            this.m_lblWaveDescription.Size = new System.Drawing.Size(788, 34);
            this.m_lblWaveDescription.Style = Fensanix.Foundation.WinGui.TransparentLabelStyle.MultilineRegularBlue;
            this.m_lblWaveDescription.TabIndex = 1;
            this.m_lblWaveDescription.Text = "Customer name - Customer address";
            this.m_lblWaveDescription.UseMnemonic = false;
            // 
            // m_lblWaveNumber
            // 
            this.m_lblWaveNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblWaveNumber.LocalizationKey = null;
            this.m_lblWaveNumber.Location = new System.Drawing.Point(10, 0);
            this.m_lblWaveNumber.Name = "m_lblWaveNumber";
            this.m_lblWaveNumber.Size = new System.Drawing.Size(778, 30);
            this.m_lblWaveNumber.Style = Fensanix.Foundation.WinGui.TransparentLabelStyle.RegularBlackBold26;
            this.m_lblWaveNumber.TabIndex = 1;
            this.m_lblWaveNumber.Text = "1234567";
            this.m_lblWaveNumber.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.m_lblWaveNumber.UseMnemonic = false;
            // 
            // m_lblWaveCustomDescription
            // 
            this.m_lblWaveCustomDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblWaveCustomDescription.LocalizationKey = null;
            this.m_lblWaveCustomDescription.Location = new System.Drawing.Point(0, 49);
            this.m_lblWaveCustomDescription.Name = "m_lblWaveCustomDescription";
            this.m_lblWaveCustomDescription.Size = new System.Drawing.Size(788, 55);
            this.m_lblWaveCustomDescription.Style = Fensanix.Foundation.WinGui.TransparentLabelStyle.MultilineRegularBlue;
            this.m_lblWaveCustomDescription.TabIndex = 2;
            this.m_lblWaveCustomDescription.Text = "Custom description";
            this.m_lblWaveCustomDescription.UseMnemonic = false;
            // 
            // WaveVisualizer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.m_lblWaveCustomDescription);
            this.Controls.Add(this.m_lblWaveNumber);
            this.Controls.Add(this.m_lblWaveDescription);
            this.Name = "WaveVisualizer";
            this.Size = new System.Drawing.Size(788, 104);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
