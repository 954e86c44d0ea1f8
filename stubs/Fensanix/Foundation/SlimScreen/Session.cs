// Stand-in for the Slim server's device session: the device a workflow drives, and the replies it sends back.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Fensanix.Foundation.Messages;

namespace Fensanix.Foundation.SlimScreen
{
    /// <summary>
    /// A device that shows a screen and answers with the reply that the user gave on it.
    /// </summary>
    public interface ISessionDevice
    {
        Message Show(Type screenInterface, CultureInfo screenCultureInfo, ReadOnlyCollection<Parameter> initializationParameters);
    }

    /// <summary>
    /// One device's session: shows screens on the device and queues its replies for the workflow.
    /// </summary>
    public class Session
    {
        private readonly ISessionDevice m_device;
        private readonly Queue<Message> m_replies = new Queue<Message>();

        public Session(string deviceType, string deviceInstanceId, ISessionDevice device)
        {
            DeviceType = deviceType;
            DeviceInstanceId = deviceInstanceId;
            m_device = device;
        }

        public string DeviceType { get; private set; }
        public string DeviceInstanceId { get; private set; }

        public void ShowScreen(Type screenInterface, CultureInfo screenCultureInfo, ReadOnlyCollection<Parameter> initializationParameters)
        {
            m_replies.Enqueue(m_device.Show(screenInterface, screenCultureInfo, initializationParameters));
        }

        /// <summary>The device's next reply.</summary>
        public Message ReceiveMessage()
        {
            if (m_replies.Count == 0)
            {
                throw new InvalidOperationException("No screen is shown, so no reply can come.");
            }
            return m_replies.Dequeue();
        }
    }
}
