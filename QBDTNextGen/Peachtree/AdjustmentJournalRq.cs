/*
 * Turns one inventory adjustment record into a single add request, queues it on the shared request
 * creator held by PeachtreeConversion, and then reports progress.
 * ProcessAdjustmentJournalAddRequest builds the request first and then publishes a status line and
 * one progress step. The static request counter is shared by every instance and serves both as the
 * request id and as the completed count in the status.
 */
using System.Collections.Generic;
using PeachTreeNextGen;
using QBDTNextGen.schema;
using Utilities;


namespace QBDTNextGen.Peachtree
{
    class AdjustmentJournalRq
    {
        /// <summary>
        /// Static, so numbering continues across instances. It grows only when a request is
        /// actually built, so skipped records add nothing to it.
        /// </summary>
        static uint reqID;
        private string qbXMLver = "";
        private List<InventoryAdjustmentAddRq> InvAdjRqList;
	// constructor
        public AdjustmentJournalRq(string ver)
        {
            qbXMLver = ver;
            InvAdjRqList = new List<InventoryAdjustmentAddRq>();
        }
        /// <summary>
        /// Records without an item name produce nothing. The account comes from the first
        /// adjustment line's GL account, and falls back to the record's inventory account when that
        /// is absent. Every adjustment line reuses the record's single item and carries its own
        /// quantity as the difference.
        /// </summary>
        private void CreateAdjustmentJournalRq(InvAdj_PAW_Item pInvAdj)
        {
            if (pInvAdj.ItemId == null || QBDTUtility.isStrNullOrEmpty(pInvAdj.ItemId.IDName))
            {
                return;
            }
            InventoryAdjustmentAddRq ser = new schema.InventoryAdjustmentAddRq();
            ser.reqId = reqID++;
            ser.invAdjAdd = new schema.InventoryAdjustmentAdd();
            string accName = null;
            if (pInvAdj.adjustmentItems != null && pInvAdj.adjustmentItems.Count > 0
                && pInvAdj.adjustmentItems[0].glAccount != null)
            {
                accName = AccountsRq.GetQBAccountName(pInvAdj.adjustmentItems[0].glAccount.AccountNo);
            }
            else if (pInvAdj.invAccount != null)
            {
                accName = AccountsRq.GetQBAccountName(pInvAdj.invAccount.AccountNo);
            }

            if (!QBDTUtility.isStrNullOrEmpty(accName))
            {
                ser.invAdjAdd.accRef = new schema.TypeRef();
                ser.invAdjAdd.accRef.fname = accName;
            }
            if (pInvAdj.dateTime != null && pInvAdj.dateTime.ShortDateTime != null)
            {
                // DateTime.Parse follows the current culture and throws on text it cannot read.
                // The exception reaches the catch in AddAdjustmentJournal, so nothing is queued
                // and the status and progress step are skipped.
                ser.invAdjAdd.txnDate = System.DateTime.Parse(pInvAdj.dateTime.ShortDateTime).ToString("yyyy-MM-dd");
            }
            ser.invAdjAdd.refNum = null;
            foreach (AdjustmentItem ai in pInvAdj.adjustmentItems ?? new List<AdjustmentItem>())
            {
                if (ser.invAdjAdd.invAdjLineAdd == null)
                {
                    ser.invAdjAdd.invAdjLineAdd = new List<InventoryAdjustmentLineAdd>();
                }
                InventoryAdjustmentLineAdd serad = new InventoryAdjustmentLineAdd();
                if (pInvAdj.ItemId != null)
                {
                    serad.itemRef = new schema.TypeRef();
                    serad.itemRef.fname = QBDTUtility.GetProperString(pInvAdj.ItemId.IDName, 31);
                }
                serad.qunAdj = new schema.QuantityAdjustment();
                serad.qunAdj.qunDiff = ai.quantity;
                ser.invAdjAdd.invAdjLineAdd.Add(serad);
            }

            PeachtreeConversion.sdkRq.AddDataToRequestQueue<InventoryAdjustmentAddRq>(ser);


        }

        /// <summary>
        /// reqID is passed as the completed count, so the status shows every request built so far,
        /// not only this record's.
        /// </summary>
        public void ProcessAdjustmentJournalAddRequest(InvAdj_PAW_Item pInvAdj)
        {
            this.CreateAdjustmentJournalRq(pInvAdj);
            // Show the status
            PeachtreeConversion.SendStatus("InventoryAdjustment", reqID, pInvAdj.totalCount);
            //Update Progress Bar
            PeachtreeConversion.UpdateProgressBar(pInvAdj.totalCount, reqID);

        }
    }

}
