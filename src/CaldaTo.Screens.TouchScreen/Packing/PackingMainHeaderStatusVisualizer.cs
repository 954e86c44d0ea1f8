/*
 * Shows the packing header: customer, ship-to address, joined document numbers, SSCC with its
 * caption, and pick/pack remarks. Each setter stores its value, then LoadLabelText rewrites all
 * five header labels from the fields, so the order of assignment does not matter; remarks go
 * straight to their own label. Mouse presses on child labels are raised as presses on this
 * control.
 */
using System.Windows.Forms;
using Fensanix.Foundation.WinGui;

namespace CaldaTo.Screens.TouchScreen.Packing
{
    using System.Collections.ObjectModel;

    using Fensanix.Foundation.SlimScreen.WinGui.TouchScreen;

    public partial class PackingMainHeaderStatusVisualizer : StatusVisualizer
    {
        string m_docNums;
        string m_customerName;
        string m_shipToAddress;

        string m_sscc;
        string m_ssccLabelText;

        string m_pickPackRemarks;

        public PackingMainHeaderStatusVisualizer()
        {
            // InitializeComponent must run first so that Controls already holds the labels; only
            // children present at this point get the handler.
            InitializeComponent();
            // add mouse click event handlers
            foreach (Control item in Controls)
                item.MouseDown += (sender, e) => OnMouseDown(e);
        }

        /// <summary>
        /// Write-only; a null or empty collection gives an empty string, and {123, 124} becomes
        /// "123, 124".
        /// </summary>
        public Collection<int> DocNums
        {
            set
            {
                string docNums = "";
                // Empty before the first number, then ", " before each later one.
                string comma = "";

                if (value != null)
                {
                    foreach (int item in value)
                    {
                        docNums += comma;
                        docNums += item.ToString();
                        comma = ", ";
                    }
                }

                m_docNums = docNums;
                LoadLabelText();
            }
        }

        public string SSCC
        {
            get
            {
                return m_sscc;
            }

            set
            {
                m_sscc = value;
                LoadLabelText();
            }
        }

        public string PickPackRemarks
        {
            get
            {
                return m_pickPackRemarks;
            }

            set
            {
                m_pickPackRemarks = value;
                // Skips LoadLabelText and updates only the remarks label.
                this.m_lblPickPackRemarks.Text = m_pickPackRemarks;
            }
        }

        public string SSCCLabelText
        {
            get
            {
                return m_ssccLabelText;
            }

            set
            {
                m_ssccLabelText = value;
                LoadLabelText();
            }
        }

        public string CustomerName
        {
            get
            {
                return m_customerName;
            }

            set
            {
                m_customerName = value;
                LoadLabelText();
            }
        }

        public string ShipToAddress
        {
            get
            {
                return m_shipToAddress;
            }

            set
            {
                m_shipToAddress = value;
                LoadLabelText();
            }
        }

        /// <summary>
        /// Fields not yet assigned are null, so the first refresh replaces the designer sample text
        /// for them too.
        /// </summary>
        void LoadLabelText()
        {
            this.m_lblShipToAddress.Text = m_shipToAddress;
            this.m_lblCustomerName.Text = m_customerName;
            this.m_lbDocNums.Text = m_docNums;

            this.m_lblSSCC.Text = m_sscc;
            this.m_lblSSCC_LBL.Text = m_ssccLabelText;
        }

    }


}
