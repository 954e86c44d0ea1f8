// Stand-in for the Fensanix WMS error texts of its workflow support (Fensanix.Foundation.Wwf).
using System;
using Fensanix.Foundation.Diagnostics;

namespace Fensanix.Foundation.Wwf
{
    /// <summary>
    /// The errors of the workflow support: each logs its text and returns it.
    /// </summary>
    public static class FensanixErrors
    {
        /// <summary>A service that an activity needs is not in the runtime.</summary>
        public static string ExpectedServiceNotAvailable(ILog log, Type serviceType)
        {
            string text = string.Format("The expected service {0} is not available.", serviceType);
            log.Error(text);
            return text;
        }
    }
}
