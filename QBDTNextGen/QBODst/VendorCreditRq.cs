/*
 * Builds vendor credit add requests from QBO transaction headers, queues them, and sends the queue
 * through ConversionMgr's shared request processor. Each request gets this instance's next request
 * id. A static map from QBO transaction id to that request id lets GetCreditMemoTxnId later find
 * the desktop transaction id stored for the response in QBResponseDictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QBDTNextGen.QBDTRequestCreator;
using QBDTNextGen.schema;


namespace QBDTNextGen.QBODst
{
    class QBOVendorCreditRq
    {
        UInt32 reqID = 0;
        List<VendorCreditAddRq> venCreditList;
        /// <summary>
        /// Static, so the mapping outlives any one instance. Only the first request id recorded for
        /// a TxID is kept.
        /// </summary>
        static Dictionary<int, uint> vendorCreditMemoDict = new Dictionary<int, uint>();
        string qbXMLver = "";
        public QBOVendorCreditRq(string xmlver)
        {
            qbXMLver = xmlver;
            venCreditList = new List<VendorCreditAddRq>();
        }

        private void ConstructVendorCreditRq(QBO.schema.TxHeaders txheader)
        {
            VendorCreditAddRq vAddRq = new VendorCreditAddRq();
            // Post-increment, so an instance's first request gets id 0 and its next gets 1.
            vAddRq.reqId = reqID++;
            vAddRq.vendorCreditAdd = new VendorCreditAdd();
            vAddRq.vendorCreditAdd.vendorRef = new TypeRef();
            vAddRq.vendorCreditAdd.vendorRef.fname = QBOVendorRq.GetQBDTVendorName(txheader.NameID);
            vAddRq.vendorCreditAdd.apaAccRef = new TypeRef();
            vAddRq.vendorCreditAdd.apaAccRef.fname = QBOAccountsRq.GetQBDTAccountName(txheader.AccountID);
            vAddRq.vendorCreditAdd.txnDate = txheader.TxDate;
            vAddRq.vendorCreditAdd.refNum = QBDTUtility.GetProperString(txheader.DocNum, 20);
            if (!vendorCreditMemoDict.ContainsKey(txheader.TxID))
            {
                vendorCreditMemoDict.Add(txheader.TxID, vAddRq.reqId);
            }
            vAddRq.vendorCreditAdd.expLineAdd = new List<ExpenseLineAdd>();
            vAddRq.vendorCreditAdd.itemLineAdd = new List<ItemLineAdd>();

            // Lines come from QBOUtility, so SaveTxDetails must have run first. With no stored
            // lines, both line lists end up null.
            List<QBO.schema.TxDetails> txlist = QBOUtility.GetTxList(txheader.TxID);
            if(txlist != null && txlist.Count > 0)
                QBODst.QBOBillRq.GetExpAndItemLines(txlist, vAddRq.vendorCreditAdd.expLineAdd, vAddRq.vendorCreditAdd.itemLineAdd);

            if (vAddRq.vendorCreditAdd.itemLineAdd.Count < 1)
                vAddRq.vendorCreditAdd.itemLineAdd = null;

            if (vAddRq.vendorCreditAdd.expLineAdd.Count < 1)
                vAddRq.vendorCreditAdd.expLineAdd = null;

            venCreditList.Add(vAddRq);
        }

        public void ProcessVendorCreditAddRequest(QBO.schema.TxHeaders txheader)
        {
            ConstructVendorCreditRq(txheader);
        }

        public void SendVendorCreditToQB()
        {
            // The status shows reqID, which is the number of requests this instance has built,
            // with no total.
            ConversionMgr.SendStatus("VendorCredit to QB Company File", reqID, 0);
            if (venCreditList != null && venCreditList.Count > 0)
            {
                SdkRequestCreator sdk = new SdkRequestCreator(qbXMLver);
                sdk.AddDataToRequestQueue<VendorCreditAddRq>(venCreditList);
                ConversionMgr.qbReqProcessor.ProcessRequest(sdk, "VendorCreditAddRs");
                venCreditList.Clear();
                venCreditList = null;
            }
        }

        public static string GetCreditMemoTxnId(int txnId)
        {
            string txnIds = null;
            UInt32 reqId = 0;
            // Returns null until both the request mapping and a response entry for that request id
            // exist.
            if (vendorCreditMemoDict.ContainsKey(txnId))
            {
                reqId = vendorCreditMemoDict[txnId];
                if (QBResponseDictionary.vendorCreditTxnIdDictionary.ContainsKey(reqId))
                {
                    txnIds = QBResponseDictionary.vendorCreditTxnIdDictionary[reqId].TxnId;
                }
            }
            return txnIds;
        }        
    }
}
