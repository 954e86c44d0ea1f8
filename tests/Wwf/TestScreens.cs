/*
 * Test scaffolding for a screen-driven workflow. ITestScreen declares a screen whose Key, Count
 * and reply channel are set at initialization, and ITestScreenReply lists the answers it can send
 * back. TestScreens builds ShowScreenActivity instances and reply messages, and formats each shown
 * screen as text. RecordingDevice stores that text for every shown screen, so tests can compare
 * what was displayed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Workflow.ComponentModel;
using Fensanix.Foundation.Messages;
using Fensanix.Foundation.SlimScreen;
using Fensanix.Foundation.SlimScreen.Wwf.Activities;

namespace Enterprise.Tests.Wwf
{
    [Screen]
    public interface ITestScreen
    {
        [ScreenInitialization]
        string Key { set; }

        [ScreenInitialization]
        int Count { set; }

        [ScreenReplyInterface]
        ITestScreenReply ReplyChannel { set; }
    }

    public interface ITestScreenReply
    {
        void Picked(string item);

        void Cancel();
    }

    /// <summary>Builds test workflows' activities and records shown screens as text.</summary>
    public static class TestScreens
    {
        /// <summary>
        /// The method name must match a member of ITestScreenReply, for example "Picked" with one
        /// string argument or "Cancel" with none.
        /// </summary>
        public static Message Reply(string method, params object[] arguments)
        {
            return Message.FromCall(typeof(ITestScreenReply).GetMethod(method), arguments);
        }

        public static string Describe(Type screen, IEnumerable<Parameter> parameters)
        {
            // Parameters are sorted by name, so the text does not depend on the order the device
            // receives them in.
            return screen.Name + " " + string.Join(", ", parameters.OrderBy(p => p.Name));
        }

        /// <summary>A ShowScreenActivity for <see cref="ITestScreen"/>, its Key bound to the root's member.</summary>
        public static ShowScreenActivity Show(string rootName, string keyMember, int count)
        {
            var show = new ShowScreenActivity { ScreenType = typeof(ITestScreen) };
            // Key is resolved when the workflow runs, from the root activity's member, while Count
            // is fixed when the activity is built.
            show.ParameterBindings.Add(Bound("Key", rootName, keyMember));
            show.ParameterBindings.Add(new WorkflowParameterBinding("Count") { Value = count });
            return show;
        }

        public static WorkflowParameterBinding Bound(string parameterName, string rootName, string member)
        {
            var binding = new WorkflowParameterBinding(parameterName);
            binding.SetBinding(WorkflowParameterBinding.ValueProperty, new ActivityBind(rootName, member));
            return binding;
        }
    }

    /// <summary>A device that records each screen and answers with nothing.</summary>
    public class RecordingDevice : ISessionDevice
    {
        /// <summary>
        /// Entries are appended in call order and never cleared by this class.
        /// </summary>
        public readonly List<string> Screens = new List<string>();

        public Message Show(Type screenInterface, CultureInfo screenCultureInfo, ReadOnlyCollection<Parameter> initializationParameters)
        {
            Screens.Add(TestScreens.Describe(screenInterface, initializationParameters));
            return null;
        }
    }
}
