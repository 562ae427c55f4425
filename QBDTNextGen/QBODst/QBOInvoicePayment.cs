/*
 * Converts the payment rows of a transaction into QuickBooks ReceivePaymentAdd requests, queues
 * them, and sends them in batches. ProcessReceivePayment builds one request for each detail row
 * whose Sequence is not zero, then flushes the queue once it holds more than 10 requests.
 * ProcessPendingPayments flushes whatever is left. Each flush sends one combined request and falls
 * back to RequestRegenerator when the reply is empty. It then feeds every applied transaction's
 * remaining balance back to QBOInvoiceRq and leaves an empty queue behind.
 */
using System;
using System.Collections.Generic;
using QBO.schema;
using QBDTNextGen.schema;
using QBDTNextGen.Peachtree;
using QBDTNextGen.QBDTRequestCreator;
using static Utilities.Logger;
namespace QBDTNextGen.QBODst
{
    /// <summary>
    /// This method handles the transaction records of Invoice Payments
    /// </summary>
    class InvoicePayment
    {
        /// <summary>
        /// Request id counter, incremented once per built request. It is never reset here, so ids
        /// keep rising across batches. SendInvoicesToQB reports it as the status count.
        /// </summary>
        uint reqID;
        /// <summary>
        /// Queue of pending requests. SendInvoicesToQB nulls it and then recreates it, so it is
        /// non-null again after every call.
        /// </summary>
        List<ReceivePaymentAddRq> rpaymentList;
        private string qbXMLver = "";

        /// <summary>
        /// Constructor for InvoicePayment
        /// </summary>
        /// <param name="xmlver">MaxQBXMLVersion Support by Quickbook.QBXML Version will be   
        /// 500 for QB2008
        /// 700 for QB2009</param>
        public InvoicePayment(string xmlver)
        {
            qbXMLver = xmlver;
            rpaymentList = new List<ReceivePaymentAddRq>();
        }

