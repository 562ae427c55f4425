/*
 * Converts a Peachtree purchase order into QuickBooks purchase order requests and queues them on
 * the shared SDK request queue. CreatePurchaseOrderAddRq builds a separate request for every
 * purchase line. Each request repeats the vendor, date, reference number, addresses and ship
 * method, and holds that one line. GetAddress maps the remit-to address, and account overrides go
 * through the same AR/AP lookup used elsewhere. ProcessPurcahseOrderAddRequest reports status once
 * all lines are queued.
 */
using System;
using System.Collections.Generic;
using QBDTNextGen.schema;
using PeachTreeNextGen;
using Address = QBDTNextGen.schema.Address;

namespace QBDTNextGen.Peachtree
{
    /// <summary>
    /// Summary description for PurchaseOrderRq.
    /// </summary>
    class PurchaseOrderRq
    {
        /// <summary>
        /// Shared by all instances and post-incremented for each queued request. It therefore
        /// counts purchase order lines sent, not source orders.
        /// </summary>
        static uint reqID = 0;
        private string qbXMLver = "";

        #region Constructor

        public PurchaseOrderRq(string xmlver)
        {
            qbXMLver = xmlver;
        }

        #endregion // Constructor

        #region Utility function

        /// <summary>
        /// Returns null when the input is null or all five fields are empty. The Address is created
        /// only on the first non-empty field, so an empty block is never sent. Zip is carried as
        /// pcode.
        /// </summary>
        Address GetAddress(RemitToAddress padd)
        {
            Address add = null;
            if (null != padd)
            {
                if (!QBDTUtility.isStrNullOrEmpty(padd.Line1))
                {
                    if (add == null)
                    {
                        add = new Address();
                    }
                    add.addr1 = padd.Line1;
                }
                if (!QBDTUtility.isStrNullOrEmpty(padd.Line2))
                {
                    if (add == null)
                    {
                        add = new Address();
                    }
                    add.addr2 = padd.Line2;
                }

                if (!QBDTUtility.isStrNullOrEmpty(padd.City))
                {
                    if (add == null)
                    {
                        add = new Address();
                    }
                    add.city = padd.City;
                }
                if (!QBDTUtility.isStrNullOrEmpty(padd.State))
                {
                    if (add == null)
                    {
                        add = new Address();
                    }
                    add.state = padd.State;
                }
                if (!QBDTUtility.isStrNullOrEmpty(padd.Zip))
                {
                    if (add == null)
                    {
                        add = new Address();
                    }
                   add.pcode = padd.Zip;
                }
            }
            return add;
        }
        #endregion Utility function

