/*
 * Serialization model for invoices. SalesJournals is the PAW_Invoices root with a paw namespace
 * prefix, and each SalesJournal is written as a PAW_Invoice element directly under it. Each
 * invoice's SalesLine items appear inside a SalesLines element. Properties marked XmlIgnore carry
 * posting and voiding data that stays in memory only.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PeachTreeNextGen
{
    [XmlRootAttribute("PAW_Invoices", IsNullable = false)]
    public class SalesJournals
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;
        /// <summary>
        /// The list starts empty, so a root with no invoices serializes as an empty PAW_Invoices
        /// element.
        /// </summary>
        public SalesJournals()
        {
            xmlns = new XmlSerializerNamespaces();
            salesJournalList = new List<SalesJournal>();
            xmlns.Add("paw", "urn:schemas-peachtree-com/paw8.02-datatypes");
        }

        [XmlElementAttribute(ElementName = "PAW_Invoice")]
        public List<SalesJournal> salesJournalList { get; set; }        
    }

    public class SalesJournal : NodeType
    {
        /// <summary>
        /// Only date, shipToAddress and the receivable account are created here. customerId, the
        /// due and ship dates and salesLineList start null, and XmlSerializer leaves null elements
        /// out of the output.
        /// </summary>
        public SalesJournal()
        {
            this.type = (string)("paw:invoice");
            this.date = new Date();
            this.shipToAddress = new ShipToAddress();
            this.accountRecievableAccount = new ID();
            this.pType = PeachtreeType.PEACHTREE_SALES_JOURNAL;
        }

        [XmlElement("Customer_ID")]
        public ID customerId { get; set; }

        [XmlElement("Customer_Name")]
        public string customerName { get; set; }

        [XmlElement("Invoice_Number")]
        public string invoiceNumber { get; set; }

        [XmlElement("Date")]
        public Date date { get; set; }

        [XmlElement("isQuote")]
        public bool isQuote { get; set; }

        [XmlElement("Quote_Number")]
        public string qNum { get; set; }

        [XmlElement("ShipToAddress")]
        public ShipToAddress shipToAddress { get; set; }

        [XmlElement("Ship_VIA")]
        public string shipVIA { get; set; }

        [XmlElement("Date_Due")]
        public Date dueDate { get; set; }

        [XmlElement("Ship_Date")]
        public Date shipDate { get; set; }

        [XmlElement("Accounts_Receivable_Account")]
        public ID accountRecievableAccount { get; set; }

        [XmlElement("Accounts_Receivable_Amount")]
        public decimal accountRecievableAmount { get; set; }

        [XmlIgnore]
        public decimal ptCashAmount { get; set; }

        [XmlElement("Beginning_Balance_Transaction")]
        public bool beginingBalanceTransaction { get; set; }

        [XmlElement("CreditMemoType")]
        public bool creditMemoType { get; set; }
        /// <summary>
        /// With IsNullable false, a null order number is simply omitted rather than written as a
        /// nil element.
        /// </summary>
        [XmlElement("INV_POSOOrderNumber", IsNullable = false)]
        public string INV_POSOOrderNumber { get; set; }

        [XmlElement("Comment")]
        public string comments { get; set; }

        [XmlElement("LinkToAnotherInvoice")]
        public string linkToAnotherInvoice { get; set; }

        [XmlElement("Number_of_Distributions")]
        public int noOfDistributions { get; set; }

        [XmlIgnore]
        public string salesTaxCode { get; set; }

        [XmlIgnore]
        public int postorder { get; set; }

        [XmlArray("SalesLines")]
        public List<SalesLine> salesLineList { get; set; }

        [XmlIgnore]
        public long TrxVoidedBy { get; set; }

        [XmlIgnore]
        public int JrnlKey_Shadow { get; set; }
    }
}
