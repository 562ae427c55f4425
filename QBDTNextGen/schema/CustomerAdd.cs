/*
 * Describes a new customer as XML: name and active flag, optional parent, the person's name parts,
 * billing and shipping addresses, contact numbers and email, type and terms references, account
 * details, job type and notes. XmlSerializer writes the elements in declaration order and omits
 * any null string or reference member. Only the IsActive value is always present, because it is a
 * bool.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class CustomerAdd
    {
        /// <summary>
        /// No IsNullable is given, but XmlElement defaults to non-nullable, so a null Name is
        /// omitted just like the other members.
        /// </summary>
        [XmlElement("Name")]
        public string name { get; set; }

        /// <summary>
        /// The bool is always written, so a customer built without setting it is sent with IsActive
        /// false.
        /// </summary>
        [XmlElement("IsActive")]
        public bool isActive { get; set; }

        /// <summary>
        /// Set only for a sub-customer; when null, no ParentRef element is produced.
        /// </summary>
        [XmlElement("ParentRef", IsNullable = false)]
        public TypeRef parentRef { get; set; }

        [XmlElement("CompanyName", IsNullable = false)]
        public string companyname { get; set; }

        [XmlElement("Salutation", IsNullable = false)]
        public string salutation { get; set; }

        [XmlElement("FirstName", IsNullable = false)]
        public string fname { get; set; }

        [XmlElement("MiddleName", IsNullable = false)]
        public string mname { get; set; }

        [XmlElement("LastName", IsNullable = false)]
        public string lname { get; set; }

        [XmlElement("Suffix", IsNullable = false)]
        public string suffix { get; set; }

        [XmlElement("BillAddress", IsNullable = false)]
        public Address billadd { get; set; }
        
        [XmlElement("ShipAddress", IsNullable = false)]
        public Address shipAdd { get; set; }

        [XmlElement("Phone", IsNullable = false)]
        public string ph { get; set; }

        [XmlElement("Mobile", IsNullable = false)]
        public string mb { get; set; }

        [XmlElement("Pager", IsNullable = false)]
        public string pg { get; set; }

        [XmlElement("AltPhone", IsNullable = false)]
        public string altPh { get; set; }

        [XmlElement("Fax", IsNullable = false)]
        public string fax { get; set; }

        [XmlElement("Email", IsNullable = false)]
        public string email { get; set; }

        [XmlElement("Contact", IsNullable = false)]
        public string contact { get; set; }

        [XmlElement("CustomerTypeRef", IsNullable = false)]
        public TypeRef customerTypeRef { get; set; }

        [XmlElement("TermsRef", IsNullable = false)]
        public TypeRef termsRef { get; set; }
              
        [XmlElement("ResaleNumber", IsNullable = false)]
        public string resaleno { get; set; }

        [XmlElement("AccountNumber", IsNullable = false)]
        public string accno { get; set; }

        /// <summary>
        /// Kept as a string, so the credit limit is written exactly as supplied, with no numeric
        /// formatting.
        /// </summary>
        [XmlElement("CreditLimit", IsNullable = false)]
        public string creLimit { get; set; }

        [XmlElement("JobTypeRef", IsNullable = false)]
        public TypeRef jobTypeRef { get; set; }

        [XmlElement("Notes", IsNullable = false)]
        public string notes { get; set; }
             
        /// <summary>
        /// Produces a nested AdditionalNotes element containing one Note child.
        /// </summary>
        [XmlElement("AdditionalNotes", IsNullable = false)]
        public AdditionalNotes additionalNotes { get; set; }
    }
}
