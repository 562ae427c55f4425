/*
 * Sends one service item per call to the company file. It is built from a source item's name,
 * descriptions, prices, and sales and purchase accounts. The request goes out at once and the
 * instance's list is then set to null, which is why QBOItemsRq makes a new instance for each item.
 * Request IDs come from a static counter, so they keep rising across instances.
 */
using System.Collections.Generic;

using QBO.schema;
using QBDTNextGen.schema;
using QBDTNextGen.QBDTRequestCreator;

namespace QBDTNextGen.QBODst
{
    class QBOServiceItemRq
    {
        /// <summary>
        /// Static and never reset, so IDs are unique across all instances in a run.
        /// </summary>
        private static uint reqID = 0;
        private List<ItemServiceAddRq> itemServiceList;
        private string maxversion = "";

        public QBOServiceItemRq(string maxver)
        {
            this.maxversion = maxver;
            itemServiceList = new List<ItemServiceAddRq>();
        }

        /// <summary>
        /// Create a SalesAndPurchase
        /// </summary>
        /// <param name="pItem">Holds Items details</param>
        /// <returns>SalesAndPurchase created</returns>
        private SalesAndPurchase GetSalesAndPurchase(Items pItem)
        {
            SalesAndPurchase salesnpurchase = new SalesAndPurchase();
            if (pItem.SalesDescription != null)
            {
                // The limit passed is one more than the description's own length.
                salesnpurchase.salDesc = QBDTUtility.GetProperString(pItem.SalesDescription, pItem.SalesDescription.Length + 1);
            }
            salesnpurchase.salPrice = pItem.SalesPrice;

            if (pItem.PurchaseDescription != null)
            {
                salesnpurchase.purdesc = QBDTUtility.GetProperString(pItem.PurchaseDescription, pItem.PurchaseDescription.Length + 1);
            }
            else
            {
                // Without a purchase description the item's FullName is used, so FullName must not
                // be null on this path.
                salesnpurchase.purdesc = QBDTUtility.GetProperString(pItem.FullName, pItem.FullName.Length + 1);
            }

            salesnpurchase.purCost = pItem.PurchasePrice;

            //Income Account is mandatory for ItemService
            salesnpurchase.incAccRef = new TypeRef();
            // With no sales account (ID of zero or less), the default income account's name is
            // used.
            if (pItem.SalesAccountID > 0)
            {
                salesnpurchase.incAccRef.fname = QBOAccountsRq.GetQBDTAccountName(pItem.SalesAccountID);
            }
            else { 
                salesnpurchase.incAccRef.fname = Peachtree.AccountsRq.GetQBAccountName(QBDTUtility.defaultIncome());
            }

            //Expense Account is mandatory for ItemService
            salesnpurchase.expAccRef = new TypeRef();
            // With no purchase account, the default expense account's name is used the same way.
            if (pItem.PurchaseAccountID > 0)
            {
                salesnpurchase.expAccRef.fname = QBOAccountsRq.GetQBDTAccountName(pItem.PurchaseAccountID);
            }
            else
            {
                salesnpurchase.expAccRef.fname = Peachtree.AccountsRq.GetQBAccountName(QBDTUtility.defaultExpense());
            }
            return salesnpurchase;
        }

        /// <summary>
        /// Construct ItemServiceAddRq.
        /// </summary>
        /// <param name="pItem">Holds Items details</param>
        private void CreateItemServiceAddRq(Items pItem)
        {
            ItemServiceAddRq itemServiceAddRq = new ItemServiceAddRq();
            // Post-increment, so the first service item overall gets ID 0.
            itemServiceAddRq.reqId = reqID++;

            itemServiceAddRq.itemServiceAdd = new ItemNonInventoryAdd();
            // The name is passed to GetProperString with a limit of 31.
            itemServiceAddRq.itemServiceAdd.name = QBDTUtility.GetProperString(pItem.Name, 31);
            itemServiceAddRq.itemServiceAdd.isActive = true;
            itemServiceAddRq.itemServiceAdd.salAndPur = GetSalesAndPurchase(pItem);

            itemServiceList.Add(itemServiceAddRq);
        }

        /// <summary>
        /// Create a ItemServiceAddRq and push it to NextGen DLL to create item service in QBDT.
        /// </summary>
        /// <param name="pItem">Holds items details</param>
        public void ProcessItemServiceAddRequest(Items pItem)
        {
            CreateItemServiceAddRq(pItem);

            if (itemServiceList != null && itemServiceList.Count > 0)
            {
                SdkRequestCreator srcreator = new SdkRequestCreator(maxversion);
                srcreator.AddDataToRequestQueue(itemServiceList);
                ConversionMgr.qbReqProcessor.ProcessRequest(srcreator, "ItemServiceAddRs");

                itemServiceList.Clear();
                itemServiceList = null;
            }
        }
    }
}
