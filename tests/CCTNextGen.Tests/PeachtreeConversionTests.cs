/*
 * Runs a whole Peachtree conversion the way the wizard does. It reloads the small company into the
 * database, clears old logs, and runs the conversion manager on a background task with a time
 * limit. It then opens the company XML the conversion wrote and checks that each expected record
 * is there exactly once, and that assembly lines, bill line amounts, applied payments and inactive
 * flags came through. Last, it checks that the final two progress statuses report the company file
 * path and then completion, and that the request, response and failed-transaction logs were
 * written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using CommonInterfacelib;
using CommonInterfacelib.ProgressbarMesgEventLib;
using QBDTConversionToolLib;
using Utilities;
using Xunit;

namespace CCTNextGen.Tests
{
    // The small Peachtree company (PeachtreeCompany.sql) converted through QBDTConversionMangaer as the wizard runs it.
    public class PeachtreeConversionTests
    {
        [Fact]
        public void ConvertsPeachtreeCompanyIntoCompanyFile() { Isolation.Run(Run); }

        static void Run()
        {
            // Wrapping e.ToString() puts the full text of the failure, with inner exceptions and
            // stack trace, into the message of the exception that leaves Run.
            try { Convert(); } catch (Exception e) { throw new Exception(e.ToString()); }
        }

        static void Convert()
        {
            PeachtreeReaderTests.LoadCompany();
            // QBDTToolsLib writes the request/response log and the failed-transaction CSV under this folder, joined with "\\".
            string logs = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Intuit\\QuickBook ConversionTool\\Bellwether";
            // On Linux, the "\\" in the log path is part of one long file name rather than a
            // folder separator, so this searches the parent folder for every name that starts with
            // that path. Deleting those files means the Contains checks at the end read only this
            // run's output.
            foreach (string old in Directory.GetFiles(Path.GetDirectoryName(logs), Path.GetFileName(logs) + "\\*")) File.Delete(old);
            ConversionData data = ConversionManagerTests.Data("peachtree", "peach");
            List<Proinfo> statuses = ConversionManagerTests.statuses;
            var mgr = new QBDTConversionMangaer(data, SourceTypes.Peachtree);
            // The && means StartConversionEngine is only called when InitializeConversion returned
            // true. Running both on a task lets the Wait below give up after three minutes instead
            // of hanging the test.
            var job = Task.Run(() => mgr.InitializeConversion() && mgr.StartConversionEngine());
            Assert.True(job.Wait(TimeSpan.FromMinutes(3)) && job.Result, "the conversion did not finish");

            XElement company = XDocument.Load(data.QBCompanyFile).Root;
            // Single throws when no record or more than one record of the kind has that FullName
            // or RefNumber, so each call checks both that the record exists and that it is unique.
            Func<string, string, XElement> held = (kind, name) => company.Elements(kind + "Ret").Single(e => (string)e.Element("FullName") == name || (string)e.Element("RefNumber") == name);
            var kinds = new[] {
                "Account:Cash", "Account:Accounts Receivable", "Account:Accounts Payable", "Account:Inventory", "StandardTerms:Net due in 30 days", "JobType:REMODEL",
                "Customer:Aldred Builders", "ShipMethod:Courier", "Vendor:Acme Supply", "Employee:Jane Smith", "ItemInventory:WIDGET", "ItemNonInventory:BOLTS",
                "ItemService:LABOR", "ItemOtherCharge:FREIGHT", "ItemInventoryAssembly:KIT", "ItemSalesTax:Ga-St", "ItemSalesTaxGroup:GA", "SalesTaxCode:XMT",
                "Invoice:INV1", "CreditMemo:CM1", "CreditMemo:INV2", "SalesOrder:SO1", "ReceivePayment:R100", "Bill:B100", "PurchaseOrder:PO1", "Check:1001", "BillPaymentCheck:1003",
                "JournalEntry:1002", "JournalEntry:GJ1" };
            foreach (string k in kinds)
                held(k.Split(':')[0], k.Split(':')[1]);
            Assert.Single(company.Elements("InventoryAdjustmentRet"));
            XElement kit = held("ItemInventoryAssembly", "KIT");
            Assert.Equal(new[] { "45.00000", "WIDGET", "2.00000" }, new[] { (string)kit.Element("PurchaseCost"), (string)kit.Element("ItemInventoryAssemblyLine").Element("ItemInventoryRef").Element("FullName"), (string)kit.Element("ItemInventoryAssemblyLine").Element("Quantity") });
            XElement billLine = held("Bill", "B100").Element("ItemLineRet");
            Assert.Equal(new[] { "3.00000", "20.00000", "60.00" }, new[] { (string)billLine.Element("Quantity"), (string)billLine.Element("Cost"), (string)billLine.Element("Amount") });
            Assert.Equal("INV1", (string)held("ReceivePayment", "R100").Element("AppliedToTxnRet").Element("RefNumber"));
            XElement billPaid = held("BillPaymentCheck", "1003").Element("AppliedToTxnRet");
            // The ?. turns a missing discount account into a null that fails the comparison
            // instead of throwing. Worked through the FenriVex stub, AmountDue starts at the
            // bill's line total of 60.00 when the bill is added; applying the payment takes off
            // PaymentAmount 57 and DiscountAmount 3, so 60 - 57 - 3 leaves 0.00.
            Assert.Equal(new[] { "B100", "57.00", "3.00", "Sales", "0.00" }, new[] { (string)billPaid.Element("RefNumber"), (string)billPaid.Element("PaymentAmount"),
                (string)billPaid.Element("DiscountAmount"), (string)billPaid.Element("DiscountAccountRef")?.Element("FullName"), (string)held("Bill", "B100").Element("AmountDue") });
            foreach (string k in new[] { "Account:Old Truck", "Customer:Bygone Homes", "Vendor:Dormant Mills", "Employee:Lee Left" })
                Assert.Equal("false", (string)held(k.Split(':')[0], k.Split(':')[1]).Element("IsActive"));

            // The conversion is expected to report the company file path (with the executable path
            // in ErrorMsg) in the second-to-last status, and completion in the last one.
            Proinfo path = statuses[statuses.Count - 2], last = statuses.Last();
            Assert.Equal(new object[] { JOB_STATUS.COMPANYFILE_PATAH, data.QBCompanyFile, data.QBWExePath, JOB_STATUS.JOB_COMPLETED }, new object[] { path.JobStatus, path.UserMsg, path.ErrorMsg, last.JobStatus });
            Assert.Contains("<BillAddRq", File.ReadAllText(logs + "\\all.ini"));
            Assert.Contains("<BillPaymentCheckAddRs", File.ReadAllText(logs + "\\BillPaymentCheckAddRs.ini"));
            Assert.Contains("does not accept negative invoice", File.ReadAllText(logs + "\\Bellwether_Failed_Transactions_Log.csv"));
        }
    }
}
