// Stand-in for the WMS's parameter values: the pick list type that a pick list is given.
namespace Fensanix.Foundation.Data.Sbo.Providers
{
    public partial class PmxParameterValueProvider
    {
        /// <summary>Gives the pick list (PMX_PLHE) the pick list type.</summary>
        public void SetPickListTypeValue(int pickListDocEntry, string valueCode, string valueDescription, bool update)
        {
            Connection.ExecuteNonQuery("UPDATE PMX_PLHE SET PickListType = @p1, PickListTypeDescription = @p2 WHERE DocEntry = @p0", pickListDocEntry, valueCode, valueDescription);
        }
    }
}
