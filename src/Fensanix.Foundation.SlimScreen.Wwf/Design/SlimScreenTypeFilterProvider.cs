/*
 * Restricts a designer type browser to types that carry ScreenAttribute, found through
 * Attribute.GetCustomAttribute.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Workflow.ComponentModel.Design;

namespace Fensanix.Foundation.SlimScreen.Wwf.Design
{
    public class SlimScreenTypeFilterProvider : ITypeFilterProvider
    {
        public SlimScreenTypeFilterProvider()
        { }
		
		/// <summary>
		/// The service provider is ignored, and neither constructor keeps any state.
		/// </summary>
		public SlimScreenTypeFilterProvider(IServiceProvider provider)
        { }

        /// <summary>
        /// Returns whether the attribute is present; when throwOnError is set, an unmarked type
        /// raises ArgumentException instead of returning false.
        /// </summary>
        public bool CanFilterType(Type type, bool throwOnError)
        {
            ScreenAttribute attribute = System.Attribute.GetCustomAttribute(type, typeof(ScreenAttribute)) as ScreenAttribute;

            if (throwOnError && (attribute == null))
            {
                throw new ArgumentException("Type does not has a " + typeof(ScreenAttribute).ToString() + " on class level.");
            }

            return attribute != null;
        }

        public string FilterDescription
        {
            get { return string.Format(CultureInfo.InvariantCulture, "Types that have the '{0}' attribute on class level.", typeof(ScreenAttribute)); }
        }
    }
}
