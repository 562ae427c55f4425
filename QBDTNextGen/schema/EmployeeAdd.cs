/*
 * Describes a new employee as XML: active flag, name parts and job title, an address, print name,
 * contact numbers, SSN and email, type and gender, employment dates, birth date and account
 * number. XmlSerializer writes the elements in declaration order and drops any null string or
 * reference member. Every value except IsActive is a string, so numbers and dates pass through
 * exactly as supplied, with no parsing.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class EmployeeAdd
    {
        /// <summary>
        /// The bool is always emitted, so an employee left unset is sent with IsActive false.
        /// </summary>
        [XmlElement("IsActive")]
        public bool isActive { get; set; }

        [XmlElement("Salutation", IsNullable = false)]
        public string salutation { get; set; }

        [XmlElement("FirstName", IsNullable = false)]
        public string fname { get; set; }

        [XmlElement("MiddleName", IsNullable = false)]
        public string mname { get; set; }

        [XmlElement("LastName", IsNullable = false)]
        public string lname { get; set; }

        [XmlElement("JobTitle", IsNullable = false)]
        public string jobTitle { get; set; }

        [XmlElement("EmployeeAddress", IsNullable = false)]
        public Address empAddr { get; set; }

        [XmlElement("PrintAs", IsNullable = false)]
        public string printAs { get; set; }

        [XmlElement("Phone", IsNullable = false)]
        public string ph { get; set; }

        [XmlElement("Mobile", IsNullable = false)]
        public string mobilePh { get; set; }

        [XmlElement("AltPhone", IsNullable = false)]
        public string altPh { get; set; }

        [XmlElement("Fax", IsNullable = false)]
        public string fax { get; set; }

        /// <summary>
        /// Written verbatim as text when non-null, with no masking or format check here.
        /// </summary>
        [XmlElement("SSN", IsNullable = false)]
        public string ssn { get; set; }

        [XmlElement("Email", IsNullable = false)]
        public string email { get; set; }

        [XmlElement("EmployeeType", IsNullable = false)]
        public string empType { get; set; }

        [XmlElement("Gender", IsNullable = false)]
        public string gender { get; set; }

        /// <summary>
        /// This date and the four after it are plain strings, so callers must supply the target
        /// date format themselves.
        /// </summary>
        [XmlElement("HiredDate", IsNullable = false)]
        public string hiredDate { get; set; }

        [XmlElement("OriginalHireDate", IsNullable = false)]
        public string orgHireDate { get; set; }

        [XmlElement("AdjustedServiceDate", IsNullable = false)]
        public string adjSerDate { get; set; }

        [XmlElement("ReleasedDate", IsNullable = false)]
        public string releaseDate { get; set; }

        [XmlElement("BirthDate", IsNullable = false)]
        public string birthDate { get; set; }

        [XmlElement("AccountNumber", IsNullable = false)]
        public string accnu { get; set; }
    }
}
