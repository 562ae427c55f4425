/*
 * Records a customer refund as three linked transactions. First a credit memo, then a check paid
 * to the customer from the header's account, then a receive-payment with a zero total that applies
 * the credit memo against the check. Each step is sent on its own right away, in that order. The
 * receipt needs the check's transaction ID, read from QBResponseDictionary.checkInfo, and the
 * credit memo's ID, looked up through QBOCreditMemoRq. The check and receipt share the instance's
 * current reqID, which advances once per refund.
 */
using System.Collections.Generic;
using QBO.schema;
using QBDTNextGen.QBDTRequestCreator;
using QBDTNextGen.schema;

namespace QBDTNextGen.QBODst
{
    /// <summary>
    /// Create a CreditMemo
    /// Create a CheckAdd
    /// Add ReceivePymtAdd with CreditMemo and Bank account those were created in last two steps
    /// </summary>
    class QBORefund
    {
        private uint reqID; //  request 
        private string qbXMLver = "";

        public QBORefund(string ver)
        {
            this.qbXMLver = ver;
        }

        private void ConstructAndPushCheck(TxHeaders txheader)
        {
            CheckAddRq checkRq = new CheckAddRq();
            checkRq.reqId = reqID;
            checkRq.checkAdd = new CheckAdd();

            checkRq.checkAdd.accRef = new TypeRef();
            checkRq.checkAdd.accRef.fname = QBOAccountsRq.GetQBDTAccountName(txheader.AccountID);

            checkRq.checkAdd.refNum = QBDTUtility.GetProperString(txheader.DocNum, 11);   // CHECK_NO length is 11.
            checkRq.checkAdd.txnDate = txheader.TxDate;

            checkRq.checkAdd.isTobePrinted = false;

            checkRq.checkAdd.payeeEntityRef = new TypeRef();
            checkRq.checkAdd.payeeEntityRef.fname = QBOCustomerRq.GetQBDTCustomerName(txheader.NameID);

            ExpenseLineAdd ExpLinAdd = new ExpenseLineAdd();
            // A negative amount is flipped, so −125.456 becomes 125.456 and is rounded to 125.46
            // below. The header itself is changed, so the receipt step later sees the positive
            // value.
            if (txheader.Amount < 0.0M)
            {
                txheader.Amount = txheader.Amount * -1.0M;
            }

            ExpLinAdd.amount = (decimal.Round(txheader.Amount, 2));
            ExpLinAdd.memo = "Refund check";

            // The check's single expense line posts to the accounts-receivable account, offsetting
            // the credit memo.
            ExpLinAdd.accRef = new TypeRef();
            ExpLinAdd.accRef.fname = QBOAccountsRq.GetQBDTAccountName(QBOAccountsRq.ARAccountId);
            checkRq.checkAdd.expLineAdd = new List<schema.ExpenseLineAdd>();
            checkRq.checkAdd.expLineAdd.Add(ExpLinAdd);
 
            List<CheckAddRq>checkRqList= new List<CheckAddRq>();
            checkRqList.Add(checkRq);
            if (checkRqList != null && checkRqList.Count > 0)
            {
                SdkRequestCreator srcreator = new SdkRequestCreator(qbXMLver);
                srcreator.AddDataToRequestQueue(checkRqList);
                ConversionMgr.qbReqProcessor.ProcessRequest(srcreator, "CheckAddRs");

                checkRqList.Clear();
                checkRqList = null;
            }
        }
        private void ConstructAndPushReceipt(TxHeaders txheader)
        {
            ReceivePaymentAddRq recAdd = new ReceivePaymentAddRq();
            recAdd.reqId = reqID;

            recAdd.receivePayAdd = new ReceivePaymentAdd();
            recAdd.receivePayAdd.custRef = new TypeRef();
            recAdd.receivePayAdd.custRef.fname = QBOCustomerRq.GetQBDTCustomerName(txheader.NameID);

            recAdd.receivePayAdd.araAccRef = new TypeRef();
            recAdd.receivePayAdd.araAccRef.fname = QBOAccountsRq.GetQBDTAccountName(QBOAccountsRq.ARAccountId);

            recAdd.receivePayAdd.txnDate = txheader.TxDate;

            recAdd.receivePayAdd.refNum = QBDTUtility.GetProperString(txheader.DocNum, 11);
            // The total and payment amounts are zero because the receipt only moves credit,
            // carried in setCredit.
            recAdd.receivePayAdd.toralAmount = decimal.Round(0.00000M, 2);

            recAdd.receivePayAdd.depToAccRef = new TypeRef();
            recAdd.receivePayAdd.depToAccRef.fname = QBOAccountsRq.GetQBDTAccountName(txheader.AccountID);

            recAdd.receivePayAdd.memo = txheader.MemoText;

            RecAppliedToTxnAdd appliedToTxn = new RecAppliedToTxnAdd();
            // Without check info the receipt is neither built nor sent.
            if (QBResponseDictionary.checkInfo != null)
            {
                appliedToTxn.txnId = QBResponseDictionary.checkInfo.TxnId;

                appliedToTxn.paymentAmount = decimal.Round(0.000M, 2);
                appliedToTxn.disAccRef = null;

                // Finds the credit memo made for this transaction and customer in the first step.
                string crdTxnId = QBOCreditMemoRq.GetCreditMemoTxnId(txheader.TxID,recAdd.receivePayAdd.custRef.fname);

                appliedToTxn.setCredit = new SetCredit();
                if (txheader.Amount < 0.0M)
                {
                    txheader.Amount = txheader.Amount * 1.0M;
                }

                // The amount is already non-negative here, because ConstructAndPushCheck made it
                // so on the same header.
                appliedToTxn.setCredit.appliedAmount = (decimal.Round(txheader.Amount, 2));
                appliedToTxn.setCredit.creditTxnID = crdTxnId;
                appliedToTxn.setCredit.Override = false;

                recAdd.receivePayAdd.appliedToTxnAdd = new List<RecAppliedToTxnAdd>();
                recAdd.receivePayAdd.appliedToTxnAdd.Add(appliedToTxn);

                List<ReceivePaymentAddRq> recAddList = new List<ReceivePaymentAddRq>();
                recAddList.Add(recAdd);

                SdkRequestCreator srcreator = new SdkRequestCreator(qbXMLver);
                srcreator.AddDataToRequestQueue(recAddList);
                ConversionMgr.qbReqProcessor.ProcessRequest(srcreator, "ReceivePaymentAddRs");
            }
        }

        private void CreateRefundRequest(TxHeaders txheader)
        {
            // Cleared first so that check info left by an earlier refund cannot be applied to this
            // one. The receipt step runs only if checkInfo is set again after this line.
            QBResponseDictionary.checkInfo = null;
            QBOCreditMemoRq crdRq = new QBOCreditMemoRq(qbXMLver);
            crdRq.ProcessCreditMemoAddRequest(txheader);
            crdRq.SendCreditMemoToQB();

            // The check must come after the credit memo and before the receipt, which applies the
            // memo to it.
            ConstructAndPushCheck(txheader);
            ConstructAndPushReceipt(txheader);

            // One ID per refund, shared by its check and receipt.
            reqID++;
        }

        /// <summary>
        /// Creates a CreditMemo and Pushes to Fenrivex.
        /// </summary>
        /// <param name="txheader">holds the Transaction details</param>
        public void ProcessRefundRequest(TxHeaders txheader)
        {
            CreateRefundRequest(txheader);
        }
    }
}
