/*
 * Carries an ItemInventoryAssemblyAdd payload; the constructor tags the request with the
 * inventory-assembly-add request type, and a null payload is omitted.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class ItemInventoryAssemblyAddRq : RequestId
    {
        public ItemInventoryAssemblyAddRq()
        {
            qbReqType = QBRequestType.QBDT_ITEMINVENTORYASSEMBLYADDRS;
        }
        [XmlElement("ItemInventoryAssemblyAdd", IsNullable = false)]
        public ItemInventoryAssemblyAdd itemInvAssAdd { get; set; }
        public override string ToString()
        {
            return "ItemInventoryAssemblyAddRq";
        }
    }
}
