/*
 * Describes the inventory item list as Peachtree XML. Items is the PAW_Items root and starts with
 * an empty list. Each PAW_Item carries its ID, descriptions, prices, GL accounts, custom fields
 * and component data. The constructor builds the nested objects that should always be present.
 */
namespace PeachTreeNextGen
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using System.Xml;

    [XmlRoot("PAW_Items", IsNullable = false)]
    public class Items
    {
        [XmlElement(ElementName = "PAW_Item")]
        public List<PAW_Item> itemList { get; set; }

        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;

        /// <summary>
        /// Unlike InvAdj_PAW_Items, the list is created here, so an empty collection serializes as
        /// a root with no items.
        /// </summary>
        public Items()
        {
            this.xmlns = new XmlSerializerNamespaces();
            this.xmlns.Add("paw", "urn:schemas-peachtree-com/paw8.02-datatypes");
            this.itemList = new List<PAW_Item>();
        }
    }

    public class PAW_Item : NodeType
    {
        /// <summary>
        /// GL_Sales_Account, GL_Inventory_Account and GL_COGSSalary_Acct are not created here, so
        /// they are written only when a caller sets them.
        /// </summary>
        public PAW_Item()
        {
            this.type = "paw:item";
            this.id = new ID();
            this.sales_Prices = new Sales_Prices();
            this.customFields = new CustomFields();
            this.components = new Components();
            this.pType = PeachtreeType.PEACHTREE_ITEMS;
        }

        [XmlElement("ID")]
        public ID id
        {
            get;
            set;
        }

        [XmlElement("Class")]
        public string Classe
        {
            get;
            set;
        }

        [XmlElement("isInactive")]
        public bool isInactive
        {
            get;
            set;
        }

        /// <summary>
        /// IsNullable false makes a null description vanish from the output instead of appearing as
        /// a nil element.
        /// </summary>
        [XmlElement("Description_for_Sales", IsNullable = false)]
        public string descriptionFor_Sales
        {
            get;
            set;
        }

        [XmlElement("Description_for_Purchases", IsNullable = false)]
        public string descriptonFor_Purchase
        {
            get;
            set;
        }

        [XmlElement("Sales_Prices")]
        public Sales_Prices sales_Prices
        {
            get;
            set;
        }

        /// <summary>
        /// Decimal values are always written, as 0 when unset.
        /// </summary>
        [XmlElement("Last_Unit_Cost")]
        public decimal Last_Unit_Cost
        {
            get;
            set;
        }

        [XmlElement("GL_Sales_Account")]
        public ID GL_Sales_Account
        {
            get;
            set;
        }

        [XmlElement("GL_Inventory_Account")]
        public ID GL_Inventory_Account
        {
            get;
            set;
        }

        [XmlElement("GL_COGSSalary_Acct")]
        public ID GL_COGSSalary_Acct
        {
            get;
            set;
        }

        [XmlElement("Minimum_Stock")]
        public decimal Minimum_Stock
        {
            get;
            set;
        }

        [XmlElement("CustomFields")]
        public CustomFields customFields
        {
            get;
            set;
        }

        /// <summary>
        /// Held as a string, so whatever text is assigned is written unchanged.
        /// </summary>
        [XmlElement("IsTaxable")]
        public string IsTaxable
        {
            get;
            set;
        }

        /// <summary>
        /// Not derived from components in this class, so the two can differ unless the caller sets
        /// both.
        /// </summary>
        [XmlElement("Number_of_Components")]
        public int Number_of_Components
        {
            get;
            set;
        }

        [XmlElement("Components")]
        public Components components
        {
            get;
            set;
        }

        [XmlElement("Part_Number")]
        public string Part_Number
        {
            get;
            set;
        }
    }
}
