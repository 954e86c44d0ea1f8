/*
 * Drives the wave-selection screen through ScreenWindow.Show with a DataSet built by Waves, with
 * parameters passed as alternating names and values. The tests check how typed text narrows the
 * grid, how a custom description changes row height, and which reply Enter or each toolbar button
 * produces. Each test stores values inside the window action and asserts only after Show returns,
 * because a failing assertion inside the action would arrive wrapped by ScreenWindow.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CaldaTo.Screens.Interfaces.Picking;
using Xunit;

namespace Enterprise.Tests.Screens
{
    /// <summary>The select-wave screen as the device shows it.</summary>
    public class SelectWaveScreenTests
    {
        /// <summary>
        /// Arguments come in threes: key, description and custom text. The custom text is read only
        /// when that column exists, but every triple must be complete because the loop steps by
        /// three.
        /// </summary>
        private static DataSet Waves(bool customDescrColumn, params object[] keysDescriptionsAndCustom)
        {
            var ds = new DataSet();
            DataTable table = ds.Tables.Add();
            table.Columns.Add("InternalKey", typeof(long));
            table.Columns.Add("InternalKeyAsString");
            table.Columns.Add("DueDate", typeof(DateTime));
            table.Columns.Add("Description");
            if (customDescrColumn)
            {
                table.Columns.Add("CustomDescr");
            }
            for (int i = 0; i < keysDescriptionsAndCustom.Length; i += 3)
            {
                // The key is stored both as a long and as its string form, and every wave is due
                // today.
                DataRow row = table.Rows.Add(keysDescriptionsAndCustom[i], keysDescriptionsAndCustom[i].ToString(), DateTime.Today, keysDescriptionsAndCustom[i + 1]);
                if (customDescrColumn)
                {
                    row["CustomDescr"] = keysDescriptionsAndCustom[i + 2];
                }
            }
            return ds;
        }

        [Fact]
        public void TypingNarrowsTheWavesByDescriptionOrKeyAndEnterSelectsOnlyTheOneLeft()
        {
            int byDescription = -1, byKey = -1;
            var reply = ScreenWindow.Show(typeof(ISelectWaveScreenMelretix), window =>
            {
                // "th" leaves "North route" and "South route" but not "East route", so two rows
                // remain. Enter with two rows left selects nothing, and the window stays open.
                window.Type("m_txtWave", "th\r");
                byDescription = window.Find<DataGridView>("m_dgWave").Rows.Count;
                // Setting Text directly clears the filter before the key is typed. "9" then leaves
                // only wave 9, so the Enter that follows answers WaveSelected(waveKey=9).
                window.Find<Control>("m_txtWave").Text = "";
                window.Type("m_txtWave", "9");
                byKey = window.Find<DataGridView>("m_dgWave").Rows.Count;
                window.Type("m_txtWave", "\r");
            }, "TitleKey", "MSG_TITLE_SELECT_PICKLIST", "WaveDS", Waves(true, 7L, "North route", null, 8L, "South route", "Ship early", 9L, "East route", "Dock 2"));

            Assert.Equal(2, byDescription);
            Assert.Equal(1, byKey);
            Assert.Equal("CaldaTo.Screens.Interfaces.Picking.ISelectWaveScreenMelretixReply.WaveSelected(waveKey=9)", reply.ToString());
        }

        [Theory]
        [InlineData("[A]", "Wave [A]")]
        [InlineData("O'B", "O'Brien")]
        public void TheFilterTakesLikeWildcardsAndQuotesAsTheyAre(string typed, string left)
        {
            string[] rows = null;
            ScreenWindow.Show(typeof(ISelectWaveScreenMelretix), window =>
            {
                // In a DataView filter, brackets and a single quote have special meaning. A single
                // expected row shows that they match literally: "[A]" keeps "Wave [A]" but not
                // "Wave A", and "O'B" keeps "O'Brien".
                window.Type("m_txtWave", typed);
                rows = window.Find<DataGridView>("m_dgWave").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Description"].Value).ToArray();
                window.Close();
            }, "WaveDS", Waves(false, 1L, "Wave [A]", null, 2L, "Wave A", null, 3L, "O'Brien", null));

            Assert.Equal(new[] { left }, rows);
        }

        [Theory]
        [InlineData(true, "Ship early", 104)]
        [InlineData(true, "", 65)]
        [InlineData(false, null, 65)]
        public void ARowIsTallerWithACustomDescription(bool customDescrColumn, string customDescr, int height)
        {
            int shown = 0;
            ScreenWindow.Show(typeof(ISelectWaveScreenMelretix), window =>
            {
                var grid = window.Find<DataGridView>("m_dgWave");
                // Refresh runs before Height is read. The cases show that an empty custom text
                // gives the same 65 as having no custom column at all.
                grid.Refresh();
                shown = grid.Rows[0].Height;
                window.Close();
            }, "WaveDS", Waves(customDescrColumn, 1L, "North route", customDescr));

            Assert.Equal(height, shown);
        }

        [Fact]
        public void ForwardWithNoWaveSelectedShowsTheInvalidInputMessage()
        {
            bool shown = false;
            var reply = ScreenWindow.Show(typeof(ISelectWaveScreenMelretix), window =>
            {
                // "zzz" filters out the only wave, so nothing is selected when Forward is clicked.
                window.Type("m_txtWave", "zzz");
                window.ClickToolBar("Forward");
                // The expected text has the resolver's culture-prefixed form.
                shown = FindText(window, "en-US:MSG_ERROR_NO_ITEM_SELECTED");
                window.ClickToolBar("Back");
            }, "WaveDS", Waves(false, 1L, "North route", null));

            Assert.True(shown);
            Assert.Equal("CaldaTo.Screens.Interfaces.Picking.ISelectWaveScreenMelretixReply.BackRequested()", reply.ToString());
        }

        [Fact]
        public void RefreshAnswersRefreshRequested()
        {
            // Waves(false) with no arguments gives an empty table.
            var reply = ScreenWindow.Show(typeof(ISelectWaveScreenMelretix), window => window.ClickToolBar("Refresh"), "WaveDS", Waves(false));
            Assert.Equal("CaldaTo.Screens.Interfaces.Picking.ISelectWaveScreenMelretixReply.RefreshRequested()", reply.ToString());
        }

        private static bool FindText(Control control, string text)
        {
            // Because && binds tighter than ||, a control matches when it is visible with exactly
            // this text. Otherwise its children are searched recursively, even when the control
            // itself is hidden.
            return control.Visible && control.Text == text || control.Controls.Cast<Control>().Any(c => FindText(c, text));
        }
    }
}
