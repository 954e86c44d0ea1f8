// Stand-in for a WWF workflow of the Slim server (the project has none): one short example made of the Slim session service's activities.
using System.Workflow.Activities;
using System.Workflow.ComponentModel;
using CaldaTo.Screens.Interfaces;
using Fensanix.Foundation.Messages;
using Fensanix.Foundation.SlimScreen.Wwf.Activities;
using Fensanix.Foundation.Wwf.Activities;
using Fensanix.Foundation.Wwf.LocalServices;

namespace Fensanix.Host
{
    /// <summary>
    /// Shows the Melretix message screen with its bound key and OK button, receives the device's reply and ends at <c>OK</c>.
    /// </summary>
    public class ExampleWorkflow : SequentialWorkflowActivity
    {
        /// <summary>The key of the message that the screen shows.</summary>
        public string MessageKey = "Test for MELRETIX";

        /// <summary>Whether the screen shows OK.</summary>
        public bool ShowButton = true;

        /// <summary>The device's reply.</summary>
        public Message Reply;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExampleWorkflow"/> class.
        /// </summary>
        public ExampleWorkflow()
        {
            Name = "ExampleWorkflow";
            ShowScreenActivity show = new ShowScreenActivity { ScreenType = typeof(IShowMessageMelretixScreen), ScreenCultureInfo = Program.Culture };
            show.ParameterBindings.Add(Bound("MessageKey", "MessageKey"));
            show.ParameterBindings.Add(Bound("ShowButton", "ShowButton"));
            ReceiveMessageActivity receive = new ReceiveMessageActivity { Name = "ReceiveReply" };
            receive.SetBinding(ReceiveMessageActivity.MessageProperty, new ActivityBind(Name, "Reply"));
            ProcessScreenReplyActivity ok = new ProcessScreenReplyActivity { Name = "OK", ScreenType = typeof(IShowMessageMelretixScreen), Method = "OK" };
            ok.SetBinding(ProcessScreenReplyActivity.MessageProperty, new ActivityBind(Name, "Reply"));
            SwitchActivity reply = new SwitchActivity { Name = "Reply" };
            reply.Activities.Add(ok);
            Activities.Add(show);
            Activities.Add(receive);
            Activities.Add(reply);
        }

        private WorkflowParameterBinding Bound(string parameterName, string member)
        {
            WorkflowParameterBinding binding = new WorkflowParameterBinding(parameterName);
            binding.SetBinding(WorkflowParameterBinding.ValueProperty, new ActivityBind(Name, member));
            return binding;
        }
    }

    /// <summary>
    /// Receives the next message for its workflow from the <see cref="MessageService"/>.
    /// </summary>
    public class ReceiveMessageActivity : BaseActivity
    {
        /// <summary>The dependency property of <see cref="Message"/>.</summary>
        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register("Message", typeof(Message), typeof(ReceiveMessageActivity));

        /// <summary>Gets or sets the received message.</summary>
        public Message Message
        {
            get { return (Message)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        /// <inheritdoc/>
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            Message = executionContext.GetService<MessageService>().ReceiveMessage();
            return ActivityExecutionStatus.Closed;
        }
    }
}
