/*
 * Defines small shapes reused across the request bodies: a reference to a list record by ListID,
 * FullName or both, the identifying and editable fields of a modify request, and a postal address.
 * Null strings are left out, so a reference with only fname set is written with just FullName.
 */
using System;
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    /// <summary>
    /// Type Reference Id
    /// </summary>
    public class TypeRef 
    {
        [XmlElement("ListID", IsNullable = false)]
        public string listId { get; set; }
        [XmlElement("FullName", IsNullable = false)]
        public string fname { get; set; }
    }
    /// <summary>
    /// Modify 
    /// </summary>
    public class Modify
    {
        /// <summary>
        /// ListID and EditSequence set no IsNullable value, and the default is false, so they too
        /// are omitted when null; isActive, a bool, is always written.
        /// </summary>
        [XmlElement("ListID")]
        public string listId { get; set; }
        [XmlElement("EditSequence")]
        public string edSeq { get; set; }
        [XmlElement("Name", IsNullable = false)]
        public string name { get; set; }
        [XmlElement("IsActive")]
        public bool isActive { get; set; }
        [XmlElement("AccountNumber", IsNullable = false)]
        public string accnum { get; set; }
    }

    /// <summary>
    /// Address
    /// </summary>
    public class Address
    {
        /// <summary>
        /// Each address field is optional and is written only when non-null, in declaration order.
        /// </summary>
        [XmlElement("Addr1", IsNullable = false)]
        public string addr1 { get; set; }
        [XmlElement("Addr2", IsNullable = false)]
        public string addr2 { get; set; }
        [XmlElement("Addr3", IsNullable = false)]
        public string addr3 { get; set; }
        [XmlElement("Addr4", IsNullable = false)]
        public string addr4 { get; set; }
        [XmlElement("Addr5", IsNullable = false)]
        public string addr5 { get; set; }
        [XmlElement("City", IsNullable = false)]
        public string city { get; set; }
        [XmlElement("State", IsNullable = false)]
        public string state { get; set; }
        [XmlElement("PostalCode", IsNullable = false)]
        public string pcode { get; set; }
        [XmlElement("Country", IsNullable = false)]
        public string country { get; set; }
        [XmlElement("Note", IsNullable = false)]
        public string note { get; set; }
    }
}
