/*
 * Builds a small QBO export as XML text and writes it with QBOReaderTests.WriteExport. The export
 * holds accounts, terms, contacts, customers, a vendor, an employee, items, transaction headers
 * with their detail rows, and the links between payments and the charges they pay. It then
 * converts the export through QBDTConversionMangaer with the QBO source and checks the company XML
 * that results. Row, Header and Line only produce the text of export rows; Convert puts them into
 * the dictionary WriteExport takes, keyed by table name. The checks cover which records exist, how
 * one receive payment is split, balances paid down to zero, inactive flags, and the final progress
 * statuses.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using CommonInterfacelib;
using CommonInterfacelib.ProgressbarMesgEventLib;
using QBDTConversionToolLib;
using QBO;
using Utilities;
using Xunit;

namespace CCTNextGen.Tests
{
    public class QBOConversionTests
    {
        // One export row: Row("Accounts", "AccountID=1", "Name=Checking") gives <Accounts><AccountID>1</AccountID>...</Accounts>.
        static string Row(string name, params string[] fields)
        {
            // Splitting with a count of 2 keeps any later '=' inside the value. Values go into the
            // XML unescaped, so they must not contain '<' or '&'.
            return "<" + name + ">" + string.Concat(fields.Select(f => { string[] p = f.Split(new[] { '=' }, 2); return "<" + p[0] + ">" + p[1] + "</" + p[0] + ">"; })) + "</" + name + ">";
        }

        static string Header(int tx, TxTypes type, int name, int account, string doc, decimal amount, int lines)
        {
            // TxTypeID is written as the enum's integer value, and every header gets the same
            // date.
            return Row("TxHeaders", "TxID=" + tx, "TxTypeID=" + (int)type, "NameID=" + name, "AccountID=" + account, "DocNum=" + doc, "TxDate=2018-03-15", "Amount=" + amount, "NumberDetailLines=" + lines);
        }

        static string Line(int tx, int seq, int account, string amount, params string[] more)
        {
            // The five fixed fields come first and any extras after them. Line(1000, 1, 5, "50",
            // "ItemID=10") gives TxID, Sequence, AccountID, Amount, TxDate, then ItemID.
            return Row("TxDetails", new[] { "TxID=" + tx, "Sequence=" + seq, "AccountID=" + account, "Amount=" + amount, "TxDate=2018-03-15" }.Concat(more).ToArray());
        }

        [Fact]
        public void ConvertsQBOExportIntoCompanyFile()
        {
            Isolation.Run(Run);
        }

        static void Run()
        {
            try { Convert(); } catch (System.Exception e) { throw new System.Exception(e.ToString()); }
        }

        static void Convert()
        {
            // Worked figures: invoice 1000 (DocNum 1001) totals 150 from 2 × 25 plus 1 × 100.
            // Payment 1001 totals 250, paying 150 on invoice 1000 and 100 on invoice 1011, and the
            // bill's 350 is 5 × 10 plus 300. Each transaction's sequence-0 detail row is on its
            // receivable, payable or bank account, beside the item or expense rows.
            string export = QBOReaderTests.WriteExport("qbo-conversion", new Dictionary<string, string> {
                { "Accounts", Row("Accounts", "AccountID=1", "AccountTypeID=1", "Name=Checking") + Row("Accounts", "AccountID=2", "AccountTypeID=2", "Name=Accounts Receivable")
                    + Row("Accounts", "AccountID=3", "AccountTypeID=3", "Name=Inventory Asset") + Row("Accounts", "AccountID=4", "AccountTypeID=6", "Name=Accounts Payable")
                    + Row("Accounts", "AccountID=5", "AccountTypeID=11", "Name=Sales") + Row("Accounts", "AccountID=6", "AccountTypeID=12", "Name=Cost of Goods Sold")
                    + Row("Accounts", "AccountID=7", "AccountTypeID=13", "Name=Rent", "ParentID=0") + Row("Accounts", "AccountID=8", "AccountTypeID=13", "Name=Old Rent", "Hidden=true") },
                { "Terms", Row("Terms", "TermID=1", "FullName=Net 30", "DaysFromDate=30") },
                { "Addresses", Row("Addresses", "AddressID=1", "AddressLines=12 Main St", "City=Springfield", "State=IL", "PostalCode=62701") },
                { "Contacts", Row("Contacts", "ContactID=1", "AddressID=1", "FirstName=Ann", "LastName=Aldred", "Telephone1=555-0100") + Row("Contacts", "ContactID=2", "FirstName=Dana", "LastName=Fox") },
                { "Customers", Row("Customers", "NameID=100", "Name=Aldred Builders", "CompanyName=Aldred Builders", "PrimaryContactID=1", "BillingContactID=1", "TermID=1")
                    + Row("Customers", "NameID=101", "Name=Gone Homes", "Hidden=true") },
                { "Vendors", Row("Vendors", "NameID=200", "Name=Bell Supply", "TermID=1", "AccountNumber=A-77") },
                { "Employees", Row("Employees", "NameID=300", "Name=Dana Fox", "PrimaryContactID=2", "HiredDate=2017-01-02") },
                { "Items", Row("Items", "ItemID=10", "Name=Widget", "FullName=Widget", "SalesAccountID=5", "PurchaseAccountID=6", "SalesPrice=25", "PurchasePrice=10", "TrackInventory=true")
                    + Row("Items", "ItemID=11", "Name=Consulting", "FullName=Consulting", "SalesAccountID=5", "SalesPrice=100") },
                { "TxHeaders", Header(1000, TxTypes.Invoice, 100, 2, "1001", 150, 2) + Header(1011, TxTypes.Invoice, 100, 2, "1002", 100, 1) + Header(1002, TxTypes.CreditMemo, 100, 2, "CM-1", 20, 1)
                    + Header(1001, TxTypes.ReceivePayment, 100, 1, "P-1", 250, 2) + Header(1003, TxTypes.Bill, 200, 4, "B-1", 350, 2)
                    + Header(1004, TxTypes.BillPayment, 200, 1, "501", 350, 1) + Header(1005, TxTypes.Check, 200, 1, "502", 75, 1)
                    + Header(1006, TxTypes.Estimate, 100, 2, "E-1", 300, 1) + Header(1007, TxTypes.SalesReceipt, 100, 1, "SR-1", 25, 1)
                    + Header(1008, TxTypes.PurchaseOrder, 200, 4, "PO-1", 100, 1) + Header(1009, TxTypes.VendorCredit, 200, 4, "VC-1", 40, 1)
                    + Header(1010, TxTypes.Refund, 100, 1, "R-1", 30, 1) },
                { "TxDetails", Line(1000, 0, 2, "150", "CustomerID=100") + Line(1000, 1, 5, "50", "ItemID=10", "Quantity=2", "Rate=25") + Line(1000, 2, 5, "100", "ItemID=11", "Quantity=1", "Rate=100")
                    + Line(1002, 0, 2, "-20", "CustomerID=100") + Line(1002, 1, 5, "20", "ItemID=11", "Quantity=1", "Rate=20")
                    + Line(1001, 0, 1, "250") + Line(1001, 1, 2, "150", "CustomerID=100") + Line(1001, 3, 2, "100", "CustomerID=100")
                    + Line(1003, 0, 4, "-350", "VendorID=200") + Line(1003, 1, 3, "50", "ItemID=10", "Quantity=5", "Rate=10") + Line(1003, 2, 7, "300")
                    + Line(1004, 0, 1, "-350") + Line(1004, 1, 4, "350", "VendorID=200")
                    + Line(1005, 0, 1, "-75", "VendorID=200") + Line(1005, 1, 7, "75", "MemoText=March rent")
                    + Line(1006, 0, 2, "300", "CustomerID=100") + Line(1006, 1, 5, "300", "ItemID=11", "Quantity=3", "Rate=100")
                    + Line(1007, 0, 1, "25", "CustomerID=100") + Line(1007, 1, 5, "25", "ItemID=10", "Quantity=1", "Rate=25")
                    + Line(1008, 0, 4, "100", "VendorID=200") + Line(1008, 1, 3, "100", "ItemID=10", "Quantity=10", "Rate=10")
                    + Line(1009, 0, 4, "40", "VendorID=200") + Line(1009, 1, 7, "-40")
                    + Line(1010, 0, 1, "-30", "CustomerID=100") + Line(1010, 1, 5, "30", "ItemID=11", "Quantity=1", "Rate=30")
                    + Line(1011, 0, 2, "100", "CustomerID=100") + Line(1011, 1, 5, "100", "ItemID=11", "Quantity=1", "Rate=100") },
                { "ARAPCreditPmntChargeLinks", Row("ARAPCreditPmntChargeLinks", "PaymentTxID=1001", "CreditTxID=1002", "CreditSequence=2", "ChargeTxId=1000", "Amount=20")
                    + Row("ARAPCreditPmntChargeLinks", "PaymentTxID=1001", "CreditTxID=1001", "CreditSequence=1", "ChargeTxId=1000", "Amount=150")
                    + Row("ARAPCreditPmntChargeLinks", "PaymentTxID=1001", "CreditTxID=1001", "CreditSequence=3", "ChargeTxId=1011", "Amount=100")
                    + Row("ARAPCreditPmntChargeLinks", "PaymentTxID=1004", "CreditTxID=1004", "CreditSequence=1", "ChargeTxId=1003", "Amount=350") } });

            // as the wizard runs it: the QBO source through the conversion manager
            ConversionData data = ConversionManagerTests.Data("qbo", null);
            // The QBO source reads its input through qboInfo, so XMLFileName is pointed at the
            // export just written.
            data.qboInfo = new QBOConversionInfo { XMLFileName = export, CompanyName = "Test Co" };
            QBDTConversionMangaer mgr = new QBDTConversionMangaer(data, SourceTypes.QBO);
            // Unlike the Peachtree test, the two steps run on the test thread and are asserted one
            // at a time, so a failure shows which step returned false.
            Assert.True(mgr.InitializeConversion());
            Assert.True(mgr.StartConversionEngine());
            string file = data.QBCompanyFile;

            XElement company = XDocument.Load(file).Root;
            // Single throws when the kind has no record, or several, whose FullName or RefNumber
            // is the part after the colon, so each call asserts exactly one match.
            System.Func<string, XElement> held = k => company.Elements(k.Split(':')[0] + "Ret").Single(e => (string)e.Element("FullName") == k.Split(':')[1] || (string)e.Element("RefNumber") == k.Split(':')[1]);
            // Refund R-1 is expected to come out as a credit memo, a check and a receive payment,
            // one of each, all with the same RefNumber.
            foreach (string k in new[] { "Account:Checking", "Account:Accounts Receivable", "Account:Inventory Asset", "Account:Accounts Payable", "Account:Sales", "Account:Cost of Goods Sold", "Account:Rent",
                "StandardTerms:Net 30", "Customer:Aldred Builders", "Vendor:Bell Supply", "Employee:Dana Fox", "ItemInventory:Widget", "ItemService:Consulting", "CreditMemo:CM-1", "Check:502",
                "Estimate:E-1", "SalesReceipt:SR-1", "PurchaseOrder:PO-1", "VendorCredit:VC-1", "CreditMemo:R-1", "Check:R-1", "ReceivePayment:R-1" })
                held(k);
            // Invoice 1000 has three detail rows, but only the two item rows are expected as
            // invoice lines; the sequence-0 row on the receivable account is not.
            Assert.Equal(2, held("Invoice:1001").Elements("InvoiceLineRet").Count());
            // one payment for each of its two detail rows, each for its own amount
            Assert.Equal(new[] { "150 1001", "100 1002" }, company.Elements("ReceivePaymentRet").Where(p => (string)p.Element("RefNumber") == "P-1")
                .Select(p => (string)p.Element("TotalAmount") + " " + (string)p.Element("AppliedToTxnRet")?.Element("RefNumber")));
            // Worked through the FenriVex stub, BalanceRemaining is first set to the line total 50
            // + 100 = 150.00. The applied payment of 150 then leaves 0.00.
            Assert.Equal("0.00", (string)held("Invoice:1001").Element("BalanceRemaining"));
            // The Cost keeps the export's Rate text "10" exactly as written, not reformatted as
            // money.
            Assert.Equal("10", (string)held("Bill:B-1").Element("ItemLineRet").Element("Cost"));
            Assert.Equal("B-1", (string)held("BillPaymentCheck:501").Element("AppliedToTxnRet").Element("RefNumber"));
            // AmountDue starts at the bill's line total, 50 + 300 = 350.00, and the 350 bill
            // payment brings it to 0.00.
            Assert.Equal("0.00", (string)held("Bill:B-1").Element("AmountDue"));
            // Rent, whose ParentID is 0, stays active; Old Rent and Gone Homes, both marked Hidden
            // in the export, come out inactive.
            Assert.Equal(new[] { "true", "false", "false" }, new[] { "Account:Rent", "Account:Old Rent", "Customer:Gone Homes" }.Select(k => (string)held(k).Element("IsActive")));
            // As in the Peachtree test, the second-to-last status must carry the company file path
            // (with the executable path in ErrorMsg), and the last one must report completion.
            Proinfo path = ConversionManagerTests.statuses[ConversionManagerTests.statuses.Count - 2], last = ConversionManagerTests.statuses.Last();
            Assert.Equal(new object[] { JOB_STATUS.COMPANYFILE_PATAH, file, data.QBWExePath, JOB_STATUS.JOB_COMPLETED }, new object[] { path.JobStatus, path.UserMsg, path.ErrorMsg, last.JobStatus });
        }
    }
}
