/*
 * Routes each sales journal entry to a target request builder. Invoice-payment entries are
 * recorded in a static per-customer payment table. Non-voided credit entries and negative-cash
 * invoices go to a credit memo builder, quotes go to an estimate builder, and everything else goes
 * to an invoice builder. The payment table is static, so other code can find a payment later by
 * post order and customer through GetInvoicePaymentTxnId. The pending methods reprocess held
 * entries with isPenSJ set, which the credit memo and invoice builders receive as their push flag,
 * and then flush those builders.
 */
using System;
using System.Collections.Generic;


using QBDTNextGen;
using QBDTNextGen.schema;
using PeachTreeNextGen;
using Utilities;


namespace QBDTNextGen.Peachtree
{
    /// <summary>
    /// One recorded invoice payment, stored in the payment table under its customer id; pSalesJ
    /// keeps the journal entry it came from.
    /// </summary>
    class InvPayment
    {
        public string reference;
        public decimal amount;
        public string ptCustomerId;
        /// <summary>
        /// Post order of the entry's first sales line; GetInvoicePaymentTxnId matches on this
        /// value.
        /// </summary>
        public Int64 postorder;
        /// <summary>
        /// Null when recorded from a journal entry; filled in when a later call with the same
        /// amount and reference supplies one.
        /// </summary>
        public string txnId;
        public string accountName;
        public SalesJournal pSalesJ;
    }

    class SalesJournalRq
    {
        /// <summary>
        /// Shared by all instances and incremented before each status report, so the first
        /// non-empty entry reports 1.
        /// </summary>
        static uint reqId = 0;

        private string qbXMLVer;

        /// <summary>
        /// Held entries keyed by post order; static, so every instance works on the same pending
        /// set.
        /// </summary>
        static Dictionary<Int64, SalesJournal> pSalesJPendinglist = new Dictionary<Int64, SalesJournal>();

        /// <summary>
        /// Payments grouped per customer id; updates match on amount plus reference, lookups match
        /// on post order.
        /// </summary>
        static Dictionary<string, List<InvPayment>> pInvoicePayment = new Dictionary<string, List<InvPayment>>();


        /// <summary>
        /// Created on first use and reused, so the pending passes can flush the batched data with
        /// SendCreditMemo or SendInvoice.
        /// </summary>
        CreditMemoRq cr;
        InvoiceRq invoice;

        /// <summary>
        /// True while pending entries are being reprocessed; copied into the builders' push flags
        /// before each hand-off.
        /// </summary>
        bool isPenSJ;

        public SalesJournalRq(string xmlver)
        {
            qbXMLVer = xmlver;
        }

        /// <summary>
        /// Builds an inactive accounts-receivable account named after the given number, e.g. "1100"
        /// becomes "1100-AR*", and passes it to the account request for adding.
        /// </summary>
        private void CreateARDumyARAccount(string accno)
        {
            AccountsRq acntRq = new AccountsRq(qbXMLVer);

            PeachTreeNextGen.AccountInfo aInfo = new PeachTreeNextGen.AccountInfo();

            aInfo.id = new ID();
            aInfo.id.IDName = accno + "-AR*";

            aInfo.isInactive = "true";

            aInfo.Desc = string.Format("This account created by CCT tool and this account belongs to {0}", accno);

            aInfo.type = "AccountsReceivable";

            acntRq.ProcessAccountAddRq(aInfo);
        }

