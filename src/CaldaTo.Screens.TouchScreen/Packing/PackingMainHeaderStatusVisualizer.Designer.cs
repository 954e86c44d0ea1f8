namespace CaldaTo.Screens.TouchScreen.Packing
{
    partial class PackingMainHeaderStatusVisualizer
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lblShipToAddress = new Fensanix.Foundation.WinGui.TouchScreen.TransparentStyledLabel();
            this.m_lbDocNums = new Fensanix.Foundation.WinGui.TouchScreen.TransparentStyledLabel();
            this.m_lblCustomerName = new Fensanix.Foundation.WinGui.TouchScreen.TransparentStyledLabel();
            this.m_lblSSCC_LBL = new Fensanix.Foundation.WinGui.TouchScreen.TransparentStyledLabel();
            this.m_lblSSCC = new Fensanix.Foundation.WinGui.TouchScreen.TransparentStyledLabel();
            this.pictureBox1 = new Fensanix.Foundation.WinGui.PictureBox();
            this.m_lblPickPackRemarks = new Fensanix.Foundation.WinGui.TouchScreen.TransparentStyledLabel();
            this.m_lblSeparator = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblShipToAddress
            // 
            this.m_lblShipToAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.m_lblShipToAddress.LocalizationKey = null;
            this.m_lblShipToAddress.Location = new System.Drawing.Point(53, 33);
            this.m_lblShipToAddress.Name = "m_lblShipToAddress";
            this.m_lblShipToAddress.Size = new System.Drawing.Size(449, 96);
            this.m_lblShipToAddress.Style = Fensanix.Foundation.WinGui.TransparentLabelStyle.MultilineRegularBlue;
            this.m_lblShipToAddress.TabIndex = 0;
            this.m_lblShipToAddress.Text = "Street 1, 1234 City, Country";
            this.m_lblShipToAddress.UseMnemonic = false;
            // 
            // m_lbDocNums
            // 
            this.m_lbDocNums.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lbDocNums.LocalizationKey = null;
            this.m_lbDocNums.Location = new System.Drawing.Point(444, 4);
            this.m_lbDocNums.Name = "m_lbDocNums";
            this.m_lbDocNums.Size = new System.Drawing.Size(516, 24);
            this.m_lbDocNums.Style = Fensanix.Foundation.WinGui.TransparentLabelStyle.RegularBlueRightBottom;
            this.m_lbDocNums.TabIndex = 15;
            this.m_lbDocNums.Text = "123,124,125";
            this.m_lbDocNums.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.m_lbDocNums.UseMnemonic = false;
            // 
            // m_lblCustomerName
            // 
            this.m_lblCustomerName.LocalizationKey = null;
            this.m_lblCustomerName.Location = new System.Drawing.Point(3, 6);
            this.m_lblCustomerName.Name = "m_lblCustomerName";
            this.m_lblCustomerName.Size = new System.Drawing.Size(392, 26);
            this.m_lblCustomerName.Style = Fensanix.Foundation.WinGui.TransparentLabelStyle.RegularBlackBold26;
            this.m_lblCustomerName.TabIndex = 0;
            this.m_lblCustomerName.Text = "Customer";
            this.m_lblCustomerName.UseMnemonic = false;
            // 
            // m_lblSSCC_LBL
            // 
            this.m_lblSSCC_LBL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblSSCC_LBL.LocalizationKey = null;
            this.m_lblSSCC_LBL.Location = new System.Drawing.Point(508, 25);
            this.m_lblSSCC_LBL.Name = "m_lblSSCC_LBL";
            this.m_lblSSCC_LBL.Size = new System.Drawing.Size(101, 37);
            this.m_lblSSCC_LBL.Style = Fensanix.Foundation.WinGui.TransparentLabelStyle.RegularBlack;
            this.m_lblSSCC_LBL.TabIndex = 0;
            this.m_lblSSCC_LBL.Text = "SSCC:";
            this.m_lblSSCC_LBL.UseMnemonic = false;
            // 
            // m_lblSSCC
            // 
            this.m_lblSSCC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblSSCC.LocalizationKey = null;
            this.m_lblSSCC.Location = new System.Drawing.Point(599, 22);
            this.m_lblSSCC.Name = "m_lblSSCC";
            this.m_lblSSCC.Size = new System.Drawing.Size(362, 39);
            this.m_lblSSCC.Style = Fensanix.Foundation.WinGui.TransparentLabelStyle.RegularBlack28;
            this.m_lblSSCC.TabIndex = 0;
            this.m_lblSSCC.Text = "123456789012345678";
            this.m_lblSSCC.UseMnemonic = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.LocalizationKey = null;
            this.pictureBox1.Location = new System.Drawing.Point(2, 29);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(50, 50);
            this.pictureBox1.TabIndex = 16;
            this.pictureBox1.TabStop = false;
            // 
            // m_lblPickPackRemarks
            // 
            this.m_lblPickPackRemarks.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblPickPackRemarks.LocalizationKey = null;
            this.m_lblPickPackRemarks.Location = new System.Drawing.Point(510, 58);
            this.m_lblPickPackRemarks.Name = "m_lblPickPackRemarks";
            this.m_lblPickPackRemarks.Size = new System.Drawing.Size(450, 78);
            this.m_lblPickPackRemarks.Style = Fensanix.Foundation.WinGui.TransparentLabelStyle.MultilineRegularBlue;
            this.m_lblPickPackRemarks.TabIndex = 0;
            this.m_lblPickPackRemarks.Text = "Remarks Remarks Remarks Remarks Remarks Remarks Remarks Remarks Remarks Remarks Rem" +
                "arks Remarks Remarks ";
            this.m_lblPickPackRemarks.UseMnemonic = false;
            // 
            // m_lblSeparator
            // 
            this.m_lblSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblSeparator.BackColor = System.Drawing.Color.Navy;
            this.m_lblSeparator.Location = new System.Drawing.Point(514, 58);
            this.m_lblSeparator.Name = "m_lblSeparator";
            this.m_lblSeparator.Size = new System.Drawing.Size(445, 2);
            this.m_lblSeparator.TabIndex = 17;
            // 
            // PackingMainHeaderStatusVisualizer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.m_lblSeparator);
            this.Controls.Add(this.m_lblCustomerName);
            this.Controls.Add(this.m_lblSSCC);
            this.Controls.Add(this.m_lblSSCC_LBL);
            this.Controls.Add(this.m_lbDocNums);
            this.Controls.Add(this.m_lblPickPackRemarks);
            this.Controls.Add(this.m_lblShipToAddress);
            this.Controls.Add(this.pictureBox1);
            this.Name = "PackingMainHeaderStatusVisualizer";
            this.Size = new System.Drawing.Size(960, 136);
            this.Controls.SetChildIndex(this.pictureBox1, 0);
            this.Controls.SetChildIndex(this.m_lblShipToAddress, 0);
            this.Controls.SetChildIndex(this.m_lblPickPackRemarks, 0);
            this.Controls.SetChildIndex(this.m_lbDocNums, 0);
            this.Controls.SetChildIndex(this.m_lblSSCC_LBL, 0);
            this.Controls.SetChildIndex(this.m_lblSSCC, 0);
            this.Controls.SetChildIndex(this.m_lblCustomerName, 0);
            this.Controls.SetChildIndex(this.m_lblSeparator, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Fensanix.Foundation.WinGui.TouchScreen.TransparentStyledLabel m_lblShipToAddress;
        private Fensanix.Foundation.WinGui.TouchScreen.TransparentStyledLabel m_lbDocNums;
        private Fensanix.Foundation.WinGui.TouchScreen.TransparentStyledLabel m_lblCustomerName;
        private Fensanix.Foundation.WinGui.TouchScreen.TransparentStyledLabel m_lblSSCC_LBL;
        private Fensanix.Foundation.WinGui.TouchScreen.TransparentStyledLabel m_lblSSCC;
        private Fensanix.Foundation.WinGui.PictureBox pictureBox1;
        private Fensanix.Foundation.WinGui.TouchScreen.TransparentStyledLabel m_lblPickPackRemarks;
        private System.Windows.Forms.Label m_lblSeparator;
    }
}
