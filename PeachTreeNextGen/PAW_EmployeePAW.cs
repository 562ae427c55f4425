/*
 * Describes one employee record as Peachtree XML, plus two small pay-detail shapes. XmlSerializer
 * writes each public property under the element name in its attribute. The constructor creates the
 * ID, address and hire date up front, so those elements are written even when never filled. The
 * other dates stay null and are left out. PayInfo and PayType are separate shapes that
 * PAW_Employee does not reference.
 */
namespace PeachTreeNextGen
{
    using System;
    using System.Xml;
    using System.Xml.Serialization;

    public class PAW_Employee:NodeType
    {
        /// <summary>
        /// Sets the node type string and the PEACHTREE_EMPLOYEES category on the base record, and
        /// allocates the nested objects that must always appear in the output.
        /// </summary>
        public PAW_Employee()
        {
            this.type = "paw:employee";
            this.id = new ID();
            this.address = new Address();
            this.date = new Date();
            this.pType = PeachtreeType.PEACHTREE_EMPLOYEES;
        }

        [XmlElement("ID")]
        public ID id
        {
            get;
            set;
        }

        [XmlElement("Name")]
        public String Name
        {
            get;
            set;
        }

        [XmlElement("FirstName")]
        public String FirstName
        {
            get;
            set;
        }

        [XmlElement("LastName")]
        public String LastName
        {
            get;
            set;
        }

        [XmlElement("MiddleInitial")]
        public String MiddleInitial
        {
            get;
            set;
        }

        /// <summary>
        /// Booleans are value types, so both flags are always serialized, as false when not set.
        /// </summary>
        [XmlElement("isSalesRep")]
        public Boolean isSalesRep
        {
            get;
            set;
        }

        [XmlElement("isInactive")]
        public Boolean isInactive
        {
            get;
            set;
        }

        [XmlElement("Address")]
        public Address address
        {
            get;
            set;
        }

        [XmlElement("SocialSecurityNumber")]
        public String SocialSecurityNumber
        {
            get;
            set;
        }

        [XmlElement("Phone")]
        public String Phone
        {
            get;
            set;
        }

        [XmlElement("Hire_Date")]
        public Date date
        {
            get;
            set;
        }

        /// <summary>
        /// The constructor does not create the re-hire, release or birth dates, so while they are
        /// null they produce no element.
        /// </summary>
        [XmlElement("ReHire_Date")]
        public Date rehireDate
        {
            get;
            set;
        }

        [XmlElement("Release_Date")]
        public Date releaseDate
        {
            get;
            set;
        }

        [XmlElement("Employee_Birth_Date")]
        public Date birthDate
        {
            get;
            set;
        }

        [XmlElement("Gender")]
        public String Gender
        {
            get;
            set;
        }

        [XmlElement("EmployeeEMail")]
        public string email
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Holds pay method, hours per pay period and billing rate. The ints and the decimal are always
    /// written, as 0 when unset.
    /// </summary>
    public class PayInfo
    {
        [XmlElement("PayMethod")]
        public int payMethod
        {
            get;
            set;
        }

        [XmlElement("Hours_Per_Pay_Period")]
        public int defaultHour
        {
            get;
            set;
        }

        /// <summary>
        /// This public field has no attribute, but XmlSerializer still writes it, under the element
        /// name payFeq.
        /// </summary>
        public int payFeq;

        [XmlElement("BillingRate")]
        public decimal BillingRate
        {
            get;
            set;
        }
    }

    public class PayType
    {
        [XmlElement("PayType")]
        public string payType
        {
            get;
            set;
        }

        [XmlElement("account")]
        public string account
        {
            get;
            set;
        }

        [XmlElement("HourlyPayRate")]
        public decimal hPayRate
        {
            get;
            set;
        }
    }
}
