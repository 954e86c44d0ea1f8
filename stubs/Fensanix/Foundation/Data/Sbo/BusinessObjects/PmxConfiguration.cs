// Stand-in for the Fensanix WMS configuration business objects (properties, extensions, parameter values).
using System;

namespace Fensanix.Foundation.Data.Sbo.BusinessObjects
{
    /// <summary>A WMS property: names the extension that serves it.</summary>
    public class PmxProperty
    {
        public string Code { get; set; }
        public string ExtensionTypeCode { get; set; }
        public string ExtensionCode { get; set; }
    }

    /// <summary>An extension: names the type that implements it.</summary>
    public class PmxExtension : IDisposable
    {
        public string Code { get; set; }
        public string Type { get; set; }

        public void Dispose()
        {
        }
    }

    /// <summary>The value of one extension parameter for one property.</summary>
    public partial class PmxParameterValue
    {
        public string PropertyCode { get; set; }
        public string ParameterCode { get; set; }
        public string ShortCode { get; set; }
        public string ConvertorCode { get; set; }
        public string ParameterValue { get; set; }
    }
}
