/*
 * Turns each sales tax code into a sales-tax group add request. Each authority on the code is
 * first handed to ItemSalesTaxRq. The agency names it resolves are collected as references, and
 * the group is queued on the shared request queue only if at least one name resolved. Group names
 * must not clash with other group names or with agency names in ItemSalesTaxRq.salesTaxAgency, so
 * GetUniqueTaxCode checks both dictionaries. The counter and name dictionary are static, so they
 * carry across every instance for the whole run.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Xml.Serialization;
using PeachTreeNextGen;
using QBDTNextGen.schema;

namespace QBDTNextGen.Peachtree
{
  class SalestaxcodesRq
  {
      /// <summary>
      /// Shared request counter. ProcessSalesTaxCodes also passes it to the progress bar as the
      /// number handled so far.
      /// </summary>
      static uint reqID = 0;
        /// <summary>
        /// Keyed by the upper-cased tax code id. Each salesTaxInfo holds the QB-side name
        /// (qbSalesTaxName) and a count used for numeric suffixes.
        /// </summary>
        static Dictionary<string, salesTaxInfo> salesTaxItemNameList =  new Dictionary<string,salesTaxInfo>();

        string maxversion = "";
        public SalestaxcodesRq(string xmlver)
        { maxversion = xmlver; }

	/// <summary>
	/// Looks up by the upper-cased id, so the match ignores case. Returns null for a null or empty
	/// id, or for an id that was never registered.
	/// </summary>
	public static String GetSalexTaxname(string id)
	{
		String salesTaxname = null;
	        if(!QBDTUtility.isStrNullOrEmpty(id) && salesTaxItemNameList.ContainsKey(id.ToUpper()))
	        {
		        salesTaxname =  salesTaxItemNameList[id.ToUpper()].qbSalesTaxName;
	        }
		return salesTaxname;
	}

      //This functions returns unique name for the salestax code
      private static string GetUniqueTaxCode(string taxId)
      {
            string uniqTaxName = QBDTUtility.GetProperString(taxId,31);
            // The id was seen before, so the loop raises its count and builds a suffixed name. It
            // repeats until the name is found in neither dictionary.
            if (salesTaxItemNameList.ContainsKey(taxId.ToUpper()))
            {
                do
                {
                    salesTaxItemNameList[taxId.ToUpper()].count++;
                    string uniqueInt = string.Format("({0})", salesTaxItemNameList[taxId.ToUpper()].count);
                    // If the suffix would push the name past 31 characters, the tail is cut by the
                    // suffix length and the bare number is appended. For example, a 30-character
                    // name with "(2)" becomes its first 27 characters followed by "2".
                    if (uniqTaxName.Length + uniqueInt.Length > 31)
                    {
                        uniqTaxName = string.Format("{0}{1}", uniqTaxName.Substring(0, uniqTaxName.Length - uniqueInt.Length), salesTaxItemNameList[taxId.ToUpper()].count);
                    }
                    else
                    {
                        // When it fits, the suffix goes on the untrimmed taxId. For example, "TAX"
                        // with count 1 gives "TAX(1)".
                        uniqTaxName = taxId + uniqueInt;
                    }
                } while (salesTaxItemNameList.ContainsKey(uniqTaxName.ToUpper()) || ItemSalesTaxRq.salesTaxAgency.ContainsKey(uniqTaxName.ToUpper()));
            }
            else if (ItemSalesTaxRq.salesTaxAgency.ContainsKey(uniqTaxName.ToUpper()))
            {
                ItemSalesTaxRq.salesTaxAgency[uniqTaxName.ToUpper()].count++; //if the stax is already created calculate the ref in advance
                int staxAgencyCount = ItemSalesTaxRq.salesTaxAgency[uniqTaxName.ToUpper()].count;
                uniqTaxName = string.Format("{0}({1})", uniqTaxName, ItemSalesTaxRq.salesTaxAgency[uniqTaxName.ToUpper()].count);
                salesTaxItemNameList.Add(taxId.ToUpper(), new salesTaxInfo(uniqTaxName));
                if (salesTaxItemNameList.ContainsKey(taxId.ToUpper()))
                {
                    salesTaxItemNameList[taxId.ToUpper()].count = staxAgencyCount;
                }
            }
            else
            {
                // First use of this id with no clash: the name is kept as is and registered.
                salesTaxItemNameList.Add(taxId.ToUpper(), new salesTaxInfo(uniqTaxName));
            }
            return uniqTaxName;
      }

      //This function returns ItemSalesTaxGroupAddRq for the salestax code
      ItemSalesTaxGroupAddRq CreateItemSalesTaxGroupAddRq(SalesTaxCode pSalesTaxCode)
        {
            ItemSalesTaxGroupAddRq itemSalGrpRq = new ItemSalesTaxGroupAddRq();
            // Post-increment, so the first group request from this class gets id 0.
            itemSalGrpRq.reqId = reqID++;
            itemSalGrpRq.itemSalTaxGAdd = new ItemSalesTaxGroupAdd();
            // The unique name is registered here, even if the group is later not queued for lack
            // of references.
            itemSalGrpRq.itemSalTaxGAdd.name = GetUniqueTaxCode(pSalesTaxCode.id.IDName);
            itemSalGrpRq.itemSalTaxGAdd.isActive = true;
            itemSalGrpRq.itemSalTaxGAdd.itemDesc = QBDTUtility.GetProperString(pSalesTaxCode.description,41);

            return itemSalGrpRq;
        }

      //This function checks for the duplicate salestax Group names
      private void CreateItemSalesTaxCodes(SalesTaxCode pSalesTaxCode)
        {        
            // Codes with an empty id, an already registered id or no authorities produce nothing.
            if (!QBDTUtility.isStrNullOrEmpty(pSalesTaxCode.id.IDName) && !salesTaxItemNameList.ContainsKey(pSalesTaxCode.id.IDName) && pSalesTaxCode.authorities != null)
            {

                List<TypeRef> saltaxList = new List<TypeRef>();

                foreach (Authority pAuthority in pSalesTaxCode.authorities.authorityList)
                {
                    if (null != pAuthority.id && !QBDTUtility.isStrNullOrEmpty(pAuthority.id.IDName))
                    {
                        // The authority must be processed first, so that GetSalesTaxAgencyName can
                        // return the agency name it produced. Authorities whose name comes back
                        // empty are left out of the group.
                        ItemSalesTaxRq itemStaxRq = new ItemSalesTaxRq(maxversion);
                        itemStaxRq.ProcessItemSalesTaxAddRequest(pAuthority);
                        TypeRef saltaxitem = new TypeRef();
                        saltaxitem.fname = ItemSalesTaxRq.GetSalesTaxAgencyName(pAuthority.id.IDName);
                        if (!QBDTUtility.isStrNullOrEmpty(saltaxitem.fname))
                        {
                            saltaxList.Add(saltaxitem);
                        }
                    }
                }
                
                ItemSalesTaxGroupAddRq itemSalGrpRq = CreateItemSalesTaxGroupAddRq(pSalesTaxCode);
                itemSalGrpRq.itemSalTaxGAdd.itemSalesTaxRef = saltaxList;
                // A group with no agency references is never queued.
                if (itemSalGrpRq.itemSalTaxGAdd.itemSalesTaxRef != null && itemSalGrpRq.itemSalTaxGAdd.itemSalesTaxRef.Count > 0)
                {
                    PeachtreeConversion.sdkRq.AddDataToRequestQueue<ItemSalesTaxGroupAddRq>(itemSalGrpRq);
                }


            }
        }

        public void ProcessSalesTaxCodes(SalesTaxCode pSalTaxCode)
        {
            CreateItemSalesTaxCodes(pSalTaxCode);
            PeachtreeConversion.UpdateProgressBar(pSalTaxCode.totalCount, reqID);
        }
    }
}
