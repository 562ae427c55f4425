/*
 * Builds an invoice query filtered by transaction ID, entity and a maximum result count; null
 * filters are not written.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class InvoiceQueryRq : RequestId
    {
        [XmlElement("TxnID", IsNullable = false)]
        public string txnID { get; set; }

        [XmlElement("MaxReturned", IsNullable = false)]
        public MaxReturned maxRet { get; set; }

        [XmlElement("EntityFilter", IsNullable = false)]
        public TypeRef entityFilter { get; set; }

        public override string ToString()
        {
            return "InvoiceQueryRq";
        }
    }

    /// <summary>
    /// Wrapping the int in a class lets MaxReturned be omitted when null; a bare int property would
    /// always be written, even as 0.
    /// </summary>
    public class MaxReturned
    {
        [XmlText]
        public int maxRet { get; set; }
    }
}
