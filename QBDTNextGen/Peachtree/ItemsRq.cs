/*
 * Routes each PAW_Item by its Classe code to the matching builder. It then records the item's
 * name, active flag and resulting ItemType in a static dictionary, which other code reads through
 * GetItemType and IsItemExist. Progress is reported first, before the ID is checked, using the
 * dictionary size plus one as the position.
 */
using System;
using System.Collections.Generic;

using PeachTreeNextGen;
using QBDTNextGen.schema;
using QBDTNextGen.QBDTRequestCreator;
using static Utilities.Logger;


namespace QBDTNextGen.Peachtree
{
    /// <summary>
    /// Per-item record in DictItemIfo; IsActive is the inverse of the item's isInactive flag.
    /// </summary>
    public class ItemDetails
    {
        public string Name;
        public bool IsActive = false;
        public ItemType itemType;
        public ItemDetails()
        {
        }
    }

     class ItemsRq
    {
        protected String maxversion = "";
         /// <summary>
         /// Keyed by the ID name after GetProperString with limit 31; the first item stored under a
         /// key keeps it.
         /// </summary>
         public static Dictionary<String, ItemDetails> DictItemIfo = new Dictionary<String, ItemDetails>();

        //parametrterised constructor 
        public ItemsRq(String maxver)
        {
            this.maxversion = maxver;
        }

        /// <summary>
        /// Returns NonItem for an ID that was never recorded. The lookup is exact, so callers must
        /// pass the same 31-limited form used as the key.
        /// </summary>
        public static ItemType GetItemType(String itemId)
        {
            ItemType it = ItemType.NonItem;
            ItemDetails idetails = null;
            if (DictItemIfo.ContainsKey(itemId))
            {
                if (DictItemIfo.TryGetValue(itemId, out idetails))
                {
                    it = idetails.itemType;
                }
            }
            return it;
        }

        public static Boolean IsItemExist(String itemId)
        {
            return (DictItemIfo.ContainsKey(itemId));
        }

        public void ProcessItems(PAW_Item pItem)
        {
            // With 4 items recorded, this reports position 5 of totalCount. Items skipped for an
            // empty ID, or sharing a key, do not grow the count.
            PeachtreeConversion.SendStatus("Item", (uint)DictItemIfo.Count + 1, pItem.totalCount);
            PeachtreeConversion.UpdateProgressBar(pItem.totalCount, (uint)DictItemIfo.Count + 1);
            if (QBDTUtility.isStrNullOrEmpty(pItem.id.IDName))
                return;

            ItemDetails itemInfo = new ItemDetails();

            itemInfo.IsActive = !pItem.isInactive;
            itemInfo.Name = pItem.id.IDName;

            // Classe codes: "0" non-inventory; "2", "6", "7" other charge; "1", "8", "9", "10"
            // inventory or assembly; "3", "11" assembly; "4", "5" service.
            switch (pItem.Classe)
            {
                case "0":
                    ItemNonInventoryRq itemNonInvRq = new ItemNonInventoryRq(this.maxversion);
                    itemNonInvRq.ProcessItemNonInventoryAddRequest(pItem);
                    itemInfo.itemType = ItemType.NonInventoryItem;
                    break;

                case "6":
                case "7":
                case "2":
                    ItemOtherChargeRq itemOtherChargeRq = new ItemOtherChargeRq(this.maxversion);
                    itemOtherChargeRq.ProcessItemOtherChargeAddRequest(pItem);
                    itemInfo.itemType = ItemType.OtherChargeItem;
                    break;
                			
                case "1":    
                case "8":
                case "9":
                case "10":
                    // For these classes, any component count above zero makes an assembly item;
                    // zero or less makes a plain inventory item.
                    if(pItem.Number_of_Components > 0)
                    {
                        ItemInventoryAssemblyRq itemAssemblyRq = new ItemInventoryAssemblyRq(this.maxversion);
                        itemAssemblyRq.ProcessItemInventoryAssemblyAddRequest(pItem);
                        itemInfo.itemType = ItemType.InventoryAssemblyItem;
                    }
                    else
                    {
                        InventoryItemsRq itemInvRq = new InventoryItemsRq(this.maxversion);
                        itemInvRq.ProcessItemInventoryAddRequest(pItem);
                        itemInfo.itemType = ItemType.InventoryItem;
                    }
                    break;

                case "3":
                case "11":
                    ItemInventoryAssemblyRq itemAssemRq = new ItemInventoryAssemblyRq(this.maxversion);
                    itemAssemRq.ProcessItemInventoryAssemblyAddRequest(pItem);
                    itemInfo.itemType = ItemType.InventoryAssemblyItem;
                
                    break;

                case "4":
                case "5":
                    ItemServiceRq itemServiceRq = new ItemServiceRq(this.maxversion);
                    itemServiceRq.ProcessItemServiceAddRequest(pItem);
                    itemInfo.itemType = ItemType.ServiceItem;
                    break;

                // An unknown class is logged and queues nothing, but the item is still recorded
                // below as NonItem.
                default:
                    itemInfo.itemType = ItemType.NonItem;
                    LoggerInstance.LogMessage(string.Format("###Error, Invaild item class"), MsgType.ERROR);
                    break;
            }

            // A second item with the same key is not recorded, though its request has already been
            // queued above.
            if (!DictItemIfo.ContainsKey(QBDTUtility.GetProperString(pItem.id.IDName, 31)))
                DictItemIfo.Add(QBDTUtility.GetProperString(pItem.id.IDName, 31), itemInfo);
          
        }
        
    }
}
