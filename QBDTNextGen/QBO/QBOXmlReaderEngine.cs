/*
 * Loads the QBO export into an XmlDocument and checks it for a company name. It then deserializes
 * each table's rows and pushes them onto the shared InputSourceDataQueue in a fixed order, ending
 * with success and complete markers. A missing table pushes an error marker, and reading goes on
 * with no rows for it. Any exception, such as a failed load, a bad row or an abort, stops reading
 * and pushes one unknown-error marker carrying the message; no complete marker follows. Because
 * abort is static, AbortEngine stops every engine at its next push, and each new engine clears an
 * earlier abort.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using CommonInterfacelib;
using QBO.schema;
using Utilities;

namespace QBO
{
    // Reads the QBO company export (one XML file) and pushes its tables on the input queue,
    // in the order the converter needs them, then the success and complete markers.
    public class QBOXmlReaderEngine
    {
        private static bool abort = false;
        private QBOConversionInfo qboInfo;
        private XmlDocument xmlDoc;

        public QBOXmlReaderEngine(QBOConversionInfo info)
        {
            qboInfo = info;
            abort = false;
        }

        public static void AbortEngine()
        {
            abort = true;
        }

        public void StartReaderEngine()
        {
            // The queue is initialized before the first push of this run.
            InputSourceDataQueue<QBOSchemaBaseClass>.InitializeInputQueue();
            try
            {
                xmlDoc = new XmlDocument();
                // With no XmlResolver, external DTDs and entities in the export are not fetched.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(qboInfo.XMLFileName);
                // Example: a file without CompaniesTable/Companies/CompanyName fails here and
                // produces only the unknown-error marker.
                if (xmlDoc.SelectSingleNode("//CompaniesTable/Companies/CompanyName") == null)
                    throw new Exception(qboInfo.XMLFileName + " is not a QBO company export");

                Push(new AccountsTable { accountslist = ReadRows<Accounts>() });
                Push(new TermsTable { termlist = ReadRows<Terms>() });
                ContactsTable ctable = new ContactsTable { contactDict = new Dictionary<int, Contacts>() };
                // On a duplicate ContactID, the later row replaces the earlier.
                foreach (Contacts c in ReadRows<Contacts>())
                    ctable.contactDict[c.ContactID] = c;
                Push(ctable);
                AddressesTable atable = new AddressesTable { addresDict = new Dictionary<int, Addresses>() };
                foreach (Addresses a in ReadRows<Addresses>())
                    atable.addresDict[a.AddressID] = a;
                Push(atable);
                Push(new PaymentMethodsTable { payMethodList = ReadRows<PaymentMethods>() });
                Push(new CustomersTable { customerlist = ReadRows<Customers>() });
                Push(new VendorsTable { vendorlist = ReadRows<Vendors>() });
                Push(new EmployeesTable { emplist = ReadRows<Employees>() });
                Push(new ItemsTable { itemlist = ReadRows<Items>() });
                Push(new TxDetailsTable { txDetailsList = ReadRows<TxDetails>() });
                Push(new ARAPCreditPmntChargeLinksTable { arapCreditPmntChargeList = ReadRows<ARAPCreditPmntChargeLinks>() });
                Push(new TxHeadersTable { txHeaderList = ReadRows<TxHeaders>() });
                Push(new QBOSchemaBaseClass(QBOType.QuickBoooks_read_sucess));
                Push(new QBOSchemaBaseClass(QBOType.QuickBoooks_read_complete));
            }
            catch (Exception ex)
            {
                Logger.LoggerInstance.LogMessage(string.Format("$$$Exception occurs while reading QBO xml file, exception : {0}", ex.Message), Logger.MsgType.Error);
                // This marker is pushed directly, not through Push, so it is still sent after an
                // abort.
                new InputSourceDataQueue<QBOSchemaBaseClass>().push(new QBOSchemaBaseClass(QBOType.QuickBoooks_read_unknown_error) { errorMsg = ex.Message });
            }
        }

        private void Push(QBOSchemaBaseClass obj)
        {
            // The exception is caught in StartReaderEngine and becomes the unknown-error marker
            // "QBO reader engine aborted".
            if (abort)
                throw new Exception("QBO reader engine aborted");
            new InputSourceDataQueue<QBOSchemaBaseClass>().push(obj);
        }

        // the rows <Xxx> of the table <XxxTable>; a missing table gives no rows and a read error
        private List<T> ReadRows<T>()
        {
            List<T> rows = new List<T>();
            // Example: for T = Accounts, this reads the first AccountsTable element anywhere in
            // the document and its direct Accounts child rows.
            string rowName = typeof(T).Name;
            XmlNode table = xmlDoc.SelectSingleNode("//" + rowName + "Table");
            if (table == null)
            {
                // The marker goes through Push and comes before this table's (empty) table object
                // on the queue.
                Push(new QBOSchemaBaseClass(QBOType.QuickBoooks_read_error) { errorMsg = rowName + "Table is missing from " + qboInfo.XMLFileName });
                return rows;
            }
            // XmlSerializer expects the root element to be named like the type, which is why each
            // row element must carry the class name.
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            foreach (XmlNode row in table.SelectNodes(rowName))
                rows.Add((T)serializer.Deserialize(new XmlNodeReader(row)));
            return rows;
        }
    }
}
