/*
 * Defines the types the QBO export reader fills and queues. A QBOType tag marks each queued
 * object: the first twelve values name a table and the last four are status markers. Each XxxTable
 * class fixes its tag in its constructor and carries its rows. Addresses and contacts are kept in
 * dictionaries keyed by their id, which other rows hold as AddressID or ContactID fields.
 * XmlSerializer fills the row classes' public fields by matching element names, so renaming a row
 * class or field changes which XML is read.
 */
using System;
using System.Collections.Generic;

namespace QBO
{
    // the kinds of objects the QBO reader engine pushes on the input queue
    public enum QBOType
    {
        /// <summary>
        /// The first twelve values are table kinds. The last four are markers: success, complete,
        /// an error for a missing table, and an unknown error that ends reading.
        /// </summary>
        Accounts, Addresses, Contacts, PaymentMethods, ARAPCreditPmntChargeLinks, TxDetails, TxHeaders,
        Customers, Employees, Items, Terms, Vendors,
        QuickBoooks_read_sucess, QuickBoooks_read_complete, QuickBoooks_read_error, QuickBoooks_read_unknown_error
    }

    // the export's TxTypeID values
    public enum TxTypes
    {
        /// <summary>
        /// Values count up from Invoice = 1; for example, TxTypeID 11 is Check and 16 is
        /// VendorCredit.
        /// </summary>
        Invoice = 1, ReceivePayment, CreditMemo, Bill, BillPayment, Deposit, Estimate, JournalEntry, SalesReceipt,
        Transfer, Check, Refund, PurchaseOrder, CreditCardCharge, CreditCardCredit, VendorCredit
    }

    // the export's AccountTypeID values
    public enum accountType
    {
        /// <summary>
        /// Values count up from Bank = 1; for example, AccountTypeID 6 is AccountPayable and 16 is
        /// NonPosting.
        /// </summary>
        Bank = 1, AccountReceivable, OtherCurrentAsset, FixedAsset, OtherAsset, AccountPayable, CreditCard,
        OtherCurrentLiability, LongtermLiability, Equity, Income, CostOfGoodsSold, Expense, OtherIncome,
        OtherExpense, NonPosting
    }
}

// The QBO company export: one XML document holding <XxxTable> elements with repeated <Xxx> rows
// whose child elements are named like the fields below (see QBOXmlReaderEngine).
namespace QBO.schema
{
    public class QBOSchemaBaseClass
    {
        /// <summary>
        /// Set by each constructor; consumers can tell which table arrived from this field alone.
        /// </summary>
        public QBOType qboType;
        /// <summary>
        /// Filled only on the error markers the reader pushes; table objects leave it null.
        /// </summary>
        public string errorMsg;

        public QBOSchemaBaseClass(QBOType type)
        {
            qboType = type;
        }
    }

    /// <summary>
    /// Each table class passes its own QBOType to the base constructor.
    /// </summary>
    public class AccountsTable : QBOSchemaBaseClass
    {
        public List<Accounts> accountslist;
        public AccountsTable() : base(QBOType.Accounts) { }
    }

    public class AddressesTable : QBOSchemaBaseClass
    {
        /// <summary>
        /// Keyed by AddressID; on a duplicate id, the later row replaces the earlier.
        /// </summary>
        public Dictionary<int, Addresses> addresDict;
        public AddressesTable() : base(QBOType.Addresses) { }
    }

    public class ContactsTable : QBOSchemaBaseClass
    {
        public Dictionary<int, Contacts> contactDict;
        public ContactsTable() : base(QBOType.Contacts) { }
    }

    public class PaymentMethodsTable : QBOSchemaBaseClass
    {
        public List<PaymentMethods> payMethodList;
        public PaymentMethodsTable() : base(QBOType.PaymentMethods) { }
    }

    public class ARAPCreditPmntChargeLinksTable : QBOSchemaBaseClass
    {
        public List<ARAPCreditPmntChargeLinks> arapCreditPmntChargeList;
        public ARAPCreditPmntChargeLinksTable() : base(QBOType.ARAPCreditPmntChargeLinks) { }
    }

    public class TxDetailsTable : QBOSchemaBaseClass
    {
        public List<TxDetails> txDetailsList;
        public TxDetailsTable() : base(QBOType.TxDetails) { }
    }

