/*
 * Turns each tax authority into a sales-tax item add request and sends it at once instead of using
 * the shared queue. A static dictionary, keyed by upper-cased authority ID, records the name each
 * authority got. It is used to skip authorities already seen and to answer GetSalesTaxAgencyName
 * lookups. When an authority has no vendor ID, a vendor with the authority's own ID and name is
 * created first through VendorsRq, so the tax item can reference it. ProcessItemSalesTaxAddRequest
 * collects the request in an instance list, turns the list into XML with SdkRequestCreator and
 * passes it to qbReqProcessor as "ItemSalesTaxAddRs".
 */
using System;
using System.Collections.Generic;

using PeachTreeNextGen;
using QBDTNextGen.schema;
using QBDTNextGen.QBDTRequestCreator;

namespace QBDTNextGen.Peachtree
{
    /// <summary>
    /// One dictionary entry: the name given to the agency, and how many numbered variants
    /// GetUniqueTaxCode has tried for it.
    /// </summary>
    class salesTaxInfo
    {
        public string qbSalesTaxName;
        public int count;
        public salesTaxInfo(string taxName)
        {
            qbSalesTaxName = taxName;
        }
    }
    class ItemSalesTaxRq
    {
        static uint reqID = 0;
        private String maxversion = "";
        /// <summary>
        /// Keys are upper-cased, so IDs differing only in letter case count as the same agency.
        /// </summary>
        public static Dictionary<string, salesTaxInfo> salesTaxAgency = new Dictionary<string, salesTaxInfo>();

        private List<ItemSalesTaxAddRq> itemSalesTaxRqList;

        public ItemSalesTaxRq(String qbxmlver)
        {
            maxversion = qbxmlver;
        }
        /// <summary>
        /// For a new ID, it records the ID with its name (GetProperString limit 31) and returns
        /// that name. For a known ID, it raises the count and appends it in parentheses. For
        /// example, "CITY" with count 0 becomes "CITY(1)". If the suffix would pass 31 characters,
        /// that many characters are cut from the end and the bare number is appended. The loop
        /// repeats while the upper-cased candidate is already a key.
        /// </summary>
        private static string GetUniqueTaxCode(string taxId)
        {
            string retName = QBDTUtility.GetProperString(taxId, 31);
            if (salesTaxAgency.ContainsKey(taxId.ToUpper()))
            {
                do
                {
                    salesTaxAgency[taxId.ToUpper()].count += 1;
                    string counter = string.Format("({0})", salesTaxAgency[taxId.ToUpper()].count);
                    if ((retName.Length + counter.Length) > 31)
                        retName = string.Format("{0}{1}", retName.Substring(0, retName.Length - counter.Length), salesTaxAgency[taxId.ToUpper()].count);
                    else
                        retName = taxId + counter;
                }
                while (salesTaxAgency.ContainsKey(retName.ToUpper()));
            }
            else
                salesTaxAgency.Add(taxId.ToUpper(), new salesTaxInfo(retName));
            return retName;
        }
        public void CreateItemSalesTaxAddRq(Authority pSalesAutority)
        {
            // Skips authorities with a null id, an empty ID name, or an ID already registered in
            // salesTaxAgency.
            if (pSalesAutority.id != null && !QBDTUtility.isStrNullOrEmpty(pSalesAutority.id.IDName)
                && !salesTaxAgency.ContainsKey(pSalesAutority.id.IDName.ToUpper()))
            {
                ItemSalesTaxAddRq secItemSalesTaxRq = new ItemSalesTaxAddRq();
                secItemSalesTaxRq.reqId = reqID++;
                secItemSalesTaxRq.itemSalTaxAdd = new ItemSalesTaxAdd();

                //Check duplicate tax name
                secItemSalesTaxRq.itemSalTaxAdd.name = GetUniqueTaxCode( pSalesAutority.id.IDName);
                secItemSalesTaxRq.itemSalTaxAdd.isActive = true;
                // The description limit is 41. The rate is rounded to 2 places with the default
                // banker's rounding, so 7.125 becomes 7.12.
                secItemSalesTaxRq.itemSalTaxAdd.itemDesc = QBDTUtility.GetProperString(pSalesAutority.description, 41);
                secItemSalesTaxRq.itemSalTaxAdd.taxRate = Decimal.Round(pSalesAutority.rate, 2);
                // When a vendor ID is given, the tax item points at that vendor's mapped name.
                if (!QBDTUtility.isStrNullOrEmpty(pSalesAutority.vendorID.IDName))
                {
                    secItemSalesTaxRq.itemSalTaxAdd.taxVenRef = new TypeRef();
                    secItemSalesTaxRq.itemSalTaxAdd.taxVenRef.fname = VendorsRq.GetVendorQBName(pSalesAutority.vendorID.IDName);
                }
                else
                {
                    // Otherwise a vendor is made from the authority itself and added through
                    // VendorsRq, then looked up again by the authority ID for the reference.
                    Vendor vendor = new Vendor();
                    vendor.Id = new ID();
                    vendor.Id.IDName = pSalesAutority.id.IDName;
                    vendor.Name = pSalesAutority.id.IDName;
                    vendor.isInactive = false;
                    vendor.useStandardTerms = true;

                    if (pSalesAutority.accountID != null)
                    {
                        vendor.accountNumber = pSalesAutority.accountID.IDName;
                    }
                    VendorsRq vendorRq = new VendorsRq(maxversion);
                    vendorRq.PushImp = true;
                    vendorRq.ProcessVendorAddRequest(vendor);

                    secItemSalesTaxRq.itemSalTaxAdd.taxVenRef = new TypeRef();
                    secItemSalesTaxRq.itemSalTaxAdd.taxVenRef.fname = VendorsRq.GetVendorQBName(pSalesAutority.id.IDName);
                }
                // The list is created lazily, so it stays null for a call that added nothing.
                if (itemSalesTaxRqList == null)
                    itemSalesTaxRqList = new List<ItemSalesTaxAddRq>();
                itemSalesTaxRqList.Add(secItemSalesTaxRq);
            }
        }

        public void ProcessItemSalesTaxAddRequest(Authority pSalesAutority)
        {
            this.CreateItemSalesTaxAddRq(pSalesAutority);
            // Runs even when nothing was added. Only a non-empty XML string is sent, after which
            // the list is cleared and released, ready for the next authority.
            string xmlReq = SdkRequestCreator.GetXMLRequest(this.maxversion, itemSalesTaxRqList);
            if (!QBDTUtility.isStrNullOrEmpty(xmlReq))
            {
                PeachtreeConversion.qbReqProcessor.SendRequestToQB("ItemSalesTaxAddRs", xmlReq);
                this.itemSalesTaxRqList.Clear();
                this.itemSalesTaxRqList = null;
            }
        }

        /// <summary>
        /// Returns null for an empty ID or one not yet registered; upper-casing makes the lookup
        /// case-insensitive.
        /// </summary>
        public static string GetSalesTaxAgencyName(string agencyId)
        {
            string retVal = null;
            if (!QBDTUtility.isStrNullOrEmpty(agencyId) && salesTaxAgency.ContainsKey(agencyId.ToUpper()))
            {
                retVal = salesTaxAgency[agencyId.ToUpper()].qbSalesTaxName;
            }
            return retVal;
        }

    }
}
