/*
 * Holds a name and active flag; IsActive is always written because it is a bool.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class NameAndIsActive
    {
        [XmlElement("Name", IsNullable = false)]
        public string name { get; set; }

        [XmlElement("IsActive")]
        public bool isActive { get; set; }
    }
}