        /// <summary>
        /// Create ReceivePaymentAddRq . List of ReceivePaymentAddRq 
        /// are read from parsedTable for each customer and transaction was added.
        /// Credit payments or invoice payements are corresponding rows of the transaction,
        /// are added in additional transaction list.
        /// </summary>
        /// <param name="txheader">Trasaction Header from where the records are fetched</param>
        void CreateReceivePaymentAddRq(TxHeaders txheader)
        {
            // A request is built only when detail rows exist and the credit/charge link list is
            // non-null. An empty link list still works and leads to auto-apply.
            List<TxDetails> txdetails = QBOUtility.GetTxList(txheader.TxID);
            List<ARAPCreditPmntChargeLinks> lst_credinvoiceinks = QBOUtility.GetARAPCreditPmntChargeList(txheader.TxID);
            if ((txdetails != null)&& (lst_credinvoiceinks != null)&&(txdetails.Count > 0))
            {
                foreach (TxDetails txdetail in txdetails)
                {
                    if (txdetail.Sequence != 0)
                    {
                        ReceivePaymentAddRq rpaymentrq = new ReceivePaymentAddRq();
                        // The id is taken before the customer check, so a row rejected at the name
                        // check still uses up an id.
                        rpaymentrq.reqId = reqID++;
                        rpaymentrq.receivePayAdd = new ReceivePaymentAdd();
                        rpaymentrq.receivePayAdd.custRef = new TypeRef();
                        rpaymentrq.receivePayAdd.custRef.fname = QBOCustomerRq.GetQBDTCustomerName(txdetail.CustomerID);
                        // Rows whose customer has no QuickBooks name are logged with the document
                        // number and dropped from the queue.
                        if ((QBDTUtility.isStrNullOrEmpty(rpaymentrq.receivePayAdd.custRef.fname)))
                        {
                            LoggerInstance.LogMessage(string.Format("###Error,Invalid Invoice customer name is required {0}", txheader.DocNum), MsgType.ERROR);
                        }
                        else
                        {
                            rpaymentrq.receivePayAdd.araAccRef = new TypeRef();
                            
                            rpaymentrq.receivePayAdd.araAccRef.fname = QBOAccountsRq.GetQBDTAccountName(txdetail.AccountID);                            
                            
                            rpaymentrq.receivePayAdd.txnDate = txdetail.TxDate;
                            
                            rpaymentrq.receivePayAdd.refNum = QBDTUtility.GetProperString(txheader.DocNum,11);
                            
                            // The amount is made positive and then rounded to cents, so an input
                            // of -125.456 gives 125.46.
                            rpaymentrq.receivePayAdd.toralAmount = decimal.Round(Math.Abs(txdetail.Amount),2);
                            rpaymentrq.receivePayAdd.depToAccRef = new TypeRef();
                            rpaymentrq.receivePayAdd.depToAccRef.fname = QBOAccountsRq.GetQBDTAccountName(txheader.AccountID);
                            rpaymentrq.receivePayAdd.memo = txheader.MemoText;

                            string invoiceTxnId = null;
                            decimal chargeAmt = 0.0m;
                            string creditMemoTxnId=null;
                            // A link whose CreditSequence equals this row's Sequence wins
                            // outright: its invoice is used, any credit memo found earlier is
                            // cleared, and the scan stops. Until such a match appears, the first
                            // link whose credit transaction differs from this row's transaction
                            // supplies both an invoice and a credit memo. The scan then goes on,
                            // so a later exact match can still replace them.
                            foreach (ARAPCreditPmntChargeLinks creInv in lst_credinvoiceinks)
                            {
                                if (creInv.CreditSequence == txdetail.Sequence)
                                {
                                    invoiceTxnId = QBOInvoiceRq.GetInvoiceTxnId(creInv.ChargeTxId, rpaymentrq.receivePayAdd.custRef.fname);
                                    chargeAmt = creInv.Amount;
                                    creditMemoTxnId = null;
                                    break;
                                }
                                else if((invoiceTxnId == null) && (creInv.CreditTxID!=txdetail.TxID))
                                {
                                    // This branch also runs again on a later link if
                                    // GetInvoiceTxnId returned null here.
                                    invoiceTxnId = QBOInvoiceRq.GetInvoiceTxnId(creInv.ChargeTxId, rpaymentrq.receivePayAdd.custRef.fname);
                                    creditMemoTxnId=QBOCreditMemoRq.GetCreditMemoTxnId(creInv.CreditTxID, rpaymentrq.receivePayAdd.custRef.fname);
                                    chargeAmt = creInv.Amount;
                                    continue;
                                }
                            }
                            // With no invoice resolved, QuickBooks is told to auto-apply the
                            // payment instead of receiving an explicit applied-to line.
                            if (QBDTUtility.isStrNullOrEmpty(invoiceTxnId))
                            {
                                // auto apply
                                rpaymentrq.receivePayAdd.isAutoApply = new IsAutoApply();
                                rpaymentrq.receivePayAdd.isAutoApply.isAutoApply = true;
                            }
                            else
                            {
                                RecAppliedToTxnAdd recapplied2txnadd = new RecAppliedToTxnAdd();
                                recapplied2txnadd.txnId = invoiceTxnId;
                                // The link's amount, not the row total, is what gets applied to
                                // the invoice.
                                recapplied2txnadd.paymentAmount = decimal.Round(chargeAmt,2);
                                recapplied2txnadd.disAccRef = null;
                                recapplied2txnadd.disAmount = new DiscountAmount();
                                // new decimal(0.0005) rounded to two places is 0.00, so the
                                // discount amount is zero.
                                recapplied2txnadd.disAmount.amount = decimal.Round(new decimal(0.0005),2);
                                if (!QBDTUtility.isStrNullOrEmpty(creditMemoTxnId))
                                {
                                    // A zero row total is replaced by the link amount. For
                                    // example, a 0.00 row linked for 50.00 becomes a 50.00
                                    // payment.
                                    if (rpaymentrq.receivePayAdd.toralAmount == 0.0m)
                                    {
                                        rpaymentrq.receivePayAdd.toralAmount = recapplied2txnadd.paymentAmount;
                                    }
                                    // A deposit account with no resolved name is removed entirely
                                    // rather than sent with an empty name.
                                    if (QBDTUtility.isStrNullOrEmpty(rpaymentrq.receivePayAdd.depToAccRef.fname))
                                    {
                                        rpaymentrq.receivePayAdd.depToAccRef = null;
                                    }
                                    recapplied2txnadd.setCredit = new SetCredit();
                                    // The link amount moves into the credit application. The next
                                    // line then sets the cash payment on this invoice to 0.00,
                                    // because 0.00045 rounds to 0.00. The effect is that the
                                    // credit memo settles the invoice.
                                    recapplied2txnadd.setCredit.appliedAmount = recapplied2txnadd.paymentAmount;
                                    recapplied2txnadd.setCredit.creditTxnID = creditMemoTxnId;
                                    recapplied2txnadd.setCredit.Override= false;                               
                                    recapplied2txnadd.paymentAmount = decimal.Round(new decimal(0.00045),2);
                                }
                                
                                rpaymentrq.receivePayAdd.appliedToTxnAdd = new List<RecAppliedToTxnAdd>();
                                rpaymentrq.receivePayAdd.appliedToTxnAdd.Add(recapplied2txnadd);
                            }

                            rpaymentList.Add(rpaymentrq);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// This method converts List<ReceivePaymentAddRq> to the XML 
        /// request string to ReceivePaymentAddRq.
        /// The request string is sent to QB Company File
        /// </summary>
        public void SendInvoicesToQB()
        {
            // Sends the status report before the empty-queue check, so it is sent even when
            // nothing is queued.
            ConversionMgr.SendStatus("Receive payment to QB Company File", reqID, 0);

            if ((rpaymentList != null) && (rpaymentList.Count > 0))
            {
                SdkRequestCreator sdkReqCreator = new SdkRequestCreator(qbXMLver);
                // All queued requests go out in a single combined request string.
                sdkReqCreator.AddDataToRequestQueue(rpaymentList);
                // Recover from errors
                List<string> resps = null;
                string singlerResp = ConversionMgr.qbReqProcessor.SendRequestToQB("ReceivePaymentAddRs", sdkReqCreator.GetRquestAsString()); 
                // An empty reply makes RequestRegenerator rebuild and resend the queued requests,
                // and its list of replies is used instead.
                if (QBDTUtility.isStrNullOrEmpty(singlerResp))
                {
                    // Need to Resend
                    RequestRegenerator rq_regen = new RequestRegenerator(qbXMLver, ConversionMgr.qbReqProcessor);
                    resps = rq_regen.RegeneratRequest(sdkReqCreator);
                }
                else
                {
                    resps = new List<string>();
                    resps.Add(singlerResp);
                }

                // Response
                foreach (string resp in resps)
                {
                    // Each reply is parsed against the same request creator, which lets responses
                    // be matched to the requests that were built.
                    List<PaymentResponse> paymentResp = ResponseParser.ParseAddResponseTxn(resp, sdkReqCreator);
                    if (paymentResp != null && paymentResp.Count > 0)
                    {
                        foreach (PaymentResponse pr in paymentResp)
                        {
                            foreach (AppliedToTxnRet appliedtoTxn in pr.m_AppliedToTxnRet)
                            {
                                if (!QBDTUtility.isStrNullOrEmpty(appliedtoTxn.TxnID))
                                {

                                    // Stores the returned remaining balance for each applied
                                    // transaction through QBOInvoiceRq.UpdateTxnIdDicitionary.
                                    QBOInvoiceRq.UpdateTxnIdDicitionary(appliedtoTxn.TxnID, appliedtoTxn.BalRem);
                                }
                            }
                        }
                    }
                }
  
                // The queue is cleared whether or not the parsed responses reported success.
                rpaymentList.Clear();
                rpaymentList = null;

            }

            // Recreates the queue that was nulled above. When nothing was sent, the existing list
            // is kept.
            if (rpaymentList == null)
            {
                rpaymentList = new List<ReceivePaymentAddRq>();
            }
            
        }

        #region public methods
        
        /// <summary>
        /// Builds the requests for one transaction header. A batch is sent once the queue passes 10
        /// requests, so at 11 or more.
        /// </summary>
        public void ProcessReceivePayment(TxHeaders txheader)
        {
            CreateReceivePaymentAddRq(txheader);
            if (rpaymentList != null && rpaymentList.Count > 10)
            {
                SendInvoicesToQB();
            }
        }

        /// <summary>
        /// Flushes requests still below the batch threshold. Call it after the last
        /// ProcessReceivePayment, or those requests are never sent.
        /// </summary>
        public void ProcessPendingPayments()
        {
            SendInvoicesToQB();
        }

        #endregion

    }
}
