/*
 * Describes a sales-tax group: a description plus one ItemSalesTaxRef element for each listed tax
 * item, with no wrapping element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class ItemSalesTaxGroupAdd : NameAndIsActive
    {
        [XmlElement("ItemDesc", IsNullable = false)]
        public string itemDesc { get; set; }
        [XmlElement("ItemSalesTaxRef", IsNullable = false)]
        public List<TypeRef> itemSalesTaxRef { get; set; }
    }
}
