/*
 * Builds a service item add request that reuses the non-inventory item body under an
 * ItemServiceAdd element, setting its request type at construction.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    /// <summary>
    /// Add Service
    /// </summary>
    public class ItemServiceAddRq : RequestId
    {

        public ItemServiceAddRq()
        {
            qbReqType = QBRequestType.QBDT_ITEMSERVICEADDRS;
        }
        public override string ToString()
        {
            return "ItemServiceAddRq";
        }
        [XmlElement("ItemServiceAdd", IsNullable = false)]
        public ItemNonInventoryAdd itemServiceAdd { get; set; }

    }
}
