/*
 * Models the inventory item defaults export: a root holding a list of records whose only content
 * is the labels for five item custom fields.
 */
namespace PeachTreeNextGen
{
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Serialization;

    [XmlRoot("PAW_InventoryItem_Defaults", IsNullable = false)]
    public class InventoryItem_Defaults
    {
        [XmlElement(ElementName = "PAW_InventoryItem_Default")]
        public List<PAW_InventoryItem_Default> itemDefList { get; set; }

        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;

        
        /// <summary>
        /// Creates the list up front so callers can add records directly, and declares the paw
        /// prefix for the root element.
        /// </summary>
        public InventoryItem_Defaults()
        {
            this.xmlns = new XmlSerializerNamespaces();
            this.xmlns.Add("paw", "urn:schemas-peachtree-com/paw8.02-datatypes");
            this.itemDefList = new List<PAW_InventoryItem_Default>();
        }                  
    }

    public class PAW_InventoryItem_Default : NodeType
    {
        /// <summary>
        /// Tags each record with the inventory item defaults type string and the
        /// PEACHTREE_ITEM_DEFAULTS category.
        /// </summary>
        public PAW_InventoryItem_Default()
        {
            this.type = "paw:inventoryitem_defaults";
            this.pType = PeachtreeType.PEACHTREE_ITEM_DEFAULTS;
        }

        /// <summary>
        /// A label left null is omitted from the output rather than written empty.
        /// </summary>
        [XmlElement("Custom_Field_1_Label")]
        public string Custom_Field_1_Label
        {
            get;
            set;
        }
            
        [XmlElement("Custom_Field_2_Label")]
        public string Custom_Field_2_Label
        {
            get;
            set;
        }

        [XmlElement("Custom_Field_3_Label")]
        public string Custom_Field_3_Label
        {
            get;
            set;
        }

        [XmlElement("Custom_Field_4_Label")]
        public string Custom_Field_4_Label
        {
            get;
            set;
        }

        [XmlElement("Custom_Field_5_Label")]
        public string Custom_Field_5_Label
        {
            get;
            set;
        }
    }    
 }
