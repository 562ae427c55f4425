/*
 * Queues one sales-tax-code add request for each distinct, non-empty item tax type, then reports
 * progress. A static list of type texts, shared across instances, stops a type from being added
 * twice in a run. Matching in that list is exact and case-sensitive.
 */
using System;
using System.Collections.Generic;

using PeachTreeNextGen;
using QBDTNextGen.schema;
using QBDTNextGen.QBDTRequestCreator;

namespace QBDTNextGen.Peachtree
{
    class ItemTaxTypesRq
    {
        static uint reqID = 0;
        /// <summary>
        /// Holds the full tax-type text, not the short code sent in the request.
        /// </summary>
        static List<String> itemTaxType = new List<string>();

        private String qbXMLver = "";

        //parameterized Constructor
        public ItemTaxTypesRq( String xmlver )
        {
            this.qbXMLver = xmlver;
        }

        private void CreateSalesTaxCodeAddRq(ItemTaxInfo pItemtaxInfo)
        {
            // Returns with nothing queued for an empty type or one already handled.
            if (QBDTUtility.isStrNullOrEmpty(pItemtaxInfo.itemTaxType) || itemTaxType.Contains(pItemtaxInfo.itemTaxType))
                return;
                
            SalesTaxCodeAddRq salesTaxRq = new SalesTaxCodeAddRq();
            salesTaxRq.reqId = reqID++;

            salesTaxRq.salTaxCode = new SalesTaxCodeAdd();
            salesTaxRq.salTaxCode.desc = pItemtaxInfo.itemTaxType;
            salesTaxRq.salTaxCode.isTaxable = pItemtaxInfo.isTaxable;
            // Limitation of Fenrivex desktop that code cannot exceed  than three chracters i.e code excying three characters will not be accepted
            if (string.Compare(pItemtaxInfo.itemTaxType, "EXEMPT", true) == 0)
                salesTaxRq.salTaxCode.name = "XMT";
            else if (string.Compare(pItemtaxInfo.itemTaxType, "REGULAR", true) == 0)
                salesTaxRq.salTaxCode.name = "REG";
            else
                salesTaxRq.salTaxCode.name = QBDTUtility.GetProperString(pItemtaxInfo.itemTaxType, 3);

            itemTaxType.Add(pItemtaxInfo.itemTaxType);

            PeachtreeConversion.sdkRq.AddDataToRequestQueue<SalesTaxCodeAddRq>(salesTaxRq);

        }

        public void ProcessSalesTaxCodeAddRequest(ItemTaxInfo pItemtaxInfo)
        {
            this.CreateSalesTaxCodeAddRq(pItemtaxInfo);

            // reqID counts requests created in this run, so progress reflects distinct types
            // queued so far, not calls made.
            PeachtreeConversion.SendStatus("Itemtax", reqID, pItemtaxInfo.totalCount);
            PeachtreeConversion.UpdateProgressBar(pItemtaxInfo.totalCount, reqID);
        }
    }
}
