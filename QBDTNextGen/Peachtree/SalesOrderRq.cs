/*
 * Converts sales orders into sales-order add requests and queues them on the shared request queue.
 * Each order's lines become target sales lines, and lines with a tax authority code are moved
 * behind a subtotal line. Lines with no item fall back to a placeholder item, which is created the
 * first time it is needed. Ship-via names collect in a per-instance list that is never cleared.
 * The whole list is sent to the ship method request after each order, so it grows across orders on
 * the same instance.
 */
using System;
using System.Collections.Generic;

using QBDTNextGen;
using QBDTNextGen.schema;
using PeachTreeNextGen;
using Utilities;

using IDPartPairType = System.Collections.Generic.Dictionary<string, string>;

namespace QBDTNextGen.Peachtree
{
    class SalesOrderRq
    {
        /// <summary>
        /// Static counter shared by instances. Each request takes the current value, then the
        /// counter is incremented, so after an order it equals the number of orders built.
        /// </summary>
        static UInt32 reqID;

        private string qbXMLver = "";

        /// <summary>
        /// Distinct ship-via names seen by this instance.
        /// </summary>
        private List<String> shipViaList;

        public SalesOrderRq(string xmlver)
        {
            qbXMLver = xmlver;

            shipViaList = new List<string>();
        }

        /// <summary>
        /// Builds one target line with the item name, description, amount, rate and quantity.
        /// Amount and quantity are made positive, e.g. -3 units for -45.00 become 3 and 45.00; the
        /// rate keeps its sign. A line with a tax authority code is turned into a tax-agency line
        /// with no rate or quantity.
        /// </summary>
        private QbSalesLine GetQbSlaesLines(SOLine pS, string salesTaxCode)
        {
            QbSalesLine qbSalesline = new QbSalesLine();

            qbSalesline.itemref = new TypeRef();

            if (pS.itemId != null && !QBDTUtility.isStrNullOrEmpty(pS.itemId.IDName))
            {
                qbSalesline.itemref.fname = pS.itemId.IDName;
            }
            else
            {
                // The placeholder item, with zero price and cost, is created only if it is not
                // already there, so later lines with no item reuse it.
                if (!ItemsRq.IsItemExist("*UncategorizedItem"))
                {
                    PAW_Item pawItem = new PAW_Item();

                    pawItem.Classe = "6";
                    pawItem.id = new ID();
                    pawItem.id.IDName = "*UncategorizedItem";
                    pawItem.sales_Prices = new Sales_Prices();
                    Sales_Price_Info si = new Sales_Price_Info();
                    si.Key = "1";
                    si.Sales_Price = "0.0000";
                    pawItem.sales_Prices.salesPriceInfoList.Add(si);
                    pawItem.Last_Unit_Cost = Math.Round(0.0M, 5);

                    ItemsRq itmRq = new ItemsRq(qbXMLver);
                    itmRq.ProcessItems(pawItem);
                }
                qbSalesline.itemref.fname = "*UncategorizedItem";
            }
            // Colons become spaces in every item name, including the placeholder, e.g.
            // "Parts:Bolt" becomes "Parts Bolt".
            qbSalesline.itemref.fname = qbSalesline.itemref.fname.Replace(":", " ");

            qbSalesline.desc = pS.soDescription;

            qbSalesline.amount = new Amount();
            qbSalesline.amount.amount = pS.amount;

            if (qbSalesline.amount.amount < 0.0M)
            {
                qbSalesline.amount.amount = qbSalesline.amount.amount * -1;
            }

            qbSalesline.rate = new Rate();
            qbSalesline.rate.rate = pS.unitPrice;

            qbSalesline.quantity = new Quantity();
            qbSalesline.quantity.quantity = Math.Round(pS.quantity, 5);
            if (qbSalesline.quantity.quantity < 0.0M)
            {
                qbSalesline.quantity.quantity = qbSalesline.quantity.quantity * -1;
            }

            if (!QBDTUtility.isStrNullOrEmpty(pS.taxAuthorityCode))
            {
                
                // Replaces the item reference built above, so tax lines lose the item name.
                qbSalesline.itemref = new TypeRef();

                qbSalesline.itemref.fname = ItemSalesTaxRq.GetSalesTaxAgencyName(pS.taxAuthorityCode);
                
                qbSalesline.rate = null;
                
                qbSalesline.quantity = null;
        }
        
            return qbSalesline;
    }

