/*
 * Defines the XML shape of the vendor list: a PAW_Vendor root that declares the paw namespace
 * prefix and holds one PAW_Vendor element per Vendor. XmlSerializer writes each element from the
 * attributes on its properties. VendorReader fills the Vendor objects and serializes a Vendors
 * instance to vendors.xml.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace PeachTreeNextGen
{
    /// <summary>
    /// Serializes as an element whose Key is an attribute and whose value is the element text; for
    /// example, Key 2 with value "x" gives Key="2" around the text x.
    /// </summary>
    public class VenValue
    {
        [XmlAttribute("Key")]
        public int Key { get; set; }

        [XmlText]
        public string value { get; set; }
    }

    [XmlRoot("PAW_Vendor", IsNullable = false)]
    public class Vendors
    {
        /// <summary>
        /// Set in the constructor so every serialized list declares the paw prefix, which node type
        /// strings such as "paw:vendor" use.
        /// </summary>
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;

        public Vendors()
        {
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("paw", "urn:schemas-peachtree-com/paw8.02-datatypes");
        }

        /// <summary>
        /// Because XmlElement is on the list, there is no wrapper element; each vendor appears
        /// directly under the root as its own PAW_Vendor element.
        /// </summary>
        [XmlElement(ElementName = "PAW_Vendor")]
        public List<Vendor> vendorList
        {
            get;
            set;
        }

    }



    public class Vendor : NodeType
    {
        /// <summary>
        /// Id, RemitToAddress and phoneNumbers are created up front so VendorReader can assign
        /// their members directly. VendorReader sets phoneNumbers back to null when no number was
        /// found.
        /// </summary>
        public Vendor()
        {
            this.type = "paw:vendor";
            this.Id = new ID();
            this.RemitToAddress = new Address();
            this.phoneNumbers = new PhoneNumbers();
            base.pType = PeachtreeType.PEACHTREE_VENDORS;

        }

        [XmlElement("ID")]
        public ID Id { get; set; }

        [XmlElement("Name")]
        public string Name { get; set; }

        [XmlElement("isInactive")]
        public bool isInactive { get; set; }

        [XmlElement("ContactName")]
        public string contactName { get; set; }

        [XmlElement("RemitToAddress")]
        public Address RemitToAddress { get; set; }

        [XmlElement("Vendor1099Setting")]
        public ushort vendor1099Setting { get; set; }

        [XmlElement]
        public PhoneNumbers phoneNumbers { get; set; }

        [XmlElement("FaxNumber")]
        public string faxNumber { get; set; }

        //VendorInformation
        [XmlElement("AccountNumber", IsNullable = false)]
        public string accountNumber { get; set; }

        /// <summary>
        /// As with AccountNumber above, IsNullable false drops the element when the value is null
        /// instead of writing an xsi:nil element.
        /// </summary>
        [XmlElement("VendorType", IsNullable = false)]
        public string venType { get; set; }

        [XmlElement("TaxID_Number", IsNullable = false)]
        public string taxId_Num { get; set; }

        //General Inform
        [XmlElement("Use_Standard_Terms")]
        public bool useStandardTerms { get; set; }

        [XmlElement("Use_Prepaid_Terms")]
        public string usePrepaidTerms { get; set; }

        [XmlElement("Due_Days")]
        public string dueDays { get; set; }

        [XmlElement("Discount_Days")]
        public string discountDays { get; set; }

        [XmlElement("Discount_Percent")]
        public decimal discountPercent { get; set; }

        [XmlElement("Credit_Limit")]
        public decimal creditLimit { get; set; }

        [XmlElement("Use_Due_Month_End_Terms")]
        public string useDueMonthEndTerms { get; set; }

        [XmlElement("Terms_Text")]
        public string termsText { get; set; }

        // Custom field
        [XmlElement("CustomeFields")]
        public CustomFields CustomFields { get; set; }

        [XmlElement("CurrentBalance")]
        public decimal currBalance { get; set; }

        [XmlElement("EMail_Address")]
        public string emailAddress { get; set; }

    }
}
