/*
 * Finds and runs the configured example controller. The implementation type is resolved from the
 * DEMCTRL property, then its extension, then the extension's Type string. After the first
 * successful lookup, the type is cached in a static field that all instances share. Each call
 * creates a new controller and hands it this provider's Connection. TestMethod pairs that
 * controller with the parameter values stored under the same property, and runs it only when both
 * exist.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Fensanix.Foundation;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.Data;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Convertors;
using CaldaToExample.Generators;
using CaldaToExample.Generators.ExampleController;

namespace CaldaToExample.Providers
{
    public class MelretixGeneralProvider: SboProvider
    {
        #region variables
        static readonly ILog s_log = LogProvider.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static Type s_melretixExampleControllerType = null;
        #endregion variables

        #region constructors
        public MelretixGeneralProvider(): base()
        {
        }

        public MelretixGeneralProvider(PmxDbConnection conn)
        {
            Connection = conn;
        }
        #endregion constructors

        #region methods

        public IMelretixExampleController GetMelretixExampleController()
        {
            // Once a type is cached, later calls skip both the lookup and the lock. If resolution
            // fails, the field stays null and the lookup runs again on the next call.
            if (s_melretixExampleControllerType == null)
            {
                lock (this)
                {
                    // The field is read again inside the lock because it may have been set between
                    // the first check and acquiring the lock.
                    if (s_melretixExampleControllerType == null)
                    {
                        PmxPropertyProvider propertyProvider = new PmxPropertyProvider(this.Connection);
                        PmxProperty propertyMelretixExampleController = propertyProvider.GetBO(MelretixPropertyCodes.MELRETIX_EXAMPLE_CONTROLLER);
                        PmxExtensionProvider extensionProvider = new PmxExtensionProvider(this.Connection);

                        // A missing property gives a null extension, which leads to the "No
                        // controller is set" branch. The extension is disposed when the block
                        // ends.
                        using (PmxExtension melretixExampleControllerExtension = propertyMelretixExampleController == null ? null : extensionProvider.GetBO(propertyMelretixExampleController.ExtensionCode))
                        {
                            if (melretixExampleControllerExtension != null)
                            {
                                string controllerTypeName = melretixExampleControllerExtension.Type;
                                // Type.GetType returns null when the name cannot be resolved. A
                                // name without an assembly qualifier is searched only in the
                                // calling assembly and the core library.
                                s_melretixExampleControllerType = Type.GetType(controllerTypeName);

                                if (s_melretixExampleControllerType == null)
                                {
                                    s_log.ErrorFormat("The controller of type '{0}' can NOT be found.", controllerTypeName);
                                }
                            }
                            else
                            {
                                s_log.ErrorFormat("No controller is set.");
                            }
                        }
                    }
                }
            }

            if (s_melretixExampleControllerType != null)
            {
                // The type needs a public parameterless constructor and must implement
                // IMelretixExampleController; otherwise CreateInstance or the cast throws.
                IMelretixExampleController controller = (IMelretixExampleController)Activator.CreateInstance(s_melretixExampleControllerType);
                // The controller builds its providers from this connection, so it must be set
                // before any controller method runs.
                controller.Connection = this.Connection;
                return controller;
            }

            return null;
        }

        public Dictionary<string, PmxParameterValue> GetParametersMelretixExampleController()
        {
            PmxParameterValueProvider parameterValueProvider = new PmxParameterValueProvider(this.Connection);
            return parameterValueProvider.GetParameterValuesAsDictionary(MelretixPropertyCodes.MELRETIX_EXAMPLE_CONTROLLER, true, true);
        }

        public void TestMethod(int key)
        {
            IMelretixExampleController controller = this.GetMelretixExampleController();
            Dictionary<string, PmxParameterValue> controllerParameters = this.GetParametersMelretixExampleController();

            // If either lookup returns null, the call is skipped with nothing logged beyond what
            // the controller lookup already logged.
            if (controller != null && controllerParameters != null)
            {
                controller.TestMethod(controllerParameters, key);
            }
        }
        #endregion methods
    }
}
