// Stand-in for the Slim device's screen windows: shows the project's WinForms screens, any other screen on another device.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using Fensanix.Foundation.Messages;
using Fensanix.Foundation.SlimScreen;
using Fensanix.Foundation.SlimScreen.WinGui;
using Message = Fensanix.Foundation.Messages.Message;

namespace Fensanix.Host
{
    /// <summary>
    /// Shows a screen that a class of the screen assemblies implements in a window of the screen's size with the
    /// toolbar buttons it enabled below; its initialization properties come from the parameters, its keys from the
    /// window, and its reply closes the window and is the message returned. Other screens go to the other device.
    /// </summary>
    public class WindowDevice : ISessionDevice
    {
        #region Fields

        private static readonly ToolBarButtons[] s_toolBarButtons = { ToolBarButtons.CancelBack, ToolBarButtons.BackNavigation, ToolBarButtons.ManualRefresh, ToolBarButtons.ConfirmForward };

        private readonly Func<string, CultureInfo, string> m_localize;
        private readonly ISessionDevice m_otherScreens;
        private readonly Assembly[] m_screenAssemblies;

        #endregion

        /// <param name="localize">The text of a message key in a culture.</param>
        /// <param name="otherScreens">The device of the screens that no class of the assemblies implements.</param>
        /// <param name="screenAssemblies">The assemblies of the WinForms screens.</param>
        public WindowDevice(Func<string, CultureInfo, string> localize, ISessionDevice otherScreens, params Assembly[] screenAssemblies)
        {
            m_localize = localize;
            m_otherScreens = otherScreens;
            m_screenAssemblies = screenAssemblies;
        }

        public Message Show(Type screenInterface, CultureInfo screenCultureInfo, ReadOnlyCollection<Parameter> initializationParameters)
        {
            Type screenType = m_screenAssemblies.SelectMany(a => a.GetTypes()).FirstOrDefault(t => screenInterface.IsAssignableFrom(t) && typeof(ScreenControl).IsAssignableFrom(t));
            if (screenType == null)
            {
                return m_otherScreens.Show(screenInterface, screenCultureInfo, initializationParameters);
            }

            Message reply = null;
            using (var window = new Form())
            {
                var screen = (ScreenControl)Activator.CreateInstance(screenType);
                screen.Localize = key => m_localize(key, screenCultureInfo);
                foreach (PropertyInfo property in screenInterface.GetProperties())
                {
                    Parameter parameter = initializationParameters.FirstOrDefault(p => p.Name == property.Name);
                    if (property.IsDefined(typeof(ScreenReplyInterfaceAttribute), false))
                    {
                        property.SetValue(screen, new ReplyChannel(property.PropertyType, message => { reply = message; window.Close(); }).GetTransparentProxy());
                    }
                    else if (parameter != null && property.IsDefined(typeof(ScreenInitializationAttribute), false))
                    {
                        property.SetValue(screen, parameter.Value);
                    }
                }

                var toolBar = new ToolStrip { Dock = DockStyle.Bottom, AutoSize = false, Height = 48, GripStyle = ToolStripGripStyle.Hidden, ShowItemToolTips = false };
                window.Text = screenInterface.Name;
                window.ClientSize = new Size(screen.Width, screen.Height + toolBar.Height);
                window.KeyPreview = true;
                window.KeyDown += (sender, e) => { if (reply == null) screen.InterceptKeyDown(e); };
                window.KeyPress += (sender, e) => { if (reply == null) screen.InterceptKeyPress(e); };
                window.Shown += (sender, e) => AddToolBarButtons(toolBar, screen);
                window.Controls.Add(screen);
                window.Controls.Add(toolBar);
                Application.Run(window);
            }

            if (reply == null)
            {
                throw new InvalidOperationException("The window of " + screenInterface.Name + " was closed without a reply.");
            }
            return reply;
        }

        /// <summary>A button for each toolbar button that the screen enabled (it may enable them as it loads).</summary>
        private static void AddToolBarButtons(ToolStrip toolBar, ScreenControl screen)
        {
            foreach (ToolBarButtons button in s_toolBarButtons.Where(b => (screen.EnabledToolBarButtons & b) != 0))
            {
                string text = button == ToolBarButtons.ConfirmForward ? "Forward" : button == ToolBarButtons.ManualRefresh ? "Refresh" : "Back";
                toolBar.Items.Add(new ToolStripButton(text, null, (sender, e) => screen.ToolBarButtonClicked(button), button.ToString()) { Alignment = ToolStripItemAlignment.Right });
            }
        }

        /// <summary>
        /// The screen's reply channel: each call of the reply interface becomes the reply message.
        /// </summary>
        private class ReplyChannel : RealProxy
        {
            private readonly Action<Message> m_send;

            public ReplyChannel(Type replyInterface, Action<Message> send) : base(replyInterface)
            {
                m_send = send;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                m_send(Message.FromCall((MethodInfo)call.MethodBase, call.Args));
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
