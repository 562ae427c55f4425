/*
 * Builds one inventory-item add request from a PAW_Item and places it on the shared
 * PeachtreeConversion.sdkRq queue. The request carries the name, price, cost, descriptions and
 * three account references. Each reference is resolved the same way: a receivables or payables
 * source account is swapped for a default account, any other set account is mapped through
 * AccountsRq.GetQBAccountName, and a still-empty name falls back to a QBDTUtility default. Custom
 * fields become data-extension requests through the DataExtRq made in the constructor.
 * ProcessItemInventoryAddRequest is the entry point and drops that DataExtRq once its item is
 * queued.
 */
using System;

using PeachTreeNextGen;
using QBDTNextGen.schema;
using QBDTNextGen.QBDTRequestCreator;

namespace QBDTNextGen.Peachtree
{
    class InventoryItemsRq
    {
        /// <summary>
        /// Shared by every instance, so inventory request IDs keep rising across the run: each
        /// request takes the current value and the counter then increments (0, 1, 2, ...).
        /// </summary>
        static uint reqID = 0;
        /// <summary>
        /// Made in the constructor with the version string and used only by ProcessCustomeField;
        /// ProcessItemInventoryAddRequest sets it to null after its one item.
        /// </summary>
        private DataExtRq dextrq;
        String maxversion = "";

        public InventoryItemsRq(String maxver)
        {
            this.maxversion = maxver;
            this.dextrq = new DataExtRq(maxversion);
        }

