/*
 * Converts purchase records into bill-add requests on the shared SDK request queue, and tracks
 * each bill so later payment processing can find it and draw down its balance.
 * ProcessBillAddRequest calls CreateBillAddRq. That method resolves the vendor and payables
 * account, records the bill under the posting order of its first line, and fills item and expense
 * lines through GetExpAndItemLines. The request counter, posting-order map and void list are
 * static, so every instance of a run shares one numbering. GetBillTxnId and UpdateTxnIdDicitionary
 * read and change bill data that QBResponseDictionary holds by request id. SetVoidBill and
 * processPendingVoidInvoice issue voids for the ids in the void list.
 */
using System;
using System.Collections.Generic;
using QBDTNextGen.schema;
using PeachTreeNextGen;
using QBDTNextGen.QBDTRequestCreator;
using QBDTNextGen;
using Utilities;
using QBDTNextGen.Peachtree;
using static Utilities.UserErrorLogCSVFileWriter;


namespace QBDTNextGen.Peachtree
{
    class BillRq
    {
         #region private member and method

        /// <summary>
        /// Starts at 1 and is advanced before the vendor checks, so a bill dropped for a missing
        /// vendor still uses up an id and the sequence can have gaps. Because ids start at 1, the
        /// value 0 can mean "not found" in SetVoidBill.
        /// </summary>
        private static uint reqID = 1;
        /// <summary>
        /// Holds the payables account name of the first bill that carries an AP account number;
        /// later bills never replace it.
        /// </summary>
        private static string apaccount = null;
        public static string default_bill = "PT_Bill";
        private static int emptyBillNoCount = 0;
        private static uint txnIdCount = 0;
        /// <summary>
        /// Request ids of bills whose source has trxVoidedBy &gt; 0. SetVoidBill reads this list
        /// and processPendingVoidInvoice empties it.
        /// </summary>
        private static List<uint> voidInvList = new List<uint>();
        // key is the posting order of the transactino and the value is billinformation
        private static Dictionary<long, transInfo> billNumberDict = new Dictionary<long, transInfo>();

        private List<BillAddRq> billRqList;
        // xml version from the config file should be used to check before assing any value to class that is avaiable with parent version
        private string qbXMLver = "";

        /// <summary>
        /// Stays null until a bill with an AP account number has been created.
        /// </summary>
        public static string APAccount { get { return apaccount; } }
        // constrcutor of the class
        public BillRq(string xmlver)
        {
            qbXMLver = xmlver;
            billRqList = new List<BillAddRq>();
        }