    public class TxHeadersTable : QBOSchemaBaseClass
    {
        public List<TxHeaders> txHeaderList;
        public TxHeadersTable() : base(QBOType.TxHeaders) { }
    }

    public class CustomersTable : QBOSchemaBaseClass
    {
        public List<Customers> customerlist;
        public CustomersTable() : base(QBOType.Customers) { }
    }

    public class EmployeesTable : QBOSchemaBaseClass
    {
        public List<Employees> emplist;
        public EmployeesTable() : base(QBOType.Employees) { }
    }

    public class ItemsTable : QBOSchemaBaseClass
    {
        public List<Items> itemlist;
        public ItemsTable() : base(QBOType.Items) { }
    }

    public class TermsTable : QBOSchemaBaseClass
    {
        public List<Terms> termlist;
        public TermsTable() : base(QBOType.Terms) { }
    }

    public class VendorsTable : QBOSchemaBaseClass
    {
        public List<Vendors> vendorlist;
        public VendorsTable() : base(QBOType.Vendors) { }
    }

    /// <summary>
    /// For fields whose element is missing, XmlSerializer leaves the default (0, null or false).
    /// Text that does not parse as an int makes deserialization throw.
    /// </summary>
    public class Accounts
    {
        public int AccountID, AccountTypeID, ParentID;
        public string Name, AccountDescription;
        public bool Hidden;
    }

    public class Addresses
    {
        public int AddressID;
        public string AddressLines, City, State, PostalCode, Country;
    }

    public class Contacts
    {
        public int ContactID, AddressID;
        public string FirstName, MiddleName, LastName, Suffix, Salutation, Telephone1, Telephone2, Mobile, Fax, Email;
    }

    public class Customers
    {
        public int NameID, PrimaryContactID, BillingContactID, ShippingContactID, TermID;
        public string Name, CompanyName;
        public bool Hidden;
    }

    public class Vendors
    {
        public int NameID, PrimaryContactID, TermID;
        public string Name, printOnCheckName, AccountNumber, TaxCodeId;
        public bool Hidden;
    }

    public class Employees
    {
        public int NameID, PrimaryContactID;
        /// <summary>
        /// Dates are kept as the export's text and are not parsed here.
        /// </summary>
        public string Name, PrintOnCheckName, SSN, Gender, HiredDate, Birthdate;
        public bool Hidden;
    }

    public class Items
    {
        public int ItemID, SalesAccountID, PurchaseAccountID;
        public string Name, FullName, SalesDescription, PurchaseDescription;
        public decimal SalesPrice, PurchasePrice;
        /// <summary>
        /// bool elements must hold XmlSerializer's xs:boolean forms, "true", "false", "1" or "0".
        /// </summary>
        public bool Hidden, TrackInventory;
    }

    public class Terms
    {
        public int TermID, DaysFromDate, DiscountDays;
        public string FullName;
    }

    public class PaymentMethods
    {
        public int PaymentMethodID;
        public string Name;
    }

    public class TxHeaders
    {
        /// <summary>
        /// NumberDetailLines and TxID relate a header to the TxDetails rows that carry the same
        /// TxID.
        /// </summary>
        public int TxID, TxTypeID, NameID, AccountID, AddressID, ShippingAddressID, TermID, NumberDetailLines, DiscountId;
        public string DocNum, TxDate, DueDate, ShipDate, ShipVia, MemoText, CustomStmtFooter;
        public decimal Amount, DiscountAmount;
    }

    public class TxDetails
    {
        /// <summary>
        /// Rate is kept as text, while Quantity, Amount and ExchangeRate are parsed as
        /// invariant-culture decimals.
        /// </summary>
        public int TxID, Sequence, AccountID, ItemID, CustomerID, VendorID, SalesDetailType;
        public decimal Quantity, Amount, ExchangeRate;
        public string Rate, MemoText, TxDate;
    }

    public class ARAPCreditPmntChargeLinks
    {
        /// <summary>
        /// Each link refers to transactions by their TxID values, with CreditSequence naming a line
        /// of the credit transaction.
        /// </summary>
        public int PaymentTxID, CreditTxID, CreditSequence, ChargeTxId;
        public decimal Amount;
    }
}