    /// <summary>
    /// Fills the header, formats dates as yyyy-MM-dd, adds the lines and queues the request.
    /// </summary>
    private void CreateSalesOrderAddRq(SalesOrder pSalesOr)
        {
            SalesOrderAddRq pSalesOrderAddRq = new SalesOrderAddRq();

            pSalesOrderAddRq.reqId = reqID++;

            pSalesOrderAddRq.salOrAdd = new SalesOrderAdd();

            pSalesOrderAddRq.salOrAdd.custRef = new TypeRef();
            pSalesOrderAddRq.salOrAdd.custRef.fname = QBDTUtility.GetProperString(pSalesOr.customerName, 41);

            pSalesOrderAddRq.salOrAdd.txnDate = DateTime.Parse(pSalesOr.date.ShortDateTime).ToString("yyyy-MM-dd");

            pSalesOrderAddRq.salOrAdd.refNum = QBDTUtility.GetProperString(pSalesOr.salesOrderNumber, 11);

            // A number longer than 11 characters is also kept whole in the memo, because the
            // reference is built with an 11-character limit argument.
            if (!QBDTUtility.isStrNullOrEmpty(pSalesOr.salesOrderNumber) && pSalesOr.salesOrderNumber.Length > 11)
            {
                pSalesOrderAddRq.salOrAdd.memo = pSalesOr.salesOrderNumber;
            }
            // If no reference number comes back, the already-incremented counter is used, e.g. the
            // request with reqId 4 gets "5".
            if (pSalesOrderAddRq.salOrAdd.refNum == null)
                pSalesOrderAddRq.salOrAdd.refNum = reqID.ToString();
            
            pSalesOrderAddRq.salOrAdd.shipAdd = CreditMemoRq.GetAddress(pSalesOr.customerName, pSalesOr.shipToAddress);

            if (pSalesOr.shipBy != null && pSalesOr.shipBy.ShortDateTime != null)
            {
                pSalesOrderAddRq.salOrAdd.shipDate = DateTime.Parse(pSalesOr.shipBy.ShortDateTime).ToString("yyyy-MM-dd");
            }

            if (!QBDTUtility.isStrNullOrEmpty(pSalesOr.shipVIA))
            {
                pSalesOrderAddRq.salOrAdd.shipMethodRef = new TypeRef();
                pSalesOrderAddRq.salOrAdd.shipMethodRef.fname = pSalesOr.shipVIA;

                // Each ship-via name is added to the list once.
                if (!shipViaList.Contains(pSalesOr.shipVIA))
                {
                    shipViaList.Add(pSalesOr.shipVIA);
                }
            }


            // add line items
            if (pSalesOr.solines != null && pSalesOr.solines.Count > 0)
            {
                pSalesOrderAddRq.salOrAdd.salOrLineAdd = new List<QbSalesLine>();
                List<QbSalesLine> pLineList = new List<QbSalesLine>();

                foreach (SOLine pS in pSalesOr.solines)
                {
                    try
                    {
                        // Lines without a tax authority code go straight into the request; tax
                        // lines are held back for later. An exception while building a line drops
                        // only that line.
                        if (QBDTUtility.isStrNullOrEmpty(pS.taxAuthorityCode))
                            pSalesOrderAddRq.salOrAdd.salOrLineAdd.Add(GetQbSlaesLines(pS, pSalesOr.salesTaxCode));
                        else
                            pLineList.Add(GetQbSlaesLines(pS, pSalesOr.salesTaxCode));
                    }
                    catch (Exception )
                    {
                    }
                }

                // The final order is regular lines, then one item line named "subtotal", then the
                // held tax lines.
                if (pLineList.Count > 0)
                {
                    QbSalesLine qbSalesLine = new QbSalesLine();

                    qbSalesLine.itemref = new TypeRef();
                    qbSalesLine.itemref.fname = "subtotal";
                    
                    pSalesOrderAddRq.salOrAdd.salOrLineAdd.Add(qbSalesLine);

                    foreach (QbSalesLine pLine in pLineList)
                    {
                        pSalesOrderAddRq.salOrAdd.salOrLineAdd.Add(pLine);
                    }
                }

            }
            else
            {
                // An order with no lines gets an empty line list.
                pSalesOrderAddRq.salOrAdd.salOrLineAdd = new List<QbSalesLine>();

                QbSalesLine qbS = new QbSalesLine();
                qbS.amount = new Amount();

                qbS.amount.amount = 0.00M;
                qbS.desc = "N/A";
            }

            PeachtreeConversion.sdkRq.AddDataToRequestQueue<SalesOrderAddRq>(pSalesOrderAddRq);

        }

        /// <summary>
        /// Queues the order, resends the whole ship-via list gathered so far, and reports status
        /// and progress with the shared counter.
        /// </summary>
        public void ProcessSalesOrderAddRequest(SalesOrder pSalesOrder)
        {
            CreateSalesOrderAddRq(pSalesOrder);

            
            if (shipViaList.Count > 0)
            {
                ShipMethodRq shipmethodRq = new ShipMethodRq(qbXMLver);
                shipmethodRq.ProcessShipMethod(shipViaList);
            }

            PeachtreeConversion.SendStatus("SalesOrder", reqID, pSalesOrder.totalCount);

            PeachtreeConversion.UpdateProgressBar(pSalesOrder.totalCount, reqID);
        }

    }
}
