/*
 * Turns source payment headers into bill payment check add requests, batches them and sends them
 * to the company file. ProcessBillPaymentCheckAddRequest routes each header either to a
 * single-request discount path or to a one-request-per-line path. Both paths match each detail
 * line to a charge link by sequence and resolve the linked charge to a bill TxnId through
 * QBOBillRq.GetBillTxnId, which only succeeds once that bill's add response has been recorded.
 * Headers with no resolvable bill go to a pending list. Sending parses the responses, updates the
 * remaining balance of each paid bill, then discards the batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QBDTNextGen.schema;
using Utilities;
using QBO;
using QBO.schema;
namespace QBDTNextGen.QBODst
{
     class QBOBillPayment
    {
         /// <summary>
         /// Per-instance request counter; each initialized request takes the current value and
         /// advances it, so the first is 0.
         /// </summary>
         private uint reqID = 0;
         private string qbXMLver = "";
         private List<BillPaymentCheckAddRq> billPaymentAddRqList;

         /// <summary>
         /// Headers for which no bill could be resolved; pendingBpay, once set by
         /// ProcessPendingBillPayment, stops further additions.
         /// </summary>
         private List<QBO.schema.TxHeaders> pendingBillsPayment = new List<QBO.schema.TxHeaders>();
         private bool pendingBpay;
         public QBOBillPayment(string xmlver)
        {
            qbXMLver = xmlver;
        }
        private BillPaymentCheckAddRq InitializeBillPaymentCheck(QBO.schema.TxHeaders txheader)
        {
            BillPaymentCheckAddRq bpay = new BillPaymentCheckAddRq();
            bpay.reqId = reqID++;
            bpay.billPayAdd = new BillPaymentCheckAdd();
            bpay.billPayAdd.payeeEntityRef = new TypeRef();
            string refNumber = null;
            // The payee name is looked up only for a positive NameID; otherwise it stays null, and
            // the later bill lookups receive that null as the vendor name.
            if (txheader.NameID > 0)
                refNumber = QBOVendorRq.GetQBDTVendorName(txheader.NameID);
            bpay.billPayAdd.payeeEntityRef.fname = refNumber;
            bpay.billPayAdd.txnDate = txheader.TxDate;
            bpay.billPayAdd.bankAccRef = new TypeRef();
            bpay.billPayAdd.bankAccRef.fname = QBOAccountsRq.GetQBDTAccountName(txheader.AccountID);
            // Reference numbers are cut to 11 characters and trimmed; a blank DocNum gives null.
            bpay.billPayAdd.refNum = QBDTUtility.GetProperString(txheader.DocNum, QBDTUtility.QB_REFRENCE_NUMBER_LENGTH);
            bpay.billPayAdd.memo = txheader.MemoText;
            return bpay;
        }
        /// <summary>
        /// Builds at most one request per header, paying a single bill. The first line whose link
        /// resolves fixes billTxnId, and lines linked to a different bill add 0. Example: lines of
        /// 100 and 50 both linked to bill B, with DiscountAmount 3.456, give payment 150.00 and
        /// discount 3.46. If a line finds no bill while billTxnId is still unset, the header is
        /// queued as pending (unless pendingBpay) and the loop stops with a zero total, so no
        /// request is added.
        /// </summary>
        private void CreateBillPayCheckAddRqWithDiscount(QBO.schema.TxHeaders txheader)
        {
            BillPaymentCheckAddRq bpay = InitializeBillPaymentCheck(txheader);
            string billTxnId = null;
            decimal totalDueAmount =new decimal (0.0);

            List<TxDetails> txdetailsList = QBOUtility.GetTxList(txheader.TxID);
            List<ARAPCreditPmntChargeLinks> pmntChargeList = QBOUtility.GetARAPCreditPmntChargeList(txheader.TxID);

            foreach (TxDetails tdetails in txdetailsList)
            {
                if (tdetails.Sequence == 0)
                    continue;
                decimal  detailsAppliedAmnt= new decimal(0.0);
               
                {
                    foreach (ARAPCreditPmntChargeLinks pchargeLinks in pmntChargeList)
                    {
                        
                        if (pchargeLinks.CreditSequence == tdetails.Sequence)
                        {
                            string lineBillTxnId = QBOBillRq.GetBillTxnId(pchargeLinks.ChargeTxId, (bpay.billPayAdd.payeeEntityRef.fname));
                            if (billTxnId == null)
                                billTxnId = lineBillTxnId;
                            if (lineBillTxnId == billTxnId)
                                detailsAppliedAmnt = pchargeLinks.Amount;
                            break;
                        }
                    }
                    if (billTxnId == null)
                    {
                        // check if this pending bill payment is belong to pending invoice
                        if (pendingBpay)
                            break;
                        pendingBillsPayment.Add(txheader);
                        break;
                    }
                }
                // Reassigned on every line, so the request carries the AP account of the last line
                // processed.
                bpay.billPayAdd.apaAccRef = new TypeRef();
                bpay.billPayAdd.apaAccRef.fname = QBOAccountsRq.GetQBDTAccountName(tdetails.AccountID);
                totalDueAmount += detailsAppliedAmnt;
            }

            // Only a positive total produces a request; Decimal.Round uses banker's rounding, so a
            // midpoint such as 2.345 becomes 2.34.
            if (totalDueAmount > 0)
            {
                QbAppliedToTxnAdd ap = new QbAppliedToTxnAdd();
                ap.txnId = billTxnId;
                ap.paymentAmount = Decimal.Round(totalDueAmount, 2); ;
                ap.discountAmount = Decimal.Round(txheader.DiscountAmount, 2);

                if (ap.paymentAmount < 0)
                {
                    ap.paymentAmount = ap.paymentAmount *-1;
                }
                bpay.billPayAdd.appToTxnAdd = new List<QbAppliedToTxnAdd>();
                bpay.billPayAdd.appToTxnAdd.Add(ap);
                billPaymentAddRqList.Add(bpay);
            }

        }
        /// <summary>
        /// Builds one request per detail line with a nonzero Sequence, each paying one bill. An
        /// exception on a line skips only that line.
        /// </summary>
        private void CreateBillPayCheckAddRq(QBO.schema.TxHeaders txheader)
        {
            List<TxDetails> txdetailsList = QBOUtility.GetTxList(txheader.TxID);
            // No detail lines means no request and no pending entry.
            if (txdetailsList == null || (txdetailsList != null && txdetailsList.Count < 1))
                return;
            List<ARAPCreditPmntChargeLinks> pmntChargeList = QBOUtility.GetARAPCreditPmntChargeList(txheader.TxID);
            foreach (TxDetails tdetails in txdetailsList)
            {
                if (tdetails.Sequence == 0)
                    continue;
                try
                {
                    string billTxnId = null;
                    string chrgCreditTxnId = null;
                    decimal detailsAppliedAmnt= new decimal(0.0);
                    
                    BillPaymentCheckAddRq bpay = InitializeBillPaymentCheck(txheader);

                    // A link whose CreditSequence matches the line wins outright and clears any
                    // credit found earlier. Until a bill is resolved, any link from another credit
                    // transaction is taken as a credit, and its bill, credit memo TxnId and amount
                    // are kept while scanning continues. So the first such link whose bill
                    // resolves is used, unless a direct match follows.
                    foreach (ARAPCreditPmntChargeLinks pchargeLinks in pmntChargeList)
                    {
                        if (pchargeLinks.CreditSequence == tdetails.Sequence)
                        {
                            billTxnId = QBOBillRq.GetBillTxnId(pchargeLinks.ChargeTxId, bpay.billPayAdd.payeeEntityRef.fname);
                            detailsAppliedAmnt = pchargeLinks.Amount;
                            chrgCreditTxnId = null;
                            break;
                        }
                        else if (billTxnId == null && pchargeLinks.CreditTxID != tdetails.TxID)
                        {
                            // credit details
                            billTxnId = QBOBillRq.GetBillTxnId(pchargeLinks.ChargeTxId, bpay.billPayAdd.payeeEntityRef.fname);
                            chrgCreditTxnId = QBOCreditMemoRq.GetCreditMemoTxnId(pchargeLinks.CreditTxID, bpay.billPayAdd.payeeEntityRef.fname);
                            detailsAppliedAmnt = pchargeLinks.Amount;
                            continue;
                        }
                    }
                    if (billTxnId == null)
                    {
                        // A header is added once per unresolved line, so one header can appear in
                        // the pending list several times.
                        if (!pendingBpay)
                            pendingBillsPayment.Add(txheader);
                        continue;
                    }
                    bpay.billPayAdd.apaAccRef = new TypeRef();
                    bpay.billPayAdd.apaAccRef.fname = QBOAccountsRq.GetQBDTAccountName(tdetails.AccountID);

                    QbAppliedToTxnAdd ap = new QbAppliedToTxnAdd();
                    ap.txnId = billTxnId;
                    ap.paymentAmount = Decimal.Round(detailsAppliedAmnt, 2); ;

                    // Payments are sent as positive amounts: -75.50 becomes 75.50.
                    if (ap.paymentAmount < 0)
                    {
                        ap.paymentAmount = ap.paymentAmount *-1;
                    }
                    decimal discountAmt = 0.00m; 
                    ap.discountAmount = Decimal.Round(discountAmt, 2);

                    // When a credit applies, its amount moves into setCredit, and paymentAmount
                    // becomes 0.0001 rounded to two places, which is 0.00.
                    if (!QBDTUtility.isStrNullOrEmpty(chrgCreditTxnId))
                    {
                        ap.setCredit = new SetCredit();
                        ap.setCredit.appliedAmount = ap.paymentAmount;
                        ap.setCredit.creditTxnID = chrgCreditTxnId;
                        ap.setCredit.Override = true;
                        ap.paymentAmount = Decimal.Round(new decimal(0.0001),2);
                    }
                    
                    bpay.billPayAdd.appToTxnAdd = new List<QbAppliedToTxnAdd>();
                    bpay.billPayAdd.appToTxnAdd.Add(ap);
                    billPaymentAddRqList.Add(bpay);
                }
                catch (System.Exception)
                {
                    continue;
                }
            }
        }
        private void CreateBillPaymentCheckAddRq(QBO.schema.TxHeaders txheader)
        {
            try
            {
                if (txheader.DiscountAmount > 0 && txheader.DiscountId > 0)
                    CreateBillPayCheckAddRqWithDiscount(txheader);
                else
                    CreateBillPayCheckAddRq(txheader);
            }
            catch (Exception ex)
            {
                Logger.LoggerInstance.LogMessage(string.Format("$$$Exception occurs while pushing checks, exception : {0}", ex.Message), Logger.MsgType.Error);
            }

        }

        /// <summary>
        /// The batch list is recreated here because sending sets it to null. Sending starts once
        /// the list holds more than 10 requests, that is at 11; smaller batches stay queued until
        /// SendBillPaymentToQB is called.
        /// </summary>
        public void ProcessBillPaymentCheckAddRequest(QBO.schema.TxHeaders txheaders)
        {
            if (billPaymentAddRqList == null)
                billPaymentAddRqList = new List<BillPaymentCheckAddRq>();

            CreateBillPaymentCheckAddRq(txheaders);


            if (billPaymentAddRqList != null && billPaymentAddRqList.Count > 10)
            {
                SendBillPaymentToQB();
            }
        }

        public void SendBillPaymentToQB()
        {
            if (billPaymentAddRqList != null && billPaymentAddRqList.Count > 0)
            {
                List<string> qbReqResponse = null;
                QBDTRequestCreator.SdkRequestCreator reqCreator = new QBDTRequestCreator.SdkRequestCreator(qbXMLver);
                reqCreator.AddDataToRequestQueue<BillPaymentCheckAddRq>(billPaymentAddRqList);
                // An empty result makes RequestRegenerator produce the responses from the same
                // request creator; otherwise the single result is the only response parsed.
                string result = ConversionMgr.qbReqProcessor.SendRequestToQB("BillPaymentCheckAddRs", reqCreator.GetRquestAsString());

                if (QBDTUtility.isStrNullOrEmpty(result))
                {
                    RequestRegenerator regen = new RequestRegenerator(qbXMLver, ConversionMgr.qbReqProcessor);
                    qbReqResponse = regen.RegeneratRequest(reqCreator);
                }
                else
                {
                    qbReqResponse = new List<string>();
                    qbReqResponse.Add(result);
                }

                foreach (string response in qbReqResponse)
                {
                    List<PaymentResponse> pmntResList = ResponseParser.ParseAddResponseTxn(response, reqCreator);
                    if (pmntResList != null && pmntResList.Count > 0)
                    {
                        foreach (PaymentResponse pmntRes in pmntResList)
                        {
                            foreach (AppliedToTxnRet appTxnRt in pmntRes.m_AppliedToTxnRet)
                            {
                                // Each applied transaction with a TxnID passes its remaining
                                // balance to QBOBillRq, which drops the bill from the response
                                // dictionaries once the balance reaches zero or less.
                                if (!QBDTUtility.isStrNullOrEmpty(appTxnRt.TxnID))
                                {
                                    QBOBillRq.UpdateTxnIdDicitionary(appTxnRt.TxnID, appTxnRt.BalRem);
                                }
                                else
                                {
                                    int reqId = pmntRes.faildRequestId;

                                }

                            }
                        }
                    }
                }
                // The batch is discarded after parsing whether or not every request succeeded; the
                // next ProcessBillPaymentCheckAddRequest creates a fresh list.
                billPaymentAddRqList.Clear();
                billPaymentAddRqList = null;
            }            
        }

        public void ProcessPendingBillPayment()
        { 
             // pendingBpay stays set for the rest of this instance's life, so the pending list
             // never grows after this; the batch still queued is then sent.
             pendingBpay = true;
            foreach (TxHeaders txh in pendingBillsPayment)
            {
            }
            SendBillPaymentToQB();
        }


    }
}
