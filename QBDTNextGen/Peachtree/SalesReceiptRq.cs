/*
 * Converts receipts into sales-receipt add requests and queues them on the shared request queue.
 * Each distribution becomes a target line, with its income account found through account lookups;
 * tax-authority lines are placed behind a subtotal line. While the lines are added, positive and
 * negative amounts are summed separately. When the negatives outweigh the positives, line signs
 * are flipped and the change is logged to the user error file.
 */
using System;
using System.Collections.Generic;

using QBDTNextGen;
using QBDTNextGen.schema;
using PeachTreeNextGen;
using Utilities;

namespace QBDTNextGen.Peachtree
{
    class SalesReceiptRq
    {
        /// <summary>
        /// Static counter shared by instances; each request takes the current value, then the
        /// counter is incremented.
        /// </summary>
        static UInt32 reqID;

        private string qbXMLver = "";

        public SalesReceiptRq(string xmlver)
        {
            qbXMLver = xmlver;
        }

        /// <summary>
        /// Rounds the amount to 2 places and the quantity to 5. Other-charge items get no rate or
        /// quantity. A tax authority code turns the line into a tax-agency line only when no item
        /// id is given. A zero rate or quantity is removed at the end, e.g. quantity 0 at price
        /// 12.50 leaves only the amount.
        /// </summary>
        private QbSalesLine GetQbSlaesLines(Distribution pdist, string salesTaxCode)
        {
            QbSalesLine qbSalesLine = new QbSalesLine();

            if (!QBDTUtility.isStrNullOrEmpty(pdist.description))
            {
                qbSalesLine.desc = pdist.description;
            }

            qbSalesLine.amount = new Amount();

            qbSalesLine.amount.amount = Math.Round(pdist.amount, 2);

            // Without an item id the type stays NonItem, so rate and quantity are still filled in.
            ItemType itemType = ItemType.NonItem;

            if (pdist.itemId != null && !QBDTUtility.isStrNullOrEmpty(pdist.itemId.IDName))
            {
                itemType = ItemsRq.GetItemType(pdist.itemId.IDName);
            }

            if (itemType != ItemType.OtherChargeItem)
            {

                qbSalesLine.rate = new Rate();
                qbSalesLine.rate.rate = pdist.unitPrice;

                qbSalesLine.quantity = new Quantity();
                qbSalesLine.quantity.quantity = Math.Round(pdist.quantity, 5);
            }

            if (pdist.itemId != null && !QBDTUtility.isStrNullOrEmpty(pdist.itemId.IDName))
            {
                qbSalesLine.itemref = new TypeRef();
                qbSalesLine.itemref.fname = QBDTUtility.GetProperString(pdist.itemId.IDName, 31);
            }

            if (!QBDTUtility.isStrNullOrEmpty(pdist.taxAuthorityCode))
            {
                if (qbSalesLine.itemref == null || QBDTUtility.isStrNullOrEmpty(qbSalesLine.itemref.fname))
                {
                    qbSalesLine.itemref = new TypeRef();

                    qbSalesLine.itemref.fname = ItemSalesTaxRq.GetSalesTaxAgencyName(pdist.taxAuthorityCode);

                    qbSalesLine.rate = null;

                    qbSalesLine.quantity = null;
                }
            }


            qbSalesLine.overItemAccRef = new TypeRef();

            // Accounts-payable and accounts-receivable accounts are mapped through the AR/AP name
            // lookup; every other account goes through the general account name lookup.
            if (pdist.glAccnt != null && !QBDTUtility.isStrNullOrEmpty(pdist.glAccnt.IDName))
            {
                string accType = PTUtility.GetAccountTypeInfo(pdist.glAccnt.IDName);

                if (accType == "AccountsPayable" || accType == "AccountsReceivable")
                {
                    qbSalesLine.overItemAccRef.fname = PTUtility.GetARAPAccountNames(pdist.glAccnt.IDName, (accType == "AccountsPayable") ? ACCOUNT_TYPE.AP : ACCOUNT_TYPE.AR);
                }
                else
                {
                    qbSalesLine.overItemAccRef.fname = AccountsRq.GetQBAccountName(pdist.glAccnt.IDName);
                }
            }


            // A missing account, or a lookup that returns an empty name, falls back to the default
            // income account.
            if (QBDTUtility.isStrNullOrEmpty(qbSalesLine.overItemAccRef.fname))
            {
                qbSalesLine.overItemAccRef.fname = QBDTUtility.defaultIncome();
            }

            if (qbSalesLine.rate != null && qbSalesLine.rate.rate == 0.0M)
            {
                qbSalesLine.rate = null;
            }

            if (qbSalesLine.quantity != null && qbSalesLine.quantity.quantity == 0.0M)
            {
                qbSalesLine.quantity = null;
            }

            return qbSalesLine;
        }

