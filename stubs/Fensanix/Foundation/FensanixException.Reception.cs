// Stand-in for the Fensanix WMS exception: the error key that it carries for the user.
namespace Fensanix.Foundation
{
    public partial class FensanixException
    {
        /// <summary>The key of the error message; null when the exception carries none.</summary>
        public string Error { get; set; }
    }
}
