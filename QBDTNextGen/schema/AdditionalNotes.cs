/*
 * Wraps a single note string so it serializes as a Note child element.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class AdditionalNotes
    {
        [XmlElement("Note", IsNullable = false)]
        public string note { get; set; }
        
    }
}
