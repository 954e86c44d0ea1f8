/*
 * Contract for a pluggable controller: the caller first assigns a database connection, then calls
 * TestMethod with a dictionary of parameter values and an integer key.
 */
using System.Collections.Generic;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;

namespace CaldaToExample.Generators.ExampleController
{
    public interface IMelretixExampleController
    {
        /// <summary>
        /// Setter for the database connection.
        /// </summary>
        PmxDbConnection Connection { set; }

        void TestMethod(Dictionary<string, PmxParameterValue> parameters, int key);
    }
}
