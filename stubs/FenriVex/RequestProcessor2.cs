// Stands in for FenriVex Desktop's qbXML request processor (COM class Interop.QBXMLRP2Lib.RequestProcessor2):
// answers every request of a QBXMLMsgsRq from the company file (an XML document) and stores what is added.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Interop.QBXMLRP2Lib
{
    public class RequestProcessor2
    {
        // The qbXML versions this processor reads.
        static readonly string[] Versions = { "1.0", "2.0", "3.0", "4.0", "5.0", "6.0", "7.0", "8.0", "9.0", "10.0", "11.0", "12.0", "13.0" };
        static readonly string[] TxnKinds = { "InventoryAdjustment", "JournalEntry", "CreditMemo", "Estimate", "Invoice", "SalesOrder", "SalesReceipt", "ReceivePayment", "PurchaseOrder", "VendorCredit", "Bill", "Deposit", "BillPaymentCheck", "Check" };
        // Where a transaction kind carries its amount still open (others: TotalAmount).
        static readonly Dictionary<string, string> OpenField = new Dictionary<string, string> { { "Invoice", "BalanceRemaining" }, { "CreditMemo", "CreditRemaining" }, { "Bill", "AmountDue" }, { "VendorCredit", "CreditAmount" }, { "Check", "Amount" }, { "Deposit", "DepositTotal" } };
        static readonly string[] QueryFilters = { "ListID", "TxnID", "FullName", "Name", "RefNumber", "AccountNumber" };
        readonly Dictionary<string, string> sessions = new Dictionary<string, string>();

        /// <summary>
        /// Connecting does nothing in this stub and both arguments are ignored, whereas the
        /// library's OpenConnection opens the connection to the desktop application.
        /// </summary>
        public void OpenConnection(string appId, string appName) { }

        /// <summary>
        /// Empty here, whereas the library's CloseConnection ends the connection opened by
        /// OpenConnection.
        /// </summary>
        public void CloseConnection() { }

        public string BeginSession(string companyFile, QBFileMode mode)
        {
            // The mode is ignored and the file is neither opened nor held for the session; it is
            // only parsed to check that it loads. Every ProcessRequest then reloads and rewrites
            // it, whereas the library opens the company file in the given mode for the whole
            // session.
            XDocument.Load(companyFile);
            string ticket = Guid.NewGuid().ToString();
            sessions[ticket] = companyFile;
            return ticket;
        }

        public Array get_QBXMLVersionsForSession(string ticket)
        {
            return sessions.ContainsKey(ticket) ? Versions : null;
        }

        public void EndSession(string ticket)
        {
            sessions.Remove(ticket);
        }

        public string ProcessRequest(string ticket, string qbxml)
        {
            string file = sessions[ticket];
            XDocument company = XDocument.Load(file);
            XElement msgs = XDocument.Parse(qbxml).Root.Element("QBXMLMsgsRq");
            XElement answers = new XElement("QBXMLMsgsRs");
            foreach (XElement rq in msgs.Elements())
            {
                XElement rs = Answer(company.Root, rq);
                answers.Add(rs);
                if ((string)msgs.Attribute("onError") == "stopOnError" && (string)rs.Attribute("statusSeverity") == "Error")
                    break;
            }
            company.Save(file);
            return "<?xml version=\"1.0\" ?>" + new XElement("QBXML", answers).ToString(SaveOptions.DisableFormatting);
        }

        static XElement Answer(XElement store, XElement rq)
        {
            string op = rq.Name.LocalName.Substring(0, rq.Name.LocalName.Length - 2);
            XElement rs = new XElement(op + "Rs", rq.Attribute("requestID"));
            if (op == "TxnVoid" || op == "TxnDel")
                return VoidOrDelete(store, rq, op, rs);
            if (op.EndsWith("Add"))
                return Add(store, rq.Elements().First(), op.Substring(0, op.Length - 3), rs);
            if (op.EndsWith("Mod"))
                return Mod(store, rq.Elements().First(), op.Substring(0, op.Length - 3), rs);
            if (op.EndsWith("Query"))
                return Query(store, rq, op.Substring(0, op.Length - 5), rs);
            return Status(rs, 3250, "This feature is not enabled or not available in this version of FenriVex.");
        }

        static XElement Add(XElement store, XElement add, string kind, XElement rs)
        {
            XElement ret = Copy(add, kind + "Ret");
            bool txn = TxnKinds.Contains(kind);
            if (!txn)
            {
                string name = (string)add.Element("Name") ?? string.Join(" ", new[] { "FirstName", "MiddleName", "LastName" }.Select(n => (string)add.Element(n)).Where(n => n != null));
                XElement parent = add.Element("ParentRef");
                string fullName = parent != null && parent.Element("FullName") != null ? (string)parent.Element("FullName") + ":" + name : name;
                if (store.Elements(kind + "Ret").Any(e => string.Equals((string)e.Element("FullName"), fullName, StringComparison.OrdinalIgnoreCase)))
                    return Status(rs, 3100, string.Format("The name \"{0}\" of the list element is already in use.", fullName));
                ret.SetElementValue("Name", name);
                ret.SetElementValue("FullName", fullName);
                if (kind == "Account" || kind == "Customer" || kind == "Vendor")
                    ret.SetElementValue("TotalBalance", Money(Dec(add.Element("OpenBalance"))));
            }
            else
            {
                decimal total = ret.Descendants().Where(e => e.Name.LocalName.EndsWith("LineRet")).Sum(e => LineAmount(e));
                decimal applied = 0;
                foreach (XElement a in ret.Elements("AppliedToTxnRet"))
                    applied += Apply(store, a);
                string field;
                if (OpenField.TryGetValue(kind, out field))
                    ret.SetElementValue(field, Money(total));
                else if (ret.Element("TotalAmount") == null && ret.Elements("AppliedToTxnRet").Any())
                    ret.SetElementValue("Amount", Money(applied));
                else if (ret.Element("TotalAmount") == null)
                    ret.SetElementValue("TotalAmount", Money(total));
                if (ret.Element("TotalAmount") != null && ret.Elements("AppliedToTxnRet").Any())
                    ret.SetElementValue("UnusedPayment", Money(Dec(ret.Element("TotalAmount")) - applied));
            }
            int id = (int)store.Attribute("NextID");
            store.SetAttributeValue("NextID", id + 1);
            ret.AddFirst(new XElement(txn ? "TxnID" : "ListID", string.Format("{0:X}-{1}", id, store.Elements().Count() + 1)), new XElement("EditSequence", 1));
            store.Add(ret);
            rs.Add(new XElement(ret));
            return Status(rs, 0, "Status OK");
        }

        // Applies a payment line to the transaction it names and fills in what the answer reports of it.
        static decimal Apply(XElement store, XElement a)
        {
            decimal paid = Dec(a.Element("PaymentAmount"));
            XElement t = store.Elements().FirstOrDefault(e => (string)e.Element("TxnID") == (string)a.Element("TxnID"));
            if (t == null)
                return paid;
            string kind = t.Name.LocalName.Substring(0, t.Name.LocalName.Length - 3);
            string field = OpenField.ContainsKey(kind) ? OpenField[kind] : "TotalAmount";
            decimal left = Dec(t.Element(field)) - paid - Dec(a.Element("DiscountAmount"));
            t.SetElementValue(field, Money(left));
            t.SetElementValue("EditSequence", (int)t.Element("EditSequence") + 1);
            a.SetElementValue("TxnType", kind);
            a.SetElementValue("RefNumber", (string)t.Element("RefNumber"));
            a.SetElementValue("Amount", Money(paid));
            a.SetElementValue("BalanceRemaining", Money(left));
            return paid;
        }

        static XElement Mod(XElement store, XElement mod, string kind, XElement rs)
        {
            XElement id = mod.Element("ListID") ?? mod.Element("TxnID");
            XElement stored = id == null ? null : store.Elements(kind + "Ret").FirstOrDefault(e => (string)e.Element(id.Name) == id.Value);
            if (stored == null)
                return Status(rs, 3120, string.Format("Object \"{0}\" specified in the request cannot be found.", (string)id));
            if ((string)stored.Element("EditSequence") != (string)mod.Element("EditSequence"))
                return Status(rs, 3200, string.Format("The provided edit sequence \"{0}\" is out-of-date.", (string)mod.Element("EditSequence")));
            foreach (XElement f in Copy(mod, null).Elements().Where(f => f.Name != id.Name && f.Name != "EditSequence"))
            {
                stored.Elements(f.Name).Remove();
                stored.Add(f);
            }
            stored.SetElementValue("EditSequence", (int)stored.Element("EditSequence") + 1);
            rs.Add(new XElement(stored));
            return Status(rs, 0, "Status OK");
        }

        static XElement Query(XElement store, XElement query, string kind, XElement rs)
        {
            List<XElement> filters = query.Elements().Where(f => QueryFilters.Contains(f.Name.LocalName)).ToList();
            List<XElement> found = store.Elements(kind + "Ret").Where(e => filters.All(f => filters.Where(g => g.Name == f.Name).Any(g => (string)e.Element(f.Name) == g.Value))).ToList();
            if (found.Count == 0)
                return Status(rs, 1, "A query request did not find a matching object in FenriVex");
            rs.Add(found.Select(e => new XElement(e)));
            return Status(rs, 0, "Status OK");
        }

        static XElement VoidOrDelete(XElement store, XElement rq, string op, XElement rs)
        {
            string type = (string)rq.Element(op + "Type");
            string txnId = (string)rq.Element("TxnID");
            XElement stored = store.Elements(type + "Ret").FirstOrDefault(e => (string)e.Element("TxnID") == txnId);
            if (stored == null)
                return Status(rs, 3120, string.Format("Object \"{0}\" specified in the request cannot be found.", txnId));
            if (op == "TxnDel")
                stored.Remove();
            else
                stored.SetElementValue("IsVoid", "true");
            rs.Add(new XElement(op + "Type", type), new XElement("TxnID", txnId));
            return Status(rs, 0, "Status OK");
        }

        // Deep copy; sub-records sent as ...Add / ...Mod come back as ...Ret.
        static XElement Copy(XElement e, string name)
        {
            string n = e.Name.LocalName;
            if (name == null && (n.EndsWith("Add") || n.EndsWith("Mod")))
                name = n.Substring(0, n.Length - 3) + "Ret";
            return new XElement(name ?? n, e.Attributes(), e.Nodes().Select(c => c is XElement ? Copy((XElement)c, null) : c));
        }

        static decimal LineAmount(XElement line)
        {
            if (line.Element("Amount") == null && line.Element("Quantity") != null)
                line.SetElementValue("Amount", Money(Dec(line.Element("Quantity")) * Dec(line.Element("Rate") ?? line.Element("Cost"))));
            return Dec(line.Element("Amount"));
        }

        static decimal Dec(XElement e)
        {
            return e == null || e.Value.Length == 0 ? 0m : decimal.Parse(e.Value, CultureInfo.InvariantCulture);
        }

        static string Money(decimal d)
        {
            return d.ToString("0.00", CultureInfo.InvariantCulture);
        }

        static XElement Status(XElement rs, int code, string message)
        {
            rs.SetAttributeValue("statusCode", code);
            rs.SetAttributeValue("statusSeverity", code >= 3000 ? "Error" : "Info");
            rs.SetAttributeValue("statusMessage", message);
            return rs;
        }
    }
}