        /// <summary>
        /// A new customer id starts a one-item list. Otherwise the first payment with equal amount
        /// and reference is looked up. If one is found and postOrder is positive, its journal and
        /// txn id are overwritten only by non-null values, and its post order is replaced. In every
        /// other case a new payment is appended, even when it has the same amount and reference.
        /// Example: 100.00/"INV1" stored with post order 5, then called again with txn id "T9" and
        /// post order 5, updates that same item.
        /// </summary>
        public static void AddInvoicePaymentInfo( string custId, string reference, string TxnId, string accountName, decimal amount, Int64 postOrder, SalesJournal pSalesJ)
        {
            if (!pInvoicePayment.ContainsKey(custId))
            {
                InvPayment payment = new InvPayment();
                payment.ptCustomerId = custId;
                payment.reference = reference;
                payment.txnId = TxnId;
                payment.amount = amount;
                payment.postorder = postOrder;
                payment.accountName = accountName;
                payment.pSalesJ = pSalesJ;

                List<InvPayment> pAymntList = new List<InvPayment>();

                pAymntList.Add(payment);

                pInvoicePayment.Add(custId, pAymntList);
            }
            else
            {
                List<InvPayment> pAymntList = pInvoicePayment[custId];

                // Find returns the first match, so with several equal amount/reference pairs only
                // the earliest one is updated.
                InvPayment payment = pAymntList.Find(delegate(InvPayment invpayment) { return invpayment.amount == amount && invpayment.reference == reference; });

                //If Payment alredy added for the same reference, update TxnId for same reference
                if (payment != null && postOrder>0)
                {
                    if(pSalesJ != null)
                             payment.pSalesJ = pSalesJ;
                    
                    if(TxnId!=null)
                        payment.txnId = TxnId;
                    if (postOrder > 0)
                        payment.postorder = postOrder;
                }
                else
                {
                    InvPayment newPayment = new InvPayment();
                    newPayment.ptCustomerId = custId;
                    newPayment.reference = reference;
                    newPayment.txnId = TxnId;
                    newPayment.amount = amount;
                    newPayment.postorder = postOrder;
                    newPayment.accountName = accountName;

                    if(pSalesJ != null)
                             newPayment.pSalesJ = pSalesJ;

                    
                    pInvoicePayment[custId].Add(newPayment);
                }
            }
        }

        /// <summary>
        /// Records a payment only for invoice-payment entries (JrnlKey_Shadow 2) that have lines.
        /// Txn id and account name start as null, and the post order comes from the first sales
        /// line.
        /// </summary>
        private void AddInvoicePayment(SalesJournal pSalesJ )
        {
            if (pSalesJ.JrnlKey_Shadow == 2 && pSalesJ.salesLineList != null && pSalesJ.salesLineList.Count > 0)
            {
                AddInvoicePaymentInfo(pSalesJ.customerId.IDName, pSalesJ.invoiceNumber, null, null, pSalesJ.accountRecievableAmount, pSalesJ.salesLineList[0].postOrder, pSalesJ);
            }
        }

        /// <summary>
        /// Returns the first payment for that customer whose post order matches. Returns null when
        /// the customer or a match is absent, and also when any exception is thrown.
        /// </summary>
        public static InvPayment GetInvoicePaymentTxnId(Int64 postorder, string custId)
        {
            InvPayment pPayment=null;

            try
            {
                if (pInvoicePayment.ContainsKey(custId) && pInvoicePayment.Count>0)
                {
                    List<InvPayment> pAymntList = pInvoicePayment[custId];

                    if (pAymntList.Count > 0)
                    {
                        pPayment = pAymntList.Find(delegate(InvPayment invpayment) { return invpayment.postorder == postorder ; });
                    }

                }

            }
            catch (Exception )
            {
            }

            return pPayment;
        }

