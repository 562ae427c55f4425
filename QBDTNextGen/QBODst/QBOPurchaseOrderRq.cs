/*
 * Turns purchase-order transaction headers into PurchaseOrderAdd requests. Vendor names,
 * addresses, ship methods and lines come from other converters. ProcessPurchaseOrderAddRq only
 * queues a request in purOrderRqList. SendInvoicesToQB then pushes the whole batch in one request
 * queue and empties it, so it must follow every header meant for that batch. reqId numbers
 * requests for the life of the instance and a send does not reset it.
 */
using System.Collections.Generic;
using QBO.schema;
using QBDTNextGen.QBDTRequestCreator;
using QBDTNextGen.schema;

namespace QBDTNextGen.QBODst
{
    /// <summary>
    /// Converting and pushing Purchase Order to Fenrivex.
    /// </summary>
    class QBOPurchaseOrderRq
    {
        private uint reqId; //  request 
        private List<schema.PurchaseOrderAddRq> purOrderRqList;
        private string qbXMLver = "";

        public QBOPurchaseOrderRq(string xmlver)
        {
            this.qbXMLver = xmlver;
        }

        /// <summary>
        /// Create a  PurchaseOrderAddRq on need basis and push them to Fenrivex.
        /// </summary>
        /// <param name="txheader">holds the Transaction details</param>
        private void ConstructPurchaseOrderAddRq(TxHeaders txheader)
        {
            schema.PurchaseOrderAddRq purOrdAdd = new schema.PurchaseOrderAddRq();

            // Post-increment, so the first order gets ID 0, the next 1, and so on.
            purOrdAdd.reqId = reqId++;
            purOrdAdd.purOrAdd = new schema.PurchaseOrderAdd();

            purOrdAdd.purOrAdd.vendorRef = new schema.TypeRef();
            purOrdAdd.purOrAdd.vendorRef.fname = QBOVendorRq.GetQBDTVendorName(txheader.NameID);
            purOrdAdd.purOrAdd.txnDate = txheader.TxDate;
            purOrdAdd.purOrAdd.refNum = QBDTUtility.GetProperString(txheader.DocNum, 11);
            purOrdAdd.purOrAdd.memo = txheader.MemoText;
            purOrdAdd.purOrAdd.vendorAdd = QBOUtility.GetAddress(txheader.AddressID);
            purOrdAdd.purOrAdd.shipAdd = QBOUtility.GetAddress(txheader.ShippingAddressID);
            
            // The ship method is created first, or skipped if already known, so the order can
            // refer to it by name. The name is passed to GetProperString with a limit of 41.
            if (!QBDTUtility.isStrNullOrEmpty(txheader.ShipVia))
            {
                QBOShipmethod shpRq = new QBOShipmethod(qbXMLver);
                shpRq.ProcessShipMethod(txheader.ShipVia);

                purOrdAdd.purOrAdd.shipMethodRef = new schema.TypeRef();
                purOrdAdd.purOrAdd.shipMethodRef.fname = QBDTUtility.GetProperString(txheader.ShipVia, 41);
            }

            // The order's lines are fetched by the header's TxID, through the same helper that
            // invoices use.
            List<QbSalesLine> lineItems = QBOInvoiceRq.GetInvoiceLines(txheader.TxID);
            purOrdAdd.purOrAdd.purchaseOrLineAdd = lineItems;

            // Created lazily because each send sets the list back to null.
            if(this.purOrderRqList == null)
            {
                purOrderRqList = new List<schema.PurchaseOrderAddRq>();
            }
            purOrderRqList.Add(purOrdAdd);
        }

        /// <summary>
        /// Called from QBOTransactionRq for purchase order and return from vendor.
        /// </summary>
        /// <param name="txheader">holds the Transaction details</param>
        public void ProcessPurchaseOrderAddRq(TxHeaders txheader)
        {         
            ConstructPurchaseOrderAddRq(txheader);
        }

        /// <summary>
        /// Called from QBOTransactionRq for purchase order and return from vendor.
        /// </summary>
        public void SendInvoicesToQB()
        {
            // reqId here counts every order this instance has built, including those from earlier
            // batches.
            ConversionMgr.SendStatus("Invoice to QB Company File", reqId, 0);
            if (purOrderRqList != null && purOrderRqList.Count > 0)
            {
                SdkRequestCreator srcreator = new SdkRequestCreator(qbXMLver);
                srcreator.AddDataToRequestQueue(purOrderRqList);
                ConversionMgr.qbReqProcessor.ProcessRequest(srcreator, "PurchaseOrderAddRs");

                purOrderRqList.Clear();
                purOrderRqList = null;
            }
        }
    }
}
