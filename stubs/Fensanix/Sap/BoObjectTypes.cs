// Stand-in for the SAP Business One DI API's object types, with SAP's numbers.
namespace SAPbobsCOM
{
    public enum BoObjectTypes
    {
        oOrders = 17,
    }
}
