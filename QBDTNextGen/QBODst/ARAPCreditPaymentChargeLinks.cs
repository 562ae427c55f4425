/*
 * Keeps one table of links between credit or payment transactions and the charges they apply to,
 * and answers per-payment lookups and removals against it. SaveARAPCreditPmntChargeLinks must run
 * first; until it stores a non-empty table, lookups return null and removals do nothing.
 */
using System;
using System.Collections.Generic;

namespace QBDTNextGen.QBODst
{
     class ARAPCreditPmntChargeLinksStorage
    {
         private QBO.schema.ARAPCreditPmntChargeLinksTable ARAPCPmntChargeLinks;

         /// <summary>
         /// A null or empty table is ignored, leaving any previously stored table in place.
         /// </summary>
         public void SaveARAPCreditPmntChargeLinks(QBO.schema.ARAPCreditPmntChargeLinksTable tlinks)
        {
            if (tlinks != null && tlinks.arapCreditPmntChargeList != null && tlinks.arapCreditPmntChargeList.Count > 0)
                this.ARAPCPmntChargeLinks = tlinks;
        }

         /// <summary>
         /// Returns null when nothing is stored or on an exception; otherwise it returns every link
         /// whose PaymentTxID matches, which may be an empty list.
         /// </summary>
         public List<QBO.schema.ARAPCreditPmntChargeLinks> GetPmntChargeLinkList(int paymentTxnId)
        {
            List<QBO.schema.ARAPCreditPmntChargeLinks> list = null;
            try
            {
                list = null;
                if (ARAPCPmntChargeLinks != null && ARAPCPmntChargeLinks.arapCreditPmntChargeList != null && ARAPCPmntChargeLinks.arapCreditPmntChargeList.Count > 0)
                    list = ARAPCPmntChargeLinks.arapCreditPmntChargeList.FindAll((QBO.schema.ARAPCreditPmntChargeLinks pmntlink) => { return (pmntlink.PaymentTxID == paymentTxnId); });
            }
            catch (Exception)
            {
            }
            return list;
        }
         public void RemovePmntChargeLinks(int paymentTxnId)
        {
            try
            {
                if (ARAPCPmntChargeLinks != null && ARAPCPmntChargeLinks.arapCreditPmntChargeList != null && ARAPCPmntChargeLinks.arapCreditPmntChargeList.Count > 0)
                    ARAPCPmntChargeLinks.arapCreditPmntChargeList.RemoveAll((QBO.schema.ARAPCreditPmntChargeLinks pmntlink) => { return (pmntlink.PaymentTxID == paymentTxnId); });
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// The reference is dropped only when the list exists; a stored table with a null list
        /// stays stored.
        /// </summary>
        public void ClearAll()
        {
            if (ARAPCPmntChargeLinks != null && ARAPCPmntChargeLinks.arapCreditPmntChargeList != null)
            {
                this.ARAPCPmntChargeLinks.arapCreditPmntChargeList.Clear();
                ARAPCPmntChargeLinks = null;
            }
        }

    }  
}
