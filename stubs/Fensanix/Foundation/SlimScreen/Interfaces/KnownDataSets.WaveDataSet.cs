// Stand-in for the Fensanix WMS wave data set's check: a data set that a screen takes as waves has their columns.
using System;
using System.Data;

namespace Fensanix.Foundation.SlimScreen.Interfaces.Definitions
{
    public static partial class KnownDataSets
    {
        public static partial class WaveDataSet
        {
            /// <summary>
            /// Throws unless the data set's first table has the wave columns (the custom description may be absent).
            /// </summary>
            public static void ValidateMatchesDataSet(DataSet dataSet)
            {
                Validate.IsNotNull(dataSet, "dataSet");
                foreach (DataSetColumn column in new[] { Columns.INTERNAL_KEY, Columns.INTERNAL_KEY_AS_STRING, Columns.DUE_DATE, Columns.DESCRIPTION })
                {
                    if (dataSet.Tables.Count == 0 || !dataSet.Tables[0].Columns.Contains(column.Name))
                    {
                        throw new ArgumentException("The data set has no wave column " + column.Name + ".", "dataSet");
                    }
                }
            }
        }
    }
}
