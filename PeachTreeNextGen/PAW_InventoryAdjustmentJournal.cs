/*
 * Declares the XML shapes for inventory adjustment records. A PAW_Items root holds items, each
 * with an ID, date, inventory account, adjusted amount and a list of adjustment lines. The types
 * only carry data for XmlSerializer.
 */
namespace PeachTreeNextGen
{
    using System.Collections.Generic;
    using System.Data.Odbc;
    using System.Xml;
    using System.Xml.Serialization;
    using static Utilities.Logger;

    /// <summary>
    /// Uses the same PAW_Items root name as Items, with the paw prefix declared. The constructor
    /// does not create ItemList, so it stays null until assigned and nothing is written for it
    /// until then.
    /// </summary>
    [XmlRoot("PAW_Items", IsNullable = false)]
    public class InvAdj_PAW_Items
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;

        [XmlElement(ElementName = "PAW_Item")]
        public List<InvAdj_PAW_Item> ItemList { get; set; }

        public InvAdj_PAW_Items()
        {
            this.xmlns = new XmlSerializerNamespaces();
            this.xmlns.Add("paw", "urn:schemas-peachtree-com/paw8.02-datatypes");
        }
    }

    public class InvAdj_PAW_Item : NodeType
    {
        /// <summary>
        /// Shares the paw:item type string with PAW_Item but is tagged
        /// PEACHTREE_ADJUSTMENT_JOURNAL.
        /// </summary>
        public InvAdj_PAW_Item()
        {
            this.type = "paw:item";
            this.pType = PeachtreeType.PEACHTREE_ADJUSTMENT_JOURNAL;
        }

        [XmlElement("ID")]
        public ID ItemId
        {
            get;
            set;
        }

        [XmlElement("Date")]
        public Date dateTime
        {
            get;
            set;
        }

        [XmlElement("InventoryAccount")]
        public BankAccount invAccount
        {
            get;
            set;
        }

        [XmlElement("AmountAdjusted")]
        public decimal amountAdj
        {
            get;
            set;
        }

        /// <summary>
        /// Excluded from serialization, so the posting key never reaches the XML.
        /// </summary>
        [XmlIgnore]
        public int Postorder
        {
            get;
            set;
        }
        
        [XmlElement("Number_of_Distributions")]
        public int numOfDist
        {
            get;
            set;
        }

        /// <summary>
        /// Each line is written as an AdjustmentItem element inside AdjustmentItems. numOfDist is a
        /// separate value and is not computed from this list.
        /// </summary>
        [XmlArray("AdjustmentItems")]
        public List<AdjustmentItem> adjustmentItems
        {
            get;
            set;
        }
    }

    public class AdjustmentItem
    {
        [XmlElement("GLSourceAccount")]
        public BankAccount glAccount
        {
            get;
            set;
        }

        [XmlElement("UnitCost")]
        public decimal unitCost
        {
            get;
            set;
        }

        [XmlElement("Quantity")]
        public decimal quantity
        {
            get;
            set;
        }

        [XmlElement("Amount")]
        public decimal amount
        {
            get;
            set;
        }
    }

    class InventoryAdjustmentJournal
    {
    }
}