        /// <summary>
        /// Builds one bill request and queues it. It returns without queuing when there are no
        /// distribution lines, no vendor, or no converted vendor name.
        /// </summary>
        private void CreateBillAddRq(Purchase pPur)
        {
            // if no journal line then ignore posting
            if(pPur.numOfDist <= 0)
                return;

            BillAddRq bill = new BillAddRq();

            // The id is assigned and the counter advanced here, before any validation. For
            // example, reqID 5 gives this bill id 5 and leaves 6 for the next bill even if this
            // one is dropped below.
            bill.reqId = reqID;
            bill.billAdd = new BillAdd();
            reqID = reqID + 1;

            // get vendor name
            if (pPur.vendorId == null)
            {
                string errormsg = string.Format("###Error, Invaild vendor ID ");
                Utilities.Logger.LoggerInstance.LogMessage(errormsg, Utilities.Logger.MsgType.ErrorMessage);
                return;
            }

            bill.billAdd.vendorRef = new TypeRef();
            // A null name means the vendor has no converted counterpart, so the bill is skipped.
            bill.billAdd.vendorRef.fname = VendorsRq.GetVendorQBName(pPur.vendorId.VendorId);
            if (bill.billAdd.vendorRef.fname == null)
            {
                string venderId = "";
                if (pPur.vendorId != null)
                    venderId = pPur.vendorId.VendorId;
                string errormsg = string.Format("###Error, failed to find vendor name {0} ", venderId);
                Utilities.Logger.LoggerInstance.LogMessage(errormsg, Utilities.Logger.MsgType.ErrorMessage);
                return;
            }

            // A voided bill is still queued. Its id is kept so the void can be issued once a TxnId
            // for it exists.
            if (pPur.trxVoidedBy > 0)
            {
                voidInvList.Add(bill.reqId);
            }

            if ((pPur.apAccountNo != null))
            {
                bill.billAdd.apaAccRef = new TypeRef();
                // When the given account is not of type AccountsPayable, the default AP account id
                // is mapped instead. An empty mapped name falls back to
                // AccountsRq.GetAnyARAccount.
                string accType = AccountsRq.GetAccountType(pPur.apAccountNo.AccountNo);
                if (accType != "AccountsPayable")
                {
                    bill.billAdd.apaAccRef.fname = PTUtility.GetARAPAccountNames(AccountsRq.APAccountId, ACCOUNT_TYPE.ACCOUNT_TYPE_ACCOUNTPAYABLE);
                }
                else
                {
                    bill.billAdd.apaAccRef.fname = PTUtility.GetARAPAccountNames(pPur.apAccountNo.AccountNo, ACCOUNT_TYPE.ACCOUNT_TYPE_ACCOUNTPAYABLE);
                }
                if (QBDTUtility.isStrNullOrEmpty(bill.billAdd.apaAccRef.fname))
                    bill.billAdd.apaAccRef.fname = AccountsRq.GetAnyARAccount();

                if (apaccount == null)
                {
                    apaccount = bill.billAdd.apaAccRef.fname;
                }
            }
            else
            {
                // Without an AP account number the default AP account is used, and apaccount is
                // not set on this path.
                bill.billAdd.apaAccRef = new TypeRef();
                bill.billAdd.apaAccRef.fname = PTUtility.GetARAPAccountNames(AccountsRq.APAccountId, ACCOUNT_TYPE.ACCOUNT_TYPE_ACCOUNTPAYABLE);
            }

            if (pPur.date != null && pPur.date.ShortDateTime != null)
            {
                // DateTime.Parse uses the current culture and throws on text it cannot read. That
                // exception reaches ProcessBillAddRequest, and the bill is not queued. Under
                // en-US, "3/5/2020" becomes "2020-03-05".
                bill.billAdd.txnDate = DateTime.Parse(pPur.date.ShortDateTime).ToString("yyyy-MM-dd");
            }

            if (pPur.dueDate != null && pPur.dueDate.ShortDateTime != null)
            {
                bill.billAdd.dueDate = DateTime.Parse(pPur.dueDate.ShortDateTime).ToString("yyyy-MM-dd");
            }

            // The invoice number passes through GetProperString with a limit of 20 twice before it
            // becomes the reference number.
            string refnum = QBDTUtility.GetProperString(pPur.invNumber,20);
            bill.billAdd.refNum = QBDTUtility.GetProperString(refnum,20);



            // The key is the posting order of the first purchase line. For a duplicate posting
            // order the first bill's entry is kept. The entry is added before the lines are built,
            // so it stays even if line building throws and the bill is never queued.
            if (!billNumberDict.ContainsKey(pPur.purLineList[0].postorder))

                billNumberDict.Add(pPur.purLineList[0].postorder, new transInfo(bill.reqId, bill.billAdd.refNum, pPur.cashAmount));

            // Both lists exist so GetExpAndItemLines can fill them. Any list left empty is set to
            // null so that kind of line is left out of the request.
            bill.billAdd.expLineAdd = new List<ExpenseLineAdd>();
            bill.billAdd.itemLineAdd = new List<ItemLineAdd>();

            GetExpAndItemLines(pPur, bill.billAdd.expLineAdd, bill.billAdd.itemLineAdd);
            // since no valid lines are added and remove entire item lines
            if (bill.billAdd.itemLineAdd.Count < 1)
                bill.billAdd.itemLineAdd = null;

            if (bill.billAdd.expLineAdd.Count < 1)
                bill.billAdd.expLineAdd = null;

            // Queued for a later batch send, not sent now.
            PeachtreeConversion.sdkRq.AddDataToRequestQueue<BillAddRq>(bill);

        }

