/*
 * Marked ExternalDataExchange so workflow activities can call it: it shows a screen with culture
 * and parameters, and reads the session's device type and instance id.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Workflow.Activities;
using Fensanix.Foundation.Messages;

namespace Fensanix.Foundation.SlimScreen.Wwf.LocalServices
{
	[ExternalDataExchange]
	public interface ISlimScreenWwfService
	{
        void ShowScreen(Type screenInterface, CultureInfo screenCultureInfo, ReadOnlyCollection<Parameter> initializationParameters);
        string GetSessionDeviceType();
        string GetSessionDeviceInstanceId();
	}
}
