/*
 * Wraps an ItemInventoryAdd body under an ItemInventoryAdd element, tags the request with its
 * request type at construction, and reports that element name from ToString.
 */
using System.Xml.Serialization;


namespace QBDTNextGen.schema
{
    /// <summary>
    /// Class for Inventory Add
    /// </summary>
    public class ItemInventoryAddRq : RequestId
    {
        public ItemInventoryAddRq()
        {
            qbReqType = QBRequestType.QBDT_ITEMINVENTORYADDRS;
        }
        public override string ToString()
        {
            return "ItemInventoryAddRq";
        }
        [XmlElement("ItemInventoryAdd", IsNullable = false)]
        public ItemInventoryAdd itemInvAdd { get; set; }

    }
}
