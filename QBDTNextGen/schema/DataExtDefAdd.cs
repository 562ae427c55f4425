/*
 * Defines a custom field by owner, name, value type and target object, all written verbatim as
 * strings in declaration order.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class DataExtDefAdd
    {
        [XmlElement("OwnerID")]
        public string owid { get; set; }

        [XmlElement("DataExtName", IsNullable = false)]
        public string dextname { get; set; }

        [XmlElement("DataExtType", IsNullable = false)]
        public string dtype { get; set; }

        [XmlElement("AssignToObject", IsNullable = false)]
        public string assToObject { get; set; }
    }
}
