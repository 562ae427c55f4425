/*
 * Carries an ItemSubtotalAdd payload; the constructor tags the request with the item-subtotal-add
 * request type, and a null payload writes no element.
 */
using System.Xml.Serialization;


namespace QBDTNextGen.schema
{
    public class ItemSubtotalAddRq : RequestId
    {
        public ItemSubtotalAddRq()
        {
            qbReqType = QBRequestType.QBDT_ITEMSUBTOTAL_ADDRS;
        }
        [XmlElement("ItemSubtotalAdd", IsNullable = false)]
        public ItemSubtotalAdd itemSubAdd { get; set; }

        public override string ToString()
        {
            return "ItemSubtotalAddRq";
        }
    }
}
