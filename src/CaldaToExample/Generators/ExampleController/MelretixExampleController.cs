/*
 * An example controller that reads an integer parameter from the supplied dictionary, adds one to
 * it, and writes the result back through the parameter-value provider. The new value is formatted
 * by the converter that the parameter itself names.
 */
using System.Collections.Generic;
using Fensanix.Foundation;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Convertors;

namespace CaldaToExample.Generators.ExampleController
{
    public class MelretixExampleController : SboProvider, IMelretixExampleController
    {
        public static class IDs
        {
            public const string ExtCode = "DEMEXC";
            public const string ExtParamBool = "DEMEXC.DEC_B";
            public const string ExtParamString = "DEMEXC.DEC_S";
            public const string ExtParamInt = "DEMEXC.DEC_I";
            public const string ExtParamList = "DEMEXC.DEC_L";
        }

        public void TestMethod(Dictionary<string, PmxParameterValue> parameters, int key)
        {

            bool bv = PmxParameterValueProvider.GetParameterValue<bool>(parameters, MelretixExtensionParameterCodes.MELRETIX_EXAMPLE_CONTROLLER_BOOL, false);
            int iv = PmxParameterValueProvider.GetParameterValue<int>(parameters, MelretixExtensionParameterCodes.MELRETIX_EXAMPLE_CONTROLLER_INT);
            // The dictionary indexer throws KeyNotFoundException if the integer parameter code is
            // not in the dictionary.
            PmxParameterValue pp = parameters[MelretixExtensionParameterCodes.MELRETIX_EXAMPLE_CONTROLLER_INT];
            // Both providers use the Connection that the factory assigned before this method was
            // called.
            PmxConvertorProvider cp = new PmxConvertorProvider(Connection);
            PmxParameterValueProvider parameterValueProvider = new PmxParameterValueProvider(Connection);
            // The converter code comes from the parameter itself, so the stored string keeps that
            // parameter's own format.
            IConvertor convertor = cp.GetConvertor(pp.ConvertorCode);
            // For example, a stored value of 4 is written back as the converter's string for 5.
            pp.ParameterValue = convertor.ConvertObjectToString((iv + 1));
            parameterValueProvider.UpdateBO(pp, false, false);
        }
    }
}
