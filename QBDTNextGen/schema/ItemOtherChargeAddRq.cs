/*
 * Builds an other-charge item add request that reuses the non-inventory item body under an
 * ItemOtherChargeAdd element, setting its request type in the constructor.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    /// <summary>
    /// ItemOtherChargeAdd 
    /// </summary>
    public class ItemOtherChargeAddRq : RequestId
    {

        public ItemOtherChargeAddRq()
        {
            qbReqType = QBRequestType.QBDT_ITEMOTHERCHARGEADDRS;
        }

        public override string ToString()
        {
            return "ItemOtherChargeAddRq";
        }

        [XmlElement("ItemOtherChargeAdd", IsNullable = false)]
        public ItemNonInventoryAdd itemOtherChargeAdd { get; set; }
    }
}
