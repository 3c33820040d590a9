namespace Dorsavan.Global
{
    /// <summary>
    /// Marker values shared by the Dorsavan libraries.
    /// </summary>
    public class ConstantClass
    {
        /// <summary>StringEncode: XML-name encode the text.</summary>
        public string PropEncodingTypeEncode
        {
            get { return "Encode"; }
        }
        /// <summary>StringEncode: XML-name decode the text.</summary>
        public string PropEncodingTypeDecode
        {
            get { return "Decode"; }
        }
        /// <summary>A column value meaning "leave this column as it is".</summary>
        public string PropNoChange
        {
            get { return "<NoChange>"; }
        }
        /// <summary>A value meaning "no value given".</summary>
        public string PropNoValue
        {
            get { return "<NoValue>"; }
        }
        /// <summary>Logon/DatabaseBrand of a profile file for an OLE DB server.</summary>
        public string PropDatabaseBrandOLEDB
        {
            get { return "OLEDB"; }
        }
        /// <summary>Logon/DatabaseBrand of a profile file for SQL Server.</summary>
        public string PropDatabaseBrandSQL
        {
            get { return "SQL"; }
        }
    }
}
