/*
 * Builds bill add requests from source transaction headers and their detail lines, sends them as
 * one batch, and maintains the lookups that let bill payments find each bill afterwards.
 * CreateBillAddRq records the source TxID against the request id in billNumberDict. GetBillTxnId
 * later turns that request id into the bill's TxnId through QBResponseDictionary.
 * UpdateTxnIdDicitionary keeps each bill's remaining balance there and removes fully paid bills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using QBDTNextGen.schema;
using Utilities;
using QBO;
using QBO.schema;
namespace QBDTNextGen.QBODst
{
     class QBOBillRq
    {
        /// <summary>
        /// Static and shared across instances, mapping source TxID to request id. Only the first
        /// request id recorded for a TxID is kept.
        /// </summary>
        private static Dictionary<int, uint> billNumberDict = new Dictionary<int, uint>();
        private const string billPrefix = "QBOBill";
         private uint reqID= 0;
         private string qbXMLver = ""; 
         private List<BillAddRq> billRqList;
         public QBOBillRq(string xmlver)
        {
            qbXMLver = xmlver;
            billRqList = new List<BillAddRq>();
        }
         /// <summary>
         /// Fills the two caller-supplied lists; if either is null it logs and adds nothing. Lines
         /// with Sequence 0 are skipped, lines with a positive ItemID become item lines, and every
         /// other line becomes an expense line.
         /// </summary>
         public static void GetExpAndItemLines(List<TxDetails> txdlines, List<ExpenseLineAdd> expLineAdd, List<ItemLineAdd> itemLineAdd)
        {
            if (itemLineAdd == null || expLineAdd == null)
            {
                    Logger.LoggerInstance.LogMessage(string.Format("### input expence line or item line add is empty "), Logger.MsgType.Error); 
                return;
            }
            foreach (TxDetails tdetials in txdlines)
            {
                if (tdetials.Sequence == 0)
                {
                    continue;
                }
                if (tdetials.ItemID > 0)
                {
                    ItemLineAdd itemline = new ItemLineAdd();
                    itemline.desc = tdetials.MemoText;
                    // Quantity keeps 5 decimals, and cost is converted with the invariant culture
                    // without rounding. For item lines the amount is rounded before its sign is
                    // flipped, while expense lines flip first. Both give the same result: -12.345
                    // becomes 12.34 under banker's rounding.
                    itemline.quantity = Decimal.Round(tdetials.Quantity, 5);
                    itemline.cost = Convert.ToDecimal(tdetials.Rate, CultureInfo.InvariantCulture);
                    itemline.amount = Decimal.Round(tdetials.Amount, 2);
                    if (itemline.amount < 0) // withit it it takes negative value
                        itemline.amount *= -1;
                    // An account reference is attached only for a positive AccountID.
                    if (tdetials.AccountID > 0)
                    {
                        itemline.overItemAccRef = new TypeRef();
                        itemline.overItemAccRef.fname = QBOAccountsRq.GetQBDTAccountName(tdetials.AccountID);
                    }
                    itemLineAdd.Add(itemline);

                }
                else
                {
                    ExpenseLineAdd expLine = new ExpenseLineAdd();
                    expLine.amount = tdetials.Amount;
                    if (expLine.amount < 0)
                        expLine.amount *= -1;
                    expLine.amount = Decimal.Round(expLine.amount, 2);
                    if (tdetials.AccountID > 0)
                    {
                        expLine.accRef = new TypeRef();
                        expLine.accRef.fname = QBOAccountsRq.GetQBDTAccountName(tdetials.AccountID);
                    }
                    expLine.memo = tdetials.MemoText;
                    expLineAdd.Add(expLine);
                }

            }

        }
         private void CreateBillAddRq(QBO.schema.TxHeaders txheader)
        {
            BillAddRq bill = new BillAddRq();
            bill.reqId = reqID++;
            bill.billAdd = new BillAdd();
            bill.billAdd.vendorRef = new TypeRef();
            bill.billAdd.vendorRef.fname = QBOVendorRq.GetQBDTVendorName(txheader.NameID);
            bill.billAdd.apaAccRef = new TypeRef();
            bill.billAdd.apaAccRef.fname = QBOAccountsRq.GetQBDTAccountName(txheader.AccountID);
            bill.billAdd.txnDate = txheader.TxDate;
            bill.billAdd.dueDate = txheader.DueDate;
            // Bill reference numbers are cut to 20 characters and trimmed.
            bill.billAdd.refNum = QBDTUtility.GetProperString(txheader.DocNum, QBDTUtility.QB_BILL_REFRENCE_LENGTH);
            
            //added for the req id update in the response
            if (!billNumberDict.ContainsKey(txheader.TxID))
                billNumberDict.Add(txheader.TxID, bill.reqId);

            
            // The TxID mapping above is stored before the lines are read. If reading the lines
            // throws, ProcessBillAddRequest swallows the error and the TxID keeps a mapping to a
            // request that was never queued.
            bill.billAdd.expLineAdd = new List<ExpenseLineAdd>();
            bill.billAdd.itemLineAdd = new List<ItemLineAdd>();
            List<TxDetails> txdlines = QBOUtility.GetTxList(txheader.TxID);
            GetExpAndItemLines(txdlines, bill.billAdd.expLineAdd, bill.billAdd.itemLineAdd);

            // Empty line lists are set to null rather than left empty.
            if (bill.billAdd.itemLineAdd.Count < 1) bill.billAdd.itemLineAdd = null;
            if (bill.billAdd.expLineAdd.Count < 1) bill.billAdd.expLineAdd = null;
            this.billRqList.Add(bill);
        }

        
        private string GetBillAddRequestMsg()
        {
            // Returns null for an empty batch. After building the XML the list is cleared and set
            // to null, so ProcessBillAddRequest must recreate it before more bills are added.
            string reqmsg = null;
            if (billRqList.Count > 0)
            {
                reqmsg = QBDTRequestCreator.SdkRequestCreator.GetXMLRequest<BillAddRq>(qbXMLver, billRqList);
                billRqList.Clear();
                billRqList = null;
            }
            return reqmsg;
        }

        public void ProcessBillAddRequest(QBO.schema.TxHeaders txheader)
        {
            // Any exception is swallowed, so a header that fails to convert is dropped without a
            // log entry.
            try
            {
                if (billRqList == null)
                    billRqList = new List<BillAddRq>();

                CreateBillAddRq(txheader);
            }
            catch (Exception)
            {

            }
        }

        public void SendBillToQB()
        {
            // Status is reported with reqID, the number of bill requests this instance has
            // created, before checking whether anything is queued.
            ConversionMgr.SendStatus("Invoice to QB Company File", reqID, 0);
            if (billRqList != null && billRqList.Count > 0)
            {
                QBDTRequestCreator.SdkRequestCreator reqCreator = new QBDTRequestCreator.SdkRequestCreator(qbXMLver);
                reqCreator.AddDataToRequestQueue<BillAddRq>(billRqList);
                ConversionMgr.qbReqProcessor.ProcessRequest(reqCreator, "BillAddRs");
            }
        }

        public static string GetBillTxnId(int txId, string vendorname)
        {
            // Returns null when the TxID was never turned into a bill request or
            // QBResponseDictionary has no bill for its request id.
            string billTxnId = null;
            if (billNumberDict.ContainsKey(txId))
            {
                InvoiceAndBill bill = QBResponseDictionary.GetBillInfo(billNumberDict[txId]);
                if (bill != null)
                    billTxnId = bill.TxnId;
            }
            return billTxnId;
        }
        public static void UpdateTxnIdDicitionary(string txnId, decimal BalanceRemaining)
        {

            // Looks up the request id for the TxnId and stores BalanceRemaining on that bill
            // entry. A balance of zero or less logs the bill and removes it from both
            // dictionaries. Unknown or null TxnIds are ignored.
            if (txnId != null && QBResponseDictionary.billReqDictionary.ContainsKey(txnId))
            {
                uint reqId = QBResponseDictionary.billReqDictionary[txnId];
                QBResponseDictionary.billTxnIdDictionary[reqId].amount = BalanceRemaining;
                if(BalanceRemaining <= 0.0m)
                {
                    Logger.LoggerInstance.LogMessage(string.Format("Bill removed from the dicitionary taxnId: {0}  cutmernmae : {1} refference number {2}", txnId,QBResponseDictionary.billTxnIdDictionary[reqId].name,QBResponseDictionary.billTxnIdDictionary[reqId].refNumber), Logger.MsgType.Info);
                    QBResponseDictionary.billTxnIdDictionary.Remove(reqId);
                    QBResponseDictionary.billReqDictionary.Remove(txnId);
                }
            }
        }
    }
}
