/*
 * Declares a lookup of the workflow type for a device type and device instance id.
 */
using System;

namespace Fensanix.Foundation.SlimScreen.Wwf
{
    public interface IWorkflowTypeProvider
    {
        Type GetWorkflowType(string deviceType, string deviceInstanceId);
    }
}
