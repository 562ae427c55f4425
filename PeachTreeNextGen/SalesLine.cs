/*
 * One invoice line as written to XML; ptAmount, linkToAnotherInv and postOrder are kept out of the
 * output by XmlIgnore.
 */
using System.Xml.Serialization;

namespace PeachTreeNextGen
{
    public class SalesLine
    {
        /// <summary>
        /// Only glAccount is pre-created, so a null itemId leaves Item_ID out of the XML.
        /// </summary>
        public SalesLine()
        {
            glAccount = new ID();
        }
        [XmlElement("Quantity")]
        public decimal quantity { get; set; }

        [XmlElement("Item_ID")]
        public ID itemId { get; set; }

        [XmlElement("Description")]
        public string description { get; set; }

        [XmlElement("GL_Account")]
        public ID glAccount { get; set; }

        [XmlElement("Unit_Price")]
        public decimal unitPrice { get; set; }

        [XmlElement("Tax_Type")]
        public string taxType { get; set; }

        [XmlElement("Amount")]
        public decimal amount { get; set; }

        [XmlIgnore]
        public decimal ptAmount { get; set; }

        [XmlElement("UM_Stocking_Units")]
        public decimal umStockingUnits { get; set; }

        [XmlElement("Sales_Tax_Authority")]
        public string salesTaxAuthority { get; set; }

        [XmlIgnore]
        public long linkToAnotherInv { get; set; }

        [XmlIgnore]
        public long postOrder { get; set; }
    }
}
