/*
 * Defines XML-serializable request payloads for adding, modifying, deleting and voiding records,
 * each mapping its properties to named elements through XmlElement. Most request wrappers derive
 * from RequestId, set qbReqType in their constructor and hold one payload object. ToString returns
 * a fixed name for each wrapper. TxnDelRq and TxnVoidRq stand alone with just a type string and a
 * transaction id. Payloads nest shared TypeRef, Address and NameAndIsActive types, and lists
 * become repeated sibling elements.
 */
namespace QBDTNextGen.schema
{
	using System.Xml.Serialization;
    using System.Collections.Generic;
	
	/// <summary>
	/// Properties serialize in declaration order, so CustomerRef comes first and the line items
	/// last; a null string or list is left out rather than written with xsi:nil.
	/// </summary>
	public class SalesReceiptAdd
    {
        [XmlElement("CustomerRef")]
        public TypeRef custRef { get; set; }

        /// <summary>
        /// Held as a string, so the date text is written exactly as supplied, with no formatting or
        /// checking here.
        /// </summary>
        [XmlElement("TxnDate", IsNullable = false)]
        public string txnDate { get; set; }

        [XmlElement("RefNumber", IsNullable = false)]
        public string refNum { get; set; }

        [XmlElement("Memo", IsNullable = false)]
        public string memo { get; set; }

        [XmlElement("DepositToAccountRef")]
        public TypeRef depToAccRef { get; set; }

        /// <summary>
        /// Each QbSalesLine becomes its own SalesReceiptLineAdd element directly under
        /// SalesReceiptAdd, with no wrapping element; an empty list writes none.
        /// </summary>
        [XmlElement("SalesReceiptLineAdd", IsNullable = false)]
        public List<QbSalesLine> salReceiptLineAdd { get; set; }
    }

    public class SalesRepAddRq : RequestId
    {
        /// <summary>
        /// Setting qbReqType here fixes it for every instance, including ones XmlSerializer builds
        /// through this parameterless constructor.
        /// </summary>
        public SalesRepAddRq()
        {
            qbReqType = QBRequestType.QBDT_SALESREPADDRS;
        }

        [XmlElement("SalesRepAdd")]
        public SalesRepAdd salRepAdd { get; set; }

        /// <summary>
        /// Returns a constant name that does not depend on any field value.
        /// </summary>
        public override string ToString()
        {
            return "SalesRepAddRq";
        }
    }

    public class SalesRepAdd
    {
        [XmlElement("Initial", IsNullable = false)]
        public string initial { get; set; }

        /// <summary>
        /// A bool is always written, so an unset value goes out as false; IsNullable has no effect
        /// on value types.
        /// </summary>
        [XmlElement("IsActive")]
        public bool isActive { get; set; }

        [XmlElement("SalesRepEntityRef", IsNullable = false)]
        public TypeRef salesRepEntityRef { get; set; }
    }


    public class ShipMethoAdddRq : RequestId
    {
        /// <summary>
        /// Reuses NameAndIsActive as the payload, so the ShipMethodAdd element carries whatever
        /// members that type defines.
        /// </summary>
        public ShipMethoAdddRq()
        {
            qbReqType = QBRequestType.QBDT_SHIPMETHODADDRS;
        }

        [XmlElement("ShipMethodAdd", IsNullable = false)]
        public NameAndIsActive shpMetAdd { get; set; }

        public override string ToString()
        {
            return "ShipMethoAdddRq";
        }
    }

    public class StandardTermsAddRq : RequestId
    {
        public StandardTermsAddRq()
        {
            qbReqType = QBRequestType.QBDT_STANDARDTERMSADDRS;
        }

        [XmlElement("StandardTermsAdd")]
        public StandardTermsAdd stAdd { get; set; }

        public override string ToString()
        {
            return "StandardTermsAddRq";
        }
    }

    public class StandardTermsAdd
    {
        /// <summary>
        /// XmlIgnore keeps termId out of the XML, so it lives only in memory and a deserialized
        /// object has it at 0.
        /// </summary>
        [XmlIgnore()]
        public int termId { get; set; }

        [XmlElement("Name", IsNullable = false)]
        public string name { get; set; }

        [XmlElement("IsActive", IsNullable = false)]
        public bool isActive { get; set; }

