// Stand-in for the WMS's conversions of database values (DBNull for null).
using System;
using System.Globalization;

namespace Fensanix.Foundation.Data.Sbo.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>The value as a double; null for a null value.</summary>
        public static double? ConvertToDoubleNullable(this object value)
        {
            return value == null || value is DBNull ? (double?)null : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        /// <summary>The value as an int; null for a null value.</summary>
        public static int? ObjectToIntOrNull(this object value)
        {
            return value == null || value is DBNull ? (int?)null : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }
    }
}
