// Stand-in for the WMS's value conversions and its formatting of exceptions for the user.
using System;
using System.Globalization;
using Fensanix.Foundation.Workflows.Parameters;

namespace Fensanix.Foundation.Utilities
{
    public static class Convertor
    {
        /// <summary>The value as a double; 0 for a null value.</summary>
        public static double ConvertToDouble(object value)
        {
            return value == null || value is DBNull ? 0 : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }
    }

    public static class ExceptionHelper
    {
        /// <summary>The messages of the exception and of its inner exceptions, one per line.</summary>
        public static string Format(Exception exception, ReadOnlyBinder<CultureInfo> culture)
        {
            string text = exception.Message;
            for (Exception inner = exception.InnerException; inner != null; inner = inner.InnerException)
            {
                text += Environment.NewLine + inner.Message;
            }
            return text;
        }
    }
}
