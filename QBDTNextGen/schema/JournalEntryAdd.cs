/*
 * Builds a journal-entry add request. The request class sets its type at construction and wraps a
 * JournalEntryAdd holding a date, a reference number, a memo and repeated debit and credit lines.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    /// <summary>
    /// Add JournalEntry  
    /// jEntryAdd (JournalEntry)
    /// </summary>
    public class JournalEntryAddRq : RequestId
    {
        public JournalEntryAddRq()
        {
            qbReqType = QBRequestType.QBDT_JOURNALENTRYADDRS;
        }

        [XmlElement("JournalEntryAdd", IsNullable = false)]
        public JournalEntryAdd jEntryAdd { get; set; }

        public override string ToString()
        {
            return "JournalEntryAddRq";
        }
    }
    /// <summary>
    /// Journal entery
    /// </summary>
    public class JournalEntryAdd
    {
        [XmlElement("TxnDate", IsNullable = false)]
        public string txnDate { get; set; }
        [XmlElement("RefNumber", IsNullable = false)]
        public string refNum { get; set; }
        [XmlElement("Memo", IsNullable = false)]
        public string memo { get; set; }
     
        [XmlElement("JournalDebitLine", IsNullable = false)]
        public List<JournalDebitLine> jDebitLine { get; set; }

        /// <summary>
        /// Credit lines reuse JournalDebitLine, so each is written as a JournalCreditLine element
        /// with the same AccountRef, Amount, Memo and EntityRef children. All debit lines are
        /// written before all credit lines.
        /// </summary>
        [XmlElement("JournalCreditLine", IsNullable = false)]
        public List<JournalDebitLine> jCreditLine { get; set; }


    }

    /// <summary>
    /// Journal Debit Line
    /// </summary>
    public class JournalDebitLine
    {
        [XmlElement("AccountRef")]
        public TypeRef accRef { get; set; }
        [XmlElement("Amount", IsNullable = false)]
        public decimal amount { get; set; }
        [XmlElement("Memo", IsNullable = false)]
        public string memo { get; set; }

        [XmlElement("EntityRef", IsNullable = false)]
        public TypeRef entityRef { get; set; }
   
    }
}
