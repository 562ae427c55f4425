/*
 * Builds sales-receipt add requests from transaction headers and collects them until
 * SendSalesReceiptToQB pushes them in one request queue. Each receipt names the customer and the
 * deposit account, and its line items come from QBOInvoiceRq by transaction ID.
 * ProcessSalesReceipt runs once per header, and the send runs after the headers that belong in the
 * batch.
 */
using System.Collections.Generic;
using QBO.schema;
using QBDTNextGen.QBDTRequestCreator;
using QBDTNextGen.schema;

namespace QBDTNextGen.QBODst
{
    class QBOSalesReceiptRq
    {
        private uint reqID; //  request 

        private List<schema.SalesReceiptAddRq> salesReceiptAddList;
        private string qbXMLver = "";

        public QBOSalesReceiptRq(string qbxmlver)
        {
            this.qbXMLver = qbxmlver;
        }

        private void CreateSalesReceiptAddRequest(TxHeaders txheader)
        {
            schema.SalesReceiptAddRq salesReceiptAddReq = new schema.SalesReceiptAddRq();
            // reqID advances for every header, even those not queued. With five headers, one of
            // which has no detail lines, reqID reaches 5 while four receipts are sent.
            salesReceiptAddReq.reqId = reqID++;
            salesReceiptAddReq.salReceiptAdd = new schema.SalesReceiptAdd();

            salesReceiptAddReq.salReceiptAdd.custRef = new schema.TypeRef();
            salesReceiptAddReq.salReceiptAdd.custRef.fname = QBOCustomerRq.GetQBDTCustomerName(txheader.NameID);

            salesReceiptAddReq.salReceiptAdd.txnDate = txheader.TxDate;
            salesReceiptAddReq.salReceiptAdd.refNum = QBDTUtility.GetProperString(txheader.DocNum, 11);

            // When DocNum is longer than the 11 passed for refNum, the full number is kept in the
            // memo.
            if (!QBDTUtility.isStrNullOrEmpty(txheader.DocNum) && txheader.DocNum.Length > 11)
            {
                salesReceiptAddReq.salReceiptAdd.memo = string.Format("reference number : {0} ", txheader.DocNum);
            }
            salesReceiptAddReq.salReceiptAdd.depToAccRef = new TypeRef();
            salesReceiptAddReq.salReceiptAdd.depToAccRef.fname = QBOAccountsRq.GetQBDTAccountName(txheader.AccountID);

            // Headers with no detail lines are dropped and never queued.
            if (txheader.NumberDetailLines > 0)
            {
                salesReceiptAddReq.salReceiptAdd.salReceiptLineAdd = QBOInvoiceRq.GetInvoiceLines(txheader.TxID);
                // Created lazily because each send sets the list back to null.
                if (this.salesReceiptAddList == null)
                {
                    salesReceiptAddList = new List<schema.SalesReceiptAddRq>();
                }
                salesReceiptAddList.Add(salesReceiptAddReq);
            }
        }

        public void ProcessSalesReceipt(TxHeaders txheader)
        {
            CreateSalesReceiptAddRequest(txheader);
        }

        public void SendSalesReceiptToQB()
        {
            ConversionMgr.SendStatus("Sales receipt to QB Company File", reqID, 0);
            if (salesReceiptAddList != null && salesReceiptAddList.Count > 0)
            {
                SdkRequestCreator srcreator = new SdkRequestCreator(qbXMLver);
                srcreator.AddDataToRequestQueue(salesReceiptAddList);
                ConversionMgr.qbReqProcessor.ProcessRequest(srcreator, "SalesReceiptAddRs");

                salesReceiptAddList.Clear();
                salesReceiptAddList = null;
            }
        }
    }
}
