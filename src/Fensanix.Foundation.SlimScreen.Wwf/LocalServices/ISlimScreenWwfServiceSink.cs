/*
 * Mirrors ISlimScreenWwfService but passes an explicit workflow id on each call, so a receiver can
 * tell which workflow instance a call belongs to.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Fensanix.Foundation.Messages;

namespace Fensanix.Foundation.SlimScreen.Wwf.LocalServices
{
	public interface ISlimScreenWwfServiceSink
	{
        void ShowScreen(Guid workflowId, Type screenInterface, CultureInfo screenCultureInfo, ReadOnlyCollection<Parameter> initializationParameters);
        string GetSessionDeviceType(Guid workflowId);
        string GetSessionDeviceInstanceId(Guid workflowId);
	}
}