        /// <summary>
        /// Empty entries are logged and skipped before the counter moves. Branches are tested in
        /// order: invoice payment, then non-voided credit memo or negative cash, then quote, then
        /// invoice. A voided credit memo therefore falls through to the quote or invoice branch.
        /// Invoice-payment entries return early and never reach the progress bar update.
        /// </summary>
        public void ProcessSalesJournalRquest(SalesJournal pSalesJ)
        {
            if (pSalesJ.salesLineList == null || pSalesJ.salesLineList.Count < 1)
            {

                Utilities.Logger.LoggerInstance.LogMessage(string.Format("CCT Errror, Transaction is empty {0} ", pSalesJ.customerName), Utilities.Logger.MsgType.Error);
                return;
            }

            PeachtreeConversion.SendStatus("SalesJournal", ++reqId, pSalesJ.totalCount);

            //JrnlKey_Shadow == 2 - invoice payment
            if (pSalesJ.JrnlKey_Shadow == 2)
            {
                AddInvoicePayment(pSalesJ);
                return;
            }
            else if ((pSalesJ.creditMemoType == true || pSalesJ.ptCashAmount < 0.0M) && (pSalesJ.TrxVoidedBy == 0))
            {
                // Logged to the user error file only when a plain invoice is sent as a credit memo
                // because its cash amount is below zero.
                if (pSalesJ.creditMemoType == false && pSalesJ.ptCashAmount < 0.0M)
                    userLog(pSalesJ, "FenriVex Desktop does not accept negative invoice, so this invoice converted and imported as CreditMemo");


                if (cr == null)
                    cr = new CreditMemoRq(qbXMLVer);
                cr.ImPush = isPenSJ;
                cr.ProcessCreditMemoAddRequest(pSalesJ);
            }
            else if (pSalesJ.isQuote == true)
            {
                EstimateRq estimaterq = new EstimateRq(qbXMLVer);

                estimaterq.ProcessEstimateAddRquest(pSalesJ);
            }
            else
            {

                if (invoice == null)
                    invoice = new InvoiceRq(qbXMLVer);

                invoice.ImdPush = isPenSJ;
                invoice.ProcessInvoiceAddRquest(pSalesJ);
            }

            PeachtreeConversion.UpdateProgressBar(pSalesJ.totalCount, reqId);
        }

        /// <summary>
        /// Reprocesses the held entry for one post order with its receivable amount sign flipped
        /// (e.g. 250.00 becomes -250.00), flushes the invoice builder and removes the entry.
        /// Returns true only when the entry existed and cancellation was not requested.
        /// </summary>
        public bool ProcessPendingInvoice(Int64 postOrder)
        {
            bool isExist = false;

            if (pSalesJPendinglist.ContainsKey(postOrder) == true)
            {
                if (Utilities.ConversionData.CancelConversion)
                {
                    return isExist;
                }

                isPenSJ = true;

                // Changes the stored entry in place, so the builder receives the flipped sign.
                pSalesJPendinglist[postOrder].accountRecievableAmount *= -1.0M;
                
                ProcessSalesJournalRquest(pSalesJPendinglist[postOrder]);

                if (invoice != null)
                    invoice.SendInvoice();

                isExist = true;
                pSalesJPendinglist.Remove(postOrder);
            }

            isPenSJ = false; 

            return isExist;
        }

        /// <summary>
        /// Reprocesses every held entry, then clears the list and flushes both builders. The
        /// cancellation check before each entry returns at once, leaving the list uncleared and the
        /// builders unflushed.
        /// </summary>
        public void ProcessPendingSalesJournal()
        {
            if (pSalesJPendinglist.Count > 0)
            {
                isPenSJ = true; 

                foreach (KeyValuePair<Int64, SalesJournal> pkey in pSalesJPendinglist)
                {
                    if (Utilities.ConversionData.CancelConversion)
                    {
                        return;
                    }

                    ProcessSalesJournalRquest(pkey.Value);
                }

                pSalesJPendinglist.Clear();

                if (invoice != null)
                    invoice.SendInvoice();

                if (cr != null)
                    cr.SendCreditMemo();

                isPenSJ = false; 
            }


        }

        /// <summary>
        /// Writes a readable summary of the entry and the message to the user error log. A missing
        /// customer id or date becomes an empty string.
        /// </summary>
        private  void userLog(SalesJournal pSalesJ, string msg)
        {
            string jinfo = string.Format("PeachTree Invoice : \n Reference\\Invoice number:{0}\n Customer ID: {1}  \n Customer Name: {2}\n  Date: {3} \n Amount :{4}",
                    pSalesJ.invoiceNumber, pSalesJ.customerId != null ? pSalesJ.customerId.IDName : "", pSalesJ.customerName, pSalesJ.date != null ? pSalesJ.date.ShortDateTime : "", pSalesJ.ptCashAmount);

            UserErrorLogCSVFileWriter.UserErrorLogWriter.LogTransactionInfo(jinfo, msg);        
        }
    }
}
