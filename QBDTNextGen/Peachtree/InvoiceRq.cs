/*
 * Converts sales journal invoices into invoice add requests and keeps the bookkeeping that later
 * payment and void steps rely on. Each invoice is placed in the shared queue or, when ImdPush is
 * set, sent at once. Its request id is recorded under the postOrder of its first distribution
 * line. Once responses fill QBResponseDictionary, the other static methods use that postOrder to
 * find the transaction id and remaining balance. They subtract payments, add amounts back, and
 * drop fully paid invoices. Voided invoices are tracked by request id in voidInvList. They are
 * voided as soon as their balance reaches zero, or all together through processPendingVoidInvoice.
 * All of this state is static and shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PeachTreeNextGen;
using QBDTNextGen.schema;
using QBDTNextGen.QBDTRequestCreator;

namespace QBDTNextGen.Peachtree
{
	// value of postorder will be distribution sequence number for simple invoice otherwise postorder.
    internal class transInfo
    {
        /// <summary>
        /// The request id the invoice was sent with. It is the key into
        /// QBResponseDictionary.invoiceTxnIdDictionary.
        /// </summary>
        public uint reqId;
        public string number;
        /// <summary>
        /// The source receivable amount. isNegativeInvoice tests its sign, and entries added by
        /// QueryInvoice hold 0 here.
        /// </summary>
        public decimal ptAmount;

        public transInfo(uint r, string num , decimal amount)
        {
            this.reqId = r;
            this.number = num;
            this.ptAmount = amount;
        }
    }

    class InvoiceRq
    {
        /// <summary>
        /// Starts at 1, and QueryInvoice also draws from this counter when a transaction id has no
        /// known request id.
        /// </summary>
        private static uint reqID = 1;
        private bool imdPush = false;
        /// <summary>
        /// Holds the first receivable account name resolved from an invoice. Later invoices do not
        /// overwrite it, and ARAccount exposes it.
        /// </summary>
        private static string araccount = null;      
        public bool ImdPush
        {
            get { return imdPush; }
            set { imdPush = value; }
        }
        public static string defalut_invoice = "PTInvno";
        private static int emptyInvCount = 0;
        private string qbXMLver = "";
        /// <summary>
        /// Keyed by the postOrder of an invoice's first sales line. The first invoice recorded for
        /// a key keeps it.
        /// </summary>
        private static Dictionary<long, transInfo> invoiceDictionary = new Dictionary<long, transInfo>();
        /// <summary>
        /// Request ids of invoices whose source transaction was voided (TrxVoidedBy greater than
        /// 0).
        /// </summary>
        private static List<uint> voidInvList = new List<uint>();
        public static string ARAccount
        {
            get { return araccount; }
        }
        public InvoiceRq(string xmlver)
        {
            qbXMLver = xmlver;
        }

        /// <summary>
        /// True only when the postOrder is recorded and a response entry exists for its request id.
        /// Recording the invoice alone is not enough.
        /// </summary>
        public static bool isInvoiceExists(long postOrder)
        {
            bool keyFound = false;
            if (invoiceDictionary.ContainsKey(postOrder))
            {
                uint reqId = invoiceDictionary[postOrder].reqId;
                keyFound = QBResponseDictionary.invoiceTxnIdDictionary.ContainsKey(reqId);
            }
            return keyFound;
        }

        /// <summary>
        /// Unknown postOrders report false.
        /// </summary>
        public static bool isNegativeInvoice(long postOrder)
        {
            bool negInvoice = false;
            if (invoiceDictionary.ContainsKey(postOrder))
            {
                negInvoice = invoiceDictionary[postOrder].ptAmount < 0;
            }
            return negInvoice;
        }

        /// <summary>
        /// Maps source sales lines to invoice lines. Ordinary lines come first. Any tax-authority
        /// lines follow a single "subtotal" item line, in their original order. Returns null
        /// instead of an empty list.
        /// </summary>
        public static List<QbSalesLine> GetQbSlaesLines(List<SalesLine> pSlist, string salesTaxCode)
        {
            List<QbSalesLine> slLine = new List<QbSalesLine>();
            List<QbSalesLine> taxLine = new List<QbSalesLine>();
            foreach (SalesLine sl in pSlist)
            {
                if ((sl.itemId != null )&& !QBDTUtility.isStrNullOrEmpty(sl.itemId.IDName))
                {
                    ItemsRq.GetItemType(sl.itemId.IDName);
                }

                QbSalesLine qbsaleLine = new QbSalesLine();
                qbsaleLine.desc = sl.description;
                if (!String.IsNullOrEmpty(qbsaleLine.desc))
                {
                    qbsaleLine.desc = qbsaleLine.desc.Replace("™", " ");
                    qbsaleLine.desc = qbsaleLine.desc.Replace("©", " ");
                }
                // Quantity is set only for nonzero stocking units, and rate only when the unit
                // price is also nonzero. So a line with zero units carries only its amount.
                if (sl.umStockingUnits != decimal.Zero)
                {
                    qbsaleLine.quantity = new Quantity();
                    qbsaleLine.quantity.quantity = decimal.Round(sl.umStockingUnits, 5);
                    if ( sl.unitPrice != decimal.Zero)
                    {
                        qbsaleLine.rate = new Rate();
                        qbsaleLine.rate.rate = sl.unitPrice;
                        // A negative price becomes a positive rate with a negated quantity. For
                        // example, 2 units at -5 become quantity -2 at rate 5. A quantity that is
                        // already negative is left as it is.
                        if (qbsaleLine.rate.rate < decimal.Zero)
                        {
                            qbsaleLine.rate.rate = qbsaleLine.rate.rate * (-1);
                            if (qbsaleLine.quantity.quantity > decimal.Zero)
                            {
                                qbsaleLine.quantity.quantity = qbsaleLine.quantity.quantity * (-1);
                            }
                        }
                        qbsaleLine.rate.rate = decimal.Round(qbsaleLine.rate.rate,5);
                    }
                }
                qbsaleLine.amount = new Amount();
                qbsaleLine.amount.amount = decimal.Round(sl.amount, 2);
                if ((sl.itemId != null) && !QBDTUtility.isStrNullOrEmpty(sl.itemId.IDName))
                {
                    qbsaleLine.itemref = new TypeRef();
                    qbsaleLine.itemref.fname = sl.itemId.IDName;
                }

                if (sl.glAccount != null)
                {
                    string acctName = null;
                    string acctType = PTUtility.GetAccountTypeInfo(sl.glAccount.IDName);
					//get Account name for AR and AP accounts.
                    if (acctType == "AccountsReceivable" || acctType == "AccountsPayable")
                    {
                        ACCOUNT_TYPE type = (acctType == "AccountsReceivable") ? ACCOUNT_TYPE.ACCOUNT_TYPE_RECEIVABLE : ACCOUNT_TYPE.ACCOUNT_TYPE_PAYABLE;
                        acctName = PTUtility.GetARAPAccountNames(sl.glAccount.IDName, type);
                    }
                    else
                    {
                        acctName = AccountsRq.GetQBAccountName(sl.glAccount.IDName);
                    }
                     if (!QBDTUtility.isStrNullOrEmpty(acctName))
                    {
                        qbsaleLine.overItemAccRef = new TypeRef();
                        qbsaleLine.overItemAccRef.fname = acctName;
                    }

                }

                // A line with neither an item nor a resolvable account falls back to the default
                // income account.
                if (qbsaleLine.itemref == null && qbsaleLine.overItemAccRef == null)
                {
                    qbsaleLine.overItemAccRef = new TypeRef();
                    qbsaleLine.overItemAccRef.fname = QBDTUtility.defaultIncome();
                }

                // A tax-authority line has its item replaced by the tax agency name and its
                // quantity and rate cleared. Only its amount and any account override remain.
                if (!QBDTUtility.isStrNullOrEmpty(sl.salesTaxAuthority))
                {
                    qbsaleLine.itemref = new TypeRef();
                    qbsaleLine.itemref.fname = ItemSalesTaxRq.GetSalesTaxAgencyName(sl.salesTaxAuthority);
                    qbsaleLine.rate = null;
                    qbsaleLine.quantity = null;
                    taxLine.Add(qbsaleLine);

                }
                else
                {
                    slLine.Add(qbsaleLine);
                }
            }
            if (taxLine.Count > 0)
            {
                QbSalesLine qbsaleLine = new QbSalesLine();
                qbsaleLine.itemref = new TypeRef();
                qbsaleLine.itemref.fname = "subtotal";
                slLine.Add(qbsaleLine);

                foreach (QbSalesLine tLine in taxLine)
                {
                    slLine.Add(tLine);
                }
                taxLine.Clear();
                taxLine = null;
            }
            // Callers get null when there are no lines, so the invoice is sent without line items.
            if (slLine.Count == 0)
            {
                slLine = null;
            }

            return slLine;
        }

        /// <summary>
        /// Builds one invoice add request. Its request id comes from the static counter, and the
        /// request is either batched locally or placed in the shared queue, depending on imdPush.
        /// </summary>
        private void CreateInvoiceAddRequest(SalesJournal pSalesJ)
        {
            InvoiceAddRq salesInvAddRq = new InvoiceAddRq();
            salesInvAddRq.reqId = reqID++;
            salesInvAddRq.invAdd = new InvoiceAdd();
            salesInvAddRq.invAdd.custRef = new TypeRef();
            if ((pSalesJ.customerId != null) && !QBDTUtility.isStrNullOrEmpty(pSalesJ.customerId.IDName))
            {
                salesInvAddRq.invAdd.custRef.fname = CustomersRq.GetCustomerQBName(pSalesJ.customerId.IDName);
            }
            else
            {
                // Without a customer id, the customer name is used directly, passed through
                // GetProperString with a limit of 41.
                salesInvAddRq.invAdd.custRef.fname = QBDTUtility.GetProperString(pSalesJ.customerName, 41);
            }

            if ((pSalesJ.accountRecievableAccount != null) && !QBDTUtility.isStrNullOrEmpty(pSalesJ.accountRecievableAccount.IDName))
            {
                salesInvAddRq.invAdd.araAccRef = new TypeRef();
                salesInvAddRq.invAdd.araAccRef.fname = PTUtility.GetARAPAccountNames(pSalesJ.accountRecievableAccount.IDName, ACCOUNT_TYPE.ACCOUNT_TYPE_RECEIVABLE);
                // The receivable account is first looked up, then created when the lookup is
                // empty. If both give nothing, the ref is dropped, so the invoice carries no
                // receivable account.
                if (QBDTUtility.isStrNullOrEmpty(salesInvAddRq.invAdd.araAccRef.fname))
                {
                    salesInvAddRq.invAdd.araAccRef.fname= PTUtility.CreateAccount(pSalesJ.accountRecievableAccount.IDName, ACCOUNT_TYPE.ACCOUNT_TYPE_RECEIVABLE);
                }
                if (QBDTUtility.isStrNullOrEmpty(salesInvAddRq.invAdd.araAccRef.fname))
                {
                    salesInvAddRq.invAdd.araAccRef = null;
                }
                if (araccount == null && salesInvAddRq.invAdd.araAccRef != null)
                {
                    araccount = salesInvAddRq.invAdd.araAccRef.fname;
                }
            }
            else
            {
                salesInvAddRq.invAdd.araAccRef = new TypeRef();
                // When the invoice names no receivable account, the receivable account of
                // AccountsRq.ARAccountId is used. This path is not checked for an empty name.
                salesInvAddRq.invAdd.araAccRef.fname = PTUtility.GetARAPAccountNames(AccountsRq.ARAccountId, ACCOUNT_TYPE.ACCOUNT_TYPE_RECEIVABLE);
            }

            if ((pSalesJ.date != null) && !QBDTUtility.isStrNullOrEmpty(pSalesJ.date.ShortDateTime))
            {
                salesInvAddRq.invAdd.txnDate = DateTime.Parse(pSalesJ.date.ShortDateTime).ToString("yyyy-MM-dd");
            }
            salesInvAddRq.invAdd.refNum = QBDTUtility.GetProperString(pSalesJ.invoiceNumber, 11);
            // The full invoice number is also kept in the memo when it is longer than the 11
            // passed to GetProperString for refNum.
            if (!QBDTUtility.isStrNullOrEmpty(pSalesJ.invoiceNumber) && pSalesJ.invoiceNumber.Length > 11)
            {
                salesInvAddRq.invAdd.memo = pSalesJ.invoiceNumber;
            }
            if (pSalesJ.TrxVoidedBy > 0)
            {
                // Records the request id so the invoice can be voided once its transaction id is
                // known.
                voidInvList.Add(salesInvAddRq.reqId);
            }
            salesInvAddRq.invAdd.shipAdd = CreditMemoRq.GetAddress(pSalesJ.customerName, pSalesJ.shipToAddress);

            if ((pSalesJ.dueDate != null) && !QBDTUtility.isStrNullOrEmpty(pSalesJ.dueDate.ShortDateTime))
            {
                salesInvAddRq.invAdd.dueDate = DateTime.Parse(pSalesJ.dueDate.ShortDateTime).ToString("yyyy-MM-dd");
            }
            if ((pSalesJ.shipDate != null) && !QBDTUtility.isStrNullOrEmpty(pSalesJ.shipDate.ShortDateTime))
            {
                salesInvAddRq.invAdd.shipDate = DateTime.Parse(pSalesJ.shipDate.ShortDateTime).ToString("yyyy-MM-dd");
            }
            if (!QBDTUtility.isStrNullOrEmpty(pSalesJ.shipVIA))
            {
                salesInvAddRq.invAdd.shipMethodRef = new TypeRef();
                salesInvAddRq.invAdd.shipMethodRef.fname = pSalesJ.shipVIA;
            }
            // Lines and the postOrder mapping are created only when the invoice has distributions.
            // salesLineList[0] is read here, so the list must not be empty.
            if (pSalesJ.noOfDistributions > 0)
            {
                long dictKey = pSalesJ.salesLineList[0].postOrder;
                if (!invoiceDictionary.ContainsKey(dictKey ))
                {
                    invoiceDictionary.Add(dictKey, new transInfo(salesInvAddRq.reqId, pSalesJ.invoiceNumber, pSalesJ.accountRecievableAmount));
                }
                salesInvAddRq.invAdd.inLineAdd = GetQbSlaesLines(pSalesJ.salesLineList, pSalesJ.salesTaxCode);
            }
            // Negative invoices that are not voided are logged for the user. Their line signs come
            // from GetQbSlaesLines.
            if (pSalesJ.ptCashAmount < 0 && pSalesJ.TrxVoidedBy == 0)
            {
                userLog(pSalesJ, "FenriVex Desktop does not accept negative invoice, so this invoice converted and imported as positive invoice");
            }
            if (imdPush)
            {
                if (invAddRqList == null)
                    invAddRqList = new List<InvoiceAddRq>();
                invAddRqList.Add(salesInvAddRq);
            }
            else
            {
                PeachtreeConversion.sdkRq.AddDataToRequestQueue<InvoiceAddRq>(salesInvAddRq);
            }

        }
        /// <summary>
        /// The ship method is processed before the invoice is built, so the method the invoice
        /// refers to has been requested first. With imdPush set, the invoice is sent at once.
        /// </summary>
        public void ProcessInvoiceAddRquest(SalesJournal pSalesJ)
        {
            if (!QBDTUtility.isStrNullOrEmpty(pSalesJ.shipVIA))
            {
                ShipMethodRq shipRq = new ShipMethodRq(qbXMLver);
                shipRq.ProcessShipMethod(pSalesJ.shipVIA);
            }
            CreateInvoiceAddRequest(pSalesJ);
            if (imdPush)
            {
                SendInvoice();
            }
        }

        List<InvoiceAddRq> invAddRqList = null;
        /// <summary>
        /// Sends all batched invoices in one request that expects InvoiceAddRs, then discards the
        /// batch. Does nothing when no invoice is batched.
        /// </summary>
        public void SendInvoice()
        {
            if (invAddRqList != null)
            {
                SdkRequestCreator sdkrq = new SdkRequestCreator(qbXMLver);
                sdkrq.AddDataToRequestQueue<InvoiceAddRq>(invAddRqList);
              PeachtreeConversion.qbReqProcessor.ProcessRequest(sdkrq, "InvoiceAddRs");
              invAddRqList.Clear();
              invAddRqList = null;
            }
        }

        /// <summary>
        /// Queries an invoice by transaction id. It reuses the known request id so the response
        /// lands under the same key, or draws a new id from the counter. If the transaction id is
        /// mapped after the query, postOrder is pointed at that request id.
        /// </summary>
        public static void QueryInvoice(string txnId , long postOrder)
        {
            InvoiceQueryRq rq = new InvoiceQueryRq();
            rq.txnID = txnId;
            if (QBResponseDictionary.InvReqDictionary.ContainsKey(txnId))
            {
                rq.reqId = QBResponseDictionary.InvReqDictionary[txnId];
            }
            else
            {
                rq.reqId = reqID++;
            }
            SdkRequestCreator qb = new SdkRequestCreator(PeachtreeConversion.qbXMLMaxVer);
            qb.AddDataToRequestQueue<InvoiceQueryRq>(rq);
            PeachtreeConversion.qbReqProcessor.ProcessRequest(qb);
            if (QBResponseDictionary.InvReqDictionary.ContainsKey(txnId))
            {
                if (invoiceDictionary.ContainsKey(postOrder))
                {
                    invoiceDictionary[postOrder].reqId = rq.reqId;
                }
                else
                {
                    // A new entry has an empty number and an amount of 0, so isNegativeInvoice
                    // reports false for it.
                    invoiceDictionary.Add(postOrder, new transInfo(rq.reqId, "", 0));
                }
            }
        }

        /// <summary>
        /// Finds the invoice for a payment by postOrder. It requires a matching customer name, a
        /// nonzero remaining amount and actualDue other than -1. On a match it returns the
        /// transaction id and sets araAccount and actualDue to the balance before this payment.
        /// Example: balance 100, amount -30, not void: actualDue becomes 100 and the balance drops
        /// to 70.
        /// </summary>
        public static string GetInvoiceTxnId(long postOrder, string invNumber, string custname, bool isVoid , decimal amount , ref string araAccount , ref decimal actualDue)
        {
            string txnID = null;
            uint requestId = 0;
            decimal actualamt = actualDue;

            if (amount < decimal.Zero)
            {
                amount = amount * -1;
            }
            if (invoiceDictionary.ContainsKey(postOrder))
            {
                requestId = invoiceDictionary[postOrder].reqId;
                if (requestId > 0 && QBResponseDictionary.invoiceTxnIdDictionary.ContainsKey(requestId) &&
                    string.Compare(QBResponseDictionary.invoiceTxnIdDictionary[requestId].name, custname) == 0 &&
                    QBResponseDictionary.invoiceTxnIdDictionary[requestId].amount != (decimal)0 && actualamt != (decimal) (-1))
                {
                    txnID = QBResponseDictionary.invoiceTxnIdDictionary[requestId].TxnId;
                    araAccount =  QBResponseDictionary.invoiceTxnIdDictionary[requestId].account;
                    actualDue = QBResponseDictionary.invoiceTxnIdDictionary[requestId].amount;
                    if (isVoid == false)
                        QBResponseDictionary.invoiceTxnIdDictionary[requestId].amount -= amount;
                }
            }
            // A miss is logged as an error and returns null. The ref parameters are then left as
            // the caller passed them.
            if (txnID == null)
            {
                Utilities.Logger.LoggerInstance.LogMessage(string.Format("Failed to find TxnId : {0}", invNumber), Utilities.Logger.MsgType.Error);
            }
            return txnID;
        }

        /// <summary>
        /// Adds the amount to the tracked balance, undoing a subtraction made in GetInvoiceTxnId.
        /// Unknown postOrders are ignored.
        /// </summary>
        public static void UpdateRemainingAmount(long postOrder, decimal amount)
        {
            if (invoiceDictionary.ContainsKey(postOrder))
            {
                if (QBResponseDictionary.invoiceTxnIdDictionary.ContainsKey(invoiceDictionary[postOrder].reqId))
                {
                    QBResponseDictionary.invoiceTxnIdDictionary[invoiceDictionary[postOrder].reqId].amount += amount;
                }
            }
        }
       

        /// <summary>
        /// Sets the tracked balance from a response. A balance of zero or less voids the invoice if
        /// it is listed and removes it from the response dictionaries and invoiceDictionary, then
        /// returns its postOrder. Otherwise it returns 0 and only reports whether the invoice is
        /// listed as void. Any exception is swallowed, and the postOrder found so far is returned.
        /// </summary>
        public static long UpdateTxnIdDicitionary(string txnId, decimal BalanceRemaining , out bool isVoid)
        {
            long postOrder = 0;
            uint requestId = 0;
            isVoid = false;

            try
            {
                if (txnId != null && QBResponseDictionary.InvReqDictionary.ContainsKey(txnId))
                {
                    requestId = QBResponseDictionary.InvReqDictionary[txnId];
                    QBResponseDictionary.invoiceTxnIdDictionary[requestId].amount = BalanceRemaining;
                    if (BalanceRemaining <= decimal.Zero)
                    {
                        isVoid = SetInvoiceVoid(requestId);
                        Utilities.Logger.LoggerInstance.LogMessage(string.Format("Bill removed from the dicitionary taxnId: {0}  cutmernmae : {1} refference number {2}", txnId, QBResponseDictionary.invoiceTxnIdDictionary[requestId].name, QBResponseDictionary.invoiceTxnIdDictionary[requestId].refNumber), Utilities.Logger.MsgType.Info);
                        QBResponseDictionary.invoiceTxnIdDictionary.Remove(requestId);
                        QBResponseDictionary.InvReqDictionary.Remove(txnId);
                        // Finds the postOrder by scanning the values for the request id, because
                        // invoiceDictionary is keyed by postOrder.
                        foreach (KeyValuePair<long, transInfo> kv in invoiceDictionary)
                        {
                            if (kv.Value.reqId == requestId)
                            {
                                postOrder = kv.Key;
                                break;
                            }
                        }
                        if (postOrder > 0)
                        {
                            if (invoiceDictionary.ContainsKey(postOrder))
                                invoiceDictionary.Remove(postOrder);
                        }
                    }
                    else
                    {
                        isVoid = isVoidInvoice(requestId);
                    }
                }
            }
            catch (Exception)
            {

            }
            return postOrder;
        }
		
        private static bool isVoidInvoice(uint requestId)
        {
            bool isvoid = false ;
            // List.Find returns 0 when nothing matches, so the equality test is true for any
            // nonzero id that is in the list.
            uint voidInv= voidInvList.Find(rid => rid == requestId);
            if (voidInv == requestId)
            {
                isvoid = true;
            }
            return isvoid;
        }
		/// <summary>
        /// This method will set invoice void.
        /// </summary>
        /// <param name="requestId"></param>
        /// <returns></returns>
        private static bool SetInvoiceVoid(uint requestId)
        {
            bool isvoid = false;
            try
            {
                // Find yields 0 for a missing id, so the check above 0 means the invoice was
                // listed as voided. The void request is pushed immediately for its transaction id.
                // Exceptions are swallowed, and the result is then false.
                uint voidInv = voidInvList.Find(rid => rid == requestId);
                if (voidInv > 0)
                {
                    if (QBResponseDictionary.invoiceTxnIdDictionary.ContainsKey(voidInv))
                    {
                        isvoid = true;
                        TxnVoidRqCreator txnVoidRqCreator = new TxnVoidRqCreator(PeachtreeConversion.qbXMLMaxVer);
                        txnVoidRqCreator.SetTxnVoid(TxnVoidType.Invoice, QBResponseDictionary.invoiceTxnIdDictionary[voidInv].TxnId);
                        txnVoidRqCreator.PushTxnVoid(ref PeachtreeConversion.qbReqProcessor);
                    }
                }
            }
            catch (Exception )
            {
                
            }
            return isvoid;
        }

        /// <summary>
        /// Batches void requests for every listed invoice that has a transaction id, pushes them in
        /// one call, and clears the list. Listed invoices without a response entry are dropped
        /// without being voided.
        /// </summary>
        public static void processPendingVoidInvoice()
        {
        	TxnVoidRqCreator txnVoidRqCreator = new TxnVoidRqCreator(PeachtreeConversion.qbXMLMaxVer);
            foreach (uint  voidInv in voidInvList)
            {
                if (QBResponseDictionary.invoiceTxnIdDictionary.ContainsKey(voidInv))
                {
                    txnVoidRqCreator.SetTxnVoid(TxnVoidType.Invoice, QBResponseDictionary.invoiceTxnIdDictionary[voidInv].TxnId);
                }
            }
            txnVoidRqCreator.PushTxnVoid(ref PeachtreeConversion.qbReqProcessor);
            voidInvList.Clear();
        }
		
        /// <summary>
        /// Writes the invoice number, customer id and name, date and cash amount to the user error
        /// CSV log, together with the message.
        /// </summary>
        private void userLog(SalesJournal pSalesJ, string msg)
        {
            string transInfo = string.Format("PeachTree Invoice : \n Reference\\Invoice number:{0}\n Customer ID: {1}  \n Customer Name: {2}\n  Date: {3} \n Amount :{4}",
                pSalesJ.invoiceNumber,
                pSalesJ.customerId != null ? pSalesJ.customerId.IDName : "",
                pSalesJ.customerName,
                pSalesJ.date != null ? pSalesJ.date.ShortDateTime : "",
                pSalesJ.ptCashAmount
                );
            Utilities.UserErrorLogCSVFileWriter.UserErrorLogWriter.LogTransactionInfo(transInfo, msg);

        }
    }
}