        /// <summary>
        /// Due and discount days are strings, so their text goes out unchanged.
        /// </summary>
        [XmlElement("StdDueDays", IsNullable = false)]
        public string stdDueDays { get; set; }

        [XmlElement("StdDiscountDays", IsNullable = false)]
        public string stdDiscountDays { get; set; }

        /// <summary>
        /// A decimal is always written, so 0 appears when no discount was set.
        /// </summary>
        [XmlElement("DiscountPct", IsNullable = false)]
        public decimal disPct { get; set; }
    }

    /// <summary>
    /// With no constructor of its own, the object gets qbReqType only from RequestId; the payload
    /// reuses TypeRef.
    /// </summary>
    public class CustomerMsgAddRq : RequestId
    {
        [System.Xml.Serialization.XmlElementAttribute("CustomerMsgAdd", IsNullable = false)]
        public TypeRef CustomerMsgAdd { get; set; }

        public override string ToString()
        {
            return "CustomerMsgAddRq";
        }
    }

    /// <summary>
    /// Not derived from RequestId, so it carries no qbReqType. XmlSerializer needs the public
    /// parameterless constructor below, and the two-argument one fills both fields in one call.
    /// </summary>
    public class TxnDelRq
    {
        [System.Xml.Serialization.XmlElementAttribute("TxnDelType")]
        public string txnDelType { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("TxnID")]
        public string txnID { get; set; }

        public override string ToString()
        {
            return "TxnDelRq";
        }

        public TxnDelRq()
        {

        }
        /// <summary>
        /// Example: new TxnDelRq("Invoice", id) writes TxnDelType as Invoice; any string is
        /// accepted unchanged.
        /// </summary>
        public TxnDelRq(string txnvoidType, string tId)
        {
            txnDelType = txnvoidType;
            txnID = tId;
        }
    }

    /// <summary>
    /// Same shape as TxnDelRq but with a TxnVoidType element; XmlElement's IsNullable defaults to
    /// false, so a null field is omitted.
    /// </summary>
    public class TxnVoidRq
    {
        public TxnVoidRq()
        {
        }

        public TxnVoidRq(string txnvoidType, string tId)
        {
            txnVoidType = txnvoidType;
            txnID = tId;
        }

        [XmlElement("TxnVoidType")]
        public string txnVoidType { get; set; }

        [XmlElement("TxnID")]
        public string txnID { get; set; }

        public override string ToString()
        {
            return "TxnVoidRq";
        }
    }

    public class VendorTypeAddRq : RequestId
    {
        public VendorTypeAddRq()
        {
            qbReqType = QBRequestType.QBDT_VENDORTYPEADDRS;
        }

        [XmlElement("VendorTypeAdd", IsNullable = false)]
        public NameAndIsActive vendorTypeAdd { get; set; }

        public override string ToString()
        {
            return "VendorTypeAddRq";
        }
    }

    public class VendorAddRq : RequestId
    {
        public VendorAddRq()
        {
            qbReqType = QBRequestType.QBDT_VENDORADDRS;
        }

        [XmlElement("VendorAdd", IsNullable = false)]
        public VendorAdd venAdd { get; set; }

        public override string ToString()
        {
            return "VendorAddRq";
        }
    }

    /// <summary>
    /// XmlSerializer writes the members inherited from NameAndIsActive before these, so the base
    /// fields lead the VendorAdd element.
    /// </summary>
    public class VendorAdd : NameAndIsActive
    {
        [XmlElement("CompanyName", IsNullable = false)]
        public string compname { get; set; }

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

        [XmlElement("JobTitle", IsNullable = false)]
        public string jobTitle { get; set; }

        /// <summary>
        /// Vendor and ship addresses share the Address type and are each omitted when null.
        /// </summary>
        [XmlElement("VendorAddress", IsNullable = false)]
        public Address venAddress { get; set; }

        [XmlElement("ShipAddress", IsNullable = false)]
        public Address shipAdd { get; set; }

        [XmlElement("Phone", IsNullable = false)]
        public string ph { get; set; }

        [XmlElement("AltPhone", IsNullable = false)]
        public string altPh { get; set; }

        [XmlElement("Fax", IsNullable = false)]
        public string fax { get; set; }

