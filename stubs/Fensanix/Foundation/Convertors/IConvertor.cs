// Stand-in for the Fensanix WMS convertors: turn parameter values to and from their stored text.
namespace Fensanix.Foundation.Convertors
{
    public interface IConvertor
    {
        string ConvertObjectToString(object value);
        object ConvertStringToObject(string value);
    }
}
