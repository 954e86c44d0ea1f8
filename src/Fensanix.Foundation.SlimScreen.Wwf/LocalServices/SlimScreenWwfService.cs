using System;
using System.Reflection;
using System.Workflow.Runtime;
using Fensanix.Foundation.Diagnostics;
using System.Collections.ObjectModel;
using Fensanix.Foundation.Messages;
using System.Globalization;
using Fensanix.Foundation;

namespace Fensanix.Foundation.SlimScreen.Wwf.LocalServices
{
    /// <summary>
    /// Local server for Wwf workflows to communicate with the <see cref="SlimScreenWwfService"/> running in the 
    /// MW world.
    /// </summary>
    public class SlimScreenWwfService
        : ISlimScreenWwfService
    {
        #region wwf related

        /// <summary>
        /// Gets or sets the sink for Wwf calls.
        /// </summary>
        /// <value>
        /// The sink.
        /// </value>
        public ISlimScreenWwfServiceSink Sink
        {
            get { return m_sink; }
            set 
            {
                // Null is rejected, but the sink starts unset. It must be assigned before any
                // screen or device call, because each of those calls dereferences it.
                Validate.IsNotNull(value, "Sink");
                m_sink = value; 
            }
        }

        #endregion

        #region ISlimScreenWwfService

        /// <summary>
        /// Asynchronously informs the world's slim screen driver
        /// about the next slim screen that should be shown by the device
        /// that is driving it.
        /// </summary>
        /// <param name="screenInterface">The next screen interface.</param>
        /// <param name="screenCultureInfo">The next screen culture info.</param>
        /// <param name="initializationParameters">The next screen's initialization parameters.</param>
        public void ShowScreen(Type screenInterface, CultureInfo screenCultureInfo, ReadOnlyCollection<Parameter> initializationParameters)
        {
            // WorkflowEnvironment.WorkflowInstanceId can only be read on a thread that is running
            // a workflow instance, so this method and the two getters must be called from activity
            // code. The id tells the sink which instance the request belongs to.
            s_log.Debug("ShowScreen -- Start");
            
            // find out workflow id
            Guid workflowInstanceId = WorkflowEnvironment.WorkflowInstanceId;
            // pass the request down
            m_sink.ShowScreen(workflowInstanceId, screenInterface, screenCultureInfo, initializationParameters);
            
            // This is reached only when the sink returns. If the sink throws, the exception
            // propagates and no Done entry is logged.
            s_log.Debug("ShowScreen -- Done");
        }

        /// <summary>
        /// Synchronously fetches the device type of the device
        /// that is driving this workflow instance.
        /// </summary>
        /// <returns>The device type of the device that is driving this workflow instance.</returns>
        public string GetSessionDeviceType()
        {
            // Algorithm
            s_log.Debug("GetSessionDeviceType -- Start");
            
            // find out workflow id
            Guid workflowInstanceId = WorkflowEnvironment.WorkflowInstanceId;
            // pass the request down
            string result= m_sink.GetSessionDeviceType(workflowInstanceId);
            
            // Whatever the sink returns, including null, is passed back unchanged.
            s_log.Debug("GetSessionDeviceType -- Done");
            return result;
        }

        /// <summary>
        /// Synchronously fetches the device instance id of the device
        /// that is driving this workflow instance.
        /// </summary>
        /// <returns>The device instance id of the device that is driving this workflow instance.</returns>
        public string GetSessionDeviceInstanceId()
        {
            // Algorithm
            s_log.Debug("GetSessionDeviceInstanceId -- Start");

            // find out workflow id
            Guid workflowInstanceId = WorkflowEnvironment.WorkflowInstanceId;
            // pass the request down
            string result= m_sink.GetSessionDeviceInstanceId(workflowInstanceId);

            s_log.Debug("GetSessionDeviceInstanceId -- Done");
            return result;
        }

        #endregion

        /// <summary>
        /// log for this component
        /// </summary>
        static readonly ILog s_log = LogProvider.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Containing member variable.
        /// </summary>
        private ISlimScreenWwfServiceSink m_sink;
    }
}