        [XmlElement("Email", IsNullable = false)]
        public string email { get; set; }

        [XmlElement("Contact", IsNullable = false)]
        public string contact { get; set; }

        [XmlElement("NameOnCheck", IsNullable = false)]
        public string nameOnCheck { get; set; }

        [XmlElement("AccountNumber", IsNullable = false)]
        public string accnu { get; set; }

        [XmlElement("Notes", IsNullable = false)]
        public string notes { get; set; }

        [XmlElement("VendorTypeRef", IsNullable = false)]
        public TypeRef venTypeRef { get; set; }

        [XmlElement("TermsRef", IsNullable = false)]
        public TypeRef termsRef { get; set; }

        /// <summary>
        /// The credit limit is a string, so its text is sent as given rather than formatted as a
        /// number.
        /// </summary>
        [XmlElement("CreditLimit", IsNullable = false)]
        public string creLimit { get; set; }

        [XmlElement("VendorTaxIdent", IsNullable = false)]
        public string venTaxIdent { get; set; }

        /// <summary>
        /// Always written; an unset flag sends false.
        /// </summary>
        [XmlElement("IsVendorEligibleFor1099", IsNullable = false)]
        public bool isVenElg1099 { get; set; }
    }

    public class VendorModRq : RequestId
    {
        public VendorModRq()
        {
            qbReqType = QBRequestType.QBDT_VENDORMODRS;
        }

        /// <summary>
        /// Carries a shared Modify payload inside a VendorMod element, so the fields sent are those
        /// Modify defines.
        /// </summary>
        [XmlElement("VendorMod")]
        public Modify venMod { get; set; }

        public override string ToString()
        {
            return "VendorModRq";
        }
    }

    public class VendorCreditAddRq : RequestId
    {
        public VendorCreditAddRq()
        {
            qbReqType = QBRequestType.QBDT_VENDORCREDITADDRS;
        }

        [XmlElement("VendorCreditAdd")]
        public VendorCreditAdd vendorCreditAdd { get; set; }

        public override string ToString()
        {
            return "VendorCreditAddRq";
        }
    }

    /// <summary>
    /// Expense lines are all written before item lines because of declaration order; either list
    /// may be null and is then skipped.
    /// </summary>
    public class VendorCreditAdd
    {
        [XmlElement("VendorRef")]
        public TypeRef vendorRef { get; set; }

        [XmlElement("APAccountRef")]
        public TypeRef apaAccRef { get; set; }

        [XmlElement("TxnDate", IsNullable = false)]
        public string txnDate { get; set; }

        [XmlElement("RefNumber", IsNullable = false)]
        public string refNum { get; set; }

        [XmlElement("ExpenseLineAdd", IsNullable = false)]
        public List<ExpenseLineAdd> expLineAdd { get; set; }

        [XmlElement("ItemLineAdd", IsNullable = false)]
        public List<ItemLineAdd> itemLineAdd { get; set; }
    }

    public class ExpenseLineAdd
    {
        [XmlElement("AccountRef")]
        public TypeRef accRef { get; set; }

        /// <summary>
        /// No IsNullable setting, but as a decimal it is always written, 0 when unset.
        /// </summary>
        [XmlElement("Amount")]
        public decimal amount { get; set; }

        [XmlElement("Memo")]
        public string memo { get; set; }

        [XmlElement("CustomerRef", IsNullable = false)]
        public TypeRef custRef { get; set; }
    }

    /// <summary>
    /// Quantity, Cost and Amount are value types and always written; Amount is not derived from
    /// Quantity times Cost here, so 2 at 5.00 sends whatever amount was assigned, even 0.
    /// </summary>
    public class ItemLineAdd
    {
        [XmlElement("Desc", IsNullable = false)]
        public string desc { get; set; }

        [XmlElement("Quantity", IsNullable = false)]
        public decimal quantity { get; set; }

        [XmlElement("Cost", IsNullable = false)]
        public decimal cost { get; set; }

        [XmlElement("Amount", IsNullable = false)]
        public decimal amount { get; set; }

        /// <summary>
        /// A null override reference is omitted, leaving only the description and numbers on the
        /// line.
        /// </summary>
        [XmlElement("OverrideItemAccountRef", IsNullable = false)]
        public TypeRef overItemAccRef { get; set; }
    }
}
