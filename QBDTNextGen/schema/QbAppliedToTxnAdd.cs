/*
 * Describes how a payment applies to one transaction: ID, amount, credit, discount amount and
 * discount account.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class QbAppliedToTxnAdd
    {
        [XmlElement("TxnID", IsNullable = false)]
        public string txnId { get; set; }

        [XmlElement("PaymentAmount", IsNullable = false)]
        public decimal paymentAmount { get; set; }

        [XmlElement("SetCredit", IsNullable = false)]
        public SetCredit setCredit { get; set; }

        /// <summary>
        /// Both decimals are always written, so an unused discount is still sent as DiscountAmount
        /// 0.
        /// </summary>
        [XmlElement("DiscountAmount", IsNullable = false)]
        public decimal discountAmount { get; set; }

        [XmlElement("DiscountAccountRef")]
        public TypeRef discountAccRef { get; set; }
    }
}
