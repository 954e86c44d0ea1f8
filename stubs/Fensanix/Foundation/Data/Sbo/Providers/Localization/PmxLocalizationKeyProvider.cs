// Stand-in for the WMS localization keys: imports an add-on's texts from its embedded file and looks them up.
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace Fensanix.Foundation.Data.Sbo.Providers.Localization
{
    public class PmxLocalizationKeyProvider : SboProvider
    {
        public PmxLocalizationKeyProvider(PmxDbConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// Adds or updates the texts of the embedded file: &lt;LocalizationKeys&gt;&lt;Key Code=".."&gt;&lt;Text Culture=".."&gt;text&lt;/Text&gt;..
        /// Only the given culture's texts when one is given.
        /// </summary>
        public void AddUpdateLocalizations(Assembly assembly, string resourceName, string cultureName)
        {
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                {
                    throw new FileNotFoundException("No embedded file " + resourceName + " in " + assembly.GetName().Name);
                }
                foreach (XElement key in XDocument.Load(stream).Root.Elements("Key"))
                {
                    foreach (XElement text in key.Elements("Text"))
                    {
                        string culture = (string)text.Attribute("Culture");
                        if (cultureName == null || cultureName == culture)
                        {
                            Connection.ExecuteNonQuery("INSERT OR REPLACE INTO PMX_LOCA (Code, Culture, Text) VALUES (@p0, @p1, @p2)", (string)key.Attribute("Code"), culture, text.Value);
                        }
                    }
                }
            }
        }

        /// <summary>The key's text in the culture (or its language), else the key as it is.</summary>
        public string GetLocalization(string key, CultureInfo culture)
        {
            object text = Connection.ExecuteScalar("SELECT Text FROM PMX_LOCA WHERE Code = @p0 AND Culture IN (@p1, @p2) ORDER BY Culture = @p1 DESC", key, culture.Name, culture.TwoLetterISOLanguageName);
            return (string)text ?? key;
        }
    }
}
