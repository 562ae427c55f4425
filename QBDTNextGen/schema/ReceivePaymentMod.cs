/*
 * Describes a change to a received payment: the transaction ID and edit sequence to identify it,
 * then customer, date, reference, total and the new applications.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace QBDTNextGen.schema
{
    public class ReceivePaymentMod
    {
        [XmlElement("TxnID", IsNullable = false)]
        public string TxnID { get; set; }

        /// <summary>
        /// Written verbatim; the value is passed through unchanged alongside TxnID.
        /// </summary>
        [XmlElement("EditSequence", IsNullable = false)]
        public string EditSequence { get; set; }
              
        [XmlElement("CustomerRef")]
        public TypeRef custRef { get; set; }

        [XmlElement("TxnDate", IsNullable = false)]
        public string txnDate { get; set; }

        [XmlElement("RefNumber", IsNullable = false)]
        public string refnum { get; set; }

        /// <summary>
        /// A decimal is always written, so an unset total is sent as 0.
        /// </summary>
        [XmlElement("TotalAmount", IsNullable = false)]
        public decimal TotalAmount { get; set; }
             
        /// <summary>
        /// Each entry becomes its own AppliedToTxnMod element.
        /// </summary>
        [XmlElement("AppliedToTxnMod")]
        public List<AppliedToTxnMod> appliedToTxnMod { get; set; }
    }
}
