/*
 * Pairs a transaction ID with a decimal amount applied to it, always writing PaymentAmount, even
 * when it is 0.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class AppliedToTxnMod
    {
        [XmlElement("TxnID", IsNullable = false)]
        public string txnId { get; set; }

        [XmlElement("PaymentAmount", IsNullable = false)]
        public decimal paymentAmount { get; set; }
    }
}