        /// <summary>
        /// Turns each purchase line into an item line when it has an item id, otherwise into an
        /// expense line. Negative lines on a non-voided bill that has an AP account, a vendor and a
        /// GL account also produce a separate general journal entry.
        /// </summary>
        private void GetExpAndItemLines(Purchase pPur, List<ExpenseLineAdd> expLineAdd, List<ItemLineAdd> itemLineAdd)
        {
            if (itemLineAdd == null || expLineAdd == null)
            {
                string msg = string.Format("### input expence line or item line add is empty ");
                Utilities.Logger.LoggerInstance.LogMessage(msg, Utilities.Logger.MsgType.InfoMessage);
                return;
            }
            // adding credits into fenrivex as journal entry             
            string dueDate;
            GeneralJournalRq gL;
            foreach (PurchaseJournalLine pl in pPur.purLineList)
            {   // convert credits to bill -ve amount into journal entry
                // only for bill transactions and not for bill void trxvoidby=0
                // -ve amount lines only convert as journal entry
                if ((pl.ptAmout < 0.0m) && (pPur.trxVoidedBy == 0) && (pPur.apAccountNo != null && pPur.apAccountNo.AccountNo != null) && (pPur.vendorId != null && pPur.vendorId.VendorId != null) && (pl.glAccount != null))
                {
                    // The journal date is the bill's due date, or today when the due date is
                    // missing.
                    dueDate = pPur.dueDate != null && pPur.dueDate.ShortDateTime != null ? DateTime.Parse(pPur.dueDate.ShortDateTime).ToString("yyyy-MM-dd") : DateTime.Now.ToString("yyyy-MM-dd");
                    gL = new GeneralJournalRq(qbXMLver);

                    // The journal entry pairs the AP account name and vendor name with the line's
                    // GL account name, and uses pl.amount rather than ptAmout.
                    gL.GenrateGeneralJournalEntry(AccountsRq.GetQBAccountName(pPur.apAccountNo.AccountNo), VendorsRq.GetVendorQBName(pPur.vendorId.VendorId), AccountsRq.GetQBAccountName(pl.glAccount.AccountNo),
                        dueDate, pPur.invNumber, pl.amount);
                }
                String expenseAccount = null;
                if (pl.glAccount != null)
                {
                    // A GL account of receivable or payable type is mapped as an expense account,
                    // with the default expense name when the mapping is empty. Any other type uses
                    // its converted account name.
                    String ractName = PTUtility.GetAccountTypeInfo(pl.glAccount.AccountNo);
                    expenseAccount = pl.glAccount.AccountNo;
                    if ((ractName == "AccountsReceivable") || (ractName == "AccountsPayable"))
                    {
                        expenseAccount = PTUtility.GetARAPAccountNames(pl.glAccount.AccountNo, ACCOUNT_TYPE.ACCOUNT_TYPE_EXPENSE);
                        if (QBDTUtility.isStrNullOrEmpty(expenseAccount))
                            expenseAccount = QBDTUtility.defaultExpense();
                    }
                    else
                    {
                        expenseAccount = AccountsRq.GetQBAccountName(pl.glAccount.AccountNo);
                    }
                }
                //For Item Lines
                if ((pl.itemId != null) && !(QBDTUtility.isStrNullOrEmpty(pl.itemId.IDName)))
                {
                    ItemLineAdd itemAdd = new ItemLineAdd();

                    itemAdd.desc = pl.Description;
                    // Quantity is rounded to 5 places and amount to 2, while cost is left as is.
                    // Decimal.Round uses banker's rounding, so 2.345 becomes 2.34 and 1.234567
                    // becomes 1.23457.
                    itemAdd.quantity = Decimal.Round(pl.quantity,5);
                    itemAdd.cost = pl.unitPrice;
                    itemAdd.amount = Decimal.Round(pl.amount, 2);
                    // if there is account then this value will not set since item already assigned to account
                    // number if item is not set in from id field then this will be assigned 
                    if (pl.glAccount != null)
                    {
                        // The override account is set only when the line has a GL account;
                        // otherwise the item's own account applies.
                        itemAdd.overItemAccRef = new TypeRef();
                        itemAdd.overItemAccRef.fname = expenseAccount;
                    }
                    itemLineAdd.Add(itemAdd);
                }
                else
                {
                    ExpenseLineAdd expAdd = new ExpenseLineAdd();
                    // This value is overwritten at once by the rounded amount.
                    expAdd.amount = pl.amount;
                    expAdd.amount = Decimal.Round(pl.amount, 2);
                    // Each negative expense line writes its own entry to the user error log.
                    if (pl.ptAmout < 0.0m)
                    {
                        userLog(pPur, pl.ptAmout, String.Format("FenriVex Desktop does not accept {0} (-ve) amount bill:, so this bill converted and imported as +ve bill amount", pl.ptAmout));
                    }

                    if (pl.glAccount != null)
                    {
                        expAdd.accRef = new TypeRef();
                        expAdd.accRef.fname = expenseAccount;
                    }
                    expAdd.memo = pl.Description;

                    expLineAdd.Add(expAdd);
                }
            }
        }

