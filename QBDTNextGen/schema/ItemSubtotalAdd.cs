/*
 * Extends NameAndIsActive, so Name and IsActive are written before ItemDesc.
 */
using System.Xml.Serialization;


namespace QBDTNextGen.schema
{
    public class ItemSubtotalAdd : NameAndIsActive
    {
        [XmlElement("ItemDesc", IsNullable = false)]
        public string itemDesc { get; set; }
    }
}
