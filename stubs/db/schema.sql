-- Stand-in for the SAP Business One / Fensanix WMS company database: only the tables and columns that the project's SQL and the stand-ins use.
-- WMS configuration: extension types, extensions, their parameters and valid values, properties and their parameter values.
CREATE TABLE PMX_EXTY (Code TEXT PRIMARY KEY, Name TEXT, Type TEXT);
CREATE TABLE PMX_EXTE (Code TEXT PRIMARY KEY, Name TEXT, Type TEXT, ExtensionTypeCode TEXT);
CREATE TABLE PMX_EXPA (Code TEXT PRIMARY KEY, Name TEXT, ExtensionCode TEXT, ConvertorCode TEXT, DefaultValue TEXT, ShortCode TEXT);
CREATE TABLE PMX_PAVV (ParameterCode TEXT, Value TEXT, Description TEXT, PRIMARY KEY (ParameterCode, Value));
CREATE TABLE PMX_PROP (Code TEXT PRIMARY KEY, Name TEXT, ExtensionTypeCode TEXT, ExtensionCode TEXT);
CREATE TABLE PMX_PAVA (PropertyCode TEXT, ParameterCode TEXT, Value TEXT, PRIMARY KEY (PropertyCode, ParameterCode));
