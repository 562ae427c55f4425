/*
 * Wraps an ItemNonInventoryAdd body under an ItemNonInventoryAdd element and reports that request
 * name through ToString.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class ItemNonInventoryAddRq : RequestId
    {
        public override string ToString()
        {
            return "ItemNonInventoryAddRq";
        }
        [XmlElement("ItemNonInventoryAdd", IsNullable = false)]
        public ItemNonInventoryAdd itemNonInvAdd { get; set; }
    }
}
