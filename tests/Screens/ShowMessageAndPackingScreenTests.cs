/*
 * Shows the message screen and the packing main screen through ScreenWindow.Show, with parameters
 * as alternating names and values. The tests read labels, panel colours, button visibility, client
 * width and grid rows inside the window action. They assert on those values and on the reply only
 * after the window has closed and Show has returned.
 */
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CaldaTo.Screens.Interfaces;
using CaldaTo.Screens.Interfaces.Packing;
using Xunit;

namespace Enterprise.Tests.Screens
{
    /// <summary>The Melretix message screen and the packing main screen as the device shows them.</summary>
    public class ShowMessageAndPackingScreenTests
    {
        [Fact]
        public void TheMessageScreenShowsTheKeysTextAndOkAnswersOk()
        {
            string text = null;
            Color back = Color.Empty;
            var reply = ScreenWindow.Show(typeof(IShowMessageMelretixScreen), window =>
            {
                text = window.Find<Label>("m_lblMessage").Text;
                back = window.Find<Panel>("m_pnlMessage").BackColor;
                window.Find<Button>("m_btnOK").PerformClick();
            }, "MessageKey", "Test for MELRETIX", "ShowButton", true);

            // The label holds the resolved key and then a second line. The expected text is
            // written with \r\n and turned into Environment.NewLine so the comparison holds
            // whatever the platform's newline is.
            Assert.Equal("en-US:Test for MELRETIX\r\nThis is an example of additional screens for CaldaTo".Replace("\r\n", System.Environment.NewLine), text);
            // A keyed message gets LightSkyBlue; the keyless case below gets LightCoral.
            Assert.Equal(Color.LightSkyBlue, back);
            Assert.Equal("CaldaTo.Screens.Interfaces.IShowMessageMelretixScreenReply.OK()", reply.ToString());
        }

        [Fact]
        public void WithoutAKeyTheNoKeyMessageShowsInTheErrorColour()
        {
            string text = null;
            Color back = Color.Empty;
            ScreenWindow.Show(typeof(IShowMessageMelretixScreen), window =>
            {
                text = window.Find<Label>("m_lblMessage").Text;
                back = window.Find<Panel>("m_pnlMessage").BackColor;
                window.Close();
            }, "ShowButton", true);

            // With no MessageKey given, the screen resolves its no-key message instead, still in
            // the culture-prefixed form.
            Assert.Equal("en-US:MSG_NO_MESSAGE_KEY_AND_NO_PMX_ERROR_FILLED_IN", text);
            Assert.Equal(Color.LightCoral, back);
        }

        [Theory]
        [InlineData(true, true)]
        [InlineData(false, false)]
        [InlineData(null, false)]
        public void OkShowsOnlyWithShowButton(bool? showButton, bool visible)
        {
            // The value starts as the opposite of the expected one, so a window that never reaches
            // the action cannot pass by default.
            bool shown = !visible;
            int width = 0;
            ScreenWindow.Show(typeof(IShowMessageMelretixScreen), window =>
            {
                shown = window.Find<Button>("m_btnOK").Visible;
                width = window.ClientSize.Width;
                window.Close();
            }, "MessageKey", "Test for MELRETIX", "ShowButton", showButton);

            Assert.Equal(visible, shown);
            // The client width is 240 whether or not the button is shown; a null ShowButton hides
            // it the same as false.
            Assert.Equal(240, width);
        }

        [Fact]
        public void ThePackingScreenShowsTheHeaderAndTheLinesAndBackAnswersBackRequested()
        {
            // The table has a single ItemCode column and two items; only the row count is checked.
            var lines = new DataSet();
            lines.Tables.Add().Columns.Add("ItemCode");
            lines.Tables[0].Rows.Add("ITEM01");
            lines.Tables[0].Rows.Add("ITEM02");
            string[] header = null;
            int rows = 0;
            var reply = ScreenWindow.Show(typeof(IPackingMainScreenMelretix), window =>
            {
                // The labels are read in this fixed order to line up with the expected array.
                header = new[] { "m_lblCustomerName", "m_lblShipToAddress", "m_lbDocNums", "m_lblSSCC_LBL", "m_lblSSCC", "m_lblPickPackRemarks" }.Select(n => window.Find<Label>(n).Text).ToArray();
                rows = window.Find<DataGridView>("m_dgPackingData").Rows.Count;
                window.ClickToolBar("Back");
            }, "TitleKey", "MSG_TITLE_PACKING_MAIN", "DSPackingData", lines, "SSCC", "123456789012345678", "PickListDocNumbers", new Collection<int> { 1, 2, 3 },
               "CustomerName", "Customer 1", "ShipToAddress", "Street 1, City", "PickPackRemarks", "Fragile", "ConsolidationPacking", false);

            // The document numbers are joined as "1, 2, 3", and the SSCC caption label reads
            // "SSCC:" apart from the value.
            Assert.Equal(new[] { "Customer 1", "Street 1, City", "1, 2, 3", "SSCC:", "123456789012345678", "Fragile" }, header);
            Assert.Equal(2, rows);
            Assert.Equal("CaldaTo.Screens.Interfaces.Packing.IPackingMainScreenMelretixReply.BackRequested()", reply.ToString());
        }
    }
}
