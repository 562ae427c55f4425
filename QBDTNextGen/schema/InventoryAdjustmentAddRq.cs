/*
 * Carries an InventoryAdjustmentAdd payload; the constructor tags the request with the
 * inventory-adjustment-add request type, and ToString returns the fixed name.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class InventoryAdjustmentAddRq : RequestId
    {
        public InventoryAdjustmentAddRq()
        {
            qbReqType = QBRequestType.QBDT_INVENTORYADJUSTMENTADDRS;
        }
        [XmlElement("InventoryAdjustmentAdd")]
        public InventoryAdjustmentAdd invAdjAdd { get; set; }
        public override string ToString()
        {
            return "InventoryAdjustmentAddRq";
        }
    }
}
