/*
 * Describes one deposit line: source entity, account, memo, check number and amount.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class DepositLineAdd
    {
        [XmlElement("EntityRef")]
        public TypeRef entityRef { get; set; }

        [XmlElement("AccountRef")]
        public TypeRef accRef { get; set; }

        [XmlElement("Memo", IsNullable = false)]
        public string memo { get; set; }

        [XmlElement("CheckNumber", IsNullable = false)]
        public string checknu { get; set; }

        /// <summary>
        /// A decimal is always written, using invariant formatting, so 0 appears as Amount 0 even
        /// when unset.
        /// </summary>
        [XmlElement("Amount", IsNullable = false)]
        public decimal amount { get; set; }
    }
}
