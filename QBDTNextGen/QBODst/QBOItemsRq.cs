/*
 * Sends each item in a source item table to the QuickBooks company file, one request per item. An
 * item with inventory tracking becomes an inventory item, and any other item becomes a service
 * item. After all items, one subtotal item is added. Each sent item's name, type and active flag
 * are kept in the static DictItemIfo, keyed by ItemID, which GetItemName reads later, so
 * ProcessItems must run before any lookup. The table's item list is emptied once every request has
 * gone out.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using QBO.schema;
using QBDTNextGen.Peachtree;
using QBDTNextGen.QBDTRequestCreator;
using QBDTNextGen.schema;

namespace QBDTNextGen.QBODst
{
    class QBOItemsRq
    {
        /// <summary>
        /// Version string handed to every request creator this class makes.
        /// </summary>
        private string maxversion = "";

        #region Member Functions

        public QBOItemsRq(string maxver)
        {
            this.maxversion = maxver;
        }

        /// <summary>
        /// Create ItemAdd requests for Qbdt.
        /// </summary>
        /// <param name="pItemTable"></param>
        public void ProcessItems(ItemsTable pItemTable)
        {
            ItemDetails itemDetails = null;
            foreach (Items pItem in pItemTable.itemlist)
            {
                // The position shown is the number of items already recorded plus one, so with
                // three recorded the status reads 4 of N. Items skipped for a non-positive ItemID
                // don't advance it.
                ConversionMgr.SendStatus("Items to QB Company File", (uint)DictItemIfo.Count + 1, pItemTable.itemlist.Count);
                ConversionMgr.UpdateProgressBar(pItemTable.itemlist.Count, (uint)DictItemIfo.Count + 1);

                // Items with an ItemID of zero or less get no request and no lookup entry.
                if (pItem.ItemID > 0)
                {
                    itemDetails = new ItemDetails();
                    itemDetails.IsActive = !pItem.Hidden;
                    itemDetails.Name = pItem.Name;

                    if (pItem.TrackInventory == true)
                    {
                        QBOInventoryItemsRq iiRqst = new QBOInventoryItemsRq(this.maxversion);
                        iiRqst.ProcessItemInventoryAddRequest(pItem);
                        itemDetails.itemType = ItemType.InventoryItem;
                    }
                    else
                    {
                        QBOServiceItemRq sRqst = new QBOServiceItemRq(this.maxversion);
                        sRqst.ProcessItemServiceAddRequest(pItem);
                        itemDetails.itemType = ItemType.ServiceItem;
                    }
                    // A repeated ItemID still sends its own add request, but the lookup keeps the
                    // first entry's details.
                    if (!DictItemIfo.ContainsKey(pItem.ItemID))
                        DictItemIfo.Add(pItem.ItemID, itemDetails);
                }
            }

            // The subtotal item is added once per call, after every item has been sent.
            QBOItemSubtotalAddRq itemSubtotalRqst = new QBOItemSubtotalAddRq(this.maxversion);
            itemSubtotalRqst.ProcessSubtotalAccountRq();
            
            pItemTable.itemlist.Clear();
        }

        public static string GetItemName(int itemId)
        {
            string returnStr = null;

            ItemDetails itemDetails = null;
            // Returns null when the ID is unknown or its stored details are null.
            if (DictItemIfo.ContainsKey(itemId) && DictItemIfo.TryGetValue(itemId, out itemDetails) && itemDetails != null)
            {
                returnStr = itemDetails.Name;
            }
            return returnStr;
        }

        #endregion

        /// <summary>
        /// Shared by all instances and never cleared by this code, so entries build up across
        /// calls.
        /// </summary>
        public static Dictionary<int, ItemDetails> DictItemIfo = new Dictionary<int, ItemDetails>();
    }

    class QBOItemSubtotalAddRq
    {
        public const string subTotalItemName = "subtotal";
        private string xmlver;
        private List<ItemSubtotalAddRq> itemSubtotal;

        public QBOItemSubtotalAddRq(string ver)
        {
            this.xmlver = ver;
        }

        public void ProcessSubtotalAccountRq()
        {
            itemSubtotal = new List<ItemSubtotalAddRq>();

            ItemSubtotalAddRq subtotalAccRq = new ItemSubtotalAddRq();
            subtotalAccRq.reqId = 0;
            subtotalAccRq.itemSubAdd = new ItemSubtotalAdd();
            subtotalAccRq.itemSubAdd.isActive = true;
            subtotalAccRq.itemSubAdd.itemDesc = "Subtotal";
            subtotalAccRq.itemSubAdd.name = subTotalItemName;
            itemSubtotal.Add(subtotalAccRq);

            SdkRequestCreator rqCreator = new SdkRequestCreator(this.xmlver);
            rqCreator.AddDataToRequestQueue(itemSubtotal);
            ConversionMgr.qbReqProcessor.ProcessRequest(rqCreator, itemSubtotal.ToString());
        }
    }
}
