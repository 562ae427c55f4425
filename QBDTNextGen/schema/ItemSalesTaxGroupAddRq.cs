/*
 * Builds a sales-tax-group add request, setting its request type in the constructor and wrapping
 * an ItemSalesTaxGroupAdd body under the matching element name.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class ItemSalesTaxGroupAddRq : RequestId
    {
        public ItemSalesTaxGroupAddRq()
        {
            qbReqType = QBRequestType.QBDT_ITEMSALESTAXGROUPADDRS;
        }

        [XmlElement("ItemSalesTaxGroupAdd", IsNullable = false)]
        public ItemSalesTaxGroupAdd itemSalTaxGAdd { get; set; }

        public override string ToString()
        {
            return "ItemSalesTaxGroupAddRq";
        }
    }
}
