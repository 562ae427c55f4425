/*
 * Describes a custom field value attached to a list object or named entry. Elements are written in
 * declaration order, and any null member is skipped.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class DataExtAdd
    {
        /// <summary>
        /// Declared without IsNullable, but XmlElement defaults to non-nullable, so a null OwnerID
        /// is omitted as well.
        /// </summary>
        [XmlElement("OwnerID")]
        public string owid { get; set; }

        [XmlElement("DataExtName", IsNullable = false)]
        public string dextname { get; set; }

        /// <summary>
        /// Written verbatim, with no check against the allowed list types.
        /// </summary>
        [XmlElement("ListDataExtType", IsNullable = false)]
        public string lDataExtType { get; set; }

        [XmlElement("ListObjRef", IsNullable = false)]
        public TypeRef listObjRef { get; set; }

        [XmlElement("FullName", IsNullable = false)]
        public string fName { get; set; }

        [XmlElement("DataExtValue", IsNullable = false)]
        public string dataExtVal { get; set; }
    }
}
