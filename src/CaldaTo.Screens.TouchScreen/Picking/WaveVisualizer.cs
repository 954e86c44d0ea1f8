/*
 * Shows a wave's number, description and custom description in three labels. Setters only store
 * values; the labels change only when EndInit calls LoadLabelText, so callers must call EndInit
 * after assigning. Mouse presses on the labels are raised as presses on this control.
 */
using System.Windows.Forms;
using Fensanix.Foundation.WinGui;

namespace CaldaTo.Screens.TouchScreen.Picking
{
    public partial class WaveVisualizer : UserControl, System.ComponentModel.ISupportInitialize
    {
        string m_description;
        string m_customDescription;
        int m_waveNumber;

        public WaveVisualizer()
        {
            InitializeComponent();
            // add mouse click event handlers
            foreach (Control item in Controls)
                item.MouseDown += (sender, e) => OnMouseDown(e);
        }

        public string WaveDescription
        {
            get
            {
                return m_description;
            }

            set
            {
                m_description = value;
            }
        }

        public string WaveCustomDescription
        {
            get
            {
                return m_customDescription;
            }

            set
            {
                m_customDescription = value;
            }
        }

        public int WaveNumber
        {
            get
            {
                return m_waveNumber;
            }

            set
            {
                m_waveNumber = value;
            }
        }

        /// <summary>
        /// An unset WaveNumber shows as "0"; unset strings replace the designer sample text with
        /// null.
        /// </summary>
        void LoadLabelText()
        {
            this.m_lblWaveNumber.Text = m_waveNumber.ToString();
            this.m_lblWaveDescription.Text = m_description;
            this.m_lblWaveCustomDescription.Text = m_customDescription;
        }

        /// <summary>
        /// Nothing to prepare; all label updates wait for EndInit.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
            this.LoadLabelText();
        }
    }
}
