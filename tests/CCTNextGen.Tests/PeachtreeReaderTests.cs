/*
 * Runs the Peachtree readers directly against an ODBC data source that the tests fill from a SQL
 * script. One test drains the shared input queue the way the conversion tool does and checks the
 * order and content of every record kind. Another runs the readers in export mode and checks the
 * XML files they write, and a third gives a wrong password and checks that every reader reports an
 * error and still ends. LoadCompany and UseStandInDsn are also called by the conversion tests, so
 * they share this setup. The static state of the readers and the queue is why parallel test runs
 * are switched off for the whole assembly.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Threading;
using CommonInterfacelib;
using PeachTreeNextGen;
using Xunit;

// The readers, the queue and the converters keep static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CCTNextGen.Tests
{
    // The Peachtree readers against the stand-in database (stubs/peachtree), called as QBDTToolsLib calls them.
    public class PeachtreeReaderTests
    {
        const string Dsn = "Peachtree", User = "peachtree", Password = "peach";
        /// <summary>
        /// 0x7E is 126: bits 1 through 6 are set and bit 0 is clear.
        /// </summary>
        const uint Everything = 0x7E; // DataConversionLevel: accounts, items, customers, vendors, employees, transactions

        // As the program does before converting: open the log; then point unixODBC at the stand-in's DSN
        // and write the small company into it.
        static PeachtreeReaderTests()
        {
            // A static constructor runs once, before the first test of this class, so the data is
            // loaded before any reader starts.
            LoadCompany();
        }

        internal static void LoadCompany()
        {
            // Trimming both kinds of separator removes the trailing one that BaseDirectory usually
            // ends with, whichever platform is in use.
            Utilities.Logger.LoggerInstance.SetWorkingDirectory(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
            var dir = UseStandInDsn();
            using (var conn = new OdbcConnection("DSN=" + Dsn + ";UID=" + User + ";PWD=" + Password + ";"))
            {
                conn.Open();
                var sql = File.ReadAllText(Path.Combine(dir, "tests", "CCTNextGen.Tests", "PeachtreeCompany.sql"));
                // Statements are split on every ';', so the script must not contain a semicolon
                // inside a literal. The empty piece after the last ';' is dropped by the Length
                // check.
                foreach (var stmt in sql.Split(';').Select(s => s.Trim()).Where(s => s.Length > 0))
                    new OdbcCommand(stmt, conn).ExecuteNonQuery();
            }
        }

        // Points unixODBC at the stand-in's DSN (stubs/peachtree/odbc.ini); returns the repository's root.
        internal static string UseStandInDsn()
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up one folder at a time from the build output until it reaches the folder
            // holding stubs/peachtree/odbc.ini. The loop has no other exit.
            while (!File.Exists(Path.Combine(dir, "stubs", "peachtree", "odbc.ini")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/', '\\'));
            // Setting ODBCINI changes only this process's environment, so the OdbcConnection
            // opened afterwards resolves the DSN from that file.
            Environment.SetEnvironmentVariable("ODBCINI", Path.Combine(dir, "stubs", "peachtree", "odbc.ini"));
            return dir;
        }

        // QBDTToolsLib's way: queue of 100, the reader on its own thread, Pop until the completion marker.
        static List<PechtreeBaseClass> ReadToQueue(string password)
        {
            // The queue is reset before the reader thread starts, so records left over from an
            // earlier test cannot be popped here.
            InputSourceDataQueue<PechtreeBaseClass>.InitializeInputQueue();
            InputSourceDataQueue<PechtreeBaseClass>.SetMaxQueueCount(100);
            // Exceptions from the reader are swallowed so that its thread always ends. The test
            // then relies only on the completion marker arriving on the queue, which is also what
            // the refused-login test depends on.
            var reader = Start(() => { try { new PeachtreeDataManager(Dsn, User, password, false, true).ExtractPreachtreeData("Bellwether", Everything, true); } catch (Exception) { } });
            var got = new List<PechtreeBaseClass>();
            var pop = Start(() =>
            {
                // Only the pop thread adds to got, and it is read only after Join succeeds. If the
                // completion marker never arrives, the loop never ends and the 60-second Join
                // below fails the test.
                while (!got.Any(o => o.pType == PeachtreeType.PEACHTREE_SUCCESSFULL_READ_COMPLETED))
                    got.AddRange(InputSourceDataQueue<PechtreeBaseClass>.Pop());
            });
            Assert.True(pop.Join(TimeSpan.FromSeconds(60)), "the queue never filled");
            Assert.True(reader.Join(TimeSpan.FromSeconds(60)), "the reader did not end");
            return got;
        }

        static Thread Start(ThreadStart work)
        {
            // Background threads cannot keep the test process alive when a Join times out and
            // leaves them running.
            var thread = new Thread(work) { IsBackground = true };
            thread.Start();
            return thread;
        }

        /// <summary>
        /// Single throws on zero or several matches, so each call also asserts there is exactly one
        /// such object. A null filter matches every object of type T.
        /// </summary>
        static T One<T>(List<PechtreeBaseClass> got, Func<T, bool> which = null) { return got.OfType<T>().Single(which ?? (o => true)); }

        [Fact]
        public void CompanyComesOutOnTheQueueInOrder()
        {
            var got = ReadToQueue(Password);
            // The Where keeps the first item and each item whose type differs from the previous
            // one, so seven AccountInfo records in a row give a single ACCOUNT. Each kept type is
            // named by the first enum name starting with PEACH that has its value, and Replace
            // strips only "PEACHTREE_". So PEACHTEE_TRANSACTION_START_DATE keeps its prefix.
            var kinds = got.Select(o => o.pType).Where((t, i) => i == 0 || got[i - 1].pType != t).Select(t => Enum.GetNames(typeof(PeachtreeType)).First(n => n.StartsWith("PEACH") && t.Equals(Enum.Parse(typeof(PeachtreeType), n))).Replace("PEACHTREE_", ""));
            // CHECKS and SALES_JOURNAL appear twice because only adjacent repeats are collapsed,
            // so a kind that comes back later in the stream is listed again.
            Assert.Equal("ACCOUNT GENERAL_GL JOB_TYPES CUSTOMER_DEFAULTS CUSTOMERS SHIP_METHODS VENDOR_DEFAULTS VENDORS EMPLOYEES ITEM_DEFAULTS ITEMS " +
                "SALES_TAX_CODES ITEM_TAX_TYPES ADJUSTMENT_JOURNAL TRANSACTION_COUNT PEACHTEE_TRANSACTION_START_DATE CHECKS SALES_JOURNAL " +
                "PURCHASE_JOURNAL PURCHASE_ORDER SALES_ORDERS RECEIPTS CHECKS SALES_JOURNAL PAYROLL_JOURNAL TRANSACTION_READ_COMPLETED GENERAL_JOURNAL SUCESS SUCCESSFULL_READ_COMPLETED",
                string.Join(" ", kinds));
            Assert.Equal(new[] { "1000", "1100", "2000", "4000", "6000", "1200", "1500" }, got.OfType<AccountInfo>().Select(a => a.id.IDName));
            Assert.Equal(500m, got.OfType<AccountInfo>().First().totalBalance);
            // Ship methods with an empty name are dropped before comparing, leaving only the two
            // named ones.
            Assert.Equal(new[] { "Airborne", "Courier" }, got.OfType<ShipMethod>().Select(m => m.shippingMethod).Where(m => m != ""));
            // Enumerable.Range(1, 27) is 1, 2, …, 27, so the item tax types must come out numbered
            // consecutively from 1 in that order.
            Assert.Equal(Enumerable.Range(1, 27), got.OfType<ItemTaxInfo>().Select(t => t.nItemNumber));

            var cust = One<PAW_Customer>(got, c => c.id.IDName == "ALDRED");
            Assert.Equal(new[] { "ALDRED", "Aldred Builders", "12 Oak St", "Site", "Macon" },
                new[] { cust.id.IDName, cust.Name, cust.billToAddr.Line1, cust.shipToAddresses.shipToAddressList[0].Name, cust.shipToAddresses.shipToAddressList[0].City });
            Assert.Equal(new[] { "10", "TRUE" }, new[] { cust.Discount_Days, cust.Use_Due_Month_End_Terms });
            // Each entry is the phone list key followed by the number, so the second phone is
            // expected under key 1.
            Assert.Equal(new[] { "0:555-0100", "1:555-0102" }, cust.phoneNumbers.phoneNumberList.Select(n => n.Key + ":" + n.phoneNumber));
            Assert.Equal("1 Main St", One<Vendor>(got, v => v.Id.IDName == "ACME").RemitToAddress.Line1);
            Assert.Equal("Jane", One<PAW_Employee>(got, e => e.id.IDName == "SMITH").FirstName);
            var item = One<PAW_Item>(got, i => i.id.IDName == "WIDGET");
            Assert.Equal(new[] { "WIDGET", "4000", "1200" }, new[] { item.id.IDName, item.GL_Sales_Account.IDName, item.GL_Inventory_Account.IDName });
            var auth = One<SalesTaxCode>(got).authorities.authorityList.Single();
            Assert.Equal(new object[] { 4m, "Acme Supply", "2000" }, new object[] { auth.rate, auth.vendorName, auth.accountID.IDName });

            var adj = One<InvAdj_PAW_Item>(got);
            Assert.Equal(new object[] { "WIDGET", 2m }, new object[] { adj.ItemId.IDName, adj.adjustmentItems.Single().quantity });
            var receipt = One<ReceiptInfo>(got);
            Assert.Equal(new object[] { "ALDRED", 100m }, new object[] { receipt.customerID.IDName, receipt.cashAmount });
            var check = One<PAW_Payment>(got, p => p.checkNumber == "1001");
            Assert.Equal(new object[] { "ACME", 40m, "6000" }, new object[] { check.vendorId.VendorId, check.paymentLines.Single().amount, check.paymentLines[0].accountNo.AccountNo });
            var invoice = One<SalesJournal>(got, j => j.invoiceNumber == "INV1");
            Assert.Equal(new object[] { "INV1", "ALDRED", 100m, "WIDGET" }, new object[] { invoice.invoiceNumber, invoice.customerId.IDName, invoice.salesLineList.Single().amount, invoice.salesLineList[0].itemId.IDName });
            Assert.Equal("CM1", One<SalesJournal>(got, j => j.creditMemoType).invoiceNumber);
            var bill = One<Purchase>(got);
            Assert.Equal(new object[] { "ACME", 60m, 60m }, new object[] { bill.vendorId.VendorId, bill.cashAmount, bill.purLineList.Single().amount });
            var po = One<PurchaseOrder>(got);
            Assert.Equal(new object[] { "PO1", "ACME", 5m }, new object[] { po.poNumber, po.vendorId.VendorId, po.PurchaseLines.Single().quantity });
            var so = One<SalesOrder>(got);
            Assert.Equal(new object[] { "SO1", "ALDRED", 2m }, new object[] { so.salesOrderNumber, so.customerId.IDName, so.solines.Single().quantity });
            var pay = One<PayrollInfo>(got);
            Assert.Equal(new object[] { "SMITH", "Gross", 800m }, new object[] { pay.emplID.IDName, pay.distributionList.Single().desc, pay.distributionList[0].pfAmount });
            Assert.Equal(new[] { 10m, -10m }, One<GLJournalEntry>(got).transaction.Select(t => t.amount));
        }

        [Fact]
        public void CompanyExportsToXmlFiles()
        {
            // The readers join the path with "\\": on Linux each file is one name beside the working directory.
            var export = Directory.GetCurrentDirectory() + @"\ExportedFiles\Bellwether\";
            // Old export files are deleted first, so the File.Exists checks below can only pass on
            // files this run wrote.
            foreach (var old in Directory.GetFiles(Path.GetDirectoryName(export), Path.GetFileName(export) + "*")) File.Delete(old);
            bool done = false;
            // The result of ExtractPreachtreeData is captured in done and read only after Join
            // returns, so it must both finish within 90 seconds and return true.
            var job = Start(() => done = new PeachtreeDataManager(Dsn, User, Password, true, false).ExtractPreachtreeData("Bellwether", Everything, true));
            Assert.True(job.Join(TimeSpan.FromSeconds(90)) && done, "the export did not finish");
            var expected = new Dictionary<string, string> {
                { "accounts", "Accounts Receivable" }, { "jobTypes", "REMODEL" }, { "CustomerDefaults", "Net due in 30 days" },
                { "Customers", "12 Oak St" }, { "shipMethods", "Courier" }, { "VendorDefaults", "Net due in 30 days" },
                { "vendors", "Acme Supply" }, { "Employees", "Jane" }, { "ItemDefaults", "PAW_InventoryItem_Default" },
                { "Items", "WIDGET" }, { "salestaxcodes", "Georgia State" }, { "ItemTaxTypes", "Exempt" },
                { "adjustmentJournal", "WIDGET" }, { "receipts", "R100" }, { "checks", "1001" }, { "SalesJournal", "CM1" },
                { "PurchaseJournal", "B100" }, { "PurchaseOrders", "PO1" }, { "SalesOrders", "SO1" },
                { "PayrollJournal", "Gross" }, { "generalJournal", "GJ1" } };
            foreach (var file in expected)
                Assert.True(File.Exists(export + file.Key + ".xml") && File.ReadAllText(export + file.Key + ".xml").Contains(file.Value), file.Key);
            Assert.Contains(">WIDGET</Item_ID>", File.ReadAllText(export + "SalesJournal.xml"));
        }

        [Fact]
        public void RefusedLoginGivesReadErrorsAndEnds()
        {
            var got = ReadToQueue("wrong");
            // A refused login is expected to give exactly 14 read-error records.
            Assert.Equal(14, got.Count(o => o.pType == PeachtreeType.PEACHTREE_DATA_READ_ERROR));
            // Every record popped after a failed login must report a totalCount of zero.
            Assert.All(got, o => Assert.Equal(0u, o.totalCount));
            // Apart from the completion marker, the last record must be PEACHTREE_SUCESS: the
            // readers still send their normal ending after the errors.
            Assert.Equal(PeachtreeType.PEACHTREE_SUCESS, got.Last(o => o.pType != PeachtreeType.PEACHTREE_SUCCESSFULL_READ_COMPLETED).pType);
        }
    }
}