        #region Add PurchaseOrder
        private void CreatePurchaseOrderAddRq(PurchaseOrder pPurOrder)
        {
            // Nothing is queued when the order reports no distributions.
            if (pPurOrder.numOfDist > 0)
            {
                foreach (PurchaseLine line in pPurOrder.PurchaseLines)
                {
                    PurchaseOrderAddRq Rq = new PurchaseOrderAddRq();
                    Rq.reqId = reqID++;
                    Rq.purOrAdd = new PurchaseOrderAdd();
                    Rq.purOrAdd.vendorRef = new TypeRef();
                    Rq.purOrAdd.vendorRef.fname = pPurOrder.vendorName;

                    // The vendor name starts as the Peachtree name and is replaced by the mapped
                    // QuickBooks vendor name when an ID exists. An empty result removes the
                    // reference entirely.
                    if (pPurOrder.vendorId != null && !QBDTUtility.isStrNullOrEmpty(pPurOrder.vendorId.VendorId))
                    {
                        Rq.purOrAdd.vendorRef.fname = VendorsRq.GetVendorQBName(pPurOrder.vendorId.VendorId);
                    }
                    if (QBDTUtility.isStrNullOrEmpty(Rq.purOrAdd.vendorRef.fname))
                        Rq.purOrAdd.vendorRef = null;
                    

                    if (pPurOrder.dateTime != null && !QBDTUtility.isStrNullOrEmpty(pPurOrder.dateTime.ShortDateTime))
                    {
                        Rq.purOrAdd.txnDate = DateTime.Parse(pPurOrder.dateTime.ShortDateTime).ToString("yyyy-MM-dd");
                    }

                    // The reference number passes through GetProperString with a limit of 11. When
                    // the PO number is longer than 11 characters, the full number is also kept in
                    // the memo so none of it is lost.
                    Rq.purOrAdd.refNum = QBDTUtility.GetProperString(pPurOrder.poNumber, 11);
                    if (!QBDTUtility.isStrNullOrEmpty(pPurOrder.poNumber) && pPurOrder.poNumber.Length > 11)
                    {
                        Rq.purOrAdd.memo = pPurOrder.poNumber;
                    }
                    Rq.purOrAdd.vendorAdd = GetAddress(pPurOrder.RemitToAddress);
                    Rq.purOrAdd.shipAdd = CreditMemoRq.GetAddress(pPurOrder.vendorName, pPurOrder.shipToAddress);

                    // The ship method reference uses the value limited to 41 characters.
                    // ProcessShipMethod, however, receives the unlimited value, and it runs once
                    // per line whenever a ship-via block exists.
                    if (pPurOrder.shipvia != null)
                    {
                        string shipVia = QBDTUtility.GetProperString(pPurOrder.shipvia.ShipAdd, 41);
                        if (QBDTUtility.isStrNullOrEmpty(shipVia) == false)
                        {
                            Rq.purOrAdd.shipMethodRef = new TypeRef();
                            Rq.purOrAdd.shipMethodRef.fname = shipVia;
                        }
                        ShipMethodRq sShip = new ShipMethodRq(qbXMLver);
                        sShip.ProcessShipMethod(pPurOrder.shipvia.ShipAdd);
                    }

                    Rq.purOrAdd.purchaseOrLineAdd = new List<QbSalesLine>();
                    QbSalesLine estLine = new QbSalesLine();
                    // An item reference is created whenever the item ID object exists, even with
                    // an empty name. The item type lookup runs only for a non-empty name;
                    // otherwise the type stays NonItem.
                    if (line.itemId != null)
                    {
                        estLine.itemref = new TypeRef();
                        estLine.itemref.fname = QBDTUtility.GetProperString(line.itemId.IDName, 31);
                    }
                    ItemType itype = ItemType.NonItem;
                    if (line.itemId != null && !QBDTUtility.isStrNullOrEmpty(line.itemId.IDName))
                    {
                        itype = ItemsRq.GetItemType(line.itemId.IDName);
                    }
                    estLine.desc = line.Description;

                    // Other charge items carry only an amount. All other types get a quantity that
                    // is rounded to five decimals and made positive, and a rate that is made
                    // positive and then rounded to five decimals.
                    if (itype != ItemType.OtherChargeItem)
                    {
                        estLine.quantity = new Quantity();
                        estLine.quantity.quantity = decimal.Round(line.quantity, 5);
                        estLine.rate = new Rate();
                        estLine.rate.rate = line.unitPrice;

                        if (estLine.quantity.quantity < 0)
                            estLine.quantity.quantity *= -1;

                        if (estLine.rate.rate < 0)
                            estLine.rate.rate *= -1;
                        estLine.rate.rate = decimal.Round(estLine.rate.rate, 5);

                    }
                    // The amount is made positive but not rounded, unlike the quantity and rate.
                    estLine.amount = new Amount();
                    estLine.amount.amount = line.amount;
                    if (estLine.amount.amount < 0)
                        estLine.amount.amount *= -1;

                    // for Bill only
                    if(null != line.accountNo)
                    {
                        estLine.overItemAccRef = new TypeRef();

                        // AR/AP accounts go through GetARAPAccountNames with the expense type and
                        // fall back to the default expense account. Other accounts map directly to
                        // their QuickBooks names.
                        string accType = PTUtility.GetAccountTypeInfo(line.accountNo.AccountNo);

                        //if AR/AP get the corresponding AR/AP from consolidated file
                        if (accType != "AccountsPayable" && accType != "AccountsReceivable")
                        {
                            estLine.overItemAccRef.fname = AccountsRq.GetQBAccountName(line.accountNo.AccountNo);
                        }
                        else
                        {
                            estLine.overItemAccRef.fname = PTUtility.GetARAPAccountNames(
                                line.accountNo.AccountNo, ACCOUNT_TYPE.ACCOUNT_TYPE_EXPENSE);

                            //if not found get QB first expense
                            if (QBDTUtility.isStrNullOrEmpty(estLine.overItemAccRef.fname))
                            {
                                estLine.overItemAccRef.fname = QBDTUtility.defaultExpense();
                            }
                        }

                    }
                    

                    Rq.purOrAdd.purchaseOrLineAdd.Add(estLine);
                    // Each request is queued inside the loop. An order with three lines therefore
                    // becomes three purchase orders sharing the same reference number.
                    PeachtreeConversion.sdkRq.AddDataToRequestQueue<PurchaseOrderAddRq>(Rq);
                }
            }
        }

        public void ProcessPurcahseOrderAddRequest(PurchaseOrder pPurorder)
        { 
            CreatePurchaseOrderAddRq(pPurorder);
            // Reports the shared counter, which counts lines queued so far, against the source
            // order count.
            PeachtreeConversion.SendStatus("PurcahseOrder", reqID, pPurorder.totalCount );
        }
        #endregion // Add PurchaseOrder
    }
}
