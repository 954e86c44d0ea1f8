/*
 * Tests WwfSlimScreenService end to end. TypeProvider gives a workflow type only for PocketSize
 * devices, and the service hands out a session driver per device. RunSession starts a driver,
 * answers its first screen with a given reply, and waits for Finished or UnhandledException.
 * SessionWorkflow covers showing, receiving, switching on the reply and reading the session's
 * device. NoScreenTypeWorkflow and ShowWorkflow trigger the failure cases. Further tests cover
 * GetDriver for an unsupported device, Stop, unknown workflow ids on the manager, and a show
 * activity run without the service.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Workflow.Activities;
using System.Workflow.ComponentModel;
using System.Workflow.Runtime;
using Fensanix.Foundation;
using Fensanix.Foundation.Messages;
using Fensanix.Foundation.SlimScreen;
using Fensanix.Foundation.SlimScreen.Wwf;
using Fensanix.Foundation.SlimScreen.Wwf.Activities;
using Fensanix.Foundation.SlimScreen.Wwf.LocalServices;
using Fensanix.Foundation.Wwf.Activities;
using Fensanix.Foundation.Wwf.LocalServices;
using Xunit;

namespace Enterprise.Tests.Wwf
{
    /// <summary>The Slim session service on WWF.</summary>
    public class SlimScreenServiceTests
    {
        /// <summary>Shows a screen (Key bound, Count not), receives the reply, hands its item to a second screen, then shows the device.</summary>
        public class SessionWorkflow : SequentialWorkflowActivity
        {
            /// <summary>
            /// Key is bound into the first screen, Reply is filled by ReceiveActivity, and Item
            /// receives the Picked reply's item parameter.
            /// </summary>
            public string Key = "K1";
            public Message Reply;
            public string Item;

            public SessionWorkflow()
            {
                Name = "SessionWorkflow";
                // The first screen is recorded as "Count=3, Key=K1".
                Activities.Add(TestScreens.Show(Name, "Key", 3));
                var receive = new ReceiveActivity();
                // The receive step and both reply cases are bound to the same Reply field, so the
                // cases see the message that was received.
                receive.SetBinding(ReceiveActivity.MessageProperty, new ActivityBind(Name, "Reply"));
                Activities.Add(receive);
                var picked = new ProcessScreenReplyActivity { ScreenType = typeof(ITestScreen), Method = "Picked" };
                picked.SetBinding(ProcessScreenReplyActivity.MessageProperty, new ActivityBind(Name, "Reply"));
                picked.ParameterBindings.Add(TestScreens.Bound("item", Name, "Item"));
                // On a Picked reply its item flows into Item, and this nested screen shows it with
                // Count 0. For example, ITEM7 gives "Count=0, Key=ITEM7".
                picked.Activities.Add(TestScreens.Show(Name, "Item", 0));
                // The Cancel case binds the same Reply but has no child activities.
                var cancel = new ProcessScreenReplyActivity { ScreenType = typeof(ITestScreen), Method = "Cancel" };
                cancel.SetBinding(ProcessScreenReplyActivity.MessageProperty, new ActivityBind(Name, "Reply"));
                var reply = new SwitchActivity();
                reply.Activities.Add(cancel);
                reply.Activities.Add(picked);
                Activities.Add(reply);
                // The final screen reports the session's device, for example "PocketSize/DEV1".
                Activities.Add(new ShowDeviceActivity());
            }
        }

        public class ReceiveActivity : BaseActivity
        {
            /// <summary>
            /// A dependency property is needed so the ActivityBind set by the workflow can target
            /// it.
            /// </summary>
            public static readonly DependencyProperty MessageProperty = DependencyProperty.Register("Message", typeof(Message), typeof(ReceiveActivity));

            protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
            {
                // Setting the bound property writes through the ActivityBind to the workflow's
                // Reply field.
                SetValue(MessageProperty, executionContext.GetService<MessageService>().ReceiveMessage());
                return ActivityExecutionStatus.Closed;
            }
        }

        /// <summary>Shows a screen whose Key is the session's device type and id, as the service gives them.</summary>
        public class ShowDeviceActivity : BaseActivity
        {
            protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
            {
                var service = executionContext.GetService<ISlimScreenWwfService>();
                var key = new Parameter("Key", typeof(string), service.GetSessionDeviceType() + "/" + service.GetSessionDeviceInstanceId());
                service.ShowScreen(typeof(ITestScreen), null, new List<Parameter> { key }.AsReadOnly());
                return ActivityExecutionStatus.Closed;
            }
        }

        public class NoScreenTypeWorkflow : SequentialWorkflowActivity
        {
            public NoScreenTypeWorkflow()
            {
                // The show activity has no ScreenType, which ends the session with "The screen
                // type is not recognized."
                Activities.Add(new ShowScreenActivity());
            }
        }

        public class ShowWorkflow : SequentialWorkflowActivity
        {
            public string Key = "K1";

            public ShowWorkflow()
            {
                Name = "ShowWorkflow";
                Activities.Add(TestScreens.Show(Name, "Key", 3));
            }
        }

        public class TypeProvider : IWorkflowTypeProvider
        {
            /// <summary>
            /// The field is static and shared by all tests, which the assembly runs one at a time.
            /// Each test sets it before creating the service.
            /// </summary>
            public static Type WorkflowType;

            public Type GetWorkflowType(string deviceType, string deviceInstanceId)
            {
                // Any other device type gets null, and GetDriver then throws FensanixException, as
                // the Touch test expects.
                return deviceType == "PocketSize" ? WorkflowType : null;
            }
        }

        public class NoSessionManager : ISessionManager
        {
            public NoSessionManager(ISessionDriverProvider provider)
            {
            }

            public void Start()
            {
            }

            public void Dispose()
            {
            }
        }

        /// <summary>Runs a driver's session, answering the first screen with <paramref name="reply"/>; returns the screens and how it ended.</summary>
        private static List<string> RunSession(Type workflowType, Message reply, out string end)
        {
            TypeProvider.WorkflowType = workflowType;
            var screens = new List<string>();
            string ended = null;
            using (var ends = new ManualResetEventSlim())
            using (var service = new WwfSlimScreenService(new TypeProvider(), typeof(NoSessionManager)))
            {
                service.Start();
                ISessionDriver driver = service.SessionDriverManager.GetDriver("PocketSize", "DEV1");
                // Every screen is recorded, but only the first is answered; later screens are
                // recorded with no reply.
                driver.NewScreenForDevice += (s, e) =>
                {
                    screens.Add(TestScreens.Describe(e.ScreenInterfaceType, e.InitializationParameters));
                    if (screens.Count == 1)
                    {
                        driver.ProcessScreenReply(reply);
                    }
                };
                driver.Finished += (s, e) => { ended = "Finished"; ends.Set(); };
                // Outer and inner messages are joined with a space. This assumes the driver wraps
                // the workflow's exception, so InnerException is not null.
                driver.UnhandledException += (s, e) => { ended = e.Exception.Message + " " + e.Exception.InnerException.Message; ends.Set(); };
                driver.Start();
                // The wait lasts up to ten seconds. If neither event fires, ended stays null and
                // the caller's check on end fails.
                ends.Wait(TimeSpan.FromSeconds(10));
                // The ended session's driver is no longer kept.
                Assert.Empty((IDictionary)typeof(SessionDriverManager).GetField("m_drivers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(service.SessionDriverManager));
            }
            end = ended;
            return screens;
        }

        [Fact]
        public void DriverRunsTheDevicesWorkflowThroughScreenReplyAndEnd()
        {
            string end;
            // Answering Picked with ITEM7 leads to the nested screen, then the device screen, then
            // Finished.
            List<string> screens = RunSession(typeof(SessionWorkflow), TestScreens.Reply("Picked", "ITEM7"), out end);

            Assert.Equal(new[] { "ITestScreen Count=3, Key=K1", "ITestScreen Count=0, Key=ITEM7", "ITestScreen Key=PocketSize/DEV1" }, screens);
            Assert.Equal("Finished", end);
        }

        [Fact]
        public void FailingWorkflowEndsInUnhandledException()
        {
            string end;
            RunSession(typeof(NoScreenTypeWorkflow), null, out end);

            // The outer and inner messages appear together, as RunSession joins them.
            Assert.Equal("The workflow ended with an unhandled exception. The screen type is not recognized.", end);
        }

        [Fact]
        public void WorkflowTypeUnknownForTheDeviceFailsGetDriver()
        {
            // A type is set, but the Touch device still gets null from TypeProvider.
            TypeProvider.WorkflowType = typeof(ShowWorkflow);
            using (var service = new WwfSlimScreenService(new TypeProvider(), typeof(NoSessionManager)))
            {
                service.Start();
                Assert.Throws<FensanixException>(() => service.SessionDriverManager.GetDriver("Touch", "DEV1"));
            }
        }

        [Fact]
        public void StopAbortsTheWorkflowWhichThenIsUnknown()
        {
            TypeProvider.WorkflowType = typeof(SessionWorkflow);
            using (var service = new WwfSlimScreenService(new TypeProvider(), typeof(NoSessionManager)))
            using (var shown = new ManualResetEventSlim())
            {
                service.Start();
                ISessionDriver driver = service.SessionDriverManager.GetDriver("PocketSize", "DEV1");
                driver.NewScreenForDevice += (s, e) => shown.Set();
                driver.Start();
                // The test waits for the first screen so the workflow is running before Stop is
                // called.
                Assert.True(shown.Wait(TimeSpan.FromSeconds(10)));

                driver.Stop();

                // After Stop, the driver's workflow id is no longer known, so starting it again
                // throws.
                var error = Assert.Throws<FensanixException>(() => driver.Start());
                Assert.StartsWith("Unknown workflow instance id", error.Message);
            }
        }

        [Fact]
        public void ManagerAnswersNothingForAnUnknownWorkflow()
        {
            // The manager is built directly and never started, and the new Guid belongs to no
            // workflow.
            var manager = new SessionDriverManager(new WorkflowRuntime(), new SlimScreenWwfService(), new MessageService(), new TypeProvider());
            Guid unknown = Guid.NewGuid();

            Assert.Null(manager.GetSessionDeviceType(unknown));
            Assert.Null(manager.GetSessionDeviceInstanceId(unknown));
        }

        [Fact]
        public void ShowScreenFailsWithoutTheService()
        {
            var runtime = new WorkflowRuntime();
            // The runtime has the exchange service but no ISlimScreenWwfService, so the show
            // activity terminates the workflow.
            runtime.AddService(new ExternalDataExchangeService());
            Exception exception = null;
            using (var ends = new ManualResetEventSlim())
            {
                runtime.WorkflowTerminated += (s, e) => { exception = e.Exception; ends.Set(); };
                runtime.CreateWorkflow(typeof(ShowWorkflow)).Start();
                // The exception is read from WorkflowTerminated; on timeout it stays null and
                // IsType fails.
                ends.Wait(TimeSpan.FromSeconds(10));
            }

            Assert.IsType<FensanixException>(exception);
            Assert.Equal("The expected service Fensanix.Foundation.SlimScreen.Wwf.LocalServices.ISlimScreenWwfService is not available.", exception.Message);
        }
    }
}
