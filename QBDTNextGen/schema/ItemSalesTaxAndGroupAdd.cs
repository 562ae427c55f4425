/*
 * Describes a sales-tax item body: an optional description, a TaxRate decimal that is always
 * written, and an optional TaxVendorRef.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class ItemSalesTaxAdd : NameAndIsActive
    {
        [XmlElement("ItemDesc", IsNullable = false)]
        public string itemDesc { get; set; }
        [XmlElement("TaxRate", IsNullable = false)]
        public decimal taxRate { get; set; }
        [XmlElement("TaxVendorRef", IsNullable = false)]
        public TypeRef taxVenRef { get; set; }
    }
}
