/*
 * Turns Peachtree sales journal entries into QuickBooks credit memo add requests and keeps the
 * static records needed to refer to them once QuickBooks answers. CreateCreditMemoRequest builds
 * one request per journal. It either queues the request on the shared PeachtreeConversion.sdkRq
 * or, when ImPush is set, holds it in an instance list that SendCreditMemo posts as one XML batch.
 * Request IDs come from a static counter shared by every instance. Two static tables record which
 * IDs belong to voided journals and which ID each first sales line's postOrder produced. After
 * responses fill QBResponseDictionary.creditMemoTxnIdDictionary, GetCreditMemoTxnId and
 * ProcessPendingVoidCreditmemo turn those request IDs into transaction IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QBDTNextGen.QBDTRequestCreator;
using PeachTreeNextGen;
using System.Collections.Concurrent;
using QBDTNextGen.schema;

namespace QBDTNextGen.Peachtree
{
    class CreditMemoRq
    {
        /// <summary>
        /// Static and starting at 1, so IDs keep rising across all instances for the whole run;
        /// each new request takes the current value and then advances it.
        /// </summary>
        static uint reqID = 1;
        /// <summary>
        /// Maps the postOrder of a journal's first sales line to the request ID of its credit memo;
        /// for a repeated postOrder only the first mapping is kept.
        /// </summary>
        static Dictionary<long, uint> creditMemoDict = new Dictionary<long, uint>();
        /// <summary>
        /// Request IDs of credit memos whose journal was voided; ProcessPendingVoidCreditmemo reads
        /// and then empties it.
        /// </summary>
        static List<uint> voidCRList = new List<uint>();
        bool imPush;

        /// <summary>
        /// When true, requests are batched in creditMemoList for SendCreditMemo instead of going to
        /// the shared request queue.
        /// </summary>
        public bool ImPush
        {
          get {  return imPush; }
          set { imPush = value; }
        }

        /// <summary>
        /// Used only in ImPush mode; created on the first request and set back to null after a send
        /// that produced XML.
        /// </summary>
        List<QBDTNextGen.schema.CreditMemoAddRq> creditMemoList;
        /// <summary>
        /// Ship method names seen by this instance; it is never cleared here, so each
        /// ProcessCreditMemoAddRequest passes every name gathered so far.
        /// </summary>
        List<string> shipViaList;
        string qbXMLver = "";

        public CreditMemoRq(string xmlver)
        {
            qbXMLver = xmlver;
            shipViaList = new List<string>();
        }

        /// <summary>
        /// Builds a QuickBooks address only when at least one part is present, and returns null
        /// when padd is null or every part is empty. The name takes addr1, so the street lines
        /// shift down one slot: pName "A" with Line1 "B" gives addr1 "A" and addr2 "B".
        /// </summary>
        public static QBDTNextGen.schema.Address GetAddress(string pName, ShipToAddress padd)
        {
            QBDTNextGen.schema.Address rAdd = null;
            if (padd != null)
            {
                // A non-empty name alone is enough to create an address, provided padd is not
                // null.
                if (!QBDTUtility.isStrNullOrEmpty(pName))
                {
                    if (rAdd == null)
                        rAdd = new QBDTNextGen.schema.Address();
                    rAdd.addr1 = pName;
                }
                if (!QBDTUtility.isStrNullOrEmpty(padd.Line1))
                {
                    if (rAdd == null)
                        rAdd = new QBDTNextGen.schema.Address();
                    rAdd.addr2 = padd.Line1;
                }
                if (!QBDTUtility.isStrNullOrEmpty(padd.Line2))
                {
                    if (rAdd == null)
                        rAdd = new QBDTNextGen.schema.Address();
                    rAdd.addr3 = padd.Line2;
                }
                if (!QBDTUtility.isStrNullOrEmpty(padd.City))
                {
                    if (rAdd == null)
                        rAdd = new QBDTNextGen.schema.Address();
                    rAdd.city = padd.City;
                }
                if (!QBDTUtility.isStrNullOrEmpty(padd.State))
                {
                    if (rAdd == null)
                        rAdd = new QBDTNextGen.schema.Address();
                    rAdd.state = padd.State;
                }
                if (!QBDTUtility.isStrNullOrEmpty(padd.Zip))
                {
                    if (rAdd == null)
                        rAdd = new QBDTNextGen.schema.Address();
                    rAdd.pcode = padd.Zip;
                }
                if (!QBDTUtility.isStrNullOrEmpty(padd.Country))
                {
                    if (rAdd == null)
                        rAdd = new QBDTNextGen.schema.Address();
                    rAdd.country = padd.Country;
                }
            }
            return rAdd;
        }

        /// <summary>
        /// Maps one Peachtree sales line to a QuickBooks sales line that carries an amount and,
        /// when the line has a GL account, an account override.
        /// </summary>
        public static QBDTNextGen.schema.QbSalesLine GetQbSlaesLines(SalesLine pS, bool isBegBalTr)
        {
            if ((pS.itemId != null) && !QBDTUtility.isStrNullOrEmpty(pS.itemId.IDName))
            {
                ItemsRq.GetItemType(pS.itemId.IDName);
            }

            QBDTNextGen.schema.QbSalesLine qbSl = new QBDTNextGen.schema.QbSalesLine();
            qbSl.desc = pS.description;
            // Only these two symbols are swapped for spaces; every other character is left as it
            // is.
            if (!QBDTUtility.isStrNullOrEmpty(qbSl.desc))
            {
                qbSl.desc = qbSl.desc.Replace("™", " ");
                qbSl.desc = qbSl.desc.Replace("©", " ");
            }
            qbSl.quantity = new QBDTNextGen.schema.Quantity();
            qbSl.quantity.quantity = Decimal.Round(pS.umStockingUnits, 5);
            qbSl.rate = new QBDTNextGen.schema.Rate();
            qbSl.rate.rate = pS.unitPrice;
            qbSl.amount = new QBDTNextGen.schema.Amount();
            qbSl.amount.amount = pS.amount;

            // The amount is always sent positive and then rounded to two places with
            // Decimal.Round's default to-even midpoint rule: -12.345 becomes 12.345 and then
            // 12.34.
            if (qbSl.amount.amount < 0.0m)
            {
                qbSl.amount.amount *= -1;
            }

            qbSl.quantity = null;
            qbSl.rate = null;
            qbSl.amount.amount = Decimal.Round(qbSl.amount.amount, 2);
            if (!QBDTUtility.isStrNullOrEmpty(pS.salesTaxAuthority))
            {
                qbSl.itemref = new QBDTNextGen.schema.TypeRef();
                qbSl.itemref.fname = pS.salesTaxAuthority;
            }
            else if (((pS.itemId != null) && !QBDTUtility.isStrNullOrEmpty(pS.itemId.IDName)))
            {
                qbSl.itemref = new QBDTNextGen.schema.TypeRef();
                qbSl.itemref.fname = pS.itemId.IDName;
            }
            if ((qbSl.rate == null) && (qbSl.quantity == null) && (qbSl.itemref != null))
            {
                qbSl.itemref = null;
            }
            // Receivable and payable accounts are named through GetARAPAccountNames with the
            // matching account type; every other type goes through GetQBAccountName.
            if (pS.glAccount != null)
            {
                string actType = PTUtility.GetAccountTypeInfo(pS.glAccount.IDName);
                if ((actType != "AccountsReceivable") && (actType != "AccountsPayable"))
                {
                    qbSl.overItemAccRef = new QBDTNextGen.schema.TypeRef();
                    qbSl.overItemAccRef.fname = AccountsRq.GetQBAccountName(pS.glAccount.IDName);
                }
                else
                {
                    qbSl.overItemAccRef = new QBDTNextGen.schema.TypeRef();
                    ACCOUNT_TYPE acType = (actType == "AccountsReceivable") ? ACCOUNT_TYPE.ACCOUNT_TYPE_RECEIVABLE : ACCOUNT_TYPE.ACCOUNT_TYPE_ACCOUNTPAYABLE;
                    qbSl.overItemAccRef.fname = PTUtility.GetARAPAccountNames(pS.glAccount.IDName, acType);
                }
            }

            return qbSl;
        }

        /// <summary>
        /// Builds one credit memo add request from a sales journal and routes it according to
        /// ImPush. The request ID is taken first, so a voided journal can be listed in voidCRList
        /// before the other fields are filled.
        /// </summary>
        public void CreateCreditMemoRequest(SalesJournal pSalesJ)
        {
            QBDTNextGen.schema.CreditMemoAddRq creditMemoReq = new QBDTNextGen.schema.CreditMemoAddRq();
            creditMemoReq.reqId = reqID++;
            creditMemoReq.cMemoAdd = new QBDTNextGen.schema.CreditMemoAdd();
            creditMemoReq.cMemoAdd.custRef = new QBDTNextGen.schema.TypeRef();

            if (pSalesJ.TrxVoidedBy > 0)
            {
                voidCRList.Add(creditMemoReq.reqId);
            }

            
            // A known customer ID is mapped to its QuickBooks name; otherwise the raw customer
            // name is passed through GetProperString with a limit of 41.
            if ((pSalesJ.customerId != null) && !QBDTUtility.isStrNullOrEmpty(pSalesJ.customerId.IDName))
            {
                creditMemoReq.cMemoAdd.custRef.fname = CustomersRq.GetCustomerQBName(pSalesJ.customerId.IDName);
            }
            else
            {
                creditMemoReq.cMemoAdd.custRef.fname = QBDTUtility.GetProperString(pSalesJ.customerName, 41);
            }

            if ((pSalesJ.accountRecievableAccount != null))
            {
                creditMemoReq.cMemoAdd.araAccRef = new QBDTNextGen.schema.TypeRef();
                creditMemoReq.cMemoAdd.araAccRef.fname = PTUtility.
                  GetARAPAccountNames(pSalesJ.accountRecievableAccount.IDName,
                       ACCOUNT_TYPE.ACCOUNT_TYPE_RECEIVABLE);

                // When no QuickBooks AR account name is found for the Peachtree account, one is
                // created and the name it returns is used.
                if (QBDTUtility.isStrNullOrEmpty(creditMemoReq.cMemoAdd.araAccRef.fname))
                {
                    creditMemoReq.cMemoAdd.araAccRef.fname =
                    PTUtility.CreateAccount(pSalesJ.accountRecievableAccount.IDName, ACCOUNT_TYPE.ACCOUNT_TYPE_RECEIVABLE);
                }
            }
            
            // Dates are read with DateTime.Parse, which follows the current culture, and are
            // written in yyyy-MM-dd form.
            if ((pSalesJ.date != null) && (pSalesJ.date.ShortDateTime != null))
            {
                creditMemoReq.cMemoAdd.txnDate = DateTime.Parse(pSalesJ.date.ShortDateTime).ToString("yyyy-MM-dd");
            }

            // The invoice number becomes the reference number, passed through GetProperString with
            // a limit of 11.
            creditMemoReq.cMemoAdd.refNum = QBDTUtility.GetProperString(pSalesJ.invoiceNumber, 11);

            // A linked invoice number is kept only as memo text.
            if (!QBDTUtility.isStrNullOrEmpty(pSalesJ.linkToAnotherInvoice))
            {
                creditMemoReq.cMemoAdd.memo = string.Format("Related to Invoice {0}", pSalesJ.linkToAnotherInvoice);
            }

            creditMemoReq.cMemoAdd.shipAdd =
                     GetAddress(pSalesJ.customerName, pSalesJ.shipToAddress);
            if ((pSalesJ.dueDate != null) && (pSalesJ.dueDate.ShortDateTime != null))
            {
                creditMemoReq.cMemoAdd.dueDate =
                       DateTime.Parse(pSalesJ.dueDate.ShortDateTime).ToString("yyyy-MM-dd");
            }
            if ((pSalesJ.shipDate != null) && !QBDTUtility.isStrNullOrEmpty(pSalesJ.shipDate.ShortDateTime))
            {
                creditMemoReq.cMemoAdd.shipDate = DateTime.Parse(pSalesJ.shipDate.ShortDateTime).ToString("yyyy-MM-dd");
            }

            // The assignment inside Add both sets the ship method reference and records the name
            // for ShipMethodRq.
            if (!QBDTUtility.isStrNullOrEmpty(pSalesJ.shipVIA))
            {
                creditMemoReq.cMemoAdd.shipMethodRef = new QBDTNextGen.schema.TypeRef();
                shipViaList.Add(creditMemoReq.cMemoAdd.shipMethodRef.fname = pSalesJ.shipVIA);
            }
            // Only the first line's postOrder is registered, so lookups through GetCreditMemoTxnId
            // must use that line's postOrder. A postOrder that is already present keeps its
            // earlier request ID.
            if (pSalesJ.noOfDistributions > 0)
            {
                creditMemoReq.cMemoAdd.creditMemoLineAdd = new List<QBDTNextGen.schema.QbSalesLine>();
                if (!creditMemoDict.ContainsKey(pSalesJ.salesLineList[0].postOrder))
                {
                    creditMemoDict.Add(pSalesJ.salesLineList[0].postOrder, creditMemoReq.reqId);
                }
                creditMemoReq.cMemoAdd.creditMemoLineAdd = InvoiceRq.GetQbSlaesLines(pSalesJ.salesLineList, pSalesJ.salesTaxCode);
            }

            // In ImPush mode nothing reaches QuickBooks until SendCreditMemo is called.
            if (imPush)
            {
                if (creditMemoList == null)
                {
                    creditMemoList = new List<QBDTNextGen.schema.CreditMemoAddRq>();
                }
                creditMemoList.Add(creditMemoReq);
            }
            else
            {
                PeachtreeConversion.sdkRq.AddDataToRequestQueue<CreditMemoAddRq>(creditMemoReq);
            }
        }

        /// <summary>
        /// Creates the request first and then hands the gathered ship method names to ShipMethodRq;
        /// both happen for each journal.
        /// </summary>
        public void ProcessCreditMemoAddRequest(SalesJournal pSalesJ)
        {
            CreateCreditMemoRequest(pSalesJ);
            if (shipViaList.Count > 0)
            {
                ShipMethodRq shipMthdRq = new ShipMethodRq(this.qbXMLver);
                shipMthdRq.ProcessShipMethod(shipViaList);
            }
        }

        /// <summary>
        /// Does nothing unless ImPush is set. The batch is cleared and dropped only when XML was
        /// produced, so an empty result leaves the held requests for a later call.
        /// </summary>
        public void SendCreditMemo()
        {
            if (imPush)
            {
                string strReqXML = SdkRequestCreator.GetXMLRequest<QBDTNextGen.schema.CreditMemoAddRq>(this.qbXMLver, creditMemoList);
                if (!QBDTUtility.isStrNullOrEmpty(strReqXML))
                {
                    PeachtreeConversion.qbReqProcessor.SendRequestToQB("CreditMemoAddRs", strReqXML);

                    creditMemoList.Clear();
                    creditMemoList = null;
                }
            }
        }

        /// <summary>
        /// Resolves a postOrder in two steps: postOrder to request ID through creditMemoDict, then
        /// request ID to response data in QBResponseDictionary. Both the returned transaction ID
        /// and arAccount stay null when either step misses, for example before the response for
        /// that request has been recorded.
        /// </summary>
        public static string GetCreditMemoTxnId(long postOrder, out string arAccount)
        {
            string strTxnId = null;
            uint reqId = 0;
            arAccount = null;
            if (creditMemoDict.ContainsKey(postOrder))
            {
                reqId = creditMemoDict[postOrder];
                if (QBResponseDictionary.creditMemoTxnIdDictionary.ContainsKey(reqId))
                {
                    strTxnId = QBResponseDictionary.creditMemoTxnIdDictionary[reqId].TxnId;
                    arAccount = QBResponseDictionary.creditMemoTxnIdDictionary[reqId].account;
                }
            }
            return strTxnId;
        }

        /// <summary>
        /// Adds a void for each listed request whose response holds a transaction ID and pushes
        /// them together. IDs with no recorded response are skipped, but the list is still cleared,
        /// so they are not tried again.
        /// </summary>
        public static void ProcessPendingVoidCreditmemo()
        {
            TxnVoidRqCreator txnVoidReq = new TxnVoidRqCreator(PeachtreeConversion.qbXMLMaxVer);
            foreach (uint reqId in voidCRList)
            {
                if (QBResponseDictionary.creditMemoTxnIdDictionary.ContainsKey(reqId))
                {
                    txnVoidReq.SetTxnVoid(TxnVoidType.CreditMemo,
                        QBResponseDictionary.creditMemoTxnIdDictionary[reqId].TxnId);
                }
            }
            txnVoidReq.PushTxnVoid(ref PeachtreeConversion.qbReqProcessor);
            voidCRList.Clear();
        }

        /// <summary>
        /// Voids one credit memo at once by its transaction ID, independent of voidCRList.
        /// </summary>
        public static void MakeCreditMemoVoid(string txnId)
        {
            TxnVoidRqCreator txnVoidReq = new TxnVoidRqCreator(PeachtreeConversion.qbXMLMaxVer);
            txnVoidReq.SetTxnVoid(TxnVoidType.CreditMemo, txnId);
            txnVoidReq.PushTxnVoid(ref PeachtreeConversion.qbReqProcessor);
        }

    }
}
