/*
 * Describes an inventory adjustment: the adjustment account, date, reference number, then the
 * per-item adjustment lines in list order.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace QBDTNextGen.schema
{
    public class InventoryAdjustmentAdd
    {
        [XmlElement("AccountRef")]
        public TypeRef accRef { get; set; }

        [XmlElement("TxnDate", IsNullable = false)]
        public string txnDate { get; set; }

        [XmlElement("RefNumber", IsNullable = false)]
        public string refNum { get; set; }        

        /// <summary>
        /// Null members are omitted; each list entry becomes its own InventoryAdjustmentLineAdd
        /// element.
        /// </summary>
        [XmlElement("InventoryAdjustmentLineAdd")]
        public List<InventoryAdjustmentLineAdd> invAdjLineAdd { get; set; }
    }
}
