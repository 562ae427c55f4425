/*
 * Defines the classes that XmlSerializer turns into the export XML. The wrapper classes derive
 * from Type, whose constructors set a fixed xsi:type value (paw:id, paw:date or
 * paw:shipping_method), and each wrapper's string value becomes the element text. The holder
 * classes create their lists in their constructors, so callers can Add right away. The address
 * classes share the RemitToAddress fields.
 */
using System.Xml;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;

namespace PeachTreeNextGen
{
    /// <summary>
    /// type is written as an attribute named type in the XML Schema instance namespace. A
    /// BankAccount holding "1000" therefore serializes as an element with xsi:type paw:id and text
    /// 1000.
    /// </summary>
    public abstract class Type
    {
        [XmlAttribute(AttributeName = "type", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string type { get; set; }
    }


    public class VendorID : Type
    {
        public VendorID()
        {
            this.type = "paw:id";
        }

        private string vendorID;
        /// <summary>
        /// XmlText makes the value the element's text content instead of a child element.
        /// </summary>
        [XmlText]
        public string VendorId
        {
            get { return this.vendorID; }
            set { this.vendorID = value; }
        }
    }

    public class Date : Type
    {
        public Date()
        {
            this.type = "paw:date";
        }
        private string dateTime;
        [XmlText]
        public string ShortDateTime
        {
            get { return dateTime; }
            set { this.dateTime = value; }
        }
    }

    public class BankAccount : Type
    {
        public BankAccount()
        {
            this.type = "paw:id";
        }

        private string accountNo;

        [XmlText]
        public string AccountNo
        {
            get { return this.accountNo; }
            set { this.accountNo = value; }
        }
    }

    public class ShipVia : Type
    {
        public ShipVia()
        {
            this.type = "paw:shipping_method";
        }

        [XmlText]
        public string ShipAdd { get; set; }

    }

    public class ID : Type
    {
        public ID()
        {
            this.type = "paw:id";
        }

        private string id;
        [XmlText]
        public string IDName
        {
            get { return this.id; }
            set { this.id = value; }
        }
    }

    public class CustomerId : Type
    {
        private string custId;
        public CustomerId()
        {
            type = "paw:id";
        }

        [XmlText]
        public string Id
        {
            get { return custId; }
            set { custId = value; }
        }
    }

    public class Addresses
    {
        public Addresses()
        {
            shipToAddressList = new List<ShipToAddress>();
        }

        /// <summary>
        /// XmlElement on a list writes each item as a repeated ShipToAddress element directly under
        /// the parent, with no wrapper element.
        /// </summary>
        [XmlElement("ShipToAddress")]
        public List<ShipToAddress> shipToAddressList;
    }

    public class RemitToAddress
    {
        [XmlElement("Line1")]
        public string Line1 { get; set; }

        [XmlElement("Line2")]
        public string Line2 { get; set; }

        [XmlElement("City")]
        public string City { get; set; }

        /// <summary>
        /// The element name is lowercase "state", although the property is State.
        /// </summary>
        [XmlElement("state")]
        public string State { get; set; }

        [XmlElement("Zip")]
        public string Zip { get; set; }
    }

    public class ShipToAddress : RemitToAddress
    {
        [XmlElement("Name")]
        public string Name { get; set; }

        [XmlElement("Country")]
        public string Country { get; set; }
    }


    public class Address : RemitToAddress
    {
        [XmlElement("Country")]
        public string Country { get; set; }
    }

    public class Sales_Prices
    {
        public Sales_Prices()
        {
            salesPriceInfoList = new List<Sales_Price_Info>();
        }
        [XmlElement("Sales_Price_Info")]
        public List<Sales_Price_Info> salesPriceInfoList { get; set; }
    }
    
    public class Sales_Price_Info
    {
        [XmlAttribute("Key")]
        public string Key { get; set; }
        [XmlElement("Sales_Price")]
        public string Sales_Price { get; set; }
    }
    public class Value
    {
        public Value()
        {
            // A null Index makes XmlSerializer leave the attribute out, while Key, being an int,
            // is always written.
            this.Index = null;
        }
        [XmlAttribute("Index")]
        public string Index { get; set; }
        
        [XmlAttribute("Key")]

        public int Key { get; set; }
        [XmlText]
        public string text { get; set; }
    }

    public class CustomFields
    {
        public CustomFields()
        {
            customFieldList = new List<CustomField>();
        }
        
        [XmlElement(ElementName = "CustomField")]
        public List<CustomField> customFieldList { get; set; }
    }

    public class CustomField
    {
        public CustomField()
        {
            value = new Value();
        }

        [XmlElement("Description")]
        public string Description { get; set; }

        [XmlElement("Value")]
        public Value value { get; set; }
    }

    public class PhoneNumbers
    {
        public PhoneNumbers()
        {
            phoneNumberList = new List<PhoneNumber>();
        }
        /// <summary>
        /// Inside a PhoneNumbers element, each item is itself written as an element named
        /// PhoneNumbers.
        /// </summary>
        [XmlElement("PhoneNumbers")]
        public List<PhoneNumber> phoneNumberList { get; set; }
    }


    public class PhoneNumber
    {
        [XmlAttribute("Key")]
        public string Key { get; set; }
        [XmlText]
        public string phoneNumber { get; set; }
    }

    public class Components
    {
        public Components()
        {
            component = new List<Component>();
        }

        [XmlElement("Component")]
        public List<Component> component { get; set; }
    }

    public class Component
    {
        [XmlElement("Revision_Number",IsNullable = false)]
        public int revNumber { get; set; }

        /// <summary>
        /// With IsNullable false, a null componentId is left out rather than written as a nil
        /// element.
        /// </summary>
        [XmlElement("Component_ID",IsNullable = false)]
        public ComponentId componentId { get; set; }

        [XmlElement("Component_Number")]
        public int Component_Number { get; set; }

        [XmlElement("Qty_Needed")]
        public decimal Qty_Needed { get; set; }
        /// <summary>
        /// itemRecno stays in memory only and never appears in the XML.
        /// </summary>
        [XmlIgnore]
        public int itemRecno { get; set; }
    }

    public class ComponentId : Type
    {
        public ComponentId()
        {
            this.type = "paw:id";
        }

        [XmlText]
        public string id { get; set; }
    }
}
