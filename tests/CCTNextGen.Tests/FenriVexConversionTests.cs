/*
 * Drives PeachtreeConversion directly, without the conversion manager, feeding it hand-built
 * Peachtree records and checking what RequestProcessor2 stored in the company file. Open wipes a
 * temp folder, declares the installation, creates and opens the company file through
 * ConnectionManager, and sets up the request creator. Records are then added with the Add methods
 * and sent with SendAllPendingRq, lists before the transactions that refer to them. One test
 * checks accounts, a customer, a vendor, an item and an invoice end to end. The other checks that
 * a refused customer name is logged while the check using it still goes in.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PeachTreeNextGen;
using QBDTNextGen;
using Utilities;
using Xunit;

namespace CCTNextGen.Tests
{
    public class FenriVexConversionTests
    {
        // Opens a new company file in the FenriVex stand-in the way QBDTToolsLib's QBDTConversionMangaer does.
        static PeachtreeConversion Open(string dir, out string companyFile)
        {
            // Recreating the folder leaves no company file or logs from an earlier run, so the
            // checks on the company file and the failed-transactions CSV see only this run.
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            Logger.LoggerInstance.SetWorkingDirectory(dir);
            // The failed-transaction log is named from this path. ConvertRefusedCustomer reads it
            // as "Test Co_Failed_Transactions_Log.csv" in the same folder.
            UserErrorLogCSVFileWriter.UserErrorLogWriter.SetUserErrorLogFileName(Path.Combine(dir, "Test Co"));
            string exe = Path.Combine(dir, "QBW32.EXE");
            // Declare records the product under the registry key that
            // InstalledInstanceFinder.GetInstallation opens for version 28 and flavor "pro". The
            // same pair goes into QBDTInformation below, so the lookup finds this exe path.
            FenriVex.Installation.Declare(28, "pro", "FenriVex Pro 2018", exe);
            companyFile = Path.Combine(dir, "Test Co.QBW");
            QBDTInformation info = new QBDTInformation { CompanyFileName = companyFile, QBW2ExePath = exe, Company = "Test Co", MajVersion = 28, Flavor = "pro" };
            ConnectionManager cm = new ConnectionManager(info, Path.Combine(dir, "conversion.log"));
            // Both steps must succeed before any request is sent. The company file is the XML
            // document that RequestProcessor2 loads and rewrites on every ProcessRequest.
            Assert.True(cm.CreateCompanyFile());
            Assert.True(cm.OpenQBSDKNormally());
            // Account numbers are switched on only when the company reports them as included. The
            // first test then expects each account's number, such as "1000", in AccountNumber.
            if (new Company().isIncludeAccuntNumber(cm))
                cm.SetAccountNumberFlag(true);
            PeachtreeConversion pcon = new PeachtreeConversion(cm);
            pcon.InitializeRequestCreatorObject();
            return pcon;
        }

        static AccountInfo Account(string id, string desc, int type, decimal balance)
        {
            return new AccountInfo { id = new ID { IDName = id }, Desc = desc, accountType = type, isInactive = "FALSE", totalBalance = balance, netBalanceList = new List<PTAccountBalance>(), totalCount = 4 };
        }

        static PAW_Customer Customer(string id, string name)
        {
            PAW_Customer c = new PAW_Customer { Name = name, totalCount = 1 };
            c.id.IDName = id;
            return c;
        }

        [Fact]
        public void ConvertsPeachtreeListsAndInvoiceIntoCompanyFile() { Isolation.Run(ConvertListsAndInvoice); }

        static void ConvertListsAndInvoice()
        {
            string file;
            PeachtreeConversion pcon = Open(Path.Combine(Path.GetTempPath(), "fenrivex-conversion"), out file);
            pcon.AddAccounts(Account("1000", "Checking", 0, 1500m));
            pcon.AddAccounts(Account("1100", "Receivables", 1, 0m));
            pcon.AddAccounts(Account("4000", "Sales", 21, 0m));
            pcon.AddAccounts(Account("6000", "Rent", 24, 0m));
            pcon.AddCustomer(Customer("ALDRED", "Aldred Builders"));
            Vendor v = new Vendor { Name = "Bell Supply", useStandardTerms = true, usePrepaidTerms = "FALSE", dueDays = "30", discountDays = "0", useDueMonthEndTerms = "FALSE", termsText = "Net due in 30 days", CustomFields = new CustomFields(), totalCount = 1 };
            v.Id.IDName = "BELL";
            pcon.AddVendors(v);
            PAW_Item item = new PAW_Item { Classe = "4", descriptionFor_Sales = "Consulting", GL_Sales_Account = new ID { IDName = "4000" }, totalCount = 1 };
            item.id.IDName = "CONSULT";
            pcon.AddItems(item);
            // Sends the list requests before the invoice is added, so its customer, item and
            // accounts are already in the company file when it goes out.
            pcon.SendAllPendingRq();
            SalesJournal inv = new SalesJournal { customerId = new ID { IDName = "ALDRED" }, customerName = "Aldred Builders", invoiceNumber = "101", accountRecievableAmount = 250m, ptCashAmount = 250m, postorder = 7, noOfDistributions = 1, totalCount = 1 };
            inv.date.ShortDateTime = "2018-03-15";
            inv.dueDate = new Date { ShortDateTime = "2018-04-15" };
            inv.accountRecievableAccount.IDName = "1100";
            // One line of 2 × 125 = 250, matching the invoice's receivable and cash amounts of
            // 250.
            inv.salesLineList = new List<SalesLine> { new SalesLine { itemId = new ID { IDName = "CONSULT" }, quantity = 2, umStockingUnits = 2, unitPrice = 125m, postOrder = 7, amount = 250m, ptAmount = 250m, description = "Consulting", glAccount = new ID { IDName = "4000" } } };
            pcon.AddSalesJournal(inv);
            pcon.SendAllPendingRq();

            XElement company = XDocument.Load(file).Root;
            // The Peachtree account types come out as checked here: 0 as Bank, 1 as
            // AccountsReceivable, 21 as Income and 24 as Expense. Single also proves that no
            // account was stored twice.
            foreach (string[] a in new[] { new[] { "1000", "Checking", "Bank" }, new[] { "1100", "Receivables", "AccountsReceivable" }, new[] { "4000", "Sales", "Income" }, new[] { "6000", "Rent", "Expense" } })
                Assert.Single(company.Elements("AccountRet"), e => (string)e.Element("AccountNumber") == a[0] && (string)e.Element("Name") == a[1] && (string)e.Element("AccountType") == a[2]);
            XElement customer = company.Element("CustomerRet");
            XElement itemRet = company.Element("ItemServiceRet");
            Assert.Equal("Aldred Builders", (string)customer.Element("FullName"));
            Assert.Equal("Bell Supply", (string)company.Element("VendorRet").Element("Name"));
            Assert.Equal("CONSULT", (string)itemRet.Element("FullName"));
            Assert.Equal("Sales", (string)itemRet.Element("SalesAndPurchase").Element("IncomeAccountRef").Element("FullName"));
            XElement invoice = company.Element("InvoiceRet");
            Assert.Equal("101", (string)invoice.Element("RefNumber"));
            Assert.Equal((string)customer.Element("FullName"), (string)invoice.Element("CustomerRef").Element("FullName"));
            Assert.Equal("Receivables", (string)invoice.Element("ARAccountRef").Element("FullName"));
            Assert.Equal((string)itemRet.Element("FullName"), (string)invoice.Element("InvoiceLineRet").Element("ItemRef").Element("FullName"));
            // RequestProcessor2 sets an invoice's BalanceRemaining to the sum of its line amounts.
            // With no payment applied, that is the 250 of the one line.
            Assert.Equal(250m, (decimal)invoice.Element("InvoiceLineRet").Element("Amount"));
            Assert.Equal(250m, (decimal)invoice.Element("BalanceRemaining"));
        }

        [Fact]
        public void RefusedCustomerGoesToUserErrorLogAndConversionGoesOn() { Isolation.Run(ConvertRefusedCustomer); }

        static void ConvertRefusedCustomer()
        {
            string dir = Path.Combine(Path.GetTempPath(), "fenrivex-refused");
            string file;
            PeachtreeConversion pcon = Open(dir, out file);
            pcon.AddAccounts(Account("1010", "Petty Cash", 0, 0m));
            pcon.AddAccounts(Account("1110", "Trade Receivables", 1, 0m));
            pcon.AddCustomer(Customer("DUMMY", "Dummy Customer"));
            pcon.AddCustomer(Customer("COBALT", "Cobalt Works"));
            pcon.SendAllPendingRq();
            // A refund check to an unnamed customer: QBDTNextGen adds its own "Dummy Customer" as payee.
            PAW_Payment check = new PAW_Payment { custVenEmp = 1, vendorId = new VendorID(), checkNumber = "5001", dateTime = new Date { ShortDateTime = "2018-03-20" }, accountNo = new BankAccount { AccountNo = "1010" }, cashAmount = -40m, numOfDist = 1, totalCount = 1 };
            check.paymentLines = new List<PaymentLine> { new PaymentLine { accountNo = new BankAccount { AccountNo = "1110" }, amount = 40m, Description = "Refund" } };
            pcon.AddChecks(check);
            pcon.SendAllPendingRq();
            // FenriVex refuses the second "Dummy Customer": a failed-transaction line, and the check still goes in.
            Assert.Contains("The name \"Dummy Customer\" of the list element is already in use.", File.ReadAllText(Path.Combine(dir, "Test Co_Failed_Transactions_Log.csv")));
            XElement company = XDocument.Load(file).Root;
            // Only the two customers of the first batch are stored, in the order they were sent.
            Assert.Equal(new[] { "Dummy Customer", "Cobalt Works" }, company.Elements("CustomerRet").Select(e => (string)e.Element("Name")));
            XElement checkRet = company.Element("CheckRet");
            Assert.Equal("Dummy Customer", (string)checkRet.Element("PayeeEntityRef").Element("FullName"));
            // A check's Amount is set to the sum of its lines, here the one refund line of 40, so
            // it is positive although cashAmount is -40.
            Assert.Equal(40m, (decimal)checkRet.Element("Amount"));
        }
    }
}
