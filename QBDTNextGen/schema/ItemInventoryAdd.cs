/*
 * Describes the body of an inventory-item add request for XmlSerializer. Each property maps to one
 * named child element, written after the inherited NameAndIsActive members and in declaration
 * order. Null string and reference properties are left out of the output.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class ItemInventoryAdd : NameAndIsActive
    {
        [XmlElement("ManufacturerPartNumber", IsNullable = false)]
        public string manuPartNum { get; set; }
        [XmlElement("SalesDesc", IsNullable = false)]
        public string salDesc { get; set; }
        [XmlElement("SalesPrice", IsNullable = false)]
        public decimal salPrice { get; set; }
        [XmlElement("IncomeAccountRef", IsNullable = false)]
        public TypeRef incAccRef { get; set; }
        [XmlElement("PurchaseDesc", IsNullable = false)]
        public string purdesc { get; set; }
        [XmlElement("PurchaseCost", IsNullable = false)]
        public decimal purCost { get; set; }
        [XmlElement("COGSAccountRef", IsNullable = false)]
        public TypeRef cogsAccRef { get; set; }
        [XmlElement("AssetAccountRef", IsNullable = false)]
        public TypeRef assAccRef { get; set; }
        [XmlElement("ReorderPoint", IsNullable = false)]
        public string recPoint { get; set; }

    }
}
