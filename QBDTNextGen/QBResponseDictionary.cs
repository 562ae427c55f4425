/*
 * Keeps static, process-wide lookup tables built from parsed XML responses and answers lookups on
 * them by numeric request id. ExtractAndSaveListResponseData files account, customer, employee and
 * vendor records. ExtractAndSaveInvBillResponseData files invoices, credit memos, bills and vendor
 * credits. GetCheckResponseData and PrarseJournalEntry overwrite single last-result fields. The
 * Get methods read these tables afterwards and return null or 0 for an unknown id, so a save must
 * run before the matching read. Within this class only AccountClear empties any dictionary.
 * QBResponseType separately maps a response element name to a QBRequestType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Globalization;
using Utilities;

namespace QBDTNextGen
{
    public class QBResponseDictionary
    {
        /// <summary>
        /// Maps the request id of the first response seen for an account to that response; later
        /// responses for the same account only update its BALANCE.
        /// </summary>
        private static Dictionary<uint, QBResponse> dictAccountResponse = new Dictionary<uint, QBResponse>();

        /// <summary>
        /// Maps an account number, or the FullName when the response had no number, to the request
        /// id of the first response seen for it.
        /// </summary>
        private static Dictionary<string, uint> dictAccountInfo = new Dictionary<string, uint>();

        private static Dictionary<uint, QBResponse> dictCustomerResponse = new Dictionary<uint, QBResponse>();

        private static Dictionary<uint, QBResponse> dictEmpResponse = new Dictionary<uint, QBResponse>();

        private static Dictionary<uint, QBResponse> dictVendorResponse = new Dictionary<uint, QBResponse>();

        public const string account = "account";
        public const string customer = "customer";
        private const string employee = "employee";

        /// <summary>
        /// Set whenever an AccountRet's FullName equals QBDTUtility.defaultOpenBalEquity(); it
        /// holds that response with BALANCE taken from TotalBalance, and the last such match wins.
        /// </summary>
        public static QBResponse OBEInfo = null;

        /// <summary>
        /// Clears only the two account maps; customer, employee, vendor and transaction tables, and
        /// OBEInfo, keep their contents.
        /// </summary>
        public static void AccountClear()
        {
            dictAccountResponse.Clear();
            dictAccountInfo.Clear();
        }

        /// <summary>
        /// Maps a bill's TxnID to its request id; it is filled together with billTxnIdDictionary,
        /// and only when the request id is new.
        /// </summary>
        public static Dictionary<string, uint> billReqDictionary = new Dictionary<string, uint>();
        public static Dictionary<uint, InvoiceAndBill> billTxnIdDictionary = new Dictionary<uint, InvoiceAndBill>();

        /// <summary>
        /// Maps an invoice's TxnID to its request id; a later invoice with the same TxnID replaces
        /// the stored request id.
        /// </summary>
        public static Dictionary<string, uint> InvReqDictionary = new Dictionary<string, uint>();
        public static Dictionary<uint, InvoiceAndBill> invoiceTxnIdDictionary = new Dictionary<uint, InvoiceAndBill>();
        public static Dictionary<uint, InvoiceAndBill> creditMemoTxnIdDictionary = new Dictionary<uint, InvoiceAndBill>();
        public static Dictionary<uint, InvoiceAndBill> vendorCreditTxnIdDictionary = new Dictionary<uint, InvoiceAndBill>();

        /// <summary>
        /// Replaced on every GetCheckResponseData call; it ends up null after a DepositRet or any
        /// node other than CheckRet.
        /// </summary>
        public static InvoiceAndBill checkInfo = null;
        /// <summary>
        /// Created on the first DepositRet and afterwards only appended to, so TxnIDs accumulate
        /// across calls.
        /// </summary>
        public static List<string> depositeResponseInfo = null;

        /// <summary>
        /// Replaced on every PrarseJournalEntry call; only TxnId is ever filled.
        /// </summary>
        public static InvoiceAndBill journalEntry = null;

       /// <summary>
       /// Returns 0 for an unknown account number, so a result of 0 cannot be told apart from a
       /// real request id of 0.
       /// </summary>
       public static uint GetAccountRqId(string accnum)
        {
            uint accRqId = 0;

            if (dictAccountInfo.ContainsKey(accnum))
            {
                accRqId = dictAccountInfo[accnum];
            }

            return accRqId;
        }

        public static string GetAccountFullName(uint reqId)
        {
            string fullName = null;

            if (dictAccountResponse.ContainsKey(reqId))
            {
                QBResponse qbResp = null;
                if (dictAccountResponse.TryGetValue(reqId, out qbResp))
                {
                    fullName = qbResp.FullName;
                }
            }
            
            return fullName;
        }

        /// <summary>
        /// Returns null for an unknown id; for a known account it is the AccountNumber element or,
        /// when that was missing or empty, the FullName stored in its place.
        /// </summary>
        public static string GetAccountNumber(uint reqId)
        {
            string accNum = null;

            if (dictAccountResponse.ContainsKey(reqId))
            {
                QBResponse qbResp = null;
                if (dictAccountResponse.TryGetValue(reqId, out qbResp))
                {
                    accNum = qbResp.AccountNumber;
                }
            }

            return accNum;
        }

        /// <summary>
        /// Get Account balance from FenriVex
        /// </summary>
        /// <param name="reqId"></param>
        /// <returns>
        /// Return 0 if account doesnt exist
        /// </returns>
        public static decimal GetAccountBalance(uint reqId)
        {
            decimal balance = 0.0m;

            // The entry read here belongs to the first response for the account, and later
            // duplicate responses overwrite its BALANCE.
            if (dictAccountResponse.ContainsKey(reqId))
            {
                balance = dictAccountResponse[reqId].BALANCE;
            }

            return balance;
        }

        public static string GetCustomerFullName(uint reqId)
        {
            string fullName = null;

            if (dictCustomerResponse.ContainsKey(reqId))
            {
                QBResponse qbResp = null;
                if (dictCustomerResponse.TryGetValue(reqId, out qbResp))
                {
                    fullName = qbResp.FullName;
                }
            }

            return fullName;
        }

        /// <summary>
        /// Same lookup pattern as GetCustomerFullName, but the stored name came from the employee's
        /// Name element rather than FullName.
        /// </summary>
        public static string GetEmployeeFullName(uint reqId)
        {
            string fullName = null;

            if (dictEmpResponse.ContainsKey(reqId))
            {
                QBResponse qbResp = null;
                if (dictEmpResponse.TryGetValue(reqId, out qbResp))
                {
                    fullName = qbResp.FullName;
                }
            }

            return fullName;
        }

        /// <summary>
        /// The stored vendor name also came from the Name element, and the result is null for an
        /// unknown request id.
        /// </summary>
        public static string GetVendorFullName(uint reqId)
        {
            string fullName = null;

            if (dictVendorResponse.ContainsKey(reqId))
            {
                QBResponse qbResp = null;
                if (dictVendorResponse.TryGetValue(reqId, out qbResp))
                {
                    fullName = qbResp.FullName;
                }
            }

            return fullName;
        }

        /// <summary>
        /// Returns the live shared dictionary, not a copy, so changes made through it affect every
        /// lookup above; any type other than the four list add types yields null.
        /// </summary>
        public static Dictionary<uint, QBResponse> GetlistResponseDictionary(QBRequestType type)
        {
            Dictionary<uint, QBResponse> dictResponse = null;

            switch (type)
            {
                case QBRequestType.QBDT_ACCOUNTAddRs:
                    dictResponse = dictAccountResponse;
                    break;
                case QBRequestType.QBDT_CUSTOMERADDRS:
                    dictResponse = dictCustomerResponse;
                    break;
                case QBRequestType.QBDT_EMPLOYEEADDRS:
                    dictResponse = dictEmpResponse;
                    break;
                case QBRequestType.QBDT_VENDORADDRS:
                    dictResponse = dictVendorResponse;
                    break;
                default:
                    break;
            }

            return dictResponse;
        }

        /// <summary>
        /// Builds one QBResponse from an AccountRet, CustomerRet, EmployeeRet or VendorRet node and
        /// files it under the numeric request id. Any other node name stores nothing. Every
        /// exception inside is swallowed by the outer catch without logging.
        /// </summary>
        public static void ExtractAndSaveListResponseData(XmlNode node, string requestId)
        {
            try
            {
                QBResponse response = new QBResponse();

                uint rqstId = 0;
                // A requestId that is not a uint, such as "abc" or "-1", is logged and nothing is
                // stored.
                if (!uint.TryParse(requestId, out rqstId))
                {
                    // Error while parsing Request Id
                    Logger.LoggerInstance.LogMessage(string.Format("###Invaild Response,Error Request ID not found {0}", node.OuterXml), Logger.MsgType.Error);
                    return;
                }

                // ListID and EditSequence are required; if either element is missing, the
                // resulting exception is caught by the outer catch and the record is dropped
                // without a log entry.
                response.ListId = node.SelectSingleNode("ListID").InnerText;
                response.EditSequence = node.SelectSingleNode("EditSequence").InnerText;

                // AccountNumber is optional; when the element is absent the field stays null.
                try
                {
                    XmlNode accNumNode = node.SelectSingleNode("AccountNumber");
                    if (accNumNode != null)
                    {
                        response.AccountNumber = accNumNode.InnerText;
                    }
                }
                catch (Exception)
                {

                }

                if (node.Name.Equals("AccountRet"))
                {
                    // For Account Response
                    response.FullName = node.SelectSingleNode("FullName").InnerText;
                    // Accounts without a number are keyed by FullName so they still get a
                    // dictAccountInfo entry.
                    if (QBDTUtility.isStrNullOrEmpty(response.AccountNumber))
                    {
                        response.AccountNumber = response.FullName;
                    }
                    // Example: the first response for account "1000" arrives with request id 5, so
                    // dictAccountInfo["1000"] = 5 and dictAccountResponse[5] holds it. A later
                    // response for "1000" with id 9 resolves accNumRqstId to 5, so only entry 5's
                    // BALANCE is updated and id 9 gets no entry.
                    uint accNumRqstId =rqstId;
                    if (dictAccountInfo.ContainsKey(response.AccountNumber))
                    {
                        accNumRqstId = dictAccountInfo[response.AccountNumber];
                    }
                    else
                    {
                        dictAccountInfo.Add(response.AccountNumber, rqstId);
                    }
                    // The first branch stores new accounts. The second branch covers a repeat of a
                    // known account: it reads TotalBalance without a null check, so a missing
                    // element throws and the outer catch drops the update.
                    if (!dictAccountResponse.ContainsKey(accNumRqstId))
                    {
                        dictAccountResponse.Add(rqstId, response);
                    }
                    else if (dictAccountResponse.ContainsKey(accNumRqstId))
                    {
                        // Maintain only 1 Account Info (inorder to avoid 3232 error:ListId and EditSequence missing for sub account original request Id is get overridden)
                        string balance = node.SelectSingleNode("TotalBalance").InnerText;
                        if (!QBDTUtility.isStrNullOrEmpty(balance))
                        {
                            decimal amount = 0.0m;
                            // NumberStyles.Number with InvariantCulture reads "1,250.75" as
                            // 1250.75; text that fails to parse leaves amount at 0, and that 0 is
                            // still written to BALANCE.
                            decimal.TryParse(balance, NumberStyles.Number, CultureInfo.InvariantCulture, out amount);
                            dictAccountResponse[accNumRqstId].BALANCE = amount;
                        }
                    }

                    // OBEInfo points at this freshly built response, which for a repeated account
                    // is not the object kept in dictAccountResponse.
                    if (response.FullName == QBDTUtility.defaultOpenBalEquity())
                    {
                        // Open Balance Equity
                        OBEInfo = response;

                        string OBEbalance = node.SelectSingleNode("TotalBalance").InnerText;
                        if (!QBDTUtility.isStrNullOrEmpty(OBEbalance))
                        {
                            decimal OBEamount = 0.0m;
                            decimal.TryParse(OBEbalance, NumberStyles.Number, CultureInfo.InvariantCulture, out OBEamount);
                            OBEInfo.BALANCE = OBEamount;
                        }
                    }
                }
                else if (node.Name.Equals("CustomerRet"))
                {
                    // Customer Response
                    response.FullName = node.SelectSingleNode("FullName").InnerText;

                    // Add throws for a request id already present; the outer catch swallows it, so
                    // the first customer stored under that id stays.
                    dictCustomerResponse.Add(rqstId, response);
                }
                else if (node.Name.Equals("EmployeeRet"))
                {
                    // Employee Response
                    response.FullName = node.SelectSingleNode("Name").InnerText;

                    // Dictionary.Add again means a duplicate request id keeps the earlier
                    // employee; the same holds for vendors below.
                    dictEmpResponse.Add(rqstId, response);
                }
                else if (node.Name.Equals("VendorRet"))
                {
                    // Vendor Response
                    response.FullName = node.SelectSingleNode("Name").InnerText;

                    dictVendorResponse.Add(rqstId, response);
                }
            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// This getter and the three that follow return null when the request id has no stored
        /// entry.
        /// </summary>
        public static InvoiceAndBill GetBillInfo(uint reqId)
        {
            InvoiceAndBill billinfo = null;
            if (billTxnIdDictionary.ContainsKey(reqId))
            {
                billinfo = billTxnIdDictionary[reqId];
            }
            return billinfo;
        }

        public static InvoiceAndBill GetInvoiceInfo(uint reqId)
        {
            InvoiceAndBill invoiceinfo = null;
            if (invoiceTxnIdDictionary.ContainsKey(reqId))
            {
                invoiceinfo = invoiceTxnIdDictionary[reqId];
            }
            return invoiceinfo;
        }

        public static InvoiceAndBill GetCreditMemoInfo(uint reqId)
        {
            InvoiceAndBill memoinfo = null;
            if (creditMemoTxnIdDictionary.ContainsKey(reqId))
            {
                memoinfo = creditMemoTxnIdDictionary[reqId];
            }
            return memoinfo;
        }

        public static InvoiceAndBill GetVendorCreditTxndId(uint reqId)
        {
            InvoiceAndBill vendcrinfo = null;
            if (vendorCreditTxnIdDictionary.ContainsKey(reqId))
            {
                vendcrinfo = vendorCreditTxnIdDictionary[reqId];
            }
            return vendcrinfo;
        }

       /// <summary>
       /// Parses one transaction node into an InvoiceAndBill and files it by request id. Invoices
       /// and credit memos are handled in the first branch, and bills and vendor credits in the
       /// second. Nodes with any other name are ignored.
       /// </summary>
       public static void ExtractAndSaveInvBillResponseData(XmlNode node, string requestId)
       {
            if (node.Name.Equals("InvoiceRet") || node.Name.Equals("CreditMemoRet"))
            {
                // Invoice and Credit Memo response
                try
                {
                    InvoiceAndBill invoiceInfo = new InvoiceAndBill();
                    uint reqId = 0;
                    // If requestId is not a uint, reqId stays 0 and the record is still stored
                    // under 0, unlike the list path, which drops such records.
                    if (uint.TryParse(requestId, out reqId))
                    {
                        invoiceInfo.reqId = reqId;
                    }
                    // Each optional element is read in its own try, so one missing element does
                    // not stop the others; a missing element leaves its field null.
                    try
                    {
                        invoiceInfo.refNumber = node.SelectSingleNode("RefNumber").InnerText;
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        invoiceInfo.name = node.SelectSingleNode("CustomerRef").SelectSingleNode("FullName").InnerText;
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        invoiceInfo.account = node.SelectSingleNode("ARAccountRef").SelectSingleNode("FullName").InnerText;
                    }
                    catch (Exception)
                    {
                    }
                    // refNumber and name are set to empty strings when missing, but account is not
                    // and may remain null.
                    if (string.IsNullOrEmpty(invoiceInfo.refNumber))
                    {
                        invoiceInfo.refNumber = "";
                    }
                    if (string.IsNullOrEmpty(invoiceInfo.name))
                    {
                        invoiceInfo.name = "";
                    }
                    // Invoices use BalanceRemaining and credit memos use CreditRemaining. A
                    // missing element throws and is logged by the catch below, while text that
                    // fails to parse leaves amount at 0.
                    if (node.Name.Equals("InvoiceRet"))
                    {
                        decimal.TryParse(node.SelectSingleNode("BalanceRemaining").InnerText, NumberStyles.Number, CultureInfo.InvariantCulture, out invoiceInfo.amount);
                    }
                    else
                    {
                        decimal.TryParse(node.SelectSingleNode("CreditRemaining").InnerText, NumberStyles.Number, CultureInfo.InvariantCulture, out invoiceInfo.amount);
                    }

                    // Valid only non zero amount transactions
                    if (invoiceInfo.amount == 0.0m)
                    {
                        return;
                    }
                    // TxnID is required; if the element is absent, the exception is logged and
                    // nothing is stored.
                    string txndId = node.SelectSingleNode("TxnID").InnerText;
                    invoiceInfo.TxnId = txndId;

                    // Invoices overwrite, so a repeated request id or TxnID replaces the earlier
                    // entry and the latest response wins in both maps.
                    if (node.Name.Equals("InvoiceRet"))
                    {
                        if (!invoiceTxnIdDictionary.ContainsKey(invoiceInfo.reqId))
                        {
                            invoiceTxnIdDictionary.Add(invoiceInfo.reqId, invoiceInfo);
                        }
                        else
                        {
                            invoiceTxnIdDictionary[invoiceInfo.reqId] = invoiceInfo;
                        }

                        if(!InvReqDictionary.ContainsKey(invoiceInfo.TxnId))
                        {
                            InvReqDictionary.Add(invoiceInfo.TxnId, invoiceInfo.reqId);
                        }
                        else
                        {
                            InvReqDictionary[invoiceInfo.TxnId] = invoiceInfo.reqId;
                        }
                    }
                    else
                    {
                        // Credit memos keep the first entry for a request id and only log later
                        // ones.
                        if (!creditMemoTxnIdDictionary.ContainsKey(invoiceInfo.reqId))
                        {
                            creditMemoTxnIdDictionary.Add(invoiceInfo.reqId, invoiceInfo);
                        }
                        else
                        {
                            Logger.LoggerInstance.LogMessage(string.Format("###Error, Invoice alredy exit {0}, and response {1}", txndId, node.OuterXml), Logger.MsgType.Error);
                        }
                    }
                    

                }
                catch (Exception ey)
                {
                    Logger.LoggerInstance.LogMessage(string.Format("###Error, failed to parse invoice response error code {0}, and response {1}", ey.Message, node.OuterXml), Logger.MsgType.Error);
                }
            }
            else if (node.Name.Equals("BillRet") || node.Name.Equals("VendorCreditRet"))
            {
                // Bill response
                try
                {
                    InvoiceAndBill billInfo = new InvoiceAndBill();

                    uint reqId = 0;
                    if (uint.TryParse(requestId, out reqId))
                    {
                        billInfo.reqId = reqId;
                    }
                    try
                    {
                        billInfo.refNumber = node.SelectSingleNode("RefNumber").InnerText;
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        billInfo.name = node.SelectSingleNode("VendorRef").SelectSingleNode("FullName").InnerText;
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        billInfo.account = node.SelectSingleNode("APAccountRef").SelectSingleNode("FullName").InnerText;
                    }
                    catch (Exception)
                    {
                    }
                    if (string.IsNullOrEmpty(billInfo.refNumber))
                    {
                        billInfo.refNumber = "";
                    }
                    if (string.IsNullOrEmpty(billInfo.name))
                    {
                        billInfo.name = "";
                    }
                    // Unlike invoices, there is no zero-amount filter here, so a bill or vendor
                    // credit with an amount of 0 is still stored.
                    if (node.Name.Equals("BillRet"))
                    {
                        decimal.TryParse(node.SelectSingleNode("AmountDue").InnerText, NumberStyles.Number, CultureInfo.InvariantCulture, out billInfo.amount);
                    }
                    else
                    {
                        decimal.TryParse(node.SelectSingleNode("CreditAmount").InnerText, NumberStyles.Number, CultureInfo.InvariantCulture, out billInfo.amount);
                    }
                    // A missing TxnID or amount element throws, and the empty catch at the end
                    // drops the record without logging.
                    billInfo.TxnId = node.SelectSingleNode("TxnID").InnerText;
                    if (node.Name.Equals("BillRet"))
                    {
                        // Bills keep the first entry per request id and also record TxnID to
                        // request id; later responses for the same request id are only logged.
                        if (!billTxnIdDictionary.ContainsKey(billInfo.reqId))
                        {
                            billTxnIdDictionary.Add(billInfo.reqId, billInfo);
                            billReqDictionary.Add(billInfo.TxnId, billInfo.reqId);
                        }
                        else
                        {
                            Logger.LoggerInstance.LogMessage(string.Format("###Error, bill alredy exit {0}, and response {1}", billInfo.TxnId, node.OuterXml), Logger.MsgType.Error);
                        }
                    }
                    else
                    {
                        // Vendor credits get no TxnID map, only the request id entry, and
                        // duplicates are logged.
                        if (!vendorCreditTxnIdDictionary.ContainsKey(billInfo.reqId))
                        {
                            vendorCreditTxnIdDictionary.Add(billInfo.reqId, billInfo);
                        }
                        else
                        {
                            Logger.LoggerInstance.LogMessage(string.Format("###Error, bill alredy exit {0}, and response {1}", billInfo.TxnId, node.OuterXml), Logger.MsgType.Error);
                        }
                    }
                    
                }
                catch (Exception)
                {
                }

            }
       }

        public static void GetCheckResponseData(XmlNode node, string requestId)
        {
            // Reset first, so a call with any node other than CheckRet leaves checkInfo null.
            checkInfo = null;

            InvoiceAndBill inb = null;

            if (node.Name.Equals("CheckRet"))
            {
                inb = new InvoiceAndBill();

                uint reqId = 0;
                if (uint.TryParse(requestId, out reqId))
                {
                    inb.reqId = reqId;
                }

                try
                {
                    inb.refNumber = node.SelectSingleNode("RefNumber").InnerText;
                }
                catch (Exception)
                {
                }
                try
                {
                    inb.name = node.SelectSingleNode("PayeeEntityRef").SelectSingleNode("FullName").InnerText;
                }
                catch (Exception)
                {
                }
                try
                {
                    // The account comes from the first ExpenseLineRet's AccountRef, falling back
                    // to a top-level AccountRef. If both are missing, the outer catch also skips
                    // reading Amount, so amount stays 0.
                    try
                    {
                        inb.account = node.SelectSingleNode("ExpenseLineRet").SelectSingleNode("AccountRef").SelectSingleNode("FullName").InnerText;
                    }
                    catch (Exception)
                    {
                        inb.account = node.SelectSingleNode("AccountRef").SelectSingleNode("FullName").InnerText;
                    }

                    decimal amount = 0.0m;
                    decimal.TryParse(node.SelectSingleNode("Amount").InnerText, NumberStyles.Number, CultureInfo.InvariantCulture, out amount);
                    inb.amount = amount;
                }
                catch (Exception)
                {
                }
                // TxnID is read outside any try, so if it is missing the exception leaves the
                // method and checkInfo stays null from the reset above.
                string txnId = node.SelectSingleNode("TxnID").InnerText;
                inb.TxnId = txnId;
            }
            else if (node.Name.Equals("DepositRet"))
            {
                // Created lazily on the first deposit and never cleared in this class.
                if (depositeResponseInfo == null)
                {
                    depositeResponseInfo = new List<string>();
                }
                try
                {
                    string txnId = node.SelectSingleNode("TxnID").InnerText;

                    // Empty TxnIDs are skipped, so the list holds only non-empty ids.
                    if (!QBDTUtility.isStrNullOrEmpty(txnId))
                        depositeResponseInfo.Add(txnId);
                }
                catch (Exception)
                {
                }
            }
            // For DepositRet, inb is still null here, so deposits never set checkInfo.
            checkInfo = inb;
        }

        public static void PrarseJournalEntry(XmlNode node, string requestId)
        {
            journalEntry = null;

            // journalEntry is created before TxnID is read, so a missing TxnID throws with
            // journalEntry non-null and its TxnId null.
            if (node.Name.Equals("JournalEntryRet"))
            {
                journalEntry = new InvoiceAndBill();
                journalEntry.TxnId = node.SelectSingleNode("TxnID").InnerText;
            }
        }
    }

    public class QBResponseType
    {
        /// <summary>
        /// Does an exact, case-sensitive match on the response element name; any other string,
        /// including null, returns QBDT_NONE.
        /// </summary>
        public QBRequestType GetResponseType(string response)
        {
            QBRequestType reqType = QBRequestType.QBDT_NONE;
            switch (response)
            {
                case "AccountAddRs":
                    reqType = QBRequestType.QBDT_ACCOUNTAddRs;
                    break;
                case "EmployeeAddRs":
                     reqType = QBRequestType.QBDT_EMPLOYEEADDRS;
                    break;
                case "CustomerAddRs":
                     reqType = QBRequestType.QBDT_CUSTOMERADDRS;
                    break;
                case "VendorAddRs":
                     reqType = QBRequestType.QBDT_VENDORADDRS;
                    break;
                case "CreditMemoAddRs":
                     reqType = QBRequestType.QBDT_CREDITMEMOADDRS;
                     break;
                case "VendorCreditAddRs":
                     reqType = QBRequestType.QBDT_VENDORCREDITADDRS;
                     break;
                case "InvoiceAddRs":
                     reqType = QBRequestType.QBDT_INVOICEADDRS;     
                     break;
                case "BillAddRs":
                    reqType = QBRequestType.QBDT_BILLADDRS;
                     break;
                case "CheckAddRs":
                     reqType = QBRequestType.QBDT_CHECKADDRS;
                     break;
                case "DepositAddRs":
                     reqType = QBRequestType.QBDT_DEPOSITADDRS;
                     break;
                case "ReceivePaymentAddRs":
                     reqType = QBRequestType.QBDT_RECEIVEPAYMENTADDRS;
                     break;
            case "ReceivePaymentModRs":
                     reqType = QBRequestType.QBDT_RECEIVEPAYMENTMODRS;
                     break;
            case "BillPaymentCheckAddRs":
                     reqType = QBRequestType.QBDT_BILLPAYMENTCHECKADDRS;
                     break;
                default:
                     reqType = QBRequestType.QBDT_NONE;
                     break;
            }
            return reqType;
        }
    }
}
