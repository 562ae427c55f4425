/*
 * Describes a deposit as XML: date, target account, memo and a deposit line.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class DepositAdd
    {
        [XmlElement("TxnDate", IsNullable = false)]
        public string txnDate { get; set; }

        [XmlElement("DepositToAccountRef")]
        public TypeRef depAccRef { get; set; }

        [XmlElement("Memo", IsNullable = false)]
        public string memo { get; set; }

        /// <summary>
        /// A single object rather than a list, so at most one DepositLineAdd element is produced.
        /// </summary>
        [XmlElement("DepositLineAdd", IsNullable = false)]
        public DepositLineAdd depLineAdd { get; set; }
    }
}
