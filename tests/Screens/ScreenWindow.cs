/*
 * Runs a screen interface on a new WindowDevice and polls the open forms every 100 ms. It hands
 * the first visible form to the caller's action while the device's Show call is still blocking. If
 * the action throws, the exception is kept and the window closed, then rethrown wrapped after Show
 * returns. The extension methods let actions find controls by name at any depth, feed characters
 * through a control's window procedure and press a named toolbar button.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CaldaTo.Screens.PocketSize;
using CaldaTo.Screens.TouchScreen.Picking;
using Fensanix.Foundation.Workflows;
using Fensanix.Host;
using Message = Fensanix.Foundation.Messages.Message;

namespace Enterprise.Tests.Screens
{
    /// <summary>Shows a screen in the host's window device and acts on its window once it is up.</summary>
    public static class ScreenWindow
    {
        /// <summary>The reply, or null when the action closed the window without one.</summary>
        public static Message Show(Type screenInterface, Action<Form> act, params object[] parameters)
        {
            // The text resolver returns the culture name, a colon and the key, such as
            // "en-US:MSG_ERROR_NO_ITEM_SELECTED", so tests can compare exact strings.
            var device = new WindowDevice((key, culture) => culture.Name + ":" + key, null, typeof(ShowMessageMelretixScreen).Assembly, typeof(SelectWaveScreen).Assembly);
            Exception failure = null;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // The last open form is taken as the screen; until it is visible the tick just
                // returns and the timer fires again.
                Form window = Application.OpenForms.Cast<Form>().LastOrDefault();
                if (window == null || !window.Visible)
                {
                    return;
                }
                // The timer stops before the action runs, so the action is entered once even if it
                // pumps messages and further ticks arrive.
                timer.Stop();
                try
                {
                    act(window);
                }
                catch (Exception ex)
                {
                    failure = ex;
                    // Closing ends the blocking Show, so the failure gets reported and the test
                    // does not wait forever.
                    window.Close();
                }
            };
            timer.Start();
            try
            {
                return device.Show(screenInterface, CultureInfo.GetCultureInfo("en-US"), WorkflowInstanceBase.BuildParamCollection(parameters));
            }
            catch (InvalidOperationException) when (failure == null)
            {
                return null;
            }
            finally
            {
                timer.Dispose();
                if (failure != null)
                {
                    // Because this is thrown from finally, it replaces whatever Show returned or
                    // threw.
                    throw new Exception("The action on the window failed.", failure);
                }
            }
        }

        public static T Find<T>(this Control window, string name) where T : Control
        {
            // The search covers all descendants; Single throws when the name matches no control or
            // several.
            return (T)window.Controls.Find(name, true).Single();
        }

        /// <summary>Types the characters into the control as the keyboard does (the window sees them first).</summary>
        public static void Type(this Control window, string name, string text)
        {
            Control control = window.Find<Control>(name);
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (char c in text)
            {
                // Each character is passed straight to the control's protected WndProc, called by
                // reflection, as a message whose wParam is the character, so the control's own key
                // handling runs.
                wndProc.Invoke(control, new object[] { System.Windows.Forms.Message.Create(control.Handle, 0x0102, (IntPtr)c, IntPtr.Zero) });
            }
        }

        /// <summary>Clicks the toolbar button (Forward, Back, Refresh) of the screen's window.</summary>
        public static void ClickToolBar(this Form window, string button)
        {
            // Exactly one ToolStrip must sit directly on the form, and the item text must match
            // the button name exactly.
            window.Controls.OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().Single(i => i.Text == button).PerformClick();
        }
    }
}
