/*
 * Describes a bill payment by check as XML: payee, payables account, date, bank account,
 * reference, memo and the bills it pays. XmlSerializer writes the elements in declaration order,
 * so reordering properties reorders the output.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace QBDTNextGen.schema
{
    public class BillPaymentCheckAdd
    {
        [XmlElement("PayeeEntityRef")]
        public TypeRef payeeEntityRef { get; set; }

        [XmlElement("APAccountRef")]
        public TypeRef apaAccRef { get; set; }

        [XmlElement("TxnDate", IsNullable = false)]
        public string txnDate { get; set; }

        [XmlElement("BankAccountRef")]
        public TypeRef bankAccRef { get; set; }

        [XmlElement("RefNumber", IsNullable = false)]
        public string refNum { get; set; }

        [XmlElement("Memo", IsNullable = false)]
        public string memo { get; set; }

        /// <summary>
        /// Each entry becomes its own AppliedToTxnAdd element; a null or empty list writes none.
        /// </summary>
        [XmlElement("AppliedToTxnAdd", IsNullable = false)]
        public List<QbAppliedToTxnAdd> appToTxnAdd { get; set; }
    }
}
