/*
 * Builds non-inventory item add requests and provides two static helpers that the other-charge,
 * service and inventory builders also call. GetSalePrice picks one keyed price from a price list.
 * GetSalesAndPurchase assembles the sales-and-purchase block: descriptions, price, cost, and
 * income and expense account references with default fallbacks. CreateItemNonInventoryAddRq joins
 * the name, part number and that block into one request and places it on
 * PeachtreeConversion.sdkRq.
 */
using System;

using PeachTreeNextGen;
using QBDTNextGen.schema;
using QBDTNextGen.QBDTRequestCreator;
namespace QBDTNextGen.Peachtree
{
    class ItemNonInventoryRq
    {
        /// <summary>
        /// Shared by all instances of this class and separate from the other builders' counters, so
        /// IDs are unique only among non-inventory requests.
        /// </summary>
        static uint reqID = 0;
        private String maxversion = "";

        public ItemNonInventoryRq(String maxver)
        {
            this.maxversion = maxver;
        }

        /// <summary>
        /// Scans every entry without stopping, so when several entries share the key the last one
        /// wins. If the price text does not parse, TryParse leaves 0. Matches are rounded to 5
        /// places, e.g. "12.345678" becomes 12.34568. A null price list returns 0.
        /// </summary>
        public static decimal GetSalePrice(Sales_Prices sp, string key)
        {
            decimal retVal = new decimal(0.00);
            if (sp != null)
            {
                foreach (Sales_Price_Info spInfo in sp.salesPriceInfoList)
                {
                    if (spInfo.Key != null && String.Compare(spInfo.Key, key) == 0)
                    {
                        decimal.TryParse(spInfo.Sales_Price, out retVal);
                        retVal = decimal.Round(retVal, 5);
                    }
                }
            }
            return retVal;
        }

        public static SalesAndPurchase GetSalesAndPurchase(PAW_Item pItem, String xmlver)
        {
            SalesAndPurchase salAndPur = new SalesAndPurchase();

            // Descriptions are passed with a limit one more than their own length, not a fixed cap
            // like the 31 used for names.
            if (pItem.descriptionFor_Sales != null)
            {
                salAndPur.salDesc = QBDTUtility.GetProperString(pItem.descriptionFor_Sales, pItem.descriptionFor_Sales.Length + 1);
            }

            salAndPur.salPrice = ItemNonInventoryRq.GetSalePrice(pItem.sales_Prices, "1");

            if (pItem.descriptonFor_Purchase != null)
            {
                salAndPur.purdesc = QBDTUtility.GetProperString(pItem.descriptonFor_Purchase, pItem.descriptonFor_Purchase.Length + 1);
            }
            else if (pItem.id != null && pItem.id.IDName.Length > 31)
            {
                salAndPur.purdesc = QBDTUtility.GetProperString(pItem.id.IDName, pItem.id.IDName.Length + 1); 
            }
            salAndPur.purCost = pItem.Last_Unit_Cost;

            salAndPur.incAccRef = new TypeRef();
            if (pItem.GL_Sales_Account != null && !QBDTUtility.isStrNullOrEmpty(pItem.GL_Sales_Account.IDName))
            {
                // A receivables account maps to the default income account, a payables account to
                // the default expense account, and any other type is mapped by name.
                string accType = PTUtility.GetAccountTypeInfo(pItem.GL_Sales_Account.IDName);
                if (accType == "AccountsPayable" || accType == "AccountsReceivable")
                    salAndPur.incAccRef.fname = (accType == "AccountsReceivable") ? QBDTUtility.defaultIncome() : QBDTUtility.defaultExpense();
                else
                    salAndPur.incAccRef.fname = AccountsRq.GetQBAccountName(pItem.GL_Sales_Account.IDName);
            }
            if (QBDTUtility.isStrNullOrEmpty(salAndPur.incAccRef.fname))
            {
                
                    salAndPur.incAccRef.fname = QBDTUtility.defaultIncome();
                
            }

            salAndPur.expAccRef = new TypeRef();
            // The expense reference comes from the item's inventory account, mapped by name with
            // no account-type check.
            if (pItem.GL_Inventory_Account != null && !QBDTUtility.isStrNullOrEmpty(pItem.GL_Inventory_Account.IDName))
            {
                salAndPur.expAccRef.fname = AccountsRq.GetQBAccountName(pItem.GL_Inventory_Account.IDName);
            }
             // A missing inventory account, or an empty mapped name, gives the default expense
             // account.
             if (QBDTUtility.isStrNullOrEmpty(salAndPur.expAccRef.fname))
             {
                 
                     salAndPur.expAccRef.fname = QBDTUtility.defaultExpense();
                 
             }
             return salAndPur;
        }

        public void CreateItemNonInventoryAddRq(PAW_Item pItem)
        {
            ItemNonInventoryAddRq itemNonInvAddRq = new ItemNonInventoryAddRq();
            itemNonInvAddRq.reqId = reqID++;
            itemNonInvAddRq.itemNonInvAdd = new ItemNonInventoryAdd();
            // The name passes through GetProperString with a limit of 31; the same value keys the
            // ItemsRq record for this item.
            itemNonInvAddRq.itemNonInvAdd.name = QBDTUtility.GetProperString(pItem.id.IDName, 31);
            itemNonInvAddRq.itemNonInvAdd.isActive = true;
            itemNonInvAddRq.itemNonInvAdd.manPartNum = pItem.Part_Number;

            itemNonInvAddRq.itemNonInvAdd.salAndPur = ItemNonInventoryRq.GetSalesAndPurchase(pItem, maxversion);

            PeachtreeConversion.sdkRq.AddDataToRequestQueue <ItemNonInventoryAddRq >(itemNonInvAddRq);
        }

        public void ProcessItemNonInventoryAddRequest(PAW_Item pItem)
        {
            this.CreateItemNonInventoryAddRq(pItem);
        }
    }
}
