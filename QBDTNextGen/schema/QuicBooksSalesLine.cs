/*
 * Describes one sales line as XML: item, description, quantity, rate, amount, tax code and an
 * account override. It is shared by invoices, estimates and credit memos. Null members are
 * omitted, so a line can carry, for example, a quantity and rate but no amount.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class QbSalesLine
    {
        [XmlElement("ItemRef", IsNullable = false)]
        public TypeRef itemref { get; set; }

        [XmlElement("Desc", IsNullable = false)]
        public string desc { get; set; }

        [XmlElement("Quantity", IsNullable = false)]
        public Quantity quantity { get; set; }

        [XmlElement("Rate", IsNullable = false)]
        public Rate rate { get; set; }

        [XmlElement("Amount", IsNullable = false)]
        public Amount amount { get; set; }

        [XmlElement("SalesTaxCodeRef", IsNullable = false)]
        public TypeRef salesTax { get; set; }

        [XmlElement("OverrideItemAccountRef", IsNullable = false)]
        public TypeRef overItemAccRef { get; set; }
    }

    /// <summary>
    /// This wrapper and the two below hold a decimal as element text, so each element appears only
    /// when its object is set, unlike a bare decimal, which is always written.
    /// </summary>
    public class Amount
    {
        [XmlText]
        public decimal amount { get; set; }
    }

    public class Rate
    {
        [XmlText]
        public decimal rate { get; set; }
    }

    public class Quantity
    {
        [XmlText]
        public decimal quantity { get; set; }
    }
}
