/*
 * Builds a sales-tax item add request around an ItemSalesTaxAdd body, setting its request type at
 * construction and naming itself through ToString.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class ItemSalesTaxAddRq : RequestId
    {
        public ItemSalesTaxAddRq()
        {
            qbReqType = QBRequestType.QBDT_ITEMSALESTAXADDRS;
        }
        [XmlElement("ItemSalesTaxAdd", IsNullable = false)]
        public ItemSalesTaxAdd itemSalTaxAdd { get; set; }

        public override string ToString()
        {
            return "ItemSalesTaxAddRq";
        }
    }
}
