// Stand-in for the Fensanix WMS message service: hands messages from the world to the workflow instance they are for.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Workflow.Runtime;
using Fensanix.Foundation.Messages;

namespace Fensanix.Foundation.Wwf.LocalServices
{
    /// <summary>
    /// A message between the world and a workflow.
    /// </summary>
    public class MessageServiceEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageServiceEventArgs"/> class.
        /// </summary>
        public MessageServiceEventArgs(Message message)
        {
            Message = message;
        }

        /// <summary>Gets the message.</summary>
        public Message Message { get; private set; }
    }

    /// <summary>
    /// Queues the world's messages per workflow instance; the instance takes them in order.
    /// </summary>
    public class MessageService
    {
        /// <summary>
        /// The queued messages per workflow instance.
        /// </summary>
        private readonly Dictionary<Guid, Queue<Message>> m_queues = new Dictionary<Guid, Queue<Message>>();

        /// <summary>Raised when a workflow sends a message to the world.</summary>
        public event EventHandler<MessageServiceEventArgs> NewMessageForWorld;

        /// <summary>Queues the message for the workflow instance.</summary>
        public void SendMessageToWorkflow(Guid workflowInstanceId, Message message)
        {
            lock (m_queues)
            {
                GetQueue(workflowInstanceId).Enqueue(message);
                Monitor.PulseAll(m_queues);
            }
        }

        /// <summary>Takes the next message for the workflow instance that runs on this thread, waiting for it.</summary>
        public Message ReceiveMessage()
        {
            Guid workflowInstanceId = WorkflowEnvironment.WorkflowInstanceId;
            lock (m_queues)
            {
                Queue<Message> queue = GetQueue(workflowInstanceId);
                while (queue.Count == 0)
                {
                    Monitor.Wait(m_queues);
                }
                return queue.Dequeue();
            }
        }

        private Queue<Message> GetQueue(Guid workflowInstanceId)
        {
            Queue<Message> queue;
            if (!m_queues.TryGetValue(workflowInstanceId, out queue))
            {
                queue = new Queue<Message>();
                m_queues.Add(workflowInstanceId, queue);
            }
            return queue;
        }
    }
}
