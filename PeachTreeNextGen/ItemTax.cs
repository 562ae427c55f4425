/*
 * Defines the XML shape for item tax types. The root element is PAW_Item_Tax_Types, which declares
 * the paw namespace prefix and holds repeated PAW_Item_Tax_Type elements, each carrying a Number,
 * an ItemTaxType name and an IsTaxable flag; ItemTaxTypeExtractor fills the list and serializes
 * it.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace PeachTreeNextGen
{
    [XmlRoot("PAW_Item_Tax_Types", IsNullable = false)]
    public class ItemTax
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;
        public ItemTax()
        {
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("paw", "urn:schemas-peachtree-com/paw8.02-datatypes");
            // The list starts empty rather than null, so the extractor can Add entries straight
            // away without a null check.
            this.itemTaxList = new List<ItemTaxInfo>();
        }

        [XmlElement(ElementName = "PAW_Item_Tax_Type")]
        public List<ItemTaxInfo> itemTaxList
        {
            get;
            set;
        }

    }

    /// <summary>
    /// Every entry is tagged with the paw item tax type string and PEACHTREE_ITEM_TAX_TYPES so it
    /// can be told apart from other NodeType records.
    /// </summary>
    public class ItemTaxInfo : NodeType
    {
        public ItemTaxInfo()
        {
            type = "paw:item_tax_types";
            pType = PeachtreeType.PEACHTREE_ITEM_TAX_TYPES;
        }


        [XmlElement("Number")]
        public int nItemNumber
        {
            get;
            set;
        }

        [XmlElement("ItemTaxType")]
        public string itemTaxType
        {
            get;
            set;
        }

        [XmlElement("IsTaxable")]
        public bool isTaxable
        {
            get;
            set;
        }


    }
}
