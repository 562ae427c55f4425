/*
 * Builds a receive-payment add request. The request class sets its type at construction and wraps
 * a ReceivePaymentAdd that names the customer and accounts and carries the payment total. It can
 * also ask for automatic application or list the transactions the payment applies to. Small
 * wrapper classes turn a decimal or bool into an element that is left out when the wrapper is
 * null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    /// <summary>
    /// Add ReceivePayment
    /// </summary>
    public class ReceivePaymentAddRq : RequestId
    {
        public ReceivePaymentAddRq()
        {
            qbReqType = QBRequestType.QBDT_RECEIVEPAYMENTADDRS;
        }

        [XmlElement("ReceivePaymentAdd")]    
        public ReceivePaymentAdd receivePayAdd { get; set; }

        public override string ToString()
        {
            return "ReceivePaymentAddRq";
        }
    }
    /// <summary>
    /// Add ReceivePayment
    /// </summary>
    public class ReceivePaymentAdd
    {
        [XmlElement("CustomerRef")]
        public TypeRef custRef { get; set; }
        [XmlElement("ARAccountRef")]
        public TypeRef araAccRef { get; set; }
        [XmlElement("TxnDate", IsNullable = false)]
        public string txnDate { get; set; }
        [XmlElement("RefNumber", IsNullable = false)]
        public string refNum { get; set; }
        /// <summary>
        /// TotalAmount is a bare decimal, so it is always written and goes out as 0 when unset.
        /// </summary>
        [XmlElement("TotalAmount", IsNullable = false)]
        public decimal toralAmount { get; set; }
        [XmlElement("Memo", IsNullable = false)]
        public string memo { get; set; }
        [XmlElement("DepositToAccountRef")]
        public TypeRef depToAccRef { get; set; }
        /// <summary>
        /// Wrapping the flag in IsAutoApply lets a null property omit the element. When it is set,
        /// its bool becomes the element text, true or false.
        /// </summary>
        [XmlElement("IsAutoApply")]
        public IsAutoApply isAutoApply { get; set; }
        [XmlElement("AppliedToTxnAdd")]
        public List<RecAppliedToTxnAdd> appliedToTxnAdd { get; set; }
    }

    public class RecAppliedToTxnAdd
    {
        [XmlElement("TxnID", IsNullable = false)]
        public string txnId { get; set; }
        [XmlElement("PaymentAmount", IsNullable = false)]
        public decimal paymentAmount { get; set; }
        [XmlElement("SetCredit", IsNullable = false)]
        public SetCredit setCredit { get; set; }
        /// <summary>
        /// DiscountAmount is a class for the same reason: null omits the element, while a set value
        /// writes the decimal as the element text, for example 12.50.
        /// </summary>
        [XmlElement("DiscountAmount", IsNullable = false)]
        public DiscountAmount disAmount { get; set; }
        [XmlElement("DiscountAccountRef")]
        public TypeRef disAccRef { get; set; }

        /// <summary>
        /// XmlIgnore keeps LinkToAnotherTrx out of the XML, so its value only travels with the line
        /// in memory.
        /// </summary>
        [XmlIgnore()]
        public long LinkToAnotherTrx { get; set; }
    }

    public class DiscountAmount
    {
        [XmlText]
        public decimal amount { get; set; }
    }
    public class IsAutoApply
    {
        [XmlText]
        public bool isAutoApply { get; set; }
    }
    public class SetCredit
    {
        [XmlElement("CreditTxnID", IsNullable = false)]
        public string creditTxnID { get; set; }
        [XmlElement("AppliedAmount", IsNullable = false)]
        public decimal appliedAmount { get; set; }
        [XmlElement("Override")]
        public bool Override { get; set; }
    }
}
