/*
 * Defines Authority, an XML-serializable record of a tax authority with its rate, its account and
 * its vendor, each written as a named element.
 */
using System;
using Utilities;
using System.Data.Odbc;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Xml;

namespace PeachTreeNextGen
{
    public class Authority
    {
        /// <summary>
        /// The constructor creates all three ID members, so callers can set their fields at once
        /// without a null check.
        /// </summary>
        public Authority()
        {
            this.id = new ID();
            this.accountID = new ID();
            this.vendorID = new ID();
        }
        [XmlElement("ID")]
        public ID id { get; set; }
        [XmlElement("Description")]
        public String description { get; set; }
        [XmlElement("Rate")]
        public decimal rate { get; set; }
        [XmlElement("AccountID")]
        public ID accountID { get; set; }
        [XmlElement("AccountDescription")]
        public String accountDescription { get; set; }
        [XmlElement("VendorID")]
        public ID vendorID { get; set; }
        [XmlElement("VendorName")]
        public String vendorName { get; set; }
    }

}
