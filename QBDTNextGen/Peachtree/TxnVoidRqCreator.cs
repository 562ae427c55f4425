/*
 * Collects the transactions to be voided or deleted, then sends them as batches. SetTxnVoid sorts
 * each transaction id by type: a Check becomes a TxnDelRq and every other type becomes a
 * TxnVoidRq, each in its own list. Each list is created the first time it is needed. PushTxnVoid
 * sends each non-empty list as a separate request through the given processor, then sets that list
 * back to null. So SetTxnVoid calls must come before PushTxnVoid. Any ids added after a push start
 * fresh lists for the next push.
 */
using System.Collections.Generic;
using QBDTNextGen.schema;

using QBDTNextGen.QBDTRequestCreator;

namespace QBDTNextGen.Peachtree
{
    /// <summary>
    /// Create request for removing temp memorized transactions
    /// </summary>
    internal class TxnVoidRqCreator
    {
        /// <summary>
        /// This qbXML version is given to each SdkRequestCreator that PushTxnVoid builds.
        /// </summary>
        private string qbXMLver;

        // List of qbxml_req obejct

        private List<TxnVoidRq> txnVoidRqList;


        /// <summary>
        /// Initializes a new instance of the <see cref="TxnVoidRqCreator"/> class.
        /// </summary>
        /// <param name="ver">The version.</param>
        public TxnVoidRqCreator(string ver)
        {
            this.qbXMLver = ver;
        }

        /// <summary>
        /// Pending delete requests. Only Check ids are added here, and the field stays null until
        /// the first one arrives.
        /// </summary>
        private List<TxnDelRq> txnDelRqList;

        #region Class methods

        /*
         * This function returns the string value for TxnVoidType
         */
        private string GetTxnVoidStr(TxnVoidType type)
        {
            // For any TxnVoidType value not listed below this stays null, and SetTxnVoid passes
            // that null straight into the request constructor.
            string retValue = null;

            switch (type)
            {
                case TxnVoidType.Bill: retValue = "Bill"; break;
                case TxnVoidType.BillPaymentCheck: retValue = "BillPaymentCheck"; break;
                case TxnVoidType.Invoice: retValue = "Invoice"; break;
                case TxnVoidType.SalesReceipt: retValue = "SalesReceipt"; break;
                case TxnVoidType.Deposit: retValue = "Deposit"; break;
                case TxnVoidType.CreditMemo: retValue = "CreditMemo"; break;
                case TxnVoidType.Check: retValue = "Check"; break;
                case TxnVoidType.JournalEntry: retValue = "JournalEntry"; break;
            }

            return retValue;
        }
        #endregion

        /// <summary>
        /// Sets the type of the TXN void.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="TxnId">The TXN identifier.</param>
        public void SetTxnVoid(TxnVoidType type, string TxnId)
        {
            string voidtype = GetTxnVoidStr(type);

            // Checks are sent as delete requests instead of void requests, so they go to the
            // delete list and return before reaching the void list.
            if (TxnVoidType.Check == type)
            {
                if (this.txnDelRqList == null)
                {
                    this.txnDelRqList = new List<TxnDelRq>();
                }

                TxnDelRq txnDelRequest = new TxnDelRq(voidtype, TxnId);
                this.txnDelRqList.Add(txnDelRequest);

                return;
            }

            if (this.txnVoidRqList == null)
            {
                this.txnVoidRqList = new List<TxnVoidRq>();
            }

            TxnVoidRq txnRequest = new TxnVoidRq(voidtype, TxnId);
            this.txnVoidRqList.Add(txnRequest);
        }

        /// <summary>
        /// Adds the TxnVoid to QB using QBXMLRP
        /// </summary>
        /// <param name="qbReqProcessor">The qb request processor.</param>
        public void PushTxnVoid(ref QBRequestProcessor qbReqProcessor)
        {
            if (this.txnVoidRqList != null && this.txnVoidRqList.Count > 0)
            {
                // Each batch gets its own SdkRequestCreator, so voids and deletes travel as two
                // separate requests.
                SdkRequestCreator sdkRq = new SdkRequestCreator(this.qbXMLver);

                sdkRq.AddDataToRequestQueue(this.txnVoidRqList);
                qbReqProcessor.ProcessRequest(sdkRq, "TxnVoidRs");
                // Clearing the list and setting it to null after sending means a second
                // PushTxnVoid with no new SetTxnVoid calls sends nothing.
                this.txnVoidRqList.Clear();
                this.txnVoidRqList = null;
            }

            if (this.txnDelRqList != null && this.txnDelRqList.Count > 0)
            {
                SdkRequestCreator sdkRq = new SdkRequestCreator(this.qbXMLver);
                sdkRq.AddDataToRequestQueue(this.txnDelRqList);
                qbReqProcessor.ProcessRequest(sdkRq, "TxnDelRq");
                this.txnDelRqList.Clear();
                // The delete list is reset the same way, so the next SetTxnVoid call for a Check
                // creates a new list.
                this.txnDelRqList = null;
            }
        }
    }
}
