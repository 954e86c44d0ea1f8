// Stand-in for the WMS convertor of booleans to SAP Business One's 'Y'/'N' columns.
namespace Fensanix.Foundation.Data.Sbo.BusinessObjects.Convertors
{
    public class SboBooleanConvertor
    {
        public string ConvertBOPropertyToColumn(bool value)
        {
            return value ? "Y" : "N";
        }
    }
}