        #endregion

        #region public method

        /// <summary>
        /// Exceptions are logged with the invoice number and swallowed, so one bad purchase does
        /// not stop the run. Progress is reported only on success, and it passes reqID, which is
        /// the next id to be assigned.
        /// </summary>
        public void ProcessBillAddRequest(Purchase pPur)
        {
            try
            {
                CreateBillAddRq(pPur);
                PeachtreeConversion.SendStatus("Bill", reqID, pPur.totalCount);
            }
            catch (Exception ex)
            {
                string errormsg = string.Format("###Error, failed to convert bill {0} : {1}", pPur != null ? pPur.invNumber : "", ex.Message);
                Utilities.Logger.LoggerInstance.LogMessage(errormsg, Utilities.Logger.MsgType.ErrorMessage);
            }

        }

        /// <summary>
        /// Finds the bill recorded under postOrder and returns its TxnId only while its remaining
        /// amount is above zero. It sets apaAccount and dueamount, then lowers the remaining amount
        /// by the payment. For example, a remaining 100 and a payment of -30 give dueamount 100 and
        /// leave 70. A payment larger than the balance can drive the balance below zero. When no
        /// bill is found it returns null and leaves apaAccount unchanged.
        /// </summary>
        public static string GetBillTxnId(long postOrder, string refnumber, decimal amount, ref string apaAccount, out decimal dueamount)
        {
            string txnId = null;
            uint reqId = 0;
            dueamount = 0.0m;
            if (amount < 0.0m)
                amount *= -1;

            if (billNumberDict.ContainsKey(postOrder))
            {
                reqId = billNumberDict[postOrder].reqId;
                InvoiceAndBill binfo = QBResponseDictionary.GetBillInfo(reqId);
                if (binfo != null && QBResponseDictionary.billTxnIdDictionary[reqId].amount > 0.0m)
                {
                    txnId = binfo.TxnId;
                    apaAccount = binfo.account;
                    dueamount = QBResponseDictionary.billTxnIdDictionary[reqId].amount;
                    QBResponseDictionary.billTxnIdDictionary[reqId].amount -= amount;
                }
            }

            if (txnId == null)
                Utilities.Logger.LoggerInstance.LogMessage(String.Format("Failed to find TxnId : {0}", refnumber), Utilities.Logger.MsgType.InfoMessage);

            return txnId;
        }

