// Stand-in for the WMS's parameter values: a value of a list of valid values, with its description.
namespace Fensanix.Foundation.Data.Sbo.BusinessObjects
{
    public partial class PmxParameterValue
    {
        /// <summary>The value (of the parameter's valid values).</summary>
        public string ValueCode
        {
            get { return ParameterValue; }
        }

        /// <summary>The description of the value among the parameter's valid values.</summary>
        public string ValueDescription { get; set; }
    }
}
