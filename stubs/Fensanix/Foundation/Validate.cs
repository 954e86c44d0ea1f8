// Stand-in for the Fensanix WMS argument checks and its exception.
using System;

namespace Fensanix.Foundation
{
    public static class Validate
    {
        public static void IsNotNull(object value, string name)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        public static void IsNotNullOrEmpty(string value, string name)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException(name + " is null or empty.", name);
            }
        }
    }

    public partial class FensanixException : Exception
    {
        public FensanixException(string message) : base(message)
        {
        }

        public FensanixException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