        private void CreateItemInventoryAddRq(PAW_Item pItem)
        {
            ItemInventoryAddRq itemInvAddRq = new ItemInventoryAddRq();
            itemInvAddRq.reqId = reqID++;
            itemInvAddRq.itemInvAdd = new ItemInventoryAdd();
            // The name passes through GetProperString with a limit of 31, and the custom-field
            // requests below are keyed by this same value.
            itemInvAddRq.itemInvAdd.name = QBDTUtility.GetProperString(pItem.id.IDName, 31);

            itemInvAddRq.itemInvAdd.isActive = true;
            itemInvAddRq.itemInvAdd.manuPartNum = pItem.Part_Number;

            itemInvAddRq.itemInvAdd.salDesc = QBDTUtility.GetProperString(pItem.descriptionFor_Sales, 4095);
            // Only the price entry keyed "1" is used; GetSalePrice returns 0 when no entry
            // matches.
            itemInvAddRq.itemInvAdd.salPrice = ItemNonInventoryRq.GetSalePrice(pItem.sales_Prices, "1");

            itemInvAddRq.itemInvAdd.incAccRef = new TypeRef();
            // A receivables account becomes the default income account and a payables account the
            // default expense account; any other type is mapped by name.
            if (pItem.GL_Sales_Account != null && !QBDTUtility.isStrNullOrEmpty(pItem.GL_Sales_Account.IDName))
            {
                string accType = AccountsRq.GetAccountType(pItem.GL_Sales_Account.IDName);

                if (accType == "AccountsPayable" || accType == "AccountsReceivable")
                    itemInvAddRq.itemInvAdd.incAccRef.fname = (accType == "AccountsReceivable") ? QBDTUtility.defaultIncome() : QBDTUtility.defaultExpense();
                else
                    itemInvAddRq.itemInvAdd.incAccRef.fname = AccountsRq.GetQBAccountName(pItem.GL_Sales_Account.IDName);
            }
            // Runs whether or not the block above ran, so a missing sales account, or a mapping
            // that gave an empty name, ends as the default income account.
            if (QBDTUtility.isStrNullOrEmpty(itemInvAddRq.itemInvAdd.incAccRef.fname))
            {
                itemInvAddRq.itemInvAdd.incAccRef.fname = QBDTUtility.defaultIncome();
            }

            itemInvAddRq.itemInvAdd.purdesc = QBDTUtility.GetProperString(pItem.descriptionFor_Sales, 4095);
            itemInvAddRq.itemInvAdd.purCost = pItem.Last_Unit_Cost;

            itemInvAddRq.itemInvAdd.cogsAccRef = new TypeRef();
            if ((pItem.GL_COGSSalary_Acct != null) && !QBDTUtility.isStrNullOrEmpty(pItem.GL_COGSSalary_Acct.IDName))
            {
                string qbAccountName = pItem.GL_COGSSalary_Acct.IDName;
                string actType = PTUtility.GetAccountTypeInfo(qbAccountName);
                // Ordinal compares: a COGS account of receivables or payables type is replaced by
                // the default COGS account instead of being mapped.
                if ((String.Compare(actType, "AccountsReceivable") == 0) || (String.Compare(actType, "AccountsPayable") == 0))
                {
                    qbAccountName = QBDTUtility.defaultCOGSAccount();
                }
                else
                {
                    qbAccountName = AccountsRq.GetQBAccountName(pItem.GL_COGSSalary_Acct.IDName);
                }
                itemInvAddRq.itemInvAdd.cogsAccRef.fname = qbAccountName;
            }
            // Same fallback as for income: no COGS account, or an empty mapped name, gives the
            // default COGS account.
            if (QBDTUtility.isStrNullOrEmpty(itemInvAddRq.itemInvAdd.cogsAccRef.fname))
                itemInvAddRq.itemInvAdd.cogsAccRef.fname = QBDTUtility.defaultCOGSAccount();

            itemInvAddRq.itemInvAdd.assAccRef = new TypeRef();
            if (pItem.GL_Inventory_Account != null && !QBDTUtility.isStrNullOrEmpty(pItem.GL_Inventory_Account.IDName))
            {
                string assetAccountType = pItem.GL_Inventory_Account.IDName;
                string accountType = PTUtility.GetAccountTypeInfo(assetAccountType);
                if ((String.Compare(accountType, "AccountsReceivable") == 0) || (String.Compare(accountType, "AccountsPayable") == 0))
                {
                    assetAccountType = (accountType == "AccountsReceivable") ? QBDTUtility.defaultIncome() : QBDTUtility.defaultExpense();
                }
                else
                {
                    assetAccountType = AccountsRq.GetQBAccountName(pItem.GL_Inventory_Account.IDName);
                }
                itemInvAddRq.itemInvAdd.assAccRef.fname = assetAccountType;
                // The reorder point (Minimum_Stock as text) and the custom fields are set only
                // inside this branch, so an item without an inventory account gets neither.
                itemInvAddRq.itemInvAdd.recPoint = pItem.Minimum_Stock.ToString();
                ProcessCustomeField(pItem.customFields, itemInvAddRq.itemInvAdd.name);
            }
            if (QBDTUtility.isStrNullOrEmpty(itemInvAddRq.itemInvAdd.assAccRef.fname))
            {
                itemInvAddRq.itemInvAdd.assAccRef.fname = QBDTUtility.defaultAssetAccount();
            }
            // Only enqueued here; sending happens when the shared queue is processed.
            PeachtreeConversion.sdkRq.AddDataToRequestQueue<ItemInventoryAddRq >(itemInvAddRq);
        }

        /// <summary>
        /// Adds one data-extension request per custom field with non-empty text, keyed by item
        /// name, the field's Description and owner type "Item". A null collection, null list or
        /// empty list adds nothing.
        /// </summary>
        private void ProcessCustomeField(CustomFields custFields, string itemName)
        {
            if (custFields != null && custFields.customFieldList != null && custFields.customFieldList.Count > 0)
            {
            	foreach (CustomField custField in custFields.customFieldList)
                {
                    if (!QBDTUtility.isStrNullOrEmpty(custField.value.text))
                    {
                        dextrq.CreateDataExtAddRq(itemName, custField.Description, "Item", custField.value.text);
                    }
                }
            }
        }

        /// <summary>
        /// dextrq is null afterwards, so an instance serves a single item; ItemsRq.ProcessItems
        /// creates a new InventoryItemsRq for each inventory item.
        /// </summary>
        public void ProcessItemInventoryAddRequest(PAW_Item pItem)
        {
            this.CreateItemInventoryAddRq(pItem);
            this.dextrq = null;
        }
    }
}
