/*
 * Converts Peachtree vendor payments into QuickBooks Desktop bill-payment-check add requests and
 * sends them, with checks, deposits and journal entries for lines that cannot be applied to a
 * bill. ProcessBillPaymentCheckAddRequest first flushes held payments linked to the same bills.
 * CreateBillPaymentCheckAddRq then picks the discount path or the per-line path; both build
 * requests through InitializeBillPaymentCheck into billPaymentAddRqList. SendRequestToDT sends
 * that list, retries by splitting lines when needed, records failed requests and updates the bill
 * dictionary. Lines whose bill cannot be found yet are held in the static pendingBillsPayment list
 * until ProcessPendingBillPayment sets pendingBpay and replays them as a final pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QBDTNextGen.schema;
using QBDTNextGen.QBDTRequestCreator;
using static Utilities.Logger;
using Utilities;
using PeachTreeNextGen;


namespace QBDTNextGen.Peachtree
{
    class BillPaymentCheckRq
    {
        #region Variables

        /// <summary>
        /// Request id counter shared by all instances. InitializeBillPaymentCheck post-increments
        /// it so each request gets its own id, and SendRequestToDT matches failed ids in responses
        /// back to requests through these ids.
        /// </summary>
        private static uint reqID = 0;  
        /// <summary>
        /// qbXML version handed to every request creator and to the VendorsRq, CheckRq, DepositRq
        /// and GeneralJournalRq objects built here.
        /// </summary>
        string qbXMLver = "";
        /// <summary>
        /// Invoice number of the most recently linked bill line. SendRequestToDT passes it with
        /// every returned TxnID to BillRq.UpdateTxnIdDicitionary, so a batch holding several bills
        /// reports them all under the last line's invoice.
        /// </summary>
        string refnumber = "";
        /// <summary>
        /// Payee name set by the latest InitializeBillPaymentCheck call, already cut to the
        /// 41-character limit. It is used together with refnumber as the key for the bill
        /// dictionary update.
        /// </summary>
        string custname = "";
        /// <summary>
        /// Holds the last non-empty A/P account name passed to the three-argument
        /// InitializeBillPaymentCheck.
        /// </summary>
        static string apaAccount = null;

        /// <summary>
        /// Requests that a response reported as failed. The list is shared across instances, and
        /// ProcessPendingBillPayment resends each one on its own before clearing the list.
        /// </summary>
        private static List<BillPaymentCheckAddRq> failedTr=new List<BillPaymentCheckAddRq>();
        /// <summary>
        /// Requests built for the payment being handled. It is created lazily and filled by the
        /// Create methods, then sent, cleared and set to null by SendRequestToDT.
        /// </summary>
        List<BillPaymentCheckAddRq> billPaymentAddRqList;
        /// <summary>
        /// Payments, or single-line copies of them, that could not be linked to a QuickBooks bill
        /// yet. Because the list is static, a later payment on the same bill can release them
        /// through ProcessPendingList.
        /// </summary>
        static List<PAW_Payment> pendingBillsPayment = new List<PAW_Payment>();
        /// <summary>
        /// False during the normal pass. ProcessPendingBillPayment sets it to true so that lines
        /// which still cannot be linked are pushed as checks or deposits instead of being queued
        /// again.
        /// </summary>
        bool pendingBpay = false;

        #endregion
        #region constructor

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public BillPaymentCheckRq(string xmlver)
        {
            qbXMLver = xmlver;
        }
        #endregion

        
        #endregion

        #region BillPaymentCheck Add methods
      
        /// <summary>
        /// Initialize Bill payment check add request
        /// </summary>
        /// <param name="pPayment"></param>
        /// <returns></returns>
        BillPaymentCheckAddRq InitializeBillPaymentCheck(PAW_Payment pPayment)
        {
            BillPaymentCheckAddRq billPayCheckAddrq = new BillPaymentCheckAddRq();

            // The request takes the counter value before the increment. For example, with reqID at
            // 5 the request gets id 5 and the counter becomes 6.
            billPayCheckAddrq.reqId = reqID++;

            billPayCheckAddrq.billPayAdd = new BillPaymentCheckAdd();

            billPayCheckAddrq.billPayAdd.payeeEntityRef = new TypeRef();

            // Both branches below replace this default. With a vendor id the payee is the mapped
            // QuickBooks vendor name; otherwise it is the temporary vendor supplied by VendorsRq.
            string payeeName = pPayment.vendorName;

            if (pPayment.vendorId != null && !QBDTUtility.isStrNullOrEmpty(pPayment.vendorId.VendorId))
            {
                payeeName = VendorsRq.GetVendorQBName(pPayment.vendorId.VendorId);
            }
            else
            {
                VendorsRq vendorsRq = new VendorsRq(qbXMLver);
                payeeName = vendorsRq.GetTempVendor();
            }

            // GetProperString limits the name to 41 characters. The same value is kept in custname
            // for the dictionary update after sending.
            custname = billPayCheckAddrq.billPayAdd.payeeEntityRef.fname = QBDTUtility.GetProperString(payeeName, 41);  

            if (pPayment.dateTime != null && pPayment.dateTime.ShortDateTime != null)
            {
                // The Peachtree short date is parsed and rewritten as yyyy-MM-dd, the date form
                // qbXML expects. A string that DateTime.Parse cannot read throws here.
                billPayCheckAddrq.billPayAdd.txnDate = DateTime.Parse(pPayment.dateTime.ShortDateTime).ToString("yyyy-MM-dd");
            }

            if (pPayment.accountNo != null && !QBDTUtility.isStrNullOrEmpty(pPayment.accountNo.AccountNo))
            {
                billPayCheckAddrq.billPayAdd.bankAccRef = new TypeRef();

                // When the Peachtree account is not a bank account, the payment is drawn from a
                // bank sub-account created for it. That sub-account is named with the account
                // number plus AccNumberPrefix and described with the account description plus
                // "-subBan". A real bank account uses its mapped QuickBooks name directly.
                if (PTUtility.GetAccountTypeInfo(pPayment.accountNo.AccountNo) != "Bank")
                {
                    billPayCheckAddrq.billPayAdd.bankAccRef.fname = PTUtility.CreateSubAccount(PeachtreeConversion.qbXMLMaxVer, pPayment.accountNo.AccountNo, pPayment.accountNo.AccountNo + QBDTUtility.AccNumberPrefix, AccountsRq.GetPTAccountDesc(pPayment.accountNo.AccountNo) + "-subBan", ACCOUNT_TYPE.ACCOUNT_TYPE_BANK);
                }
                else
                {
                    billPayCheckAddrq.billPayAdd.bankAccRef.fname = AccountsRq.GetQBAccountName(pPayment.accountNo.AccountNo);
                }

                string name1 = AccountsRq.GetQBAccountName(pPayment.accountNo.AccountNo);

                // The names differ only when the sub-account was used, so the memo keeps the
                // original Peachtree account number in that case.
                if (name1 != billPayCheckAddrq.billPayAdd.bankAccRef.fname)
                {
                    billPayCheckAddrq.billPayAdd.memo = string.Format("This transaction belongs to {0} account", pPayment.accountNo.AccountNo);
                }

            }

            // The reference number is limited to 11 characters. The memo is then chosen in order
            // of precedence: the account note above, then the full check number when it is longer
            // than 11 characters, then the payment's own memo, which wins whenever it is
            // non-empty.
            billPayCheckAddrq.billPayAdd.refNum = QBDTUtility.GetProperString(pPayment.checkNumber,11);

            if (!QBDTUtility.isStrNullOrEmpty(pPayment.checkNumber) && pPayment.checkNumber.Length > 11)
            {
                billPayCheckAddrq.billPayAdd.memo =string.Format( "Peachtree refrence number : {0} ", pPayment.checkNumber);
            }
            if (!QBDTUtility.isStrNullOrEmpty(pPayment.memo))
            {
                billPayCheckAddrq.billPayAdd.memo = pPayment.memo;
            }
            // The counter was already incremented above, so a request with id 5 and no check
            // number gets reference "6".
            if (QBDTUtility.isStrNullOrEmpty(billPayCheckAddrq.billPayAdd.refNum))
            {
                billPayCheckAddrq.billPayAdd.refNum = reqID.ToString();
            }
           

            return billPayCheckAddrq;
        }

        /// <summary>
        /// Create Bill Payment with Discount from Peachtree payment
        /// </summary>
        /// <param name="pPayment"></param>
        /// <returns></returns>
        void CreateBillPayCheckAddRqWithDiscount(PAW_Payment pPayment)
        {
            // Builds one request for the whole payment, with a single applied-to entry that
            // carries the discount.
            BillPaymentCheckAddRq billPayCheckAddrq = InitializeBillPaymentCheck(pPayment);
          
            string QBTxnID = null;
            decimal amount = 0.0M;

            string RefNubmer = null;

            foreach (PaymentLine pLine in pPayment.paymentLines)
            {
                // Only the first line that resolves to a bill sets the TxnID. That lookup uses the
                // line amount minus the payment discount; for example, a line of 100 with a
                // discount of 2 looks up 98.
                if (QBTxnID == null)
                {
                    decimal ampaidAmt = 0.0M;
                    QBTxnID = BillRq.GetBillTxnId(pLine.LinkToAnotherTrx, pLine.invoicePaid, pLine.amount - pPayment.discountAmount, ref RefNubmer, out ampaidAmt);

                    // On a failed lookup the payment is held once, and only in the first pass. The
                    // line's amount is skipped and the next line tries the lookup again, since
                    // QBTxnID is still null.
                    if (QBTxnID == null)
                    {
                        if(!pendingBpay && !pendingBillsPayment.Contains(pPayment))
                            pendingBillsPayment.Add(pPayment);

                        continue;
                    }
                    else
                    {
                        refnumber = pLine.invoicePaid;
                    }
                 }


                // A non-empty account name returned by the bill lookup always sets the A/P
                // reference. Otherwise the first line that has an account sets it, and the A/P
                // account is created when no mapped name exists.
                if (!QBDTUtility.isStrNullOrEmpty(RefNubmer))
                {
                    billPayCheckAddrq.billPayAdd.apaAccRef = new TypeRef();
                    billPayCheckAddrq.billPayAdd.apaAccRef.fname = RefNubmer;
                }
                else if (billPayCheckAddrq.billPayAdd.apaAccRef == null && pLine.accountNo != null)
                {
                    billPayCheckAddrq.billPayAdd.apaAccRef = new TypeRef();

                    billPayCheckAddrq.billPayAdd.apaAccRef.fname = PTUtility.GetARAPAccountNames(pLine.accountNo.AccountNo, ACCOUNT_TYPE.ACCOUNT_TYPE_ACCOUNTPAYABLE);

                    if (QBDTUtility.isStrNullOrEmpty(billPayCheckAddrq.billPayAdd.apaAccRef.fname))
                    {
                        billPayCheckAddrq.billPayAdd.apaAccRef.fname = PTUtility.CreateAccount(pLine.accountNo.AccountNo, ACCOUNT_TYPE.ACCOUNT_TYPE_ACCOUNTPAYABLE);
                    }
                }

                // Only lines reached after a successful lookup add to the total.
                amount += pLine.amount;
            }

            // A request is produced only when the summed amount is positive. If every lookup
            // failed, the total stays 0 and nothing is queued here.
            if (amount > 0.0M)
            {
                    QbAppliedToTxnAdd linkToApp = new QbAppliedToTxnAdd();
                    linkToApp.txnId = QBTxnID;
                    linkToApp.paymentAmount = decimal.Round(amount, 2);
                    if (linkToApp.paymentAmount < 0.0M)
                        linkToApp.paymentAmount = linkToApp.paymentAmount * -1;
                    // The payment and discount are sent as absolute values rounded to two places.
                    // decimal.Round rounds half to even, so a discount of -1.005 becomes 1.00.
                    linkToApp.discountAmount = decimal.Round(pPayment.discountAmount < 0.0M ? pPayment.discountAmount * -1 : pPayment.discountAmount, 2);
                    linkToApp.discountAccRef = new TypeRef();
                    // discountAcc is non-null here because CreateBillPaymentCheckAddRq takes this
                    // path only when it has an account number.
                    linkToApp.discountAccRef.fname = AccountsRq.GetQBAccountName(pPayment.discountAcc.AccountNo);

                    billPayCheckAddrq.billPayAdd.appToTxnAdd = new List<QbAppliedToTxnAdd>();
                    billPayCheckAddrq.billPayAdd.appToTxnAdd.Add(linkToApp);

                    if (billPaymentAddRqList == null)
                        billPaymentAddRqList = new List<BillPaymentCheckAddRq>();

                    billPaymentAddRqList.Add(billPayCheckAddrq);
            }
            
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="pPayment"></param>
        /// <param name="pPline"></param>
        void PushAsCheck(PAW_Payment pPayment, PaymentLine pPline)
        {
            // This changes the caller's own line object to a positive amount, not a copy.
            if (pPline.amount < 0.0M)
            {
                pPline.amount = pPline.amount * -1.00M;
            }

            //if we are pushing a check than make sure the payment has its payment line
            PAW_Payment payment = new PAW_Payment(pPayment);

            if (pPline != null)
            {
                payment.totalPaidOnInvoice = pPline.amount < 0.0M ? pPline.amount * -1 : pPline.amount;
                payment.cashAmount = payment.totalPaidOnInvoice;
                payment.paymentLines = new List<PaymentLine>();
                payment.paymentLines.Add(new PaymentLine(pPline));
                payment.numOfDist = 1;
            }
            CheckRq checkRq = new CheckRq(qbXMLver);
            checkRq.ProcessCheckAddRequest(payment);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="pPayment"></param>
        /// <param name="pPline"></param>
        void CreateBillPaymentChecks(PAW_Payment pPayment, PaymentLine pPline)
        {
            // For a payment that is not voided, this builds a check rather than a bill payment. It
            // copies bank account, payee, reference and date from an initialized bill payment
            // request, which is then discarded. The check has one expense line against A/P for the
            // line amount.
            if (pPayment.transVoidedBy == 0)
            { 
                QBResponseDictionary.checkInfo = null;

                BillPaymentCheckAddRq billPayCheckAddrq = InitializeBillPaymentCheck(pPayment);

                CheckAddRq addCheck = new CheckAddRq();

                // InitializeBillPaymentCheck has already incremented the counter, so the check's
                // id is one more than the discarded request's id.
                addCheck.reqId = reqID;

                addCheck.checkAdd = new CheckAdd();

                addCheck.checkAdd.accRef = billPayCheckAddrq.billPayAdd.bankAccRef;

                addCheck.checkAdd.payeeEntityRef = billPayCheckAddrq.billPayAdd.payeeEntityRef;

                addCheck.checkAdd.refNum = billPayCheckAddrq.billPayAdd.refNum;

                addCheck.checkAdd.txnDate = billPayCheckAddrq.billPayAdd.txnDate;

                try
                {
                    // If building this text throws, the memo stays unset and the exception is
                    // ignored.
                    addCheck.checkAdd.memo = string.Format("Extra paid amount for {0} bill", pPline.invoicePaid);
                }
                catch (Exception) { }
                addCheck.checkAdd.isTobePrinted = false;

                addCheck.checkAdd.expLineAdd = new List<ExpenseLineAdd>();

                ExpenseLineAdd line = new ExpenseLineAdd();

                line.accRef = new TypeRef();

                // The expense account is BillRq.APAccount, falling back to the mapped name of the
                // default A/P account id when that is empty.
                line.accRef.fname = BillRq.APAccount;

                if (QBDTUtility.isStrNullOrEmpty(line.accRef.fname))
                {
                    line.accRef.fname = AccountsRq.GetQBAccountName(AccountsRq.APAccountId);
                }
                line.amount = decimal.Round(pPline.amount, 2);

                addCheck.checkAdd.expLineAdd.Add(line);

                // The check is only queued on the shared PeachtreeConversion.sdkRq here; it is not
                // sent.
                PeachtreeConversion.sdkRq.AddDataToRequestQueue<CheckAddRq>(addCheck);
            }
            else
            {
                //Just push the payment as check.
                if (pPline.amount < 0.0M)
                {
                    pPline.amount = pPline.amount * -1.00M;
                }

                //if we are pushing a check than make sure the payment has its payment line
                PAW_Payment payment = new PAW_Payment(pPayment);

                if (pPline != null)
                {
                    payment.totalPaidOnInvoice = pPline.amount < 0.0M ? pPline.amount * -1 : pPline.amount;
                    payment.cashAmount = payment.totalPaidOnInvoice;
                    payment.paymentLines = new List<PaymentLine>();
                    payment.paymentLines.Add(new PaymentLine(pPline));
                    payment.numOfDist = 1;
                }

                if (!QBDTUtility.isStrNullOrEmpty(pPline.invoicePaid))
                {
                    payment.memo = string.Format("This check related to the {0} bill", pPline.invoicePaid);
                }


                CheckRq checkRq = new CheckRq(qbXMLver);
                
                checkRq.ProcessCheckAddRequest(payment);
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="pPayment"></param>
        /// <param name="pPline"></param>
        void PushAsDeposite(PAW_Payment pPayment, PaymentLine pPline)
        {
            // For a payment that is not voided, this deposits the line amount into the payment's
            // bank account. The deposit has one line against A/P, naming the payee and carrying
            // the check number. In the second pass, unlinked negative lines come here.
            if (pPayment.transVoidedBy == 0)
            { 
                DepositAddRq dprq = new DepositAddRq();
                // The counter is read before InitializeBillPaymentCheck increments it, so the
                // deposit shares its id with the discarded bill payment request.
                dprq.reqId = reqID;
                dprq.depAdd = new DepositAdd();

                BillPaymentCheckAddRq billPayCheckAddrq = InitializeBillPaymentCheck(pPayment);

                dprq.depAdd.depAccRef = billPayCheckAddrq.billPayAdd.bankAccRef;

                try
                {
                    dprq.depAdd.memo = string.Format("Extra paid amount for the Bill {0}", pPline.invoicePaid);
                }
                catch (Exception) { }

                dprq.depAdd.txnDate = billPayCheckAddrq.billPayAdd.txnDate;

                dprq.depAdd.depLineAdd = new DepositLineAdd();

                dprq.depAdd.depLineAdd.accRef = new TypeRef();
                
                dprq.depAdd.depLineAdd.accRef.fname = BillRq.APAccount;

                if (QBDTUtility.isStrNullOrEmpty(dprq.depAdd.depLineAdd.accRef.fname))
                {
                    dprq.depAdd.depLineAdd.accRef.fname = AccountsRq.GetQBAccountName(AccountsRq.APAccountId);
                }

                dprq.depAdd.depLineAdd.entityRef = billPayCheckAddrq.billPayAdd.payeeEntityRef;
               
                dprq.depAdd.depLineAdd.checknu = billPayCheckAddrq.billPayAdd.refNum;
                // The amount is sent positive and rounded to two places; for example, -25.456
                // becomes 25.46.
                dprq.depAdd.depLineAdd.amount = pPline.amount < 0.0M ? pPline.amount * -1 : pPline.amount;
                dprq.depAdd.depLineAdd.amount = decimal.Round(dprq.depAdd.depLineAdd.amount, 2);
                PeachtreeConversion.sdkRq.AddDataToRequestQueue<DepositAddRq>(dprq);
            }    
            else
             {
                 //if we are pushing a deposit than make sure the payment has its payment line
                 PAW_Payment payment = new PAW_Payment(pPayment);

                 if (pPline != null)
                 {
                     payment.totalPaidOnInvoice = pPline.amount < 0.0M ? pPline.amount * -1 : pPline.amount;
                     payment.cashAmount = payment.totalPaidOnInvoice;
                     payment.paymentLines = new List<PaymentLine>();
                     payment.paymentLines.Add(new PaymentLine(pPline));
                     payment.numOfDist = 1;
                 }

                 DepositRq depositRq = new DepositRq(qbXMLver);

                 depositRq.ProcessDepositeAddRequest(payment);   
            }
        }

        /// <summary>
        /// Queues a one-line copy of the payment. The invoice total is the absolute line amount,
        /// but the cash amount comes from the whole original payment's total. Unlike the discount
        /// path, this method does not check for duplicates before adding.
        /// </summary>
        void AddToPendingList(PAW_Payment pPayment, PaymentLine pPline)
        {
            PAW_Payment payment = new PAW_Payment(pPayment);

            payment.totalPaidOnInvoice = pPline.amount < 0.0M ? pPline.amount * -1 : pPline.amount;
            payment.cashAmount = pPayment.totalPaidOnInvoice;
            payment.paymentLines = new List<PaymentLine>();
            payment.paymentLines.Add(new PaymentLine(pPline));
            payment.numOfDist = 1;
            pendingBillsPayment.Add(payment);
        }

        #region Create Payment Check


        /// <summary>
        /// Builds a request with an empty applied-to list and sets its A/P reference. It prefers
        /// the account name returned by the bill lookup, then the line's mapped A/P account, then
        /// the default A/P account. When both arguments are empty, apaAccRef stays null.
        /// </summary>
        BillPaymentCheckAddRq InitializeBillPaymentCheck(PAW_Payment pPayment, string pAPaccount, string pPlineAccountNo)
        {
            BillPaymentCheckAddRq billPayCheckAddrq=null;
            
            billPayCheckAddrq = InitializeBillPaymentCheck(pPayment);

            billPayCheckAddrq.billPayAdd.appToTxnAdd = new List<QbAppliedToTxnAdd>();

            if (!QBDTUtility.isStrNullOrEmpty(pAPaccount))
            {
                billPayCheckAddrq.billPayAdd.apaAccRef = new TypeRef();
                billPayCheckAddrq.billPayAdd.apaAccRef.fname = pAPaccount;
                apaAccount = pAPaccount;
            }
            else if (!QBDTUtility.isStrNullOrEmpty(pPlineAccountNo))
            {
                billPayCheckAddrq.billPayAdd.apaAccRef = new TypeRef();
                billPayCheckAddrq.billPayAdd.apaAccRef.fname = PTUtility.GetARAPAccountNames(pPlineAccountNo, ACCOUNT_TYPE.ACCOUNT_TYPE_ACCOUNTPAYABLE);
                if (QBDTUtility.isStrNullOrEmpty(billPayCheckAddrq.billPayAdd.apaAccRef.fname))
                {
                    billPayCheckAddrq.billPayAdd.apaAccRef.fname = PTUtility.GetARAPAccountNames(AccountsRq.APAccountId, ACCOUNT_TYPE.ACCOUNT_TYPE_ACCOUNTPAYABLE);
                }
            }


            return billPayCheckAddrq;
        }


        /// <summary>
        /// Create BillPayemnt Check Add Request
        /// </summary>
        /// <param name="pPayment"></param>
        void CreateBillPayCheckAddRq(PAW_Payment pPayment)
        {
            // Requests for this payment only, grouped so that each A/P account gets one request
            // holding several applied-to entries.
            List<BillPaymentCheckAddRq> bPayCheckAddRqlist = new List<BillPaymentCheckAddRq>();

            foreach (PaymentLine pLine in pPayment.paymentLines)
            {
                string QBTxnID = null;

                //If the Linktoanothertransaction is 0 push the payment as payment check transactions..
                //Because of this the payment can hit a Bill Payment check but no the A/P account.
                if (pLine.LinkToAnotherTrx == 0)
                {
                    PushAsCheck(pPayment, pLine);
                }
                else if (!pendingBpay && pLine.amount < 0.0M&& pPayment.transVoidedBy == 0)
                {
                    AddToPendingList(pPayment, pLine);
                }
                else
                {
                    //If the Payment is linked to multiple Bill find one bill at a time.
                    //At each time, for a particular payment, we will have one bill only.
                    // but we would have multiple billPaymentRq associated with the payment.
                    //There will be one QBTxnID for that particular payment.

                    string vcmQBTxnId = null;

                    // A line linked to a vendor credit needs that credit's TxnID. If it is missing
                    // in the first pass the line is held; in the second pass the line continues
                    // without the credit.
                    if (pLine.vcmPostorder > 0)
                    {
                        vcmQBTxnId = VendorCreditRq.GetCreditMemoTxnId(pLine.vcmPostorder);

                        if (QBDTUtility.isStrNullOrEmpty(vcmQBTxnId) && !pendingBpay)
                        {
                            AddToPendingList(pPayment, pLine);
                            continue;
                        }
                    }

                    try
                    {
                        string ARAPAccount = null;
                        string refNumber = null;

                        decimal amntPaid = 0.0000M; 
                        // amntPaid comes back from the lookup and later caps the credit applied to
                        // this bill.
                        QBTxnID = BillRq.GetBillTxnId(pLine.LinkToAnotherTrx, pLine.invoicePaid, pLine.amount, ref refNumber, out amntPaid);
                        // Fallback when no bill is found. The first pass holds the line; the
                        // second pass writes a positive line as a check against A/P and a negative
                        // line as a deposit, and a zero line is dropped.
                        if (QBTxnID == null)
                        {
                            {
                                LoggerInstance.LogMessage(string.Format("###Error, Failed to get txnId for check no :{0} bill dictionary for the vendor invoice{1} and vendor name {2}", pPayment.checkNumber, pLine.invoicePaid, pPayment.vendorName), MsgType.Error);

                                if (pLine.LinkToAnotherTrx == 0)
                                {
                                    PushAsCheck(pPayment, pLine);
                                }
                                else if (!pendingBpay)
                                {
                                    AddToPendingList(pPayment, pLine);
                                }
                                else
                                {
                                    if (pLine.amount > 0.0M)
                                        CreateBillPaymentChecks(pPayment, pLine);
                                    else if (pLine.amount < 0.0M)
                                        PushAsDeposite(pPayment, pLine);
                                }
                                continue;
                            }

                        }

                        BillPaymentCheckAddRq bpNcAddRq = null;

                        // An existing request is reused when its A/P name equals the account
                        // returned by the lookup. For example, two lines returning the same A/P
                        // account share one request, while a line with another account gets a new
                        // one; a null account name always starts a new request.
                        if (bPayCheckAddRqlist.Count > 0)
                        {
                            foreach (BillPaymentCheckAddRq BpAddRq in bPayCheckAddRqlist)
                            {
                                if (BpAddRq.billPayAdd.apaAccRef != null && BpAddRq.billPayAdd.apaAccRef.fname != null && refNumber!=null && BpAddRq.billPayAdd.apaAccRef.fname == refNumber)
                                {
                                    bpNcAddRq = BpAddRq;
                                    break;
                                }
                            }
                        }

                        if (bpNcAddRq == null)
                        {
                            bpNcAddRq = InitializeBillPaymentCheck(pPayment, refNumber, pLine.accountNo != null ? pLine.accountNo.AccountNo : null);
                            bPayCheckAddRqlist.Add(bpNcAddRq);
                        }

                        if (pLine.ptAmount < 0.0M && pPayment.transVoidedBy == 0)
                        {
                            //Ok sometime Peachtree transactions brings negative side of the equation in diffrent date. In order to balance that out.
                            //we create a GJ to add this amount it into our system.

                            try
                            {
                                GeneralJournalRq genralJournalRq = new GeneralJournalRq(qbXMLver);
                                genralJournalRq.GenrateGeneralJournalEntry(bpNcAddRq.billPayAdd.bankAccRef.fname, bpNcAddRq.billPayAdd.payeeEntityRef.fname, bpNcAddRq.billPayAdd.apaAccRef.fname, bpNcAddRq.billPayAdd.txnDate, bpNcAddRq.billPayAdd.refNum, pLine.ptAmount);
                            }
                            catch (Exception) { }
                        }

                        refnumber = pLine.invoicePaid;

                        QbAppliedToTxnAdd linkToApp = new QbAppliedToTxnAdd();
                        linkToApp.txnId = QBTxnID;
                        // The payment amount is sent positive and rounded; this path always sends
                        // a discount of 0.
                        linkToApp.paymentAmount = decimal.Round(pLine.amount < 0.0M ? pLine.amount * -1.00M : pLine.amount, 2);

                        decimal discount = 0.00M;

                        linkToApp.discountAmount = decimal.Round(discount, 2);

                        // With a vendor credit, the credit is applied instead of cash. The applied
                        // amount is the smaller of the payment and amntPaid, or amntPaid itself
                        // when it is negative, and the cash amount becomes 0. For example, a
                        // payment of 80 with amntPaid 50 applies 50 of credit and 0 of cash.
                        if (pLine.vcmPostorder > 0 && !QBDTUtility.isStrNullOrEmpty(vcmQBTxnId))
                        {
                            linkToApp.setCredit = new SetCredit();
                            linkToApp.setCredit.creditTxnID = vcmQBTxnId;
                            if (amntPaid >= 0.0M)
                            {
                                if (linkToApp.paymentAmount <= amntPaid)
                                    linkToApp.setCredit.appliedAmount = linkToApp.paymentAmount;
                                else
                                    linkToApp.setCredit.appliedAmount = decimal.Round(amntPaid, 2);
                            }
                            else
                            {
                                linkToApp.setCredit.appliedAmount = decimal.Round(amntPaid, 2);
                            }
                            linkToApp.setCredit.Override = true;
                            linkToApp.paymentAmount = decimal.Round(0.0000M, 2);
                        }
                        
                        bpNcAddRq.billPayAdd.appToTxnAdd.Add(linkToApp);
                    }
                    catch (Exception ex)
                    {
                        // Any exception skips only this line, and the loop moves on to the next.
                        LoggerInstance.LogMessage(string.Format("$$$Exception occurs while pushing checks, exception : {0}", ex.Message), MsgType.Exception);
                    }
                }
            }

            // The payment's lines are emptied and dropped, so this payment object cannot go
            // through this path again.
            pPayment.paymentLines.Clear();
            pPayment.paymentLines = null;

            if (billPaymentAddRqList == null)
                billPaymentAddRqList = new List<BillPaymentCheckAddRq>();

            // Hands the grouped requests to the instance list that SendRequestToDT sends.
            foreach (BillPaymentCheckAddRq bpNcAddRq1 in bPayCheckAddRqlist)
            {
                billPaymentAddRqList.Add(bpNcAddRq1);
            }

            bPayCheckAddRqlist.Clear();
            bPayCheckAddRqlist = null;
        }

        /// <summary>
        /// Picks the discount path when the payment names a discount account; any exception is
        /// logged instead of thrown.
        /// </summary>
        void CreateBillPaymentCheckAddRq(PAW_Payment pPayment)
        {

            try
            {
                //If the Bill uses Discount create a different Bill Payment and send it to Dt
                if (pPayment.discountAcc != null && !QBDTUtility.isStrNullOrEmpty(pPayment.discountAcc.AccountNo))
                {
                    CreateBillPayCheckAddRqWithDiscount(pPayment);
                }
                else
                {
                    CreateBillPayCheckAddRq(pPayment);
                }
            }
            catch (Exception ex)
            {
                LoggerInstance.LogMessage(string.Format("$$$Exception occurs while pushing checks, exception : {0}", ex.Message), MsgType.Exception);
            } 
        }

        #endregion

        #endregion


        #region Process Requests




        /// <summary>
        /// Process Bill Payment Check Add request
        /// </summary>
        /// <param name="pPayment"></param>
        public void ProcessBillPaymentCheckAddRequest(PAW_Payment pPayment)
        {
            // In the first pass only, pending payments linked to any of this payment's bills are
            // processed and sent before this payment.
            if (!pendingBpay && pendingBillsPayment.Count > 0)
            {
                if (pPayment.paymentLines != null && pPayment.paymentLines.Count > 0)
                {
                    foreach (PaymentLine pLine in pPayment.paymentLines)
                    {
                        ProcessPendingList(pLine.LinkToAnotherTrx);
                    }
                }
            }

            CreateBillPaymentCheckAddRq(pPayment);

            // The void flag is passed along so that created bill payments for voided transactions
            // are voided after they are sent.
            SendRequestToDT(pPayment.transVoidedBy);
        }

        /// <summary>
        /// Matching payments are removed from the list before processing. Because pendingBpay is
        /// still false at this point, any of their lines that fail again are held again.
        /// </summary>
        void ProcessPendingList(long postOrder)
        {
            //What we do is Check if we have any payment with the same payotrder, and only push them. 

            if (pendingBillsPayment.Count > 0)
            {
                List<PAW_Payment> pBpays = GetPaymentlistFromPendingList(postOrder);
                if (pBpays != null && pBpays.Count > 0)
                {
                    foreach (PAW_Payment payment in pBpays)
                    {
                        if (ConversionData.CancelConversion)
                            break;

                        CreateBillPaymentCheckAddRq(payment);

                        SendRequestToDT(payment.transVoidedBy);
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="postOrder"></param>
        /// <returns></returns>
        List<PAW_Payment> GetPaymentlistFromPendingList(long postOrder)
        {
            // The foreach returns on its first pass, so only a payment's first line is compared
            // with the post order. A payment with no lines never matches.
            List<PAW_Payment> projectedList = pendingBillsPayment.FindAll(delegate(PAW_Payment payment)
            {
                if (payment.paymentLines != null && payment.paymentLines.Count > 0)
                {
                    foreach (PaymentLine pLine in payment.paymentLines)
                    {
                        return pLine.LinkToAnotherTrx == postOrder;
                    }
                }

                return false;
            }
            );

            if (projectedList != null && projectedList.Count > 0)
            {
                // The same predicate removes exactly the payments that were returned, so each one
                // is handed back only once.
                pendingBillsPayment.RemoveAll(delegate(PAW_Payment payment)
                {
                    if (payment.paymentLines != null && payment.paymentLines.Count > 0)
                    {
                        foreach (PaymentLine pLine in payment.paymentLines)
                        {
                            return pLine.LinkToAnotherTrx == postOrder;
                        }
                    }

                    return false;
                });
            }

            return projectedList;
        }

        /// <summary>
        /// Send request to DT
        /// </summary>
        void SendRequestToDT(int transVoidedBy)
        {
            // Sends every queued request in a single qbXML message.
            if (billPaymentAddRqList != null && billPaymentAddRqList.Count > 0)
            {
                SdkRequestCreator sdkRqCreator = new SdkRequestCreator(qbXMLver);

                sdkRqCreator.AddDataToRequestQueue<BillPaymentCheckAddRq>(billPaymentAddRqList);
                try
                {
                    List<string> xmlResponseList = null;

                    string xmlResponse = PeachtreeConversion.qbReqProcessor.SendRequestToQB("BillPaymentCheckAddRs", sdkRqCreator.GetRquestAsString());

                    // For an empty response, RequestRegenerator works from the same request
                    // creator and returns the list of responses to parse.
                    if (QBDTUtility.isStrNullOrEmpty(xmlResponse))
                    {
                        RequestRegenerator renewReq = new RequestRegenerator(qbXMLver, PeachtreeConversion.qbReqProcessor);
                        xmlResponseList = renewReq.RegeneratRequest(sdkRqCreator);
                    }
                    else if (xmlResponse.IndexOf("may only be provided once in this request") > 0)
                    {
                        sdkRqCreator.NewRquest();
                        List<BillPaymentCheckAddRq> splitRqList = new List<BillPaymentCheckAddRq>();
                        foreach (BillPaymentCheckAddRq billPayCheckRq in billPaymentAddRqList)
                        {
                            if (billPayCheckRq.billPayAdd.appToTxnAdd != null)
                            {
                                foreach (QbAppliedToTxnAdd appToTxnAdd in billPayCheckRq.billPayAdd.appToTxnAdd)
                                {
                                    BillPaymentCheckAddRq bpaRq = new BillPaymentCheckAddRq();

                                    bpaRq.billPayAdd = new BillPaymentCheckAdd();

                                    bpaRq.billPayAdd.apaAccRef = billPayCheckRq.billPayAdd.apaAccRef;

                                    bpaRq.billPayAdd.bankAccRef = billPayCheckRq.billPayAdd.bankAccRef;

                                    bpaRq.billPayAdd.memo = billPayCheckRq.billPayAdd.memo;

                                    bpaRq.billPayAdd.payeeEntityRef = billPayCheckRq.billPayAdd.payeeEntityRef;

                                    bpaRq.billPayAdd.refNum = billPayCheckRq.billPayAdd.refNum;

                                    bpaRq.billPayAdd.txnDate = billPayCheckRq.billPayAdd.txnDate;

                                    bpaRq.reqId = reqID++;

                                    bpaRq.billPayAdd.appToTxnAdd = new List<QbAppliedToTxnAdd>();

                                    bpaRq.billPayAdd.appToTxnAdd.Add(appToTxnAdd);

                                    sdkRqCreator.AddDataToRequestQueue<BillPaymentCheckAddRq>(bpaRq);
                                    splitRqList.Add(bpaRq);
                                }
                            }
                        }
                        billPaymentAddRqList.AddRange(splitRqList);
                        xmlResponse = PeachtreeConversion.qbReqProcessor.SendRequestToQB("BillPaymentCheckAddRs", sdkRqCreator.GetRquestAsString());
                        if (QBDTUtility.isStrNullOrEmpty(xmlResponse))
                        {
                            RequestRegenerator renewReq = new RequestRegenerator(qbXMLver, PeachtreeConversion.qbReqProcessor);
                            xmlResponseList = renewReq.RegeneratRequest(sdkRqCreator);
                        }
                        else
                        {
                            xmlResponseList = new List<string>();
                            xmlResponseList.Add(xmlResponse);
                        }
                    }
                    else
                    {
                        xmlResponseList = new List<string>();
                        xmlResponseList.Add(xmlResponse);
                    }

                    // Each response is parsed. A failed request id is looked up in the list and
                    // recorded in failedTr, and its applied-to results are skipped.
                    foreach (string aXMLResponse in xmlResponseList)
                    {
                        List<PaymentResponse> paymentsRetList = ResponseParser.ParseAddResponseTxn(aXMLResponse, sdkRqCreator);

                        if (paymentsRetList != null && paymentsRetList.Count > 0)
                        {
                            foreach (PaymentResponse pr in paymentsRetList)
                            {
                                BillPaymentCheckAddRq failedTxn = null;
                                if (pr.faildRequestId > 0 && billPaymentAddRqList != null)
                                {
                                    failedTxn = billPaymentAddRqList.Find(delegate(BillPaymentCheckAddRq b) { return (long)b.reqId == pr.faildRequestId; });
                                    if (failedTxn != null)
                                    {
                                        failedTr.Add(failedTxn);
                                    }
                                    continue;
                                }

                                foreach (AppliedToTxnRet txnRet in pr.m_AppliedToTxnRet)
                                {
                                    //if a transaction is voided give the amount back to Bill. Ofcourse that bill supposed to be in DT.
                                    if (transVoidedBy > 0 && !QBDTUtility.isStrNullOrEmpty(pr.paymentTxnId))
                                    {
                                        TxnVoidRqCreator voidRq = new TxnVoidRqCreator(PeachtreeConversion.qbXMLMaxVer);
                                        voidRq.SetTxnVoid(TxnVoidType.BillPaymentCheck, pr.paymentTxnId);
                                        voidRq.PushTxnVoid(ref PeachtreeConversion.qbReqProcessor);
                                        txnRet.BalRem = pr.totalPaidAmount;
                                    }

                                    if (!QBDTUtility.isStrNullOrEmpty(txnRet.TxnID))
                                    {
                                        // Records the bill's TxnID and remaining balance under
                                        // refnumber and custname, so later lookups see the updated
                                        // balance.
                                        BillRq.UpdateTxnIdDicitionary(refnumber, custname, txnRet.TxnID, txnRet.BalRem);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggerInstance.LogMessage(string.Format("$$$Exception occurs while pushing checks, exception : {0}", ex.Message), MsgType.Exception);
                    
                }
                // The list is cleared and set to null even after an exception, so the next payment
                // starts with an empty batch.
                billPaymentAddRqList.Clear();
                billPaymentAddRqList = null;
            }
        }

        public void ProcessPendingBillPayment()
        {
            // From here on, every path that could add to pendingBillsPayment is blocked by the
            // pendingBpay checks, so the list does not change while the loop runs. Lines that
            // still cannot be linked are written as checks or deposits instead.
            pendingBpay = true;
            uint pCount = 1;
            
            foreach (PAW_Payment payment in pendingBillsPayment)
            {
                if (ConversionData.CancelConversion)
                    break;

                PeachtreeConversion.SendStatus("Payment", pCount++, (uint)pendingBillsPayment.Count);

                ProcessBillPaymentCheckAddRequest(payment);
            }

            pendingBillsPayment.Clear();

            // Sends anything left in billPaymentAddRqList when GetXMLRequest returns a request
            // string; the response is not read.
            string xmlRq = SdkRequestCreator.GetXMLRequest<BillPaymentCheckAddRq>(qbXMLver, billPaymentAddRqList);

            if (xmlRq != null)
            {
                try
                {
                    PeachtreeConversion.qbReqProcessor.SendRequestToQB("BillPaymentCheckAddRs", xmlRq);
                }
                catch (Exception)
                {

                }
                billPaymentAddRqList.Clear();
                billPaymentAddRqList = null;
            }

            // Each failed request is resent on its own. Exceptions and responses are ignored, and
            // the list is then emptied.
            foreach (BillPaymentCheckAddRq failedRq in failedTr)
            {
                xmlRq = SdkRequestCreator.GetXMLRequest<BillPaymentCheckAddRq>(qbXMLver, failedRq);
                if (xmlRq != null)
                {
                    try
                    {
                        PeachtreeConversion.qbReqProcessor.SendRequestToQB("BillPaymentCheckAddRs", xmlRq);
                    }
                    catch (Exception)
                    {

                    }
                }
            }

            if (failedTr != null)
                failedTr.Clear();
        }

        #endregion
    }
}
