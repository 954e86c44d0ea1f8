// Stand-in for the Fensanix WMS reflection helpers.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace Fensanix.Foundation.Reflection
{
    /// <summary>
    /// Reflection helpers.
    /// </summary>
    public static class ReflectionHelper
    {
        /// <summary>Gets the type's properties that carry the attribute.</summary>
        public static Collection<PropertyInfo> GetPropertiesWithAttribute(Type type, Type attributeType)
        {
            return new Collection<PropertyInfo>(type.GetProperties().Where(p => p.IsDefined(attributeType, true)).ToList());
        }

        /// <summary>Loads the assembly and, if asked, the assemblies it references.</summary>
        public static Assembly LoadAssembly(AssemblyName assemblyName, bool loadReferences)
        {
            Assembly assembly = Assembly.Load(assemblyName);
            if (loadReferences)
            {
                foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
                {
                    Assembly.Load(reference);
                }
            }
            return assembly;
        }
    }
}
