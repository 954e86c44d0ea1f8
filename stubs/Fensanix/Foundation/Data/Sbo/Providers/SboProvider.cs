// Stand-in for the Fensanix WMS providers over the company database: configuration of properties, extensions and their parameters.
using System;
using System.Collections.Generic;
using System.Globalization;
using Fensanix.Foundation.Convertors;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;

namespace Fensanix.Foundation.Data.Sbo.Providers
{
    /// <summary>Base of the providers: holds the connection.</summary>
    public class SboProvider
    {
        public SboProvider()
        {
        }

        public SboProvider(PmxDbConnection connection)
        {
            Connection = connection;
        }

        public PmxDbConnection Connection { get; set; }
    }

    public class PmxPropertyProvider : SboProvider
    {
        public PmxPropertyProvider(PmxDbConnection connection) : base(connection)
        {
        }

        public PmxProperty GetBO(string code)
        {
            var table = Connection.ExecuteDataSet("SELECT Code, ExtensionTypeCode, ExtensionCode FROM PMX_PROP WHERE Code = @p0", code).Tables[0];
            if (table.Rows.Count == 0)
            {
                return null;
            }
            var row = table.Rows[0];
            return new PmxProperty { Code = (string)row["Code"], ExtensionTypeCode = row["ExtensionTypeCode"] as string, ExtensionCode = row["ExtensionCode"] as string };
        }
    }

    public class PmxExtensionProvider : SboProvider
    {
        public PmxExtensionProvider(PmxDbConnection connection) : base(connection)
        {
        }

        /// <summary>The extension with that code, or null when there is none.</summary>
        public PmxExtension GetBO(string code)
        {
            var type = Connection.ExecuteScalar("SELECT Type FROM PMX_EXTE WHERE Code = @p0", code) as string;
            return type == null ? null : new PmxExtension { Code = code, Type = type };
        }
    }

    public class PmxConvertorProvider : SboProvider
    {
        public PmxConvertorProvider(PmxDbConnection connection) : base(connection)
        {
        }

        public IConvertor GetConvertor(string code)
        {
            switch (code)
            {
                case "CONVBOOL": return new Convertor(typeof(bool));
                case "CONVINT": return new Convertor(typeof(int));
                case "CONVSTR":
                case "CONVVL": return new Convertor(typeof(string));
                default: throw new ArgumentException("Unknown convertor: " + code, "code");
            }
        }

        private class Convertor : IConvertor
        {
            private readonly Type m_type;

            public Convertor(Type type)
            {
                m_type = type;
            }

            public string ConvertObjectToString(object value)
            {
                return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
            }

            public object ConvertStringToObject(string value)
            {
                return value == null ? null : Convert.ChangeType(value, m_type, CultureInfo.InvariantCulture);
            }
        }
    }

    public partial class PmxParameterValueProvider : SboProvider
    {
        public PmxParameterValueProvider(PmxDbConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// The parameters of the extension that the property names, each with its stored value for the property, else (when asked) its default.
        /// </summary>
        public Dictionary<string, PmxParameterValue> GetParameterValuesAsDictionary(string propertyCode, bool useDefaultValues, bool keyOnShortCode)
        {
            var table = Connection.ExecuteDataSet(
                "SELECT p.Code, p.ShortCode, p.ConvertorCode, p.DefaultValue, v.Value, v.PropertyCode FROM PMX_PROP pr " +
                "INNER JOIN PMX_EXPA p ON p.ExtensionCode = pr.ExtensionCode " +
                "LEFT JOIN PMX_PAVA v ON v.PropertyCode = pr.Code AND v.ParameterCode = p.Code WHERE pr.Code = @p0", propertyCode).Tables[0];
            var result = new Dictionary<string, PmxParameterValue>();
            foreach (System.Data.DataRow row in table.Rows)
            {
                var value = new PmxParameterValue
                {
                    PropertyCode = propertyCode,
                    ParameterCode = (string)row["Code"],
                    ShortCode = row["ShortCode"] as string,
                    ConvertorCode = row["ConvertorCode"] as string,
                    ParameterValue = row["PropertyCode"] is DBNull ? (useDefaultValues ? row["DefaultValue"] as string : null) : row["Value"] as string,
                };
                result[keyOnShortCode ? value.ShortCode : value.ParameterCode] = value;
            }
            return result;
        }

        public static T GetParameterValue<T>(Dictionary<string, PmxParameterValue> parameters, string key)
        {
            PmxParameterValue value = parameters[key];
            return (T)new PmxConvertorProvider(null).GetConvertor(value.ConvertorCode).ConvertStringToObject(value.ParameterValue);
        }

        public static T GetParameterValue<T>(Dictionary<string, PmxParameterValue> parameters, string key, T defaultValue)
        {
            PmxParameterValue value;
            if (!parameters.TryGetValue(key, out value) || value.ParameterValue == null)
            {
                return defaultValue;
            }
            return GetParameterValue<T>(parameters, key);
        }

        /// <summary>Stores the value for its property.</summary>
        public void UpdateBO(PmxParameterValue bo, bool validate, bool notify)
        {
            Connection.ExecuteNonQuery("INSERT OR REPLACE INTO PMX_PAVA (PropertyCode, ParameterCode, Value) VALUES (@p0, @p1, @p2)", bo.PropertyCode, bo.ParameterCode, bo.ParameterValue);
        }
    }

    /// <summary>Registers the configuration that an add-on brings: each call adds or updates.</summary>
    public class PmxDbVersionUpdaterProvider : SboProvider
    {
        public PmxDbVersionUpdaterProvider(SboConnection connection) : base(connection)
        {
        }

        public void AddUpdateExtensionType(string code, string name, Type type)
        {
            Connection.ExecuteNonQuery("INSERT OR REPLACE INTO PMX_EXTY (Code, Name, Type) VALUES (@p0, @p1, @p2)", code, name, type.AssemblyQualifiedName);
        }

        public void AddUpdateExtension(string code, string name, Type type, string extensionTypeCode)
        {
            Connection.ExecuteNonQuery("INSERT OR REPLACE INTO PMX_EXTE (Code, Name, Type, ExtensionTypeCode) VALUES (@p0, @p1, @p2, @p3)", code, name, type.AssemblyQualifiedName, extensionTypeCode);
        }

        public void AddUpdateExtensionParameter(string code, string name, string extensionCode, string convertorCode, string defaultValue, string shortCode)
        {
            Connection.ExecuteNonQuery("INSERT OR REPLACE INTO PMX_EXPA (Code, Name, ExtensionCode, ConvertorCode, DefaultValue, ShortCode) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", code, name, extensionCode, convertorCode, defaultValue, shortCode);
        }

        public void AddUpdateParameterValidValue(string parameterCode, string value, string description)
        {
            Connection.ExecuteNonQuery("INSERT OR REPLACE INTO PMX_PAVV (ParameterCode, Value, Description) VALUES (@p0, @p1, @p2)", parameterCode, value, description);
        }

        public void AddUpdateProperty(string code, string name, string extensionTypeCode, string extensionCode)
        {
            Connection.ExecuteNonQuery("INSERT OR REPLACE INTO PMX_PROP (Code, Name, ExtensionTypeCode, ExtensionCode) VALUES (@p0, @p1, @p2, @p3)", code, name, extensionTypeCode, extensionCode);
        }
    }
}