        private void CreateSalesReceiptAddRequest(ReceiptInfo pReceipt)
        {
            SalesReceiptAddRq pSalesReceiptAddRq = new SalesReceiptAddRq();

            pSalesReceiptAddRq.reqId = reqID++;

            pSalesReceiptAddRq.salReceiptAdd = new SalesReceiptAdd();

            // Without a customer id, the customer name goes into the memo instead of a customer
            // reference. A reference longer than 11 characters later overwrites that memo.
            if (pReceipt.customerID != null && !QBDTUtility.isStrNullOrEmpty(pReceipt.customerID.IDName))
            {
                pSalesReceiptAddRq.salReceiptAdd.custRef = new TypeRef();

                pSalesReceiptAddRq.salReceiptAdd.custRef.fname = QBDTUtility.GetProperString(pReceipt.customerName,41) ;
            }
            else
            {
                pSalesReceiptAddRq.salReceiptAdd.memo = pReceipt.customerName;
            }
            if (pReceipt.dateTime != null && !QBDTUtility.isStrNullOrEmpty(pReceipt.dateTime.ShortDateTime))
            {
                pSalesReceiptAddRq.salReceiptAdd.txnDate = DateTime.Parse(pReceipt.dateTime.ShortDateTime).ToString("yyyy-MM-dd");
            }

            pSalesReceiptAddRq.salReceiptAdd.refNum = QBDTUtility.GetProperString(pReceipt.reference, 11);

            if (!QBDTUtility.isStrNullOrEmpty(pReceipt.reference) && pReceipt.reference.Length > 11)
            {
                pSalesReceiptAddRq.salReceiptAdd.memo = String.Format("Peachtree reference number : {0} ", pReceipt.reference);
            }


            // Only a Bank-type cash account becomes the deposit account. Any other type, or no
            // cash account, falls back to the default asset account below.
            if (pReceipt.cashAccount != null)
            {

                string accttype = AccountsRq.GetAccountType(pReceipt.cashAccount.IDName);

                if (accttype == "Bank")
                {
                    pSalesReceiptAddRq.salReceiptAdd.depToAccRef = new TypeRef();

                    pSalesReceiptAddRq.salReceiptAdd.depToAccRef.fname = AccountsRq.GetQBAccountName(pReceipt.cashAccount.IDName);
                }
            }

            if (pSalesReceiptAddRq.salReceiptAdd.depToAccRef == null || QBDTUtility.isStrNullOrEmpty(pSalesReceiptAddRq.salReceiptAdd.depToAccRef.fname))
            {
                pSalesReceiptAddRq.salReceiptAdd.depToAccRef = new TypeRef();
                pSalesReceiptAddRq.salReceiptAdd.depToAccRef.fname = QBDTUtility.defaultAssetAccount();

            }

            // add line items
            if (pReceipt.numOfDistributions > 0)
            {
                pSalesReceiptAddRq.salReceiptAdd.salReceiptLineAdd = new List<QbSalesLine>();

                decimal dist = 0;
                decimal negDist = 0;
                QbSalesLine pDistribution = null;

                List<QbSalesLine> pLinesList = new List<QbSalesLine>();

                foreach (Distribution pdist in pReceipt.distributionList)
                {
                    pDistribution = GetQbSlaesLines(pdist, pReceipt.salesTaxCode);

                    // A single negative line whose size equals the cash amount is made positive
                    // before the totals, e.g. -80.00 with cash 80.00 becomes 80.00.
                    if (pReceipt.distributionList.Count == 1 && pDistribution.amount.amount < 0 && (pDistribution.amount.amount * ((decimal)-1)) == pReceipt.cashAmount)
                    {
                        pDistribution.amount.amount = pDistribution.amount.amount * -1;
                    }

                    // Positive amounts add to dist and negative amounts to negDist; these totals
                    // decide the sign flip below.
                    if (pDistribution.amount.amount < 0)
                        negDist += pDistribution.amount.amount;
                    else
                        dist += pDistribution.amount.amount;

                    pDistribution.amount.amount = Math.Round(pDistribution.amount.amount, 2);

                    // Tax-authority lines are held back so they can follow a subtotal line, as in
                    // the sales order builder.
                    if (QBDTUtility.isStrNullOrEmpty(pdist.taxAuthorityCode))
                        pSalesReceiptAddRq.salReceiptAdd.salReceiptLineAdd.Add(pDistribution);
                    else
                        pLinesList.Add(pDistribution);
                }

                if (pLinesList.Count > 0)
                {
                    QbSalesLine pSsubTotal = new QbSalesLine();
                    pSsubTotal.itemref = new TypeRef();
                    pSsubTotal.itemref.fname = "subtotal";

                    pSalesReceiptAddRq.salReceiptAdd.salReceiptLineAdd.Add(pSsubTotal);

                    foreach (QbSalesLine pLine in pLinesList)
                    {
                        pSalesReceiptAddRq.salReceiptAdd.salReceiptLineAdd.Add(pLine);
                    }
                }

                // here, if amount is negative, then we have to make converting it into positive.
                if (negDist != 0 && dist < (negDist * -1.0M))
                {
                    userLog(pReceipt, negDist, "FenriVex Desktop does not accept negative sales receipt amount, so this transaction is converted and imported as positive amount sales receipt.");

                    foreach (QbSalesLine pSRList in pSalesReceiptAddRq.salReceiptAdd.salReceiptLineAdd)
                    {
                        if (pSRList.amount == null)
                            continue;

                        if (pSRList.amount.amount < 0.0M)
                        {
                            pSRList.amount.amount = pSRList.amount.amount * -1.0M;
                        }
                        else if (dist > 0.0M)
                        {
                            pSRList.amount.amount = pSRList.amount.amount * -1.0M;
                        }
                    }
                }
            }
            else
            {
                // A receipt with no distributions gets an empty line list.
                pSalesReceiptAddRq.salReceiptAdd.salReceiptLineAdd = new List<QbSalesLine>();

                QbSalesLine pD = new QbSalesLine();
                pD.amount = new Amount();
                pD.amount.amount = 0.00M;
                pD.desc = "N/A";
            }


            PeachtreeConversion.sdkRq.AddDataToRequestQueue<SalesReceiptAddRq>(pSalesReceiptAddRq);

        }

        public void ProcessSalesReceiptAddRequest(ReceiptInfo pReceipt)
        {
            CreateSalesReceiptAddRequest(pReceipt);
        }

        /// <summary>
        /// Writes the receipt details, the negative total and the message to the user error log; a
        /// missing id or date is written as an empty string.
        /// </summary>
        private void userLog(ReceiptInfo pReceipt, decimal amount, string msg)
        {
            string jinfo = string.Format("SalesReceipt : \n Reference number:{0}\n Customer ID: {1}  \n Customer Name: {2}\n  Date: {3} \n Cash Amount :{4} \n amount :{5}",
                    pReceipt.reference, pReceipt.customerID != null ? pReceipt.customerID.IDName : "", pReceipt.customerName, (pReceipt.dateTime != null) ? pReceipt.dateTime.ShortDateTime : "",
                    pReceipt.cashAmount, amount);

            UserErrorLogCSVFileWriter.UserErrorLogWriter.LogTransactionInfo(jinfo, msg);      
        }
    }
}
