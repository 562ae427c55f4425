using System.Collections.Generic;

using schemaTxHeaders = QBO.schema.TxHeaders;
using schemaTxDetails = QBO.schema.TxDetails;

using schemaEstimateAddRq = QBDTNextGen.schema.EstimateAddRq;
using schemaEstimateAdd = QBDTNextGen.schema.EstimateAdd;
using schemaQbSalesLine = QBDTNextGen.schema.QbSalesLine;
using schemaQuantity = QBDTNextGen.schema.Quantity;
using schemaRate = QBDTNextGen.schema.Rate;
using schemaAmount = QBDTNextGen.schema.Amount;

using schemaTypeRef = QBDTNextGen.schema.TypeRef;
using QBDTNextGen.QBDTRequestCreator;
namespace QBDTNextGen.QBODst
{
    class QBOEstimateRq
    {
        /// <summary>
        /// Per-instance counter starting at 0. It is consumed only for queued estimates.
        /// </summary>
        private int reqID;
        string qbXMLver = "";
        List<schemaEstimateAddRq> estimateRqList;

        public QBOEstimateRq(string xmlver)
        {
            qbXMLver = xmlver;
            estimateRqList = new List<schemaEstimateAddRq>();            
        }

        /// <summary>
        /// An estimate is queued only when it has at least one usable line. Otherwise no request ID
        /// is used and false is returned.
        /// </summary>
        private bool CreateEstimateAddRequest(schemaTxHeaders txheader)
        {
            bool isRqCreated = false;
            schemaEstimateAddRq estrq = new schemaEstimateAddRq();
            
            estrq.estAdd = new schemaEstimateAdd();
            estrq.estAdd.custRef = new schemaTypeRef();
            // Customers must already have been processed. Otherwise GetQBDTCustomerName returns
            // null and the reference has no name.
            estrq.estAdd.custRef.fname = QBOCustomerRq.GetQBDTCustomerName(txheader.NameID);
            estrq.estAdd.txnDate = txheader.TxDate;
            estrq.estAdd.refNum = QBDTUtility.GetProperString(txheader.DocNum,11);

            estrq.estAdd.shipAdd = QBOUtility.GetAddress(txheader.ShippingAddressID);

            estrq.estAdd.dueDate = txheader.DueDate;

            // Shares line building with invoices. GetInvoiceLines returns null rather than an
            // empty list when nothing is usable.
            if (txheader.NumberDetailLines > 0)
                estrq.estAdd.estimateLineAdd = QBOInvoiceRq.GetInvoiceLines(txheader.TxID);
            if (estrq.estAdd.estimateLineAdd != null && estrq.estAdd.estimateLineAdd.Count > 0)
            {
                estrq.reqId = (uint)reqID++;
                if (estimateRqList == null)
                {
                    estimateRqList = new List<schemaEstimateAddRq>();
                }
                estimateRqList.Add(estrq);
                isRqCreated = true;
            }
            return isRqCreated;
        }

        public void ProcessEstimate(schemaTxHeaders txheader)
        {
            CreateEstimateAddRequest(txheader);
        }

        public void SendEstimateAddRqToQB()
        {
            // The count argument is always 0 here.
            ConversionMgr.SendStatus("Estimate to QB Company File", (uint)reqID, 0);

            if (estimateRqList != null && estimateRqList.Count > 0)
            {
                SdkRequestCreator sdkrqcustven = new SdkRequestCreator(qbXMLver);
                sdkrqcustven.AddDataToRequestQueue<schemaEstimateAddRq>(estimateRqList);
                ConversionMgr.qbReqProcessor.ProcessRequest(sdkrqcustven, "EstimateAddRs");
                estimateRqList.Clear();
                // After a send the list is null. It is recreated when the next estimate is queued.
                estimateRqList = null;
            }
        }
    }
}
