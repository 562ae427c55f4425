/*
 * Turns a purchase into a vendor credit add request on the shared request queue. It also records
 * the request id under the post order of the purchase's first line. GetCreditMemoTxnId later turns
 * that post order into the transaction id QB returned, read from
 * QBResponseDictionary.vendorCreditTxnIdDictionary by request id. So a lookup can only succeed
 * after the request has been sent and its response recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QBDTNextGen.schema;
using System.Xml.XPath;
using System.Xml.Serialization;
using PeachTreeNextGen;

namespace QBDTNextGen.Peachtree
{
    class VendorCreditRq
    {
        static uint reqID = 0;
        string qbXMLver = "";
        /// <summary>
        /// Maps post order to request id. The first purchase seen with a given post order keeps the
        /// entry.
        /// </summary>
        static Dictionary<long, uint> vendorCreditMemoDict = new Dictionary<long, uint>();

        public VendorCreditRq(string xmlver)
        {
            qbXMLver = xmlver;
        }


        void CreateVendorCreditAddRq(Purchase pPur)
        {
            VendorCreditAddRq vendorcreditAddRq = new VendorCreditAddRq();
            vendorcreditAddRq.reqId = reqID++;
            vendorcreditAddRq.vendorCreditAdd = new VendorCreditAdd();
            vendorcreditAddRq.vendorCreditAdd.vendorRef = new TypeRef();
            // With a vendor id, the QB name comes from VendorsRq. Without one, the purchase's own
            // vendor name is used.
            if (pPur.vendorId != null)
            {
                vendorcreditAddRq.vendorCreditAdd.vendorRef.fname = VendorsRq.GetVendorQBName(pPur.vendorId.VendorId);
            }
            else
            {
                vendorcreditAddRq.vendorCreditAdd.vendorRef.fname = pPur.vendorName;
            }

            // The AP account is tried in three steps: the given number, then the default
            // AccountsRq.APAccountId, and finally a newly created account for the given number.
            // With no AP number at all, APAccountRef stays unset.
            if (pPur.apAccountNo != null && !QBDTUtility.isStrNullOrEmpty(pPur.apAccountNo.AccountNo))
            {
                vendorcreditAddRq.vendorCreditAdd.apaAccRef = new TypeRef();
                vendorcreditAddRq.vendorCreditAdd.apaAccRef.fname = PTUtility.GetARAPAccountNames(pPur.apAccountNo.AccountNo, ACCOUNT_TYPE.ACCOUNT_TYPE_ACCOUNTPAYABLE);
                if (QBDTUtility.isStrNullOrEmpty(vendorcreditAddRq.vendorCreditAdd.apaAccRef.fname))
                {
                    vendorcreditAddRq.vendorCreditAdd.apaAccRef.fname = PTUtility.GetARAPAccountNames(AccountsRq.APAccountId, ACCOUNT_TYPE.ACCOUNT_TYPE_ACCOUNTPAYABLE);
                }

                if (QBDTUtility.isStrNullOrEmpty(vendorcreditAddRq.vendorCreditAdd.apaAccRef.fname))
                {
                    vendorcreditAddRq.vendorCreditAdd.apaAccRef.fname = PTUtility.CreateAccount(pPur.apAccountNo.AccountNo, ACCOUNT_TYPE.ACCOUNT_TYPE_ACCOUNTPAYABLE);
                }
            }

            if (pPur.date != null && !QBDTUtility.isStrNullOrEmpty(pPur.date.ShortDateTime))
            {
                // Parsed with DateTime.Parse under the current culture and written in the
                // yyyy-MM-dd form.
                vendorcreditAddRq.vendorCreditAdd.txnDate = System.DateTime.Parse(pPur.date.ShortDateTime).ToString("yyyy-MM-dd");
            }
            // The invoice number becomes the reference number through GetProperString with 11.
            vendorcreditAddRq.vendorCreditAdd.refNum = QBDTUtility.GetProperString(pPur.invNumber, 11);
            // Lines are built only when numOfDist is positive. The post order is then read from
            // the first entry of purLineList.
            if (pPur.numOfDist > 0)
            {
                if (!vendorCreditMemoDict.ContainsKey(pPur.purLineList[0].postorder))
                {
                    vendorCreditMemoDict.Add(pPur.purLineList[0].postorder, vendorcreditAddRq.reqId);
                }

                vendorcreditAddRq.vendorCreditAdd.expLineAdd = new List<ExpenseLineAdd>();
                vendorcreditAddRq.vendorCreditAdd.itemLineAdd = new List<ItemLineAdd>();
                // Fills both lists in one pass. Any list left empty is then set to null, so the
                // serializer writes no element for it.
                PurchaseJournalRq.GetExpAndItemLines(pPur, vendorcreditAddRq.vendorCreditAdd.expLineAdd, vendorcreditAddRq.vendorCreditAdd.itemLineAdd);

                if (vendorcreditAddRq.vendorCreditAdd.itemLineAdd.Count < 1)
                {
                    vendorcreditAddRq.vendorCreditAdd.itemLineAdd = null;
                }
                if (vendorcreditAddRq.vendorCreditAdd.expLineAdd.Count < 1)
                {
                    vendorcreditAddRq.vendorCreditAdd.expLineAdd = null;
                }
            }

            PeachtreeConversion.sdkRq.AddDataToRequestQueue<QBDTNextGen.schema.VendorCreditAddRq>(vendorcreditAddRq);

        }

        public void ProcessVendorCreditAddRequest(Purchase pPurchase)
        {
            CreateVendorCreditAddRq(pPurchase);
        }

        /// <summary>
        /// Returns null when the post order was never recorded or no transaction id has come back
        /// for its request.
        /// </summary>
        public static string GetCreditMemoTxnId(long postOrder)
        {
            string txnId = null;
            uint reqId = 0;
            if (vendorCreditMemoDict.ContainsKey(postOrder))
            {
                reqId = vendorCreditMemoDict[postOrder];
                if (QBResponseDictionary.vendorCreditTxnIdDictionary.ContainsKey(reqId))
                {
                    txnId = QBResponseDictionary.vendorCreditTxnIdDictionary[reqId].TxnId;
                }
            }
            return txnId;
        }
    }
}
