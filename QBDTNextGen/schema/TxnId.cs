/*
 * Holds a transaction ID string as the element's text content.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class TxnId
    {
        [XmlText]
        public string id { get; set; }
    }
}
