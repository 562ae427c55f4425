/*
 * Describes one inventory adjustment line as an item reference plus either a quantity or a value
 * adjustment, written when its reference is non-null.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class InventoryAdjustmentLineAdd
    {
        [XmlElement("ItemRef", IsNullable = false)]
        public TypeRef itemRef { get; set; }

        [XmlElement("QuantityAdjustment", IsNullable = false)]
        public QuantityAdjustment qunAdj { get; set; }

        [XmlElement("ValueAdjustment", IsNullable = false)]
        public ValueAdjustment valAdj { get; set; }
    }

    public class QuantityAdjustment
    {
        /// <summary>
        /// A decimal is always written, so a present QuantityAdjustment always has a
        /// QuantityDifference.
        /// </summary>
        [XmlElement("QuantityDifference", IsNullable = false)]
        public decimal qunDiff { get; set; }
    }

    /// <summary>
    /// XmlSerializer writes inherited members first, so a ValueAdjustment element holds
    /// QuantityDifference followed by ValueDifference.
    /// </summary>
    public class ValueAdjustment : QuantityAdjustment
    {
        [XmlElement("ValueDifference", IsNullable = false)]
        public string valDiff { get; set; }
    }
}
