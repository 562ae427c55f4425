/*
 * Defines the XML shape of a payments export: a PAW_Payments root with a CheckCount and repeated
 * PAW_Payment elements. Each payment holds vendor, payee address, check number, date, memo, cash
 * and discount accounts, amounts, distribution count and a PaymentLines array. Properties marked
 * XmlIgnore travel with the object in memory but never appear in the XML. The copy constructor
 * produces a duplicate that keeps the header but drops the lines.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace PeachTreeNextGen
{
    [XmlRoot("PAW_Payments", IsNullable = false)]
    public class Payments
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;
        /// <summary>
        /// paymentlist is not created here and stays null until assigned; while it is null, no
        /// PAW_Payment elements are written.
        /// </summary>
        public Payments()
        {
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("paw", "urn:schemas-peachtree-com/paw8.02-datatypes");
        }
        /// <summary>
        /// CheckCount is not computed from paymentlist in this class; it holds whatever value the
        /// caller assigns.
        /// </summary>
        [XmlElement("CheckCount")]
        public int checkCount
        {
            get;
            set;
        }

        [XmlElement(ElementName = "PAW_Payment")]
        public List<PAW_Payment> paymentlist
        {
            get;
            set;
        }

    }

    public class PAW_Payment : NodeType
    {
        public PAW_Payment()
        {
            type = "paw:payment";
            pType = PeachtreeType.PEACHTREE_CHECKS;
        }
        /// <summary>
        /// Runs without the parameterless constructor, so type and pType are copied from the source
        /// instead. accountNo, dateTime and discountAcc get new objects holding only the account
        /// number or ShortDateTime, so changing them on the copy leaves the source alone, while
        /// vendorId is the same object. numOfDist is not copied and stays 0, totalPaidOnInvoice is
        /// reset to 0, and the null paymentLines makes XmlSerializer omit the PaymentLines element.
        /// </summary>
        public PAW_Payment(PAW_Payment pPayment)
        {
            // Copy the contents of this contructor to create a duplicate item which doesn't have distribution lines.
            if (pPayment.accountNo != null)
            {
                this.accountNo = new BankAccount();
                this.accountNo.AccountNo = pPayment.accountNo.AccountNo;
            }
            this.cashAmount = pPayment.cashAmount;
            this.checkName = pPayment.checkName;
            this.checkNumber = pPayment.checkNumber;
            this.City = pPayment.City;
            if (pPayment.dateTime != null)
            {
                this.dateTime = new Date();
                this.dateTime.ShortDateTime = pPayment.dateTime.ShortDateTime;
            }
            if (pPayment.discountAcc != null)
            {
                this.discountAcc = new BankAccount();
                this.discountAcc.AccountNo = pPayment.discountAcc.AccountNo;
            }
            this.discountAmount = pPayment.discountAmount;
            this.Line1 = pPayment.Line1;
            this.Line2 = pPayment.Line2;
            this.memo = pPayment.memo;
            this.type = pPayment.type;
            this.pType = pPayment.pType;
            this.state = pPayment.state;
            this.totalCount = pPayment.totalCount;
            this.totalPaidOnInvoice = 0.0M;
            this.transVoidedBy = pPayment.transVoidedBy;
            this.vendorId = pPayment.vendorId;
            this.vendorName = pPayment.vendorName;
            this.Zip = pPayment.Zip;
            this.transVoidedBy = pPayment.transVoidedBy;
            this.postOrder = pPayment.postOrder;
            this.salesTaxCode = pPayment.salesTaxCode;
            this.payCustOrRecVend = pPayment.payCustOrRecVend;
            this.custVendRecNumber = pPayment.custVendRecNumber;
            this.custVenEmp = pPayment.custVenEmp;
            this.paymentLines = null;
        }
        // Holds default value for a customer or vendor payment.
        [XmlIgnore]
        public UInt16 payCustOrRecVend
        {
            get;
            set;
        }
        /// <summary>
        /// custVendRecNumber, custVenEmp, postOrder and salesTaxCode are XmlIgnore like
        /// payCustOrRecVend: the copy constructor carries them over, but they are never serialized.
        /// </summary>
        [XmlIgnore]
        public UInt32 custVendRecNumber
        {
            get;
            set;
        }
        [XmlElement("VendorID")]
        public VendorID vendorId
        {
            get;
            set;
        }
        [XmlElement("VendorName")]
        public string vendorName
        {
            get;
            set;
        }

        [XmlIgnore]
        public int custVenEmp
        {
            get;
            set;
        }

        [XmlElement("CheckName")]
        public string checkName
        {
            get;
            set;
        }
        [XmlElement("Line1")]
        public string Line1
        {
            get;
            set;
        }
        [XmlElement("Line2")]
        public string Line2
        {
            get;
            set;
        }
        [XmlElement("City")]
        public string City
        {
            get;
            set;
        }
        [XmlElement("State")]
        public string state
        {
            get;
            set;
        }
        [XmlElement("Zip")]
        public string Zip
        {
            get;
            set;
        }
        [XmlElement("CheckNumber")]
        public string checkNumber
        {
            get;
            set;
        }
        [XmlElement("Date")]
        public Date dateTime
        {
            get;
            set;
        }
        [XmlElement("Memo")]
        public string memo
        {
            get;
            set;
        }
        [XmlElement("CashAccount")]
        public BankAccount accountNo
        {
            get;
            set;
        }
        [XmlElement(typeof(decimal), ElementName = "CashAmount")]
        public decimal cashAmount
        {
            get;
            set;
        }
        /// <summary>
        /// The copy constructor sets this to 0 instead of copying the source's total.
        /// </summary>
        [XmlElement(typeof(decimal), ElementName = "TotalPaidOnInvoices")]
        public decimal totalPaidOnInvoice
        {
            get;
            set;
        }
        [XmlElement("DiscountAccount")]
        public BankAccount discountAcc
        {
            get;
            set;
        }
        [XmlElement(typeof(decimal), ElementName = "DiscountAmount")]
        public decimal discountAmount
        {
            get;
            set;
        }
        /// <summary>
        /// The copy constructor does not copy this, so a copied payment reports 0 distributions.
        /// </summary>
        [XmlElement("Number_of_Distributions")]
        public int numOfDist
        {
            get;
            set;
        }
        /// <summary>
        /// Copied unchanged by the copy constructor and written as a plain integer element.
        /// </summary>
        [XmlElement("Transaction_Voided_By")]
        public int transVoidedBy
        {
            get;
            set;

        }
        [XmlIgnore]
        public int postOrder { get; set; }

        [XmlIgnore]
        public string salesTaxCode { get; set; }

        // Order here is specificaly how PAW_Payment object is created.
        [XmlArray("PaymentLines")]
        public List<PaymentLine> paymentLines
        {
            get;
            set;
        }
    }
}
