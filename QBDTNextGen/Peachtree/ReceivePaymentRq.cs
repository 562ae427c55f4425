/*
 * Turns source receipts into receive-payment add requests, queues them in static lists and sends
 * them through PeachtreeConversion.qbReqProcessor. Callers first pass receipts one at a time to
 * ProcessPaymentReceiptAddRequest. It builds requests at once when a linked invoice already exists
 * and otherwise defers the receipt to pendingRecipts. CreateReceivePaymentAddRq splits a receipt
 * by distribution into payments, sales receipts, refund checks or deferred pieces. Deferred
 * receipts are processed only when ProcessPendingReceivePayment runs: it sets pendingRecipt so
 * they are forced through, flushes the batch, retries failed requests and zeroes the totals of
 * payments reported with remaining balances.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QBDTNextGen.Peachtree
{
    class ReceivePaymentRq
    {
        /// <summary>
        /// Static request id counter shared by every instance. InitializeReceipt and the modify
        /// request in VerifyAndPayRefoundAmount post-increment it, so the first payment gets 0.
        /// CreateRefundChecks reads it without incrementing, so a check carries the id that the
        /// next payment will take. ProcessResponse uses these ids to map failed requests back to
        /// queued payments.
        /// </summary>
        static uint reqID = 0;
        
        /// <summary>
        /// False during the first pass, where unresolved receipts and distributions go to
        /// pendingRecipts. ProcessPendingReceivePayment sets it to true and nothing here resets it.
        /// From then on every deferral branch is skipped and the fallback branches run instead:
        /// pending invoice lookup, refund checks and sales receipts. The flag belongs to the
        /// instance while the queues are static.
        /// </summary>
        bool pendingRecipt = false;

        /// <summary>
        /// Holds the transaction id and edit sequence of a payment that ProcessResponse saw applied
        /// to an invoice with a balance still remaining. ProcessVoidReceipts turns each one into a
        /// modify request.
        /// </summary>
        class ReceivePaymnetResponse
        {
            public string txnId;
            public string editsequence;

            public ReceivePaymnetResponse(string tid, string es)
            {
                txnId = tid;
                editsequence = es;
            }
        }

        /// <summary>
        /// ProcessResponse creates this lazily on the first such payment. ProcessVoidReceipts reads
        /// and clears it but keeps the list object.
        /// </summary>
        static List<ReceivePaymnetResponse> voidTxnIdlist = null;
       
        /// <summary>
        /// Add requests waiting for the next batch. SendRequestToDT and
        /// ProcessPendingReceivePayment set it to null after sending, so every place that appends
        /// re-creates it first when null. ProcessResponse looks failed request ids up in this list,
        /// so it may only be cleared after the response has been processed.
        /// </summary>
        static List<QBDTNextGen.schema.ReceivePaymentAddRq>  recPaymentAddRqList = new List<QBDTNextGen.schema.ReceivePaymentAddRq>();
        /// <summary>
        /// Receipts deferred in the first pass. They are queued either whole (no linked invoice
        /// yet, or a zero ptCashAmount) or as single-distribution copies made by AddToPendingList.
        /// ProcessPendingList and ProcessPendingReceivePayment replay them, and the latter clears
        /// the list afterwards.
        /// </summary>
        static List<PeachTreeNextGen.ReceiptInfo> pendingRecipts = new List<PeachTreeNextGen.ReceiptInfo>();

        /// <summary>
        /// Requests whose ids ProcessResponse found among the failures.
        /// ProcessPendingReceivePayment resends each one on its own and then clears this list.
        /// </summary>
        static List<QBDTNextGen.schema.ReceivePaymentAddRq> failedTr = null;

        public static Dictionary<string, string> dictInvoiceTaxId = new Dictionary<string, string>();
        /// <summary>
        /// True while ProcessPendingReceivePayment resends failedTr. ProcessResponse checks it so
        /// that failures during the retry are not appended to failedTr while that list is being
        /// enumerated, which would make the foreach throw.
        /// </summary>
        bool isFaildTranstionProcess = false;

        /// <summary>
        /// Version string handed to every request creator and helper request class built in this
        /// class.
        /// </summary>
        string qbXMLver = "";
        public ReceivePaymentRq(string xmlver)
        {
            qbXMLver = xmlver;
        }



        /// <summary>
        /// Builds a payment header with a fresh request id and no applied lines; callers fill
        /// appliedToTxnAdd and usually overwrite the total. A non-empty ARAAccount names the
        /// receivable account directly. Otherwise the receivable account is set only when the
        /// receipt has a cash account. The deposit account always ends up set, with the default
        /// asset account as the last fallback.
        /// </summary>
        private QBDTNextGen.schema.ReceivePaymentAddRq InitializeReceipt(PeachTreeNextGen.ReceiptInfo pReceipt,string ARAAccount)
        {
            QBDTNextGen.schema.ReceivePaymentAddRq recPayment = new QBDTNextGen.schema.ReceivePaymentAddRq();
            // Post-increment: the request receives the current counter value, and the counter
            // moves on for the next request.
            recPayment.reqId = reqID++;
            recPayment.receivePayAdd = new QBDTNextGen.schema.ReceivePaymentAdd();


            // The customer comes from the mapped name of the customer ID when there is one.
            // Otherwise the raw customer name is passed through GetProperString with a limit of
            // 41.
            if (pReceipt.customerID != null && !QBDTUtility.isStrNullOrEmpty(pReceipt.customerID.IDName))
            {
                recPayment.receivePayAdd.custRef = new QBDTNextGen.schema.TypeRef();
                recPayment.receivePayAdd.custRef.fname = CustomersRq.GetCustomerQBName(pReceipt.customerID.IDName);
            }
            else
            {
                recPayment.receivePayAdd.custRef = new QBDTNextGen.schema.TypeRef();
                recPayment.receivePayAdd.custRef.fname = QBDTUtility.GetProperString(pReceipt.customerName, 41);
            }

            // With an empty ARAAccount and no cash account, araAccRef stays null.
            // CreateReceivePaymentAddRq fills it in later only on its refund-check path.
            if (!QBDTUtility.isStrNullOrEmpty(ARAAccount))
            {
                recPayment.receivePayAdd.araAccRef = new QBDTNextGen.schema.TypeRef();
                recPayment.receivePayAdd.araAccRef.fname = ARAAccount;
            }
            else
                if (pReceipt.cashAccount != null && !QBDTUtility.isStrNullOrEmpty(pReceipt.cashAccount.IDName))
                {
                    recPayment.receivePayAdd.araAccRef = new QBDTNextGen.schema.TypeRef();
                    // InvoiceRq.ARAccount is preferred. Only when it is empty is a receivable
                    // account name resolved from AccountsRq.ARAccountId.
                    recPayment.receivePayAdd.araAccRef.fname = InvoiceRq.ARAccount;
                    if (QBDTUtility.isStrNullOrEmpty(recPayment.receivePayAdd.araAccRef.fname))
                    {
                        recPayment.receivePayAdd.araAccRef.fname = PTUtility.GetARAPAccountNames(AccountsRq.ARAccountId, ACCOUNT_TYPE.ACCOUNT_TYPE_RECEIVABLE);
                    }
                }

            if (pReceipt.dateTime != null && !QBDTUtility.isStrNullOrEmpty(pReceipt.dateTime.ShortDateTime))
            {
                // DateTime.Parse uses the current culture and throws on text it cannot read; the
                // parsed date is written back in yyyy-MM-dd form.
                recPayment.receivePayAdd.txnDate = DateTime.Parse(pReceipt.dateTime.ShortDateTime).ToString("yyyy-MM-dd");
            }
            // refNum gets the reference through GetProperString with a limit of 11. When the
            // reference is longer than 11 characters, the whole reference is also written into the
            // memo.
            recPayment.receivePayAdd.refNum = QBDTUtility.GetProperString(pReceipt.reference, 11);

            if (!QBDTUtility.isStrNullOrEmpty(pReceipt.reference) && pReceipt.reference.Length > 11)
            {
                recPayment.receivePayAdd.memo = string.Format("Peachtree refrence number : {0} ", pReceipt.reference);
            }

            // Starting total is the cash amount rounded to two places with decimal.Round's default
            // to-even midpoint rule: 10.005 becomes 10.00 and 10.015 becomes 10.02.
            recPayment.receivePayAdd.toralAmount = decimal.Round(pReceipt.cashAmount,2);

            if (pReceipt.cashAccount != null && !QBDTUtility.isStrNullOrEmpty(pReceipt.cashAccount.IDName))
            {
                recPayment.receivePayAdd.depToAccRef = new QBDTNextGen.schema.TypeRef();
                string accountType = AccountsRq.GetAccountType(pReceipt.cashAccount.IDName);

                // Only Bank or OtherCurrentAsset cash accounts are mapped directly. Any other
                // type, or a mapping that returns an empty name, leads to CreateSubAccount being
                // called with a bank account type. Its returned name becomes the deposit account.
                if (accountType == "Bank" || accountType == "OtherCurrentAsset")
                {
                    recPayment.receivePayAdd.depToAccRef.fname = AccountsRq.GetQBAccountName(pReceipt.cashAccount.IDName);
                }

                if (QBDTUtility.isStrNullOrEmpty(recPayment.receivePayAdd.depToAccRef.fname))
                {
                    recPayment.receivePayAdd.depToAccRef.fname = PTUtility.CreateSubAccount(qbXMLver, pReceipt.cashAccount.IDName, pReceipt.cashAccount.IDName + QBDTUtility.AccNumberPrefix, AccountsRq.GetPTAccountDesc(pReceipt.cashAccount.IDName) + "-subBan", ACCOUNT_TYPE.ACCOUNT_TYPE_BANK);
                }
            }

            // Covers receipts without a cash account and a sub-account call that returned an empty
            // name.
            if (recPayment.receivePayAdd.depToAccRef == null || QBDTUtility.isStrNullOrEmpty(recPayment.receivePayAdd.depToAccRef.fname))
            {
                recPayment.receivePayAdd.depToAccRef = new QBDTNextGen.schema.TypeRef();
                recPayment.receivePayAdd.depToAccRef.fname = QBDTUtility.defaultAssetAccount();
            }

            return recPayment;
        }


        /// <summary>
        /// Copies the receipt header field by field and attaches only the given distribution, so
        /// SalesReceiptRq creates a sales receipt for that single line. The original receipt's own
        /// distribution list is not touched here.
        /// </summary>
        private void ProcessSalesReceipt(PeachTreeNextGen.ReceiptInfo pReceipt, PeachTreeNextGen.Distribution pdist)
        {
            PeachTreeNextGen.ReceiptInfo salerecipt = new PeachTreeNextGen.ReceiptInfo();

            salerecipt.customerID = pReceipt.customerID;
            salerecipt.customerName = pReceipt.customerName;
            salerecipt.cashAccount = pReceipt.cashAccount;
            salerecipt.cashAmount = pReceipt.cashAmount;
            salerecipt.dateTime = pReceipt.dateTime;
            salerecipt.discountAcc = pReceipt.discountAcc;
            salerecipt.paymentMethod = pReceipt.paymentMethod;
            salerecipt.pType = pReceipt.pType;
            salerecipt.reference = pReceipt.reference;
            salerecipt.totalCount = pReceipt.totalCount;
            salerecipt.totalPaidInvoice = pReceipt.totalPaidInvoice;

            salerecipt.distributionList = new List<PeachTreeNextGen.Distribution>();
            salerecipt.distributionList.Add(pdist);
            // The distribution count is kept in step with the one-element list.
            salerecipt.numOfDistributions = salerecipt.distributionList.Count;

            SalesReceiptRq srq = new SalesReceiptRq(qbXMLver);
            srq.ProcessSalesReceiptAddRequest(salerecipt);
        }

        /// <summary>
        /// Defers a single distribution as a receipt of its own. The copy constructor copies the
        /// header, the distribution is copied as well, and the cash amount and total paid become
        /// the distribution's absolute amount. Example: a distribution of -25.00 is queued as a
        /// receipt of 25.00.
        /// </summary>
        private void AddToPendingList(PeachTreeNextGen.ReceiptInfo pReceipt, PeachTreeNextGen.Distribution pdist)
        {
            PeachTreeNextGen.ReceiptInfo pendingReciept = new PeachTreeNextGen.ReceiptInfo(pReceipt);
            pendingReciept.numOfDistributions = 1;
            pendingReciept.distributionList = new List<PeachTreeNextGen.Distribution>();

            pendingReciept.distributionList.Add(new PeachTreeNextGen.Distribution(pdist));
            pendingReciept.cashAmount = (pdist.amount < 0.0m) ? pdist.amount * -1 : pdist.amount;
            pendingReciept.totalPaidInvoice = pendingReciept.cashAmount;
            pendingRecipts.Add(pendingReciept);
        }

        /// <summary>
        /// Routes each distribution in order. Unlinked lines become sales receipts, unresolved
        /// lines are deferred in the first pass, and negative lines may become refunds or offsets.
        /// The rest become applied lines on receive-payment requests grouped by receivable account.
        /// New requests collect in newPaymentList and reach recPaymentAddRqList only after the
        /// loop. pReceipt.cashAmount and pReceipt.isCreditMemo may be changed along the way.
        /// </summary>
        private  void CreateReceivePaymentAddRq(PeachTreeNextGen.ReceiptInfo pReceipt)
        {
            QBDTNextGen.schema.ReceivePaymentAddRq recPayment = null;

            List<QBDTNextGen.schema.ReceivePaymentAddRq> newPaymentList = new List<QBDTNextGen.schema.ReceivePaymentAddRq>();

            // recPayment carries over between iterations, so a later negative distribution can be
            // offset against a line that an earlier distribution added.
            foreach (PeachTreeNextGen.Distribution pdist in pReceipt.distributionList)
            {
                bool isCreditmodel = false;

                // A LinkToAnotherTrx of 0 becomes a sales receipt. cashAmount is made non-negative
                // and, unless it is zero, reduced by the line's absolute amount. Example:
                // cashAmount -100 with a line of 30 leaves 70.
                if (pdist.LinkToAnotherTrx == 0)
                {
                    ProcessSalesReceipt(pReceipt, pdist);

                    if (pReceipt.cashAmount < (decimal)0.0)
                        pReceipt.cashAmount = pReceipt.cashAmount * (decimal)-1.0;

                    if (pReceipt.cashAmount != (decimal)0.0)
                        pReceipt.cashAmount = pReceipt.cashAmount - ((pdist.amount > (decimal)0.0) ? pdist.amount : (pdist.amount * -1));

                    continue;
                }

                // A missing customer ID ends the whole loop, not just this line. Payments already
                // built for earlier distributions are still queued after the loop.
                if (pReceipt.customerID == null || QBDTUtility.isStrNullOrEmpty(pReceipt.customerID.IDName))
                {
                    Utilities.Logger.LoggerInstance.LogMessage(string.Format("###Error, invalid customer "), Utilities.Logger.MsgType.STDERR);
                    recPayment = null;
                    break;
                }


                string txnid = null;
                string creditTxnId = null;
                string prefixAccName = "";
                string customerName = pReceipt.customerName;

                if (pReceipt.customerID != null && !QBDTUtility.isStrNullOrEmpty(pReceipt.customerID.IDName))
                {
                    // The earlier check guarantees a customer ID here, so the invoice lookup below
                    // uses the mapped customer name.
                    customerName = CustomersRq.GetCustomerQBName(pReceipt.customerID.IDName);
                }

                decimal ungroupedRemainingAmt = 0.0m;

                string creditMemoAccName = null;

                // Credit memo lines need the credit memo's txn id, found by post order. In the
                // first pass an unknown credit memo defers the line. In the second pass processing
                // continues with creditTxnId null.
                if (pReceipt.isCreditMemo || pdist.isCreditMemoReceipt)
                {
                    creditTxnId=CreditMemoRq.GetCreditMemoTxnId(pdist.postOrder, out creditMemoAccName);
                    
                    if (creditTxnId == null && !pendingRecipt)
                    {
                        AddToPendingList(pReceipt,pdist);
                        recPayment = null;
                        continue;
                    }
                }

                bool alreadyLookedInvPayments = false;

                // A negative line whose link is not a negative invoice is offered to
                // VerifyAndPayRefoundAmount first. When that issues a refund check, nothing else
                // is built for the line. Clearing recPayment stops later negative lines from
                // offsetting into the previous payment.
                if (pdist.amount < 0.0m && !InvoiceRq.isNegativeInvoice(pdist.LinkToAnotherTrx) && VerifyAndPayRefoundAmount(pReceipt, pdist))
                {
                    recPayment = null;
                }
                else
                    if (pdist.amount < 0.0m && !pendingRecipt && (pdist.discountAmount == 0.0m))
                    {
                        // In the first pass, a negative line without a discount looks for an
                        // applied line on the current payment with the same link and at least its
                        // absolute amount. Example: an applied 100 and a line of -30 give 70, the
                        // total drops by 30, and the invoice's remaining amount is updated by 30.
                        // A line that reaches 0 is removed.
                        if (!InvoiceRq.isNegativeInvoice(pdist.LinkToAnotherTrx) && recPayment!=null && recPayment.receivePayAdd.appliedToTxnAdd.Count>0)
                        {
                            QBDTNextGen.schema.RecAppliedToTxnAdd foundApp = recPayment.receivePayAdd.appliedToTxnAdd.Find
                                        (delegate(QBDTNextGen.schema.RecAppliedToTxnAdd app)
                                        {
                                            return pdist.LinkToAnotherTrx == app.LinkToAnotherTrx && app.paymentAmount >= ((decimal)-1.0 * pdist.amount);
                                        });
                            if (foundApp != null)
                            {
                                foundApp.paymentAmount = decimal.Round(foundApp.paymentAmount + pdist.amount, 2);
                                if (foundApp.paymentAmount == 0.0m)
                                    recPayment.receivePayAdd.appliedToTxnAdd.Remove(foundApp);
                                recPayment.receivePayAdd.toralAmount += pdist.amount;
                                InvoiceRq.UpdateRemainingAmount(pdist.LinkToAnotherTrx,(decimal)-1.0*pdist.amount);
                                continue;
                            }
                        }

                        // No matching applied line was found, so the negative distribution waits
                        // for the second pass.
                        AddToPendingList(pReceipt, pdist);
                        recPayment = null;
                    }
                    else
                    {
                        // Credit memo receipt lines skip the invoice lookup, so txnid stays null
                        // for them.
                        if (!pdist.isCreditMemoReceipt)
                        {
                            // discAmount is the discount as a positive value and counts only when
                            // discountAmount is negative. The invoice is looked up for the net
                            // amount: 100 with a discount of -2 is searched as 98. GetInvoiceTxnId
                            // also fills prefixAccName and ungroupedRemainingAmt through ref.
                            decimal discAmount = (pdist.discountAmount < 0.0m) ? pdist.discountAmount * (decimal)-1 : 0.0m;
                            bool skipDistribution = false;

                            // The loop repeats only through the continue after
                            // ProcessPendingInvoice. Every other path breaks, leaving txnid null.
                            while ((txnid = InvoiceRq.GetInvoiceTxnId(pdist.LinkToAnotherTrx, pdist.invoicePaid, customerName, false, pdist.amount - discAmount, ref prefixAccName, ref ungroupedRemainingAmt)) == null)
                            {
                                if (pdist.LinkToAnotherTrx > 0)
                                {
                                    // A linked line with no invoice may point at a credit memo
                                    // instead. In that case prefixAccName becomes the credit
                                    // memo's account name.
                                    creditTxnId = CreditMemoRq.GetCreditMemoTxnId(pdist.LinkToAnotherTrx, out prefixAccName);

                                    if (!QBDTUtility.isStrNullOrEmpty(creditTxnId))
                                    {
                                        // Setting isCreditMemo on the receipt sends every later
                                        // distribution of this receipt through the credit memo
                                        // lookup by post order as well.
                                        pReceipt.isCreditMemo = true;
                                        isCreditmodel = true;
                                        break;
                                    }

                                    // First pass: defer this line and skip it.
                                    if (!pendingRecipt)
                                    {
                                        AddToPendingList(pReceipt, pdist);
                                        skipDistribution = true;
                                        break;
                                    }

                                    // Second pass only: the pending sales journal entry for this
                                    // post order is processed once, and a true result repeats the
                                    // invoice lookup. alreadyLookedInvPayments stops this from
                                    // looping endlessly.
                                    if (!alreadyLookedInvPayments)
                                    {
                                        alreadyLookedInvPayments = true;
                                        SalesJournalRq sj = new SalesJournalRq(qbXMLver);

                                        if (sj.ProcessPendingInvoice(pdist.LinkToAnotherTrx))
                                            continue;
                                    }

                                    // Still no invoice: a refund against an earlier payment is
                                    // tried first. A line with both an amount and a discount is
                                    // logged and skipped. Any other line leaves the loop with
                                    // txnid null and may reach the refund-check branch further
                                    // down.
                                    if (VerifyAndPayRefoundAmount(pReceipt, pdist))
                                    {
                                        skipDistribution = true;
                                    }
                                    else if (pdist.amount != 0.0m && pdist.discountAmount != 0.0m)
                                    {
                                        Utilities.Logger.LoggerInstance.LogMessage(string.Format("###Error,Payment reffrence number {0} , invoice not found , Invoice {1} maybe payed fully , customer name  {2}, amount {3}", pReceipt.reference, pdist.invoicePaid, customerName, pdist.amount), Utilities.Logger.MsgType.STDERR);
                                        userLog(pReceipt, pdist, string.Format("Failed to apply receipt reference number {0} to the {1} invoice. Because this invoice may be already paid or deleted.", pReceipt.reference, pdist.invoicePaid));
                                        skipDistribution = true;
                                    }
                                    else if (pReceipt.cashAmount != 0.0m && !pendingRecipt)
                                    {
                                        skipDistribution = true;
                                    }

                                    break;
                                }
                                else
                                {
                                    // A negative link value (0 was handled earlier) is turned into
                                    // a sales receipt.
                                    ProcessSalesReceipt(pReceipt, pdist);
                                    skipDistribution = true;
                                    break;
                                }
                            }

                            if (skipDistribution)
                                continue;
                        }

                        // Lines that passed the lookup get the same refund check. A negative
                        // ungroupedRemainingAmt defers the line in the first pass. In the second
                        // pass it becomes a sales receipt and reduces cashAmount as unlinked lines
                        // do.
                        if (pdist.amount < 0.0m && !InvoiceRq.isNegativeInvoice(pdist.LinkToAnotherTrx) && VerifyAndPayRefoundAmount(pReceipt, pdist))
                        {
                            recPayment = null; 
                        }
                        else
                        if (!pendingRecipt && ungroupedRemainingAmt<0.0m)
                        {
                            AddToPendingList(pReceipt, pdist);
                            recPayment = null;                  
                        }
                        else
                        if (pendingRecipt && ungroupedRemainingAmt<0.0m)
                        {
                                ProcessSalesReceipt(pReceipt, pdist);
                                if (pReceipt.cashAmount < (decimal)0.0)
                                    pReceipt.cashAmount = pReceipt.cashAmount * (decimal)-1.0;
                                pReceipt.cashAmount = pReceipt.cashAmount - ((pdist.amount > (decimal)0.0) ? pdist.amount : (pdist.amount * -1));
                        }
                        else
                        {
                            // Payments are grouped by receivable account. A line joins an earlier
                            // payment from this receipt whose araAccRef matches prefixAccName and
                            // adds its absolute amount to that total. Otherwise it starts a new
                            // payment whose total is the line's absolute amount.
                            if (newPaymentList.Count > 0)
                            {
                                recPayment = null;
                                foreach (QBDTNextGen.schema.ReceivePaymentAddRq pay in newPaymentList)
                                {
                                    if (pay.receivePayAdd.araAccRef != null && pay.receivePayAdd.araAccRef.fname != null && prefixAccName!=null && prefixAccName == pay.receivePayAdd.araAccRef.fname)
                                    {
                                        recPayment = pay;
                                        break;
                                    }
                                }

                                if (recPayment == null)
                                {
                                    recPayment = InitializeReceipt(pReceipt, prefixAccName);
                                    newPaymentList.Add(recPayment);

                                    // A new payment starts a fresh applied-line list;
                                    // InitializeReceipt leaves it unset.
                                    recPayment.receivePayAdd.toralAmount = (pdist.amount < 0.0m) ? pdist.amount * (decimal)-1 : pdist.amount;
                                    recPayment.receivePayAdd.appliedToTxnAdd = new List<QBDTNextGen.schema.RecAppliedToTxnAdd>();
                                }
                                else
                                {
                                    recPayment.receivePayAdd.toralAmount += (pdist.amount < 0.0m) ? pdist.amount * (decimal)-1 : pdist.amount;
                                }
                            }
                            else
                            {

                                recPayment = InitializeReceipt(pReceipt,prefixAccName);
                                newPaymentList.Add(recPayment);

                                // For the first payment of a single-distribution receipt, the
                                // total is the absolute cash amount, which may differ from the
                                // line amount. With several lines, the first line's absolute
                                // amount is used.
                                if (pReceipt.distributionList.Count == 1)
                                {
                                    recPayment.receivePayAdd.toralAmount = (pReceipt.cashAmount < 0.0m) ? pReceipt.cashAmount * (decimal)-1 : pReceipt.cashAmount;
                                }
                                else
                                {
                                    recPayment.receivePayAdd.toralAmount = (pdist.amount < 0.0m) ? pdist.amount * (decimal)-1 : pdist.amount;
                                }
                                recPayment.receivePayAdd.appliedToTxnAdd = new List<QBDTNextGen.schema.RecAppliedToTxnAdd>();
                            }

                            QBDTNextGen.schema.RecAppliedToTxnAdd appliedTxnRq = new QBDTNextGen.schema.RecAppliedToTxnAdd();

                            appliedTxnRq.LinkToAnotherTrx = pdist.LinkToAnotherTrx;
                            appliedTxnRq.txnId = txnid;


                            // The applied amount is the absolute line amount. It is capped at
                            // ungroupedRemainingAmt when that is positive and the amount net of a
                            // negative discount still exceeds it. Example with remaining 80:
                            // amount 100 with no discount applies 80; with a discount of -25 the
                            // net is 75, so 100 stays.
                            appliedTxnRq.paymentAmount = (pdist.amount < 0.0m) ? pdist.amount * (decimal)-1 : pdist.amount;

                            if (appliedTxnRq.paymentAmount > ungroupedRemainingAmt && ungroupedRemainingAmt > 0.0m)
                            {
                                decimal discAmount = (pdist.discountAmount < 0.0m) ? pdist.discountAmount * (decimal)-1 : 0.0m;
                                if ((appliedTxnRq.paymentAmount - discAmount) > ungroupedRemainingAmt)
                                {
                                    appliedTxnRq.paymentAmount = ungroupedRemainingAmt;
                                }
                            }
                            
                            if (appliedTxnRq.paymentAmount < (decimal)0.0m)
                                appliedTxnRq.paymentAmount=appliedTxnRq.paymentAmount*-1;

                            appliedTxnRq.paymentAmount = decimal.Round(appliedTxnRq.paymentAmount,2);

                            // With a known credit txn id, the credit is applied through setCredit
                            // and the cash payment amount becomes zero. The payment total becomes
                            // zero when the credit memo came from the receipt or distribution
                            // flags. It drops by the line's absolute amount when the credit memo
                            // was found during the invoice lookup, which is what isCreditmodel
                            // records.
                            if (pReceipt.isCreditMemo || pdist.isCreditMemoReceipt)
                            {
                                if (!QBDTUtility.isStrNullOrEmpty(creditTxnId))
                                {
                                    appliedTxnRq.setCredit = new QBDTNextGen.schema.SetCredit();
                                    appliedTxnRq.setCredit.appliedAmount = appliedTxnRq.paymentAmount;
                                    appliedTxnRq.setCredit.creditTxnID = creditTxnId;
                                    appliedTxnRq.setCredit.Override = false;

                                    if (!isCreditmodel)
                                    {
                                        recPayment.receivePayAdd.toralAmount = (decimal).0000;
                                    }
                                    else
                                    {
                                        decimal pamYnt = (pdist.amount < 0.0m) ? pdist.amount * (decimal)-1 : pdist.amount;
                                        recPayment.receivePayAdd.toralAmount -= pamYnt;
                                    }
                                    appliedTxnRq.paymentAmount = decimal.Round((decimal).0000,2);
                                }
                            }

                            // A negative discount is stored on the applied line as a positive
                            // amount, with the mapped discount account. Example for the
                            // adjustments below: total 100, payment 100 and discount 2 give 100
                            // against 98, so the total becomes 98. Since 98 is not above 102, it
                            // stays 98.
                            if (pdist.discountAmount < 0.0m)
                            {
                                appliedTxnRq.disAmount =  new QBDTNextGen.schema.DiscountAmount();
                                appliedTxnRq.disAmount.amount = decimal.Round(pdist.discountAmount * (decimal)-1,2);
                                if (pReceipt.discountAcc != null && !QBDTUtility.isStrNullOrEmpty(pReceipt.discountAcc.IDName))
                                {
                                    appliedTxnRq.disAccRef = new QBDTNextGen.schema.TypeRef();
                                    appliedTxnRq.disAccRef.fname = AccountsRq.GetQBAccountName(pReceipt.discountAcc.IDName);
                                }

                                //To avoid transaction imbalance
                                if (recPayment.receivePayAdd.toralAmount > (decimal)0.0 && recPayment.receivePayAdd.toralAmount != (appliedTxnRq.paymentAmount - appliedTxnRq.disAmount.amount))
                                {
                                    recPayment.receivePayAdd.toralAmount -= appliedTxnRq.disAmount.amount;
                                }

                                if (recPayment.receivePayAdd.toralAmount > (appliedTxnRq.paymentAmount + appliedTxnRq.disAmount.amount))
                                {
                                    recPayment.receivePayAdd.toralAmount = appliedTxnRq.paymentAmount - appliedTxnRq.disAmount.amount;
                                }
                            }
                            else
                            if (pdist.discountAmount > 0.0m)
                            {
                                // The deposit side is the mapped cash account when the receipt has
                                // a cash account ID, otherwise the payment's own deposit account.
                                string depositAcc = pReceipt.cashAccount != null && pReceipt.cashAccount.IDName != null ? AccountsRq.GetQBAccountName( pReceipt.cashAccount.IDName) : recPayment.receivePayAdd.depToAccRef.fname;
                                if (pReceipt.discountAcc != null && !QBDTUtility.isStrNullOrEmpty(pReceipt.discountAcc.IDName))
                                {
                                    GeneralJournalRq gee=new GeneralJournalRq(qbXMLver);
                                    gee.GenrateGeneralJournalEntry(depositAcc, recPayment.receivePayAdd.custRef.fname, 
                                        AccountsRq.GetQBAccountName(pReceipt.discountAcc.IDName), 
                                        recPayment.receivePayAdd.txnDate,
                                        recPayment.receivePayAdd.refNum, pdist.discountAmount);
                                }
                                if (recPayment.receivePayAdd.toralAmount > appliedTxnRq.paymentAmount)
                                {
                                    recPayment.receivePayAdd.toralAmount -= pdist.discountAmount;
                                }
                            }

                            // The total is rounded once here, after all adjustments, before the
                            // applied line is attached.
                            recPayment.receivePayAdd.toralAmount = decimal.Round(recPayment.receivePayAdd.toralAmount, 2);
                            recPayment.receivePayAdd.appliedToTxnAdd.Add(appliedTxnRq);

                            // A payment whose total is zero is dropped together with all its
                            // applied lines, unless it carries a credit memo. Credit memo payments
                            // reach a zero total through the setCredit step and are kept.
                            if (recPayment.receivePayAdd.toralAmount == (decimal)0.0 && !pReceipt.isCreditMemo && !pdist.isCreditMemoReceipt)
                            {
                                newPaymentList.Remove(recPayment);
                            }                   
                            else if (QBDTUtility.isStrNullOrEmpty(txnid) && pendingRecipt)
                            {
                                decimal updateRef = (pReceipt.isCreditMemo || pdist.isCreditMemoReceipt) && appliedTxnRq.setCredit!=null ?  appliedTxnRq.setCredit.appliedAmount : recPayment.receivePayAdd.toralAmount;

                                if (recPayment.receivePayAdd.araAccRef == null || QBDTUtility.isStrNullOrEmpty(recPayment.receivePayAdd.araAccRef.fname))
                                {
                                    recPayment.receivePayAdd.araAccRef = new QBDTNextGen.schema.TypeRef();
                                    recPayment.receivePayAdd.araAccRef.fname = AccountsRq.GetAnyARAccount();
                                }

                                recPayment.receivePayAdd.memo = string.Format("This receipt related to{0} invoice", pdist.invoicePaid);

                                // On success, CreateRefundChecks replaces the applied line's txnId
                                // with the check's TxnId.
                                if (!CreateRefundChecks(recPayment, appliedTxnRq, pReceipt.cashAccount != null ? pReceipt.cashAccount.IDName : null, updateRef))
                                {
                                    ProcessSalesReceipt(pReceipt, pdist);
                                    newPaymentList.Remove(recPayment);
                                }
                                else
                                {
                                    if (!pReceipt.isCreditMemo && !pdist.isCreditMemoReceipt)
                                    {
                                        userLog(pReceipt, pdist, string.Format("Failed to apply receipt reference number {0} to the {1} invoice. Because this invoice may be already paid or deleted. So this transaction imported as refund type", pReceipt.reference, pdist.invoicePaid));
                                    }
                                }                        
                            }
                        }
                    }
            }

            // The batch list is null after every flush, so it is re-created before appending.
            if (recPaymentAddRqList == null)
                recPaymentAddRqList = new List<QBDTNextGen.schema.ReceivePaymentAddRq>();               

            // Within each new payment, applied lines with the same txnId are merged, summing
            // payment amounts and discounts rounded to two places. Example: lines of 40.00 and
            // 60.00 on one invoice become one line of 100.00. String equality treats two null
            // txnIds as equal, so lines without a txnId merge too.
            foreach (QBDTNextGen.schema.ReceivePaymentAddRq rerr in newPaymentList)
            {
                List<QBDTNextGen.schema.RecAppliedToTxnAdd> mergeAppTxnList = new List<QBDTNextGen.schema.RecAppliedToTxnAdd>();

                foreach (QBDTNextGen.schema.RecAppliedToTxnAdd txn in rerr.receivePayAdd.appliedToTxnAdd)
                {
                    QBDTNextGen.schema.RecAppliedToTxnAdd exists = mergeAppTxnList.Find(delegate(QBDTNextGen.schema.RecAppliedToTxnAdd appliedTxn)
                                        {
                                            return appliedTxn.txnId == txn.txnId;
                                        });

                    if (exists == null)
                    {
                        mergeAppTxnList.Add(txn);
                    }
                    else
                    {
                        exists.paymentAmount = decimal.Round(exists.paymentAmount+txn.paymentAmount,2);
                        if (exists.disAmount != null)
                        {
                            exists.disAmount.amount += (txn.disAmount != null?txn.disAmount.amount:0.0m);
                            exists.disAmount.amount = decimal.Round(exists.disAmount.amount, 2);
                        }
                        else
                        {
                            // When only a later line has a discount, its discount object is taken
                            // over as is.
                            exists.disAmount = txn.disAmount;
                        }
                    }
                }

                rerr.receivePayAdd.appliedToTxnAdd=mergeAppTxnList;
                recPaymentAddRqList.Add(rerr);
            }

            newPaymentList.Clear();
            newPaymentList = null;
        }

        
        
        /// <summary>
        /// Builds a check that pays rfnamount back to the payment's customer, with one expense line
        /// on the payment's receivable account, and sends it through CheckRq. Success is detected
        /// only through QBResponseDictionary.checkInfo. That field is cleared first so a result
        /// left by an earlier check cannot count for this one. The check reuses the current reqID
        /// without incrementing it.
        /// </summary>
        private bool CreateRefundChecks(QBDTNextGen.schema.ReceivePaymentAddRq rp, QBDTNextGen.schema.RecAppliedToTxnAdd appTxn,string accountId,decimal rfnamount)
        {
            bool retVal = false;
            QBResponseDictionary.checkInfo = null;
            QBDTNextGen.schema.CheckAddRq checkAddRq = new QBDTNextGen.schema.CheckAddRq();
            checkAddRq.reqId = reqID;

            checkAddRq.checkAdd = new QBDTNextGen.schema.CheckAdd();
            checkAddRq.checkAdd.accRef = new QBDTNextGen.schema.TypeRef();

            // When the given account is a bank account, the check is drawn on the payment's
            // deposit account. Otherwise it is drawn on the mapped AccountsRq.bankAccount, and the
            // payment's deposit account is rewritten to match. With no account id, the check
            // account name stays unset.
            if (!QBDTUtility.isStrNullOrEmpty(accountId))
            {
                string accType = AccountsRq.GetAccountType(accountId);

                if (accType == "Bank")
                {
                    checkAddRq.checkAdd.accRef.fname = rp.receivePayAdd.depToAccRef.fname;
                }
                else
                {
                    checkAddRq.checkAdd.accRef.fname = AccountsRq.GetQBAccountName(AccountsRq.bankAccount);

                    if (rp.receivePayAdd.depToAccRef == null)
                        rp.receivePayAdd.depToAccRef = new QBDTNextGen.schema.TypeRef();

                    rp.receivePayAdd.depToAccRef.fname = checkAddRq.checkAdd.accRef.fname;
                }
            }

                // The payee is the payment's customer reference object itself, not a copy, and the
                // expense line below shares the receivable account object the same way.
                checkAddRq.checkAdd.payeeEntityRef = rp.receivePayAdd.custRef;
                checkAddRq.checkAdd.refNum = rp.receivePayAdd.refNum;
                checkAddRq.checkAdd.txnDate = rp.receivePayAdd.txnDate;
                checkAddRq.checkAdd.memo = "Repayment check";
                checkAddRq.checkAdd.isTobePrinted = false;
                checkAddRq.checkAdd.expLineAdd = new List<QBDTNextGen.schema.ExpenseLineAdd>();
                QBDTNextGen.schema.ExpenseLineAdd ele=new QBDTNextGen.schema.ExpenseLineAdd();

                ele.accRef=rp.receivePayAdd.araAccRef;
                // The expense line carries the refund amount rounded to two places.
                ele.amount = decimal.Round(rfnamount,2);

                checkAddRq.checkAdd.expLineAdd.Add(ele);

                CheckRq cr = new CheckRq(checkAddRq, qbXMLver);
                cr.ProcessCheck();

                // On success the applied line points at the check, and its discount and discount
                // account are cleared.
                if (QBResponseDictionary.checkInfo != null && appTxn!=null)
                {
                    appTxn.txnId = QBResponseDictionary.checkInfo.TxnId;
                    appTxn.disAccRef = null;
                    appTxn.disAmount = null;
                    retVal = true;
                }
            

            return retVal;
        }

        /// <summary>
        /// Handles a line that refers to a transaction already paid by an earlier payment recorded
        /// in ReceivePaymentHelper. This applies to a negative line, or to a positive one when that
        /// payment has no unused amount. It issues a refund check, then modifies the earlier
        /// payment to apply it to the check plus its other invoices, leaving out the invoice this
        /// line links to. Returns true once the check exists, even if the requests that follow
        /// fail.
        /// </summary>
        private bool VerifyAndPayRefoundAmount(PeachTreeNextGen.ReceiptInfo pReceipt,PeachTreeNextGen.Distribution pdist)
        {
            bool totalPayCompleted = false;
            ReceivePaymentHelper rh = new ReceivePaymentHelper();
            PaymentInfo pInfo = rh.GetReceiptDetails(pdist.LinkToAnotherTrx);
            if (pInfo != null)
            {
                if(pdist.amount<0 || (pdist.amount > 0 &&  pInfo.UnusedPayment == 0.0m))
                {
                    bool isCheckSuccess = false;
                    QBDTNextGen.schema.ReceivePaymentAddRq newPayment = InitializeReceipt(pReceipt, pInfo.ARAccount);

                    newPayment.receivePayAdd.appliedToTxnAdd = null;
                        // The refund defaults to the absolute line amount. A positive line only
                        // gets here with UnusedPayment 0, so its refund becomes 0. A negative line
                        // asking for more than the earlier total falls back to the unused part
                        // when there is one. Example: a line of -150 against a total of 100 with
                        // 40 unused refunds 40.
                        newPayment.receivePayAdd.toralAmount = decimal.Round((pdist.amount < 0.0m) ? pdist.amount * (decimal)-1 : pdist.amount,2);
                    if(pdist.amount>0)
                    {
                        newPayment.receivePayAdd.toralAmount=decimal.Round(pInfo.UnusedPayment,2);
                    }
                    else
                    if (pInfo.rTotalAmount < pdist.amount * (decimal)-1 && pInfo.UnusedPayment != 0.0m)
                    {
                        newPayment.receivePayAdd.toralAmount = decimal.Round(pInfo.UnusedPayment,2);
                    }

                    QBDTNextGen.schema.RecAppliedToTxnAdd  refunappTxn = new QBDTNextGen.schema.RecAppliedToTxnAdd();
                    isCheckSuccess = CreateRefundChecks(newPayment, refunappTxn, pInfo.ARAccount, newPayment.receivePayAdd.toralAmount);
                    if (isCheckSuccess)
                    {
                        decimal totalApplied = 0.0m;

                        // The modify request keeps the earlier payment's txn id and edit sequence.
                        // Its first applied line is the check, for the amount reported in
                        // checkInfo.
                        QBDTNextGen.schema.ReceivePaymentModRq recModRq = new QBDTNextGen.schema.ReceivePaymentModRq();
                        recModRq.reqId = reqID++;
                        recModRq.rpmod = new QBDTNextGen.schema.ReceivePaymentMod();
                        recModRq.rpmod.TxnID = pInfo.rPaymentTxnId;
                        recModRq.rpmod.EditSequence = pInfo.editsequence;
                        recModRq.rpmod.custRef = new QBDTNextGen.schema.TypeRef();
                        recModRq.rpmod.custRef.fname = newPayment.receivePayAdd.custRef.fname;
                        recModRq.rpmod.appliedToTxnMod = new List<QBDTNextGen.schema.AppliedToTxnMod>();
                        QBDTNextGen.schema.AppliedToTxnMod mod = null;

                            mod = new QBDTNextGen.schema.AppliedToTxnMod();
                            mod.txnId = QBResponseDictionary.checkInfo.TxnId;
                            mod.paymentAmount = decimal.Round(QBResponseDictionary.checkInfo.amount,2);
                            recModRq.rpmod.appliedToTxnMod.Add(mod);
                            totalApplied =  mod.paymentAmount;
                        string TobePostINvoice = null;
                        // The earlier payment's other invoices keep their paid amounts. The one
                        // whose post order matches this line is left out and remembered so it can
                        // be queried again afterwards.
                        foreach (PaymentInfo.AppliedToTxnRetPayment att in pInfo.appList)
                        {
                            if (att.postOrder == pdist.LinkToAnotherTrx)
                            {
                                TobePostINvoice = att.invoiceTxnId;
                                continue;
                            }

                            QBDTNextGen.schema.AppliedToTxnMod attMod = new QBDTNextGen.schema.AppliedToTxnMod();
                            attMod.txnId = att.invoiceTxnId;
                            attMod.paymentAmount = decimal.Round(att.paidAmount,2);
                            recModRq.rpmod.appliedToTxnMod.Add(attMod);
                            totalApplied += att.paidAmount;
                        }

                        // The new total is the larger of the earlier total and the sum applied.
                        // Example: earlier total 100, check 40 and another invoice at 70 give 110.
                        recModRq.rpmod.TotalAmount = decimal.Round(pInfo.rTotalAmount,2);
                        if (recModRq.rpmod.TotalAmount < totalApplied)
                        {
                            recModRq.rpmod.TotalAmount = decimal.Round(totalApplied,2);
                        }


                        QBDTNextGen.QBDTRequestCreator.SdkRequestCreator _sdkReqCreator = new QBDTNextGen.QBDTRequestCreator.SdkRequestCreator(qbXMLver);

                        _sdkReqCreator.AddDataToRequestQueue<QBDTNextGen.schema.ReceivePaymentModRq>(recModRq);

                        List<string> rlist = null;

                        string respXml = PeachtreeConversion.qbReqProcessor.SendRequestToQB(recModRq.ToString(), _sdkReqCreator.GetRquestAsString());

                        // IndexOf above 0 finds the error severity marker anywhere past the first
                        // character. On an empty or error response, a new payment applied only to
                        // the check, for the check amount, is sent instead. If that also returns
                        // nothing, the failure is logged and true is returned.
                        if (QBDTUtility.isStrNullOrEmpty(respXml) || respXml.IndexOf("statusSeverity=\"Error\"")>0)
                        {

                            newPayment = InitializeReceipt(pReceipt, pInfo.ARAccount);
                            newPayment.receivePayAdd.toralAmount = decimal.Round(QBResponseDictionary.checkInfo.amount,2);
                            newPayment.receivePayAdd.appliedToTxnAdd = new List<QBDTNextGen.schema.RecAppliedToTxnAdd>();

                            QBDTNextGen.schema.RecAppliedToTxnAdd app = new QBDTNextGen.schema.RecAppliedToTxnAdd();
                            app.disAccRef = null;
                            app.disAmount = null;
                            app.paymentAmount = decimal.Round(QBResponseDictionary.checkInfo.amount,2);
                            app.txnId = QBResponseDictionary.checkInfo.TxnId;

                            newPayment.receivePayAdd.appliedToTxnAdd.Add(app);

                            _sdkReqCreator.NewRquest();
                            _sdkReqCreator.AddDataToRequestQueue<QBDTNextGen.schema.ReceivePaymentAddRq>(newPayment);

                            respXml = PeachtreeConversion.qbReqProcessor.SendRequestToQB(newPayment.ToString(), _sdkReqCreator.GetRquestAsString());
                            if (QBDTUtility.isStrNullOrEmpty(respXml))
                            {
                                Utilities.Logger.LoggerInstance.LogMessage(string.Format("###Error, Failed to generate {0} receipt", newPayment.receivePayAdd.refNum), Utilities.Logger.MsgType.STDERR);
                                return true;
                            }
                        }


                        rlist = new List<string>();
                        rlist.Add(respXml);

                        //Lets try again query sales journal
                        InvoiceRq.QueryInvoice(TobePostINvoice,pdist.LinkToAnotherTrx);

                       // Only the first parsed payment is saved. It gets the earlier payment's
                       // applied lines plus the check line under post order 0. That list is the
                       // same object as pInfo.appList, so the added line shows up in both.
                       List<PaymentInfo> pilist = ProcessResponse(rlist, _sdkReqCreator);

                        foreach (PaymentInfo pinfo in pilist)
                        {
                            ReceivePaymentHelper rph = new ReceivePaymentHelper();
                            pinfo.appList = pInfo.appList;
                            if (mod != null)
                            {
                                pinfo.appList.Add(new PaymentInfo.AppliedToTxnRetPayment(0, mod.txnId, mod.paymentAmount));
                            }

                            rph.SavePaymentInfo(pinfo);
                            
                            break;
                        }

                        totalPayCompleted = true;
                    }

                    // Cleared so the next refund starts without this check's result.
                    QBResponseDictionary.checkInfo = null;
                }
            }

            return totalPayCompleted;
        }

        /// <summary>
        /// Returns true as soon as any distribution links to an invoice that InvoiceRq knows. An
        /// empty list gives false, which keeps such a receipt pending in the first pass.
        /// </summary>
        private bool isReadyToPush(PeachTreeNextGen.ReceiptInfo pReceipt)
        {
            bool readToPush = false;

            foreach (PeachTreeNextGen.Distribution pdist in pReceipt.distributionList)
            {
                if (InvoiceRq.isInvoiceExists(pdist.LinkToAnotherTrx))
                {
                    readToPush = true;
                    break;
                }
            }

            return readToPush;
        }

        /// <summary>
        /// Second-pass handling for receipts with a zero ptCashAmount. Distributions that match an
        /// invoice payment found through SalesJournalRq are taken out of the receipt. Each
        /// remaining distribution with a credit memo is paired with an invoice payment of the same
        /// absolute amount and applied as a credit. A receipt with no distributions, or with no
        /// matches, goes through CreateReceivePaymentAddRq instead. Nothing is sent here.
        /// </summary>
        private void ProcessZeroCashAmount(PeachTreeNextGen.ReceiptInfo pReceipt)
        {
            if (pReceipt.distributionList == null || pReceipt.distributionList.Count == 0)
            {
                CreateReceivePaymentAddRq(pReceipt);
                return;
            }

            Dictionary<PeachTreeNextGen.Distribution, InvPayment> invPayTxnIdList = new Dictionary<PeachTreeNextGen.Distribution, InvPayment>();

            foreach (PeachTreeNextGen.Distribution dist in pReceipt.distributionList)
            {
                try
                {
                    // Lookup errors, including those caused by a receipt without a customer ID,
                    // are swallowed, and the distribution counts as unmatched.
                    InvPayment invpay = SalesJournalRq.GetInvoicePaymentTxnId(dist.LinkToAnotherTrx, pReceipt.customerID.IDName);
                    if (invpay != null)
                    {
                        invPayTxnIdList.Add(dist, invpay);
                    }
                }
                catch (Exception)
                { 
                }
            }

            //Not handled
            if (invPayTxnIdList.Count == 0)
            {
                CreateReceivePaymentAddRq(pReceipt);
                return;
            }

            // The matched distributions are removed from the receipt's own list but stay reachable
            // as keys of invPayTxnIdList.
            foreach (KeyValuePair<PeachTreeNextGen.Distribution, InvPayment> pair in invPayTxnIdList)
            {
                pReceipt.distributionList.Remove(pair.Key);
            }

            foreach (PeachTreeNextGen.Distribution dist in pReceipt.distributionList)
            {
                QBDTNextGen.schema.ReceivePaymentAddRq recPayment = null;
                string creditMemoAccName  = null;
                
                string txnid=CreditMemoRq.GetCreditMemoTxnId(dist.LinkToAnotherTrx, out creditMemoAccName);
                //Have to handle as receipt
                if (txnid == null)
                    continue;


                QBDTNextGen.schema.RecAppliedToTxnAdd appTxnAdd = new QBDTNextGen.schema.RecAppliedToTxnAdd();
                appTxnAdd.LinkToAnotherTrx = dist.LinkToAnotherTrx;
                // Matching compares the rounded absolute amount exactly: a distribution of -50.004
                // becomes 50.00 and pairs with the first invoice payment of exactly 50.00.
                appTxnAdd.paymentAmount = decimal.Round((dist.amount < 0.0m)?dist.amount*(decimal)-1:dist.amount,2);

                InvPayment found=null;
                PeachTreeNextGen.Distribution dis = null;

                //Compare with last payment
                foreach (KeyValuePair<PeachTreeNextGen.Distribution, InvPayment> pair1 in invPayTxnIdList)
                {
                    if (pair1.Value.amount == appTxnAdd.paymentAmount)
                    {
                        found=pair1.Value;
                        dis = pair1.Key;
                        break;
                    }
                }

                if (found != null)
                {
                    recPayment = InitializeReceipt(pReceipt, creditMemoAccName);
                    // When the invoice payment's account differs from the credit memo's receivable
                    // account, MakeCreditMemoVoid is called and the invoice is pushed at once from
                    // its sales journal. The matched invoice distribution is then rebuilt as a
                    // one-line receipt whose cash is the absolute amount of the credit memo
                    // distribution.
                    if (found.accountName != recPayment.receivePayAdd.araAccRef.fname)
                    {
                        //Void and create invoice
                        CreditMemoRq.MakeCreditMemoVoid(txnid);
                        InvoiceRq iv = new InvoiceRq(qbXMLver);
                        iv.ImdPush = true;
                        iv.ProcessInvoiceAddRquest(found.pSalesJ);

                        PeachTreeNextGen.ReceiptInfo newRecipt = new PeachTreeNextGen.ReceiptInfo(pReceipt);

                        if (newRecipt.distributionList == null)
                        {
                            newRecipt.distributionList = new List<PeachTreeNextGen.Distribution>();
                        }

                        newRecipt.cashAmount = (dist.amount < 0.0m) ? dist.amount * (decimal)-1 : dist.amount;
                        newRecipt.distributionList.Clear();
                        newRecipt.distributionList.Add(dis);
                        newRecipt.numOfDistributions = 1;
                        newRecipt.totalCount = 1;
                        CreateReceivePaymentAddRq(newRecipt);
                    }
                    else
                    {
                        // When the accounts match, the credit memo is applied to the invoice
                        // through setCredit with a zero total and a zero payment, and queued
                        // directly in the batch.
                        appTxnAdd.txnId = found.txnId;
                        appTxnAdd.paymentAmount = decimal.Round((dist.amount < 0.0m) ? dist.amount * (decimal)-1 : dist.amount,2);
                        appTxnAdd.setCredit = new QBDTNextGen.schema.SetCredit();
                        appTxnAdd.setCredit.appliedAmount = appTxnAdd.paymentAmount;
                        appTxnAdd.setCredit.creditTxnID = txnid;
                        appTxnAdd.setCredit.Override = false;

                        recPayment.receivePayAdd.toralAmount = decimal.Round((decimal).0000, 2);
                        appTxnAdd.paymentAmount = decimal.Round((decimal).0000, 2);
                        appTxnAdd.disAmount = null;
                        recPayment.receivePayAdd.appliedToTxnAdd = new List<QBDTNextGen.schema.RecAppliedToTxnAdd>();
                        recPayment.receivePayAdd.appliedToTxnAdd.Add(appTxnAdd);

                        if (recPaymentAddRqList == null)
                            recPaymentAddRqList = new List<QBDTNextGen.schema.ReceivePaymentAddRq>();

                        recPaymentAddRqList.Add(recPayment);
                    }
                }
            }
        }

        /// <summary>
        /// Entry point for each receipt. A zero ptCashAmount defers the receipt in the first pass
        /// and routes it to ProcessZeroCashAmount in the second. In the first pass, the receipt
        /// first releases pending receipts linked to the same post orders, then is deferred if none
        /// of its invoices exists yet. Otherwise its requests are built and the batch is flushed
        /// when large enough. Exceptions are swallowed.
        /// </summary>
        public void ProcessPaymentReceiptAddRequest(PeachTreeNextGen.ReceiptInfo pReceipt)
        {
            if (pReceipt.ptCashAmount == 0.0m)
            {
                if (!pendingRecipt)
                {
                    pendingRecipts.Add(pReceipt);
                }
                else
                {
                    ProcessZeroCashAmount(pReceipt);
                }

                return;
                
            }

            if (!pendingRecipt && (pendingRecipts.Count > 0) && pReceipt.distributionList!=null &&  pReceipt.distributionList.Count>0)
            {
                foreach (PeachTreeNextGen.Distribution dst in pReceipt.distributionList)
                {
                    if (dst.LinkToAnotherTrx > 0)
                    {
                        // ProcessPendingList(long) ends with SendRequestToDT, so a flush can
                        // happen before this receipt is built.
                        ProcessPendingList(dst.LinkToAnotherTrx);
                    }
                }           
            }

            try
            {
                if (!pendingRecipt && !isReadyToPush(pReceipt))
                {
                    pendingRecipts.Add(pReceipt);
                    return;
                }

                // Requests are built first so the size check in SendRequestToDT counts them.
                CreateReceivePaymentAddRq(pReceipt);

                SendRequestToDT();
            }
            catch (Exception)
            {
            }

            try
            {
                // Only receipts that were built reach this point and have their distribution list
                // cleared; deferred receipts keep theirs for the second pass.
                if (pReceipt.distributionList != null)
                {
                    pReceipt.distributionList.Clear();
                }

                pReceipt = null;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// First pass only, run after a flush: pending receipts whose invoices now exist are
        /// rebuilt. They are collected first and removed in a second loop, because removing from
        /// pendingRecipts while enumerating it would throw. The rebuilt requests wait for the next
        /// flush.
        /// </summary>
        private void ProcessPendingList()
        {
            if (!pendingRecipt)
            {
                List<PeachTreeNextGen.ReceiptInfo> _tobepushed = new List<PeachTreeNextGen.ReceiptInfo>();

                foreach (PeachTreeNextGen.ReceiptInfo recipt in pendingRecipts)
                {
                    if (isReadyToPush(recipt))
                    {
                        _tobepushed.Add(recipt);
                    }
                }

                if (_tobepushed.Count > 0)
                {
                    foreach (PeachTreeNextGen.ReceiptInfo recipt in _tobepushed)
                    {
                        try
                        {
                            pendingRecipts.Remove(recipt);
                            CreateReceivePaymentAddRq(recipt);
                        }
                        catch (Exception)
                        { }
                    }
                }

                _tobepushed.Clear();
                _tobepushed = null;
            }

        }

        /// <summary>
        /// Rebuilds the pending receipts linked to postOrder, which GetReceiptlistFromPendingList
        /// has already removed from pendingRecipts. SendRequestToDT is called even when nothing was
        /// pending.
        /// </summary>
        private void ProcessPendingList(long postOrder)
        {
            if (pendingRecipts.Count > 0)
            {
                List<PeachTreeNextGen.ReceiptInfo> _tobepushed = GetReceiptlistFromPendingList(postOrder);
                
               
                 if (_tobepushed != null && _tobepushed.Count > 0)
                 {
                     foreach (PeachTreeNextGen.ReceiptInfo recipt in _tobepushed)
                     {
                         try
                         {
                             CreateReceivePaymentAddRq(recipt);
                         }
                         catch (Exception)
                         { }
                     }
                 }
            }

           SendRequestToDT();
        }

        /// <summary>
        /// Both delegates return from inside the foreach, so only the first distribution of each
        /// pending receipt is compared with postOrder, and receipts with no distributions never
        /// match. RemoveAll uses the same test, so every returned receipt is also removed from the
        /// pending list. FindAll returns an empty list rather than null.
        /// </summary>
        private List<PeachTreeNextGen.ReceiptInfo> GetReceiptlistFromPendingList(long postOrder)
        {
            List<PeachTreeNextGen.ReceiptInfo> _tobepushed = pendingRecipts.FindAll
                (delegate(PeachTreeNextGen.ReceiptInfo receipt)
                {
                    if (receipt.distributionList != null && receipt.distributionList.Count > 0)
                    {
                        foreach (PeachTreeNextGen.Distribution dst in receipt.distributionList)
                        {
                            return dst.LinkToAnotherTrx == postOrder;
                        }
                    }

                    return false;
                });

            if (_tobepushed != null && _tobepushed.Count > 0)
            {
                pendingRecipts.RemoveAll
                (delegate(PeachTreeNextGen.ReceiptInfo receipt)
                {
                    if (receipt.distributionList != null && receipt.distributionList.Count > 0)
                    {
                        foreach (PeachTreeNextGen.Distribution dst in receipt.distributionList)
                        {
                            return dst.LinkToAnotherTrx == postOrder;
                        }
                    }

                    return false;
                });
            }

            

            return _tobepushed;
        }

        /// <summary>
        /// Sends the batch only once it holds more than 10 requests, e.g. 11. Smaller batches wait
        /// for more receipts or for ProcessPendingReceivePayment. On an empty response,
        /// RequestRegenerator produces the response list from the same request creator. Responses
        /// are processed before the list is cleared because ProcessResponse looks failed requests
        /// up in it. Afterwards, pending receipts that may now be ready are rebuilt.
        /// </summary>
        private void SendRequestToDT()
        {
            if (recPaymentAddRqList != null && recPaymentAddRqList.Count > 10)
            {
                QBDTNextGen.QBDTRequestCreator.SdkRequestCreator _sdkReqCreator = new QBDTNextGen.QBDTRequestCreator.SdkRequestCreator(qbXMLver);

                _sdkReqCreator.AddDataToRequestQueue<QBDTNextGen.schema.ReceivePaymentAddRq>(recPaymentAddRqList);
                List<string> rlist = null;

                string respXml = PeachtreeConversion.qbReqProcessor.SendRequestToQB("ReceivePaymentAddRs", _sdkReqCreator.GetRquestAsString());

                if (QBDTUtility.isStrNullOrEmpty(respXml))
                {
                    RequestRegenerator _regenerator = new RequestRegenerator(qbXMLver, PeachtreeConversion.qbReqProcessor);
                    rlist = _regenerator.RegeneratRequest(_sdkReqCreator);
                }
                else
                {
                    rlist = new List<string>();
                    rlist.Add(respXml);
                }

                ProcessResponse(rlist,_sdkReqCreator);

                recPaymentAddRqList.Clear();
                recPaymentAddRqList = null;

                ProcessPendingList();
            }
        }
        
        //process receive payment response
        private List<PaymentInfo> ProcessResponse(List<string> rlist, QBDTNextGen.QBDTRequestCreator.SdkRequestCreator pSdk)
        {
            // Parses each response string. Failed request ids are looked up in recPaymentAddRqList
            // and collected in failedTr, except during the retry pass. Each successful payment
            // becomes a PaymentInfo listing its invoice lines, and the list of these is returned.
            List<PaymentInfo> pInfoList = new List<PaymentInfo>();

            foreach (string rsp in rlist)
            {
                List<PaymentResponse> prList = ResponseParser.ParseAddResponseTxn(rsp, pSdk);

                if (prList!=null && prList.Count > 0)
                {
                    foreach (PaymentResponse pr in prList)
                    {
                        // A faildRequestId above 0 marks a failed request; only requests still in
                        // the batch list can be matched.
                        if (pr.faildRequestId > 0 && recPaymentAddRqList!=null)
                        {
                            QBDTNextGen.schema.ReceivePaymentAddRq retR =
                            recPaymentAddRqList.Find(delegate(QBDTNextGen.schema.ReceivePaymentAddRq rp)
                                {
                                    return ((long)rp.reqId == pr.faildRequestId);
                                });

                            if(retR!=null && !isFaildTranstionProcess)
                            {
                                if(failedTr==null)
                                    failedTr = new List<QBDTNextGen.schema.ReceivePaymentAddRq>();

                                failedTr.Add(retR);
                            }
                        }
                        else
                        {

                            List<PaymentInfo.AppliedToTxnRetPayment> attList = new List<PaymentInfo.AppliedToTxnRetPayment>();

                            foreach (AppliedToTxnRet ap in pr.m_AppliedToTxnRet)
                            {
                                // Only lines applied to invoices with a txn id are recorded.
                                // UpdateTxnIdDicitionary takes the balance remaining and returns a
                                // post order, and only positive ones are kept. When it reports a
                                // remaining balance, the payment is queued for ProcessVoidReceipts
                                // once per such line, so one payment can be queued more than once.
                                if (!QBDTUtility.isStrNullOrEmpty(ap.TxnID) && ap.TxnType == "Invoice")
                                {
                                    bool remaining=false;
                                    long postOrder = InvoiceRq.UpdateTxnIdDicitionary(ap.TxnID, ap.BalRem,out remaining);
                                    
                                    if (postOrder > 0)
                                    {
                                        attList.Add(new PaymentInfo.AppliedToTxnRetPayment(postOrder, ap.TxnID, ap.amount));
                                    }

                                    if (remaining)
                                    {
                                        if(voidTxnIdlist==null)
                                         voidTxnIdlist=new List<ReceivePaymentRq.ReceivePaymnetResponse>();

                                        voidTxnIdlist.Add(new ReceivePaymnetResponse(pr.paymentTxnId, pr.editSequence));
                                    }
                                }
                            }

                            // Every successful payment is returned, but only those with recorded
                            // invoice lines are passed to ReceivePaymentHelper.SavePaymentInfo.
                            pInfoList.Add(new PaymentInfo(pr.paymentTxnId, pr.editSequence, pr.arapAccount, pr.totalPaidAmount, pr.UnusedPayment, attList));

                            if (attList.Count > 0)
                            {
                                ReceivePaymentHelper rph = new ReceivePaymentHelper();
                                rph.SavePaymentInfo(new PaymentInfo(pr.paymentTxnId, pr.editSequence, pr.arapAccount, pr.totalPaidAmount, pr.UnusedPayment, attList));
                            }
                        }
                    }
                }
            }

            return pInfoList;
        }

        /// <summary>
        /// Second pass, run after all receipts have been passed in. Deferral is switched off first,
        /// so no branch adds to pendingRecipts while the loop enumerates it. Each pending receipt
        /// is processed with progress reporting and swallowed errors, and the loop stops on
        /// cancellation. The rest of the batch is then sent regardless of size, failed requests are
        /// resent one at a time, recorded payments get zero totals, and
        /// ReceivePaymentHelper.DeleteRpFileName is called.
        /// </summary>
        public void ProcessPendingReceivePayment()
        {
            pendingRecipt = true;
            int counter = 0;

            if (pendingRecipts.Count > 0)
            {
                foreach (PeachTreeNextGen.ReceiptInfo pReceipt in pendingRecipts)
                {
                    // Cancellation ends the loop, and the clear below still drops the receipts
                    // that were not reached.
                    if (Utilities.ConversionData.CancelConversion) break;
                    PeachtreeConversion.SendStatus("Receipt", (uint)counter++, (uint)pendingRecipts.Count);
                    
                    try
                    {
                        ProcessPaymentReceiptAddRequest(pReceipt);
                    }
                    catch (Exception)
                    { }
                    
                }
            }

            pendingRecipts.Clear();

            // Unlike SendRequestToDT, an empty response here is not regenerated, so its failures
            // are not collected.
            if (recPaymentAddRqList != null && recPaymentAddRqList.Count > 0)
            {
                QBDTNextGen.QBDTRequestCreator.SdkRequestCreator _sdkReqCreator = new QBDTNextGen.QBDTRequestCreator.SdkRequestCreator(qbXMLver);

                _sdkReqCreator.AddDataToRequestQueue<QBDTNextGen.schema.ReceivePaymentAddRq>(recPaymentAddRqList);
                
                string respXml = PeachtreeConversion.qbReqProcessor.SendRequestToQB("ReceivePaymentAddRs", _sdkReqCreator.GetRquestAsString());
                
                if (!QBDTUtility.isStrNullOrEmpty(respXml))
                {
                    List<string> rlist = new List<string>();
                    rlist.Add(respXml);

                    ProcessResponse(rlist,_sdkReqCreator);
                }
            }

            if (recPaymentAddRqList != null)
            {
                recPaymentAddRqList.Clear();
                recPaymentAddRqList = null;
            }

            try
            {
                if (failedTr != null)
                {
                    isFaildTranstionProcess = true;

                    QBDTNextGen.QBDTRequestCreator.SdkRequestCreator _sdkReqCreator = new QBDTNextGen.QBDTRequestCreator.SdkRequestCreator(qbXMLver);

                    // Each failed request is sent alone: the list holds only that request while it
                    // is queued and is cleared after its response is processed.
                    // isFaildTranstionProcess keeps new failures out of failedTr during this loop.
                    recPaymentAddRqList = new List<QBDTNextGen.schema.ReceivePaymentAddRq>();

                    foreach (QBDTNextGen.schema.ReceivePaymentAddRq rq in failedTr)
                    {
                        recPaymentAddRqList.Add(rq);
                        _sdkReqCreator.NewRquest();
                        _sdkReqCreator.AddDataToRequestQueue<QBDTNextGen.schema.ReceivePaymentAddRq>(recPaymentAddRqList);

                        string respXml = PeachtreeConversion.qbReqProcessor.SendRequestToQB("ReceivePaymentAddRs", _sdkReqCreator.GetRquestAsString());

                        if (!QBDTUtility.isStrNullOrEmpty(respXml))
                        {
                            List<string> rlist = new List<string>();
                            rlist.Add(respXml);

                            ProcessResponse(rlist, _sdkReqCreator);
                        }

                        recPaymentAddRqList.Clear();
                    }

                    failedTr.Clear();
                }
            }
            catch (Exception)
            {
            }

            // Runs after all add requests, so payments recorded during the retries are included
            // too.
            ProcessVoidReceipts();

            ReceivePaymentHelper rh = new ReceivePaymentHelper();
            rh.DeleteRpFileName();
        }


        /// <summary>
        /// Builds one modify request per queued payment that sets its total to zero. They are
        /// numbered from 0 by a local counter independent of reqID and sent together as one XML
        /// request whose response is not inspected. The queue is cleared afterwards whether or not
        /// anything was sent.
        /// </summary>
        private void ProcessVoidReceipts()
        {
            if (voidTxnIdlist != null)
            {
                int cnt = 0;
                List<QBDTNextGen.schema.ReceivePaymentModRq> recModRqList=new List<QBDTNextGen.schema.ReceivePaymentModRq>();
                foreach (ReceivePaymnetResponse rp in voidTxnIdlist)
                {
                    QBDTNextGen.schema.ReceivePaymentModRq recModRq = new QBDTNextGen.schema.ReceivePaymentModRq();       
                    recModRq.reqId=(uint)cnt++;
                    recModRq.rpmod = new QBDTNextGen.schema.ReceivePaymentMod();
                    recModRq.rpmod.EditSequence = rp.editsequence;
                    recModRq.rpmod.TxnID = rp.txnId;
                    recModRq.rpmod.TotalAmount = decimal.Round((decimal).0000,2);
                    recModRqList.Add(recModRq);
                }


                if(recModRqList.Count>0)
                {
                    string XMLrq = QBDTNextGen.QBDTRequestCreator.SdkRequestCreator.GetXMLRequest<QBDTNextGen.schema.ReceivePaymentModRq>(qbXMLver,recModRqList);

                    if (!QBDTUtility.isStrNullOrEmpty(XMLrq))
                    {
                        PeachtreeConversion.qbReqProcessor.SendRequestToQB("ReceivePaymentModRs", XMLrq);
                    }
                }
                recModRqList.Clear();

                voidTxnIdlist.Clear();
            }
        }

        /// <summary>
        /// Writes one entry per transaction through UserErrorLogCSVFileWriter. The entry combines
        /// the receipt reference, the customer ID (empty when missing), the customer name, the
        /// invoice and the amount with the given message.
        /// </summary>
        private void userLog(PeachTreeNextGen.ReceiptInfo pReceipt, PeachTreeNextGen.Distribution pdist, string msg)
        {

            string Msg = String.Format("PeachTree Receipt: \n Reference :{0}\n Customer ID: {1}  \n Customer Name: {2}\n  Invoice Reference Number: {3} \n Amount :{4}",
                   pReceipt.reference, pReceipt.customerID != null ? pReceipt.customerID.IDName:"", pReceipt.customerName, pdist.invoicePaid, pdist.amount);

            Utilities.UserErrorLogCSVFileWriter.UserErrorLogWriter.LogTransactionInfo(Msg, msg);
        }
    }
}
