/*
 * Runs G2Workflow on a WorkflowInstanceWwf whose Session scope parameter carries a
 * RecordingDevice, so both screens it shows end up as text in the device's list. One screen comes
 * from the show activity and one from G2ProbeActivity. The remaining tests need no runtime. They
 * call SlimScreenTypeFilterProvider, the designers' PreFilterProperties, and
 * ProcessScreenReplyActivity's Matches and Prepare directly, with null contexts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Workflow.Activities;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Workflow.Runtime;
using Fensanix.Foundation.Messages;
using Fensanix.Foundation.SlimScreen;
using Fensanix.Foundation.SlimScreen.Wwf.Activities;
using Fensanix.Foundation.SlimScreen.Wwf.Design;
using Fensanix.Foundation.SlimScreen.Wwf.LocalServices;
using Fensanix.Foundation.Wwf.Activities;
using Fensanix.Foundation.Workflows;
using Fensanix.Foundation.Workflows.Wwf;
using Xunit;

namespace Enterprise.Tests.Wwf
{
    /// <summary>The G2 bridge, designer support, the rules of ProcessScreenReplyActivity.</summary>
    public class G2AndDesignerTests
    {
        public class G2Workflow : SequentialWorkflowActivity
        {
            /// <summary>
            /// This field is bound into the first screen's Key, which is recorded as "Key=K2".
            /// </summary>
            public string Key = "K2";

            public G2Workflow()
            {
                Name = "G2Workflow";
                Activities.Add(TestScreens.Show(Name, "Key", 1));
                Activities.Add(new G2ProbeActivity());
            }
        }

        /// <summary>Shows the device type and id, and whether a sub-flow sees the Session of the G2 instance.</summary>
        public class G2ProbeActivity : BaseActivity
        {
            protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
            {
                // The cast succeeds only because the test registers a SlimScreenWwfServiceG2 in
                // the exchange service.
                var service = (SlimScreenWwfServiceG2)executionContext.GetService<ISlimScreenWwfService>();
                WorkflowInstanceBase subFlow = service.Create("PrintItemLabelScript");
                // The key joins device type, instance id and whether the sub-flow sees a Session,
                // for example "PocketSize/DEV2/True".
                string key = service.GetSessionDeviceType() + "/" + service.GetSessionDeviceInstanceId() + "/" + (subFlow.GetScopeParameter("Session") != null);
                service.ShowScreen(typeof(ITestScreen), null, WorkflowInstanceBase.BuildParamCollection("Key", key));
                return ActivityExecutionStatus.Closed;
            }
        }

        [Fact]
        public void G2ServiceReachesTheSessionOfTheWorkflowsG2Instance()
        {
            var runtime = new WorkflowRuntime();
            var manager = new WorkflowRuntimeManager(runtime);
            var exchange = new ExternalDataExchangeService();
            runtime.AddService(exchange);
            exchange.AddService(new SlimScreenWwfServiceG2(manager));
            var device = new RecordingDevice();
            var instance = new WorkflowInstanceWwf(null, new WorkflowInstanceFactory(), manager, typeof(G2Workflow));
            // The Session holds the device type, the instance id and the recording device that
            // collects the shown screens.
            instance.SetScopeParameter("Session", new Session("PocketSize", "DEV2", device));

            instance.Run();

            // The first entry is the show activity's screen (Count=1, Key=K2), and the second is
            // the probe's screen.
            Assert.Equal(new[] { "ITestScreen Count=1, Key=K2", "ITestScreen Key=PocketSize/DEV2/True" }, device.Screens);
        }

        [Theory]
        [InlineData(typeof(ITestScreen), false, true)]
        [InlineData(typeof(ITestScreenReply), false, false)]
        [InlineData(typeof(ITestScreenReply), true, null)]
        public void TypeFilterAcceptsOnlyScreens(Type type, bool throwOnError, bool? accepted)
        {
            var filter = new SlimScreenTypeFilterProvider();

            // A null here marks the throwing case: a reply type with throwOnError set raises
            // ArgumentException, while the same type without it just returns false.
            if (accepted == null)
            {
                Assert.Throws<ArgumentException>(() => filter.CanFilterType(type, throwOnError));
            }
            else
            {
                Assert.Equal(accepted, filter.CanFilterType(type, throwOnError));
            }
        }

        [Fact]
        public void DesignersAddTheirActivitysDynamicProperties()
        {
            // A show activity for ITestScreen gets Count and Key; a reply case for Picked gets
            // item. Each is listed as name:type.
            Assert.Equal(new[] { "Count:Int32", "Key:String" }, DesignedProperties(new ShowScreenActivityDesigner(), new ShowScreenActivity { ScreenType = typeof(ITestScreen) }));
            Assert.Equal(new[] { "item:String" }, DesignedProperties(new ProcessScreenReplyActivityDesigner(), Case("Picked", null)));
        }

        private static IEnumerable<string> DesignedProperties(IDesigner designer, Activity activity)
        {
            var properties = new Hashtable();
            designer.Initialize(activity);
            ((IDesignerFilter)designer).PreFilterProperties(properties);
            // The names are sorted because Hashtable order is not defined.
            return properties.Values.Cast<DynamicWorkflowPropertyDescriptor>().Select(p => p.Name + ":" + p.PropertyType.Name).OrderBy(n => n);
        }

        private static ProcessScreenReplyActivity Case(string method, Message message)
        {
            return new ProcessScreenReplyActivity { ScreenType = typeof(ITestScreen), Method = method, Message = message };
        }

        [Theory]
        [InlineData("Picked", null, false)]
        [InlineData("Nope", "Picked", false)]
        [InlineData("Cancel", "Picked", false)]
        [InlineData("Picked", "Picked", true)]
        public void CaseMatchesTheReplyMethodsMessage(string method, string replyMethod, bool matches)
        {
            // A null replyMethod means the case gets no message at all.
            Message message = replyMethod == null ? null : TestScreens.Reply(replyMethod, "X");

            // A case matches only when a message is present and its method equals the case's
            // Method. "Nope" and "Cancel" do not match a Picked reply.
            Assert.Equal(matches, Case(method, message).Matches(null, null));
        }

        [Fact]
        public void PrepareHandsOnTheMessagesParameters()
        {
            ProcessScreenReplyActivity picked = Case("Picked", TestScreens.Reply("Picked", "ITEM9"));
            picked.ParameterBindings.Add(new WorkflowParameterBinding("item"));
            ProcessScreenReplyActivity empty = Case("Picked", null);
            empty.ParameterBindings.Add(new WorkflowParameterBinding("item") { Value = "old" });

            // Prepare copies the message's item into the binding. With no message, the binding
            // keeps its existing value "old".
            picked.Prepare(null);
            empty.Prepare(null);

            Assert.Equal("ITEM9", picked.ParameterBindings["item"].Value);
            Assert.Equal("old", empty.ParameterBindings["item"].Value);
        }
    }
}
