/*
 * Defines the non-inventory item body, which the other-charge and service add requests also use.
 * It can carry a SalesOrPurchase block with one description, price and account, and a
 * SalesAndPurchase block with separate sales and purchase sides. Only non-null blocks are written,
 * so the caller chooses which block appears by which property it sets.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class ItemNonInventoryAdd : NameAndIsActive
    {
        [XmlElement("ManufacturerPartNumber", IsNullable = false)]
        public string manPartNum { get; set; }
        [XmlElement("SalesOrPurchase", IsNullable = false)]
        public SalesOrPurchase salOrPur { get; set; }
        [XmlElement("SalesAndPurchase", IsNullable = false)]
        public SalesAndPurchase salAndPur { get; set; }
       
    }
    /// <summary>
    /// Splits the item into a sales side (description, price, income account) and a purchase side
    /// (description, cost, expense account). Both decimals are always written, so unset ones go out
    /// as 0.
    /// </summary>
    public class SalesAndPurchase
    {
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
        [XmlElement("ExpenseAccountRef", IsNullable = false)]
        public TypeRef expAccRef { get; set; }
    }
    /// <summary>
    /// Uses one description, one price and one account for the whole item, under the generic Desc,
    /// Price and AccountRef element names.
    /// </summary>
    public class SalesOrPurchase
    {
        [XmlElement("Desc", IsNullable = false)]
        public string desc { get; set; }
        [XmlElement("Price", IsNullable = false)]
        public decimal price { get; set; }
        [XmlElement("AccountRef", IsNullable = false)]
        public TypeRef accRef { get; set; }
    }
}
