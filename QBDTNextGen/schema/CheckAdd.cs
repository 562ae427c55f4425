/*
 * Describes a check as XML: account, payee, reference, date, memo and print flag, followed by any
 * number of expense lines and then item lines. XmlSerializer writes the elements in declaration
 * order.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace QBDTNextGen.schema
{
    public class CheckAdd
    {
        #region Properties

        [XmlElement("AccountRef")]
        public TypeRef accRef { get; set; }

        [XmlElement("PayeeEntityRef")]
        public TypeRef payeeEntityRef { get; set; }

        [XmlElement("RefNumber", IsNullable = false)]
        public string refNum { get; set; }

        [XmlElement("TxnDate", IsNullable = false)]
        public string txnDate { get; set; }

        [XmlElement("Memo", IsNullable = false)]
        public string memo { get; set; }

        /// <summary>
        /// A bool is always emitted, so IsToBePrinted appears as false unless set.
        /// </summary>
        [XmlElement("IsToBePrinted", IsNullable = false)]
        public bool isTobePrinted { get; set; }
             
        

        /// <summary>
        /// Each list entry becomes a separate ExpenseLineAdd element with no wrapper; a null list
        /// writes nothing.
        /// </summary>
        [XmlElement("ExpenseLineAdd", IsNullable = false)]
        public List<ExpenseLineAdd> expLineAdd { get; set; }

        [XmlElement("ItemLineAdd", IsNullable = false)]
        public List<ItemLineAdd> itemLineAdd { get; set; }

        #endregion
    }
}
