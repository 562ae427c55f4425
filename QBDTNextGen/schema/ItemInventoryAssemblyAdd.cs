/*
 * Extends the inventory-item body with assembly component lines, each naming a component item and
 * a quantity.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    /// <summary>
    /// Add Inventory Assembly
    /// </summary>
    public class ItemInventoryAssemblyAdd : ItemInventoryAdd
    {
        /// <summary>
        /// There is no XmlArray wrapper, so each entry becomes its own ItemInventoryAssemblyLine
        /// element after the inherited item elements; a null list writes none.
        /// </summary>
        [XmlElement("ItemInventoryAssemblyLine", IsNullable = false)]
        public List<ItemInventoryAssemblyLine> itemInvAssLine;
    }
    public class ItemInventoryAssemblyLine
    {
        [XmlElement("ItemInventoryRef", IsNullable = false)]
        public TypeRef itemInvRef { get; set; }
        [XmlElement("Quantity", IsNullable = false)]
        public decimal quantity { get; set; }
    }
}
