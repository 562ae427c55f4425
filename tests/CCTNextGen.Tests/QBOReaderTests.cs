/*
 * Writes company export files to the temp directory and runs the reader engine on them, checking
 * what it places on the input queue. WriteExport always emits every table in the fixed Tables
 * order, empty where no rows are given, inside a root that already holds one company named Test
 * Co; the conversion and wizard tests reuse it. Read sets the logging directory and the queue
 * limit before starting the engine. It then pops the queue on a worker task with a five-second
 * limit.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CommonInterfacelib;
using QBO;
using QBO.schema;
using Utilities;
using Xunit;

namespace CCTNextGen.Tests
{
    public class QBOReaderTests
    {
        /// <summary>
        /// This is the order of the table elements in the file, and the first test expects the
        /// reader to queue the tables in the same sequence, with TxHeaders last.
        /// </summary>
        static readonly string[] Tables = { "Accounts", "Terms", "Contacts", "Addresses", "PaymentMethods", "Customers", "Vendors", "Employees", "Items", "TxDetails", "ARAPCreditPmntChargeLinks", "TxHeaders" };

        // A QBO company export: <XxxTable> elements of <Xxx> rows; rows maps a table to its rows' XML.
        public static string WriteExport(string name, Dictionary<string, string> rows)
        {
            // The company name is fixed, and ReadsTheQBOExportsCompanyName in the wizard tests
            // relies on it.
            string xml = "<QBOExport><CompaniesTable><Companies><CompanyName>Test Co</CompanyName></Companies></CompaniesTable>";
            foreach (string t in Tables)
                xml += "<" + t + "Table>" + (rows.ContainsKey(t) ? rows[t] : "") + "</" + t + "Table>";
            // The file name comes from the caller, so each test passes its own name; reusing a
            // name overwrites the earlier file.
            string file = Path.Combine(Path.GetTempPath(), name + ".xml");
            File.WriteAllText(file, xml + "</QBOExport>");
            return file;
        }

        // Runs the reader engine on a file and returns what it queued.
        public static List<QBOSchemaBaseClass> Read(string file)
        {
            Logger.LoggerInstance.SetWorkingDirectory(Path.GetTempPath());
            // The limit is set before the engine starts, so it is already in place for everything
            // the engine queues.
            InputSourceDataQueue<QBOSchemaBaseClass>.SetMaxQueueCount(0);
            new QBOXmlReaderEngine(new QBOConversionInfo { XMLFileName = file }).StartReaderEngine();
            // Pop runs on a pool task so that, if it blocks, Wait(5000) returns false after five
            // seconds and the assert fails instead of hanging the test.
            Task<Queue<QBOSchemaBaseClass>> pop = Task.Run(() => InputSourceDataQueue<QBOSchemaBaseClass>.Pop());
            Assert.True(pop.Wait(5000));
            // ToList keeps the queue's order, which the tests rely on when they index the result
            // by position.
            return pop.Result.ToList();
        }

        [Fact]
        public void QueuesEachTableInOrderThenTheMarkers()
        {
            string file = WriteExport("qbo-reader", new Dictionary<string, string> {
                { "Accounts", "<Accounts><AccountID>1</AccountID><AccountTypeID>1</AccountTypeID><Name>Checking</Name><Hidden>false</Hidden></Accounts><Accounts><AccountID>2</AccountID><AccountTypeID>11</AccountTypeID><Name>Sales</Name></Accounts>" },
                { "Contacts", "<Contacts><ContactID>7</ContactID><AddressID>3</AddressID><FirstName>Ann</FirstName></Contacts>" },
                { "TxHeaders", "<TxHeaders><TxID>20</TxID><TxTypeID>1</TxTypeID><DocNum>1001</DocNum><Amount>125.50</Amount><TxDate>2018-03-15</TxDate></TxHeaders>" } });
            List<QBOSchemaBaseClass> queued = Read(file);

            // All twelve tables are queued even when they are empty, followed by the success and
            // completion markers, for fourteen entries in total.
            Assert.Equal(new[] { QBOType.Accounts, QBOType.Terms, QBOType.Contacts, QBOType.Addresses, QBOType.PaymentMethods, QBOType.Customers, QBOType.Vendors, QBOType.Employees, QBOType.Items, QBOType.TxDetails, QBOType.ARAPCreditPmntChargeLinks, QBOType.TxHeaders, QBOType.QuickBoooks_read_sucess, QBOType.QuickBoooks_read_complete }, queued.Select(o => o.qboType).ToArray());
            List<Accounts> accounts = ((AccountsTable)queued[0]).accountslist;
            Assert.Equal(new[] { "Checking", "Sales" }, accounts.Select(a => a.Name));
            // The second Accounts row has no Hidden element and still parses, with its type id
            // read as the number 11.
            Assert.Equal(11, accounts[1].AccountTypeID);
            Assert.Equal("Ann", ((ContactsTable)queued[2]).contactDict[7].FirstName);
            // Index 11 is the TxHeaders table in the queue order asserted above.
            TxHeaders inv = ((TxHeadersTable)queued[11]).txHeaderList.Single();
            Assert.Equal(TxTypes.Invoice, (TxTypes)inv.TxTypeID);
            Assert.Equal(125.50m, inv.Amount);
        }

        [Fact]
        public void FileThatIsNoExportGivesUnknownErrorAndEngineReturns()
        {
            string file = Path.Combine(Path.GetTempPath(), "not-qbo.xml");
            File.WriteAllText(file, "<PeachtreeCompany><Name>Other</Name></PeachtreeCompany>");
            // When the root is not the export element, Single demands that exactly one item is
            // queued: the unknown-error marker, with no tables and no success or completion
            // markers.
            QBOSchemaBaseClass err = Read(file).Single();
            Assert.Equal(QBOType.QuickBoooks_read_unknown_error, err.qboType);
            Assert.Contains("not a QBO company export", err.errorMsg);
        }
    }
}
