/*
 * Builds QuickBooks InvoiceAdd requests from QuickBooks Online transaction headers and their
 * detail rows. ProcessInvoice adds one request per header to invAddRqList and records the
 * TxID-to-request-id pair in the static invoiceDictionary. SendInvoicesToQB then sends the
 * collected list as one batch. After the responses are recorded, GetInvoiceTxnId maps a source
 * TxID and customer name to the QuickBooks TxnId. UpdateTxnIdDicitionary tracks each invoice's
 * remaining balance and drops invoices whose balance reaches zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

using schemaTxHeaders = QBO.schema.TxHeaders;
using schemaTxDetails = QBO.schema.TxDetails;

using schemaInvoiceAddRq = QBDTNextGen.schema.InvoiceAddRq;
using schemaInvoiceAdd = QBDTNextGen.schema.InvoiceAdd;
using schemaQbSalesLine = QBDTNextGen.schema.QbSalesLine;
using schemaQuantity = QBDTNextGen.schema.Quantity;
using schemaRate =  QBDTNextGen.schema.Rate;
using schemaAmount = QBDTNextGen.schema.Amount;

using schemaTypeRef = QBDTNextGen.schema.TypeRef;
using QBDTNextGen.QBDTRequestCreator;
namespace QBDTNextGen.QBODst
{
    class QBOInvoiceRq
    {
        /// <summary>
        /// Prefix of the fallback reference number for headers without a DocNum.
        /// </summary>
        const string invPrefix = "QBOINV";
        /// <summary>
        /// Per-instance counter starting at 0, so it also counts the invoices this instance has
        /// built.
        /// </summary>
        uint reqID;
        string qbXMLver = "";
        List<schemaInvoiceAddRq> invAddRqList;

        /// <summary>
        /// key: pt transaction ID value: created request ID
        /// </summary>
        static Dictionary<int, uint> invoiceDictionary = new Dictionary<int, uint>();   

        public QBOInvoiceRq(string xmlver)
        {
            qbXMLver = xmlver;            
            invAddRqList = new List<schemaInvoiceAddRq>();  
        }

        /// <summary>
        /// The customer and A/R account are referenced by the names that the customer and account
        /// converters recorded for NameID and AccountID.
        /// </summary>
        private void CreateInvoice(schemaTxHeaders txheader)
        {
            schemaInvoiceAddRq wrap = new schemaInvoiceAddRq();
            wrap.reqId = reqID++;
            wrap.invAdd = new schemaInvoiceAdd();       
            wrap.invAdd.custRef = new schemaTypeRef();
            wrap.invAdd.custRef.fname = QBOCustomerRq.GetQBDTCustomerName(txheader.NameID);
            wrap.invAdd.araAccRef = new schemaTypeRef();
            wrap.invAdd.araAccRef.fname = QBOAccountsRq.GetQBDTAccountName(txheader.AccountID);
            wrap.invAdd.txnDate = txheader.TxDate;
            wrap.invAdd.refNum = QBDTUtility.GetProperString(txheader.DocNum, 11);

            // An empty DocNum falls back to the prefix plus TxID; TxID 42 gives "QBOINV42".
            if (QBDTUtility.isStrNullOrEmpty(wrap.invAdd.refNum))
                wrap.invAdd.refNum = QBDTUtility.GetProperString(string.Format("{0}{1}", invPrefix, txheader.TxID),11);

            wrap.invAdd.billAdd = QBOUtility.GetAddress(txheader.AddressID);
            wrap.invAdd.shipAdd = QBOUtility.GetAddress(txheader.ShippingAddressID);

            // On a repeated TxID the first request id is kept and an error is logged, but the
            // invoice is still queued below.
            if (!invoiceDictionary.ContainsKey(txheader.TxID))
                invoiceDictionary.Add(txheader.TxID, wrap.reqId);
            else
                Utilities.Logger.LoggerInstance.LogMessage(String.Format("error in creating Invoice: {0} already exist", txheader.TxID), Utilities.Logger.MsgType.Error);

            // Terms are set only for a TermID above zero, and are dropped again when no term name
            // is found.
            if (txheader.TermID > 0)
            {
                wrap.invAdd.TermsRef = new schemaTypeRef();
                wrap.invAdd.TermsRef.fname = QBOStandardTermsRq.GetTerm(txheader.TermID);

                if (string.IsNullOrEmpty(wrap.invAdd.TermsRef.fname))
                    wrap.invAdd.TermsRef = null;
            }

            wrap.invAdd.dueDate = txheader.DueDate;
            wrap.invAdd.shipDate = txheader.ShipDate;

            // Besides referencing the ship method by its text, the code hands that text to
            // QBOShipmethod.ProcessShipMethod.
            if (!QBDTUtility.isStrNullOrEmpty(txheader.ShipVia))
            {
                wrap.invAdd.shipMethodRef = new schemaTypeRef();
                wrap.invAdd.shipMethodRef.fname = txheader.ShipVia;
                QBOShipmethod ship = new QBOShipmethod(qbXMLver);
                ship.ProcessShipMethod(txheader.ShipVia);
            }

            wrap.invAdd.memo = txheader.MemoText;

            // With no detail lines, inLineAdd stays null; GetInvoiceLines can also return null.
            if (txheader.NumberDetailLines > 0)
                wrap.invAdd.inLineAdd = GetInvoiceLines(txheader.TxID);
            // SendInvoicesToQB sets the list to null, so it is recreated here.
            if (invAddRqList == null)
            {
                invAddRqList = new List<schemaInvoiceAddRq>();
            }
            invAddRqList.Add(wrap);
        }

        /// <summary>
        /// Rows are taken in the order GetTxList returns them. Rows with Sequence 0 are skipped,
        /// and a row that throws is logged and left out while the rest continue. Returns null
        /// rather than an empty list when no line survives.
        /// </summary>
        public static List<schemaQbSalesLine> GetInvoiceLines(int TxID)
        {
            List<schemaQbSalesLine> qbInvetoryLines = new List<schemaQbSalesLine>();
            List<schemaTxDetails> txList = QBOUtility.GetTxList(TxID);

            if (txList != null)
            {
                // A single "subtotal" line is inserted before the first row with SalesDetailType 5
                // or 7; later such rows add no further subtotal.
                bool isSubTotal = false;
                foreach (schemaTxDetails details in txList)
                {
                    if (details.Sequence != 0)
                    {
                        try
                        {
                            if (!isSubTotal)
                            {
                                if (details.SalesDetailType == 5 || details.SalesDetailType == 7)
                                {
                                    isSubTotal = true;
                                    schemaQbSalesLine subLines = new schemaQbSalesLine();
                                    subLines.itemref = new schemaTypeRef();
                                    subLines.itemref.fname = "subtotal";
                                    qbInvetoryLines.Add(subLines);
                                }
                            }

                            schemaQbSalesLine qbInvItem = new schemaQbSalesLine();

                            #region QUANTITY

                            // A zero quantity leaves quantity null. Otherwise the value is
                            // formatted to five decimals and parsed back, so 1.2345678 becomes
                            // 1.23457, and the rounded value is also written back into details.
                            if (details.Quantity != 0.0M)
                            {
                                qbInvItem.quantity = new schemaQuantity();
                                decimal _qty = 0.0M;
                                string temp = string.Format("{0:0.00000}", details.Quantity);
                                Decimal.TryParse(temp, out _qty);
                                details.Quantity = _qty;
                                qbInvItem.quantity.quantity = Decimal.Round(details.Quantity,5);
                                
                            }
                            #endregion

                            #region RATE

                            // A percent sign is stripped and the text is parsed with the invariant
                            // culture, so "12.5%" gives 12.50. Text that does not parse leaves the
                            // rate at its initial value, which is still rounded to two places.
                            if (details.Rate != null)
                            {
                                qbInvItem.rate = new schemaRate();
                                details.Rate = details.Rate.Replace("%", "");
                                decimal _rate = 0.0M;

                                if (Decimal.TryParse(details.Rate, NumberStyles.Number, CultureInfo.InvariantCulture, out _rate))
                                    qbInvItem.rate.rate = _rate;

                                qbInvItem.rate.rate = Decimal.Round(qbInvItem.rate.rate,2);
                            }
                            #endregion

                            // Negative quantities and amounts are made positive, so the only sign
                            // change comes from the type 5 branch below.
                            if (qbInvItem.quantity != null && qbInvItem.quantity.quantity < 0.0M)
                                qbInvItem.quantity.quantity *= -1M;

                            if (details.Amount < 0m)
                                details.Amount *= -1m;

                            qbInvItem.amount = new schemaAmount();
                            qbInvItem.amount.amount = details.Amount;
                            decimal _temamt = 0.0M;
                            // The amount is rounded by formatting to two decimals and parsing
                            // back, so 19.999 becomes 20.00.
                            string tempamt = string.Format("{0:0.00}", qbInvItem.amount.amount);
                            Decimal.TryParse(tempamt, out _temamt);
                            qbInvItem.amount.amount = _temamt;

                            // Type 5 rows use DiscountItem with the amount negated; since the
                            // amount is already positive, the result is never above zero, so 15.00
                            // becomes -15.00.
                            if (details.SalesDetailType == 5)
                            {
                                qbInvItem.itemref = new schemaTypeRef();
                                qbInvItem.itemref.fname = QBDTUtility.DiscountItem;
                                qbInvItem.amount.amount = Decimal.Round((qbInvItem.amount.amount) * -1.000M,2);
                            }
                            else if (details.ItemID > 0)
                            {
                                qbInvItem.itemref = new schemaTypeRef();
                                qbInvItem.itemref.fname = QBOItemsRq.GetItemName(details.ItemID);
                            }

                            // Rows posting to an AccountsReceivable or AccountsPayable account get
                            // no account override; any other account is mapped to its QuickBooks
                            // name.
                            if (details.AccountID > 0)
                            {
                                string accountType = QBDTNextGen.Peachtree.AccountsRq.GetAccountType(details.AccountID.ToString());
                                if (accountType != "AccountsReceivable" && accountType != "AccountsPayable")
                                {
                                    qbInvItem.overItemAccRef = new schemaTypeRef();
                                    qbInvItem.overItemAccRef.fname = QBOAccountsRq.GetQBDTAccountName(details.AccountID);
                                }
                            }

                            qbInvItem.desc = details.MemoText;

                            // A row with no rate, quantity or item and a zero amount is dropped,
                            // even if it has memo text.
                            if (qbInvItem.rate == null && qbInvItem.quantity == null && qbInvItem.itemref == null && qbInvItem.amount.amount == 0)
                                continue;

                            qbInvetoryLines.Add(qbInvItem);
                        }
                        catch (Exception ex)
                        {
                            Utilities.Logger.LoggerInstance.LogMessage(String.Format("error in creating Invoice line for TxID {0} sequence {1}: {2}", TxID, details.Sequence, ex.Message), Utilities.Logger.MsgType.Error);
                        }
                    }
                }
            }

            if (qbInvetoryLines.Count < 1)
                qbInvetoryLines = null;
            return qbInvetoryLines;
        }

        public void ProcessInvoice(schemaTxHeaders txheader)
        {
            CreateInvoice(txheader);
        }

        public void SendInvoicesToQB()
        {
            // reqID here equals the number of invoices this instance has built.
            ConversionMgr.SendStatus("Invoice to QB Company File", reqID, 0);

            if (invAddRqList != null && invAddRqList.Count > 0)
            {
                SdkRequestCreator sdkrqcustven = new SdkRequestCreator(qbXMLver);
                sdkrqcustven.AddDataToRequestQueue<schemaInvoiceAddRq>(invAddRqList);
                ConversionMgr.qbReqProcessor.ProcessRequest(sdkrqcustven, "InvoiceAddRs");
                invAddRqList.Clear();
                invAddRqList = null;
            }
        }

        /// <summary>
        /// Returns the QuickBooks TxnId only when the stored response exists and its customer name
        /// equals custname under a case-sensitive comparison; otherwise returns null.
        /// </summary>
        public static string GetInvoiceTxnId(int txId,string custname)
        {
            string invoifTxnId = null;
            if (invoiceDictionary.ContainsKey(txId))
            {
                uint reqId = invoiceDictionary[txId];
                InvoiceAndBill invinfo = QBResponseDictionary.GetInvoiceInfo(reqId);
                if (invinfo != null)
                {
                    if (string.Compare(invinfo.name, custname) == 0)
                        invoifTxnId = invinfo.TxnId;
                }
            }
            return invoifTxnId;
        }

        public static void UpdateTxnIdDicitionary(string txnId, decimal BalanceRemaining)
        {
            try
            {
                // InvReqDictionary gives the key of the invoice's entry in invoiceTxnIdDictionary,
                // whose amount becomes the remaining balance. Any exception, such as that key
                // missing from invoiceTxnIdDictionary, is caught and ignored.
                if (txnId != null && QBResponseDictionary.InvReqDictionary.ContainsKey(txnId))
                {
                    uint key = QBResponseDictionary.InvReqDictionary[txnId];
                    QBResponseDictionary.invoiceTxnIdDictionary[key].amount = BalanceRemaining;
                    //to remove the elemnet if the amount is beow zero
                    if (BalanceRemaining <= 0)
                    {

                        // The entry is logged before removal because the message reads its name
                        // and reference number; afterwards both dictionaries lose the invoice, so
                        // later lookups no longer find it.
                        Utilities.Logger.LoggerInstance.LogMessage(String.Format("Bill removed from the dicitionary taxnId: {0}  cutmernmae : {1} refference number {2}", txnId,
                            QBResponseDictionary.invoiceTxnIdDictionary[key].name, QBResponseDictionary.invoiceTxnIdDictionary[key].refNumber), Utilities.Logger.MsgType.Info);
                        QBResponseDictionary.invoiceTxnIdDictionary.Remove(key);
                        QBResponseDictionary.InvReqDictionary.Remove(txnId);
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
    }
}