        /// <summary>
        /// Maps the TxnId back to its request id and overwrites the stored balance. When the
        /// balance is zero or less, the bill is voided if it is in the void list and then removed
        /// from both dictionaries. All exceptions are swallowed silently.
        /// </summary>
        public static void UpdateTxnIdDicitionary(string refnumber, string custname, string txnId, decimal BalanceRemaining)
        {
            try
            {
                if (txnId != null && QBResponseDictionary.billReqDictionary.ContainsKey(txnId))
                {
                    uint requstId = QBResponseDictionary.billReqDictionary[txnId];
                    QBResponseDictionary.billTxnIdDictionary[requstId].amount = BalanceRemaining;
                    if (BalanceRemaining <= 0.0m)
                    {
                        // Must run before the Remove below, because SetVoidBill reads the TxnId
                        // from billTxnIdDictionary.
                        SetVoidBill(requstId);
                        Utilities.Logger.LoggerInstance.LogMessage(String.Format("Bill removed from the dicitionary taxnId: {0}  cutmernmae : {1} refference number {2}",
                        txnId, QBResponseDictionary.billTxnIdDictionary[requstId].name, QBResponseDictionary.billTxnIdDictionary[requstId].refNumber), Utilities.Logger.MsgType.FileOnly);
                        QBResponseDictionary.billTxnIdDictionary.Remove(requstId);
                        long postingOrder = 0;
                        // This is a linear search by request id. An entry whose posting order is 0
                        // is never removed, because of the > 0 check.
                        foreach (KeyValuePair<long, transInfo> pair in billNumberDict)
                        {
                            if (pair.Value.reqId == requstId)
                            {
                                postingOrder = pair.Key;
                                break;
                            }
                        }
                        if (postingOrder > 0 && billNumberDict.ContainsKey((postingOrder)))
                            billNumberDict.Remove(postingOrder);
                    }

                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// List.Find returns 0 when no id matches, and ids start at 1, so 0 means the bill was not
        /// marked void.
        /// </summary>
        private static void SetVoidBill(uint requestId)
        {
            try
            {
                uint rid = voidInvList.Find(delegate(uint id) { return id == requestId; });
                if (rid > 0 && QBResponseDictionary.billTxnIdDictionary.ContainsKey(rid))
                {
                    TxnVoidRqCreator txn = new TxnVoidRqCreator(PeachtreeConversion.qbXMLMaxVer);
                    txn.SetTxnVoid(TxnVoidType.Bill, QBResponseDictionary.billTxnIdDictionary[rid].TxnId);
                    txn.PushTxnVoid(ref PeachtreeConversion.qbReqProcessor);
                }

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Collects voids for all listed bills into one creator and pushes them together. Ids
        /// without response data are skipped. On cancellation it stops adding ids but still pushes
        /// what it has, then clears the list, so the rest are dropped.
        /// </summary>
        public static void processPendingVoidInvoice()
        {
            TxnVoidRqCreator txn = new TxnVoidRqCreator(PeachtreeConversion.qbXMLMaxVer);
            foreach (uint rid in voidInvList)
            {
                if (!ConversionData.CancelConversion)
                {
                    if (QBResponseDictionary.billTxnIdDictionary.ContainsKey(rid))
                        txn.SetTxnVoid(TxnVoidType.Bill, QBResponseDictionary.billTxnIdDictionary[rid].TxnId);
                }
                else
                    break;
            }
            txn.PushTxnVoid(ref PeachtreeConversion.qbReqProcessor);
            voidInvList.Clear();
        }

        /// <summary>
        /// Builds a multi-line record for the user error log, with empty text for missing vendor
        /// id, vendor name or date.
        /// </summary>
        private void userLog(Purchase pPur, decimal amount, string msg)
        {
            string logMsg = String.Format("PeachTree Bill : \n Reference\\Bill number:{0}\n Vendor ID: {1}  \n Vendor Name: {2}\n  Date: {3} \n Amount :{4}",
                pPur.invNumber, pPur.vendorId != null ? pPur.vendorId.VendorId : "", pPur.vendorName != null ? pPur.vendorName : "",pPur.date != null ? pPur.date.ShortDateTime : "",amount);
            UserErrorLogWriter.LogTransactionInfo(logMsg, msg);
        }
        #endregion
    }

}
