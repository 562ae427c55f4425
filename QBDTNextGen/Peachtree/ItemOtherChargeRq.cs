/*
 * Builds other-charge item add requests and places them on PeachtreeConversion.sdkRq, using the
 * shared GetSalesAndPurchase for prices, descriptions and accounts. A static list of ID names,
 * shared by every instance, lets ProcessItemOtherChargeAddRequest skip IDs already handled. As a
 * result each distinct ID yields at most one request per run, however many instances ItemsRq
 * creates.
 */
using System;
using System.Collections.Generic;

using PeachTreeNextGen;
using QBDTNextGen.schema;
using QBDTNextGen.QBDTRequestCreator;

namespace QBDTNextGen.Peachtree
{
    class ItemOtherChargeRq
    {
        static uint reqID = 0;
        /// <summary>
        /// Holds raw ID names as given, not the 31-character names. List.Contains compares them
        /// exactly and case-sensitively.
        /// </summary>
        private static List<String> itemOtherChangeList = new List<string>();
        private String maxversion = "";

        public ItemOtherChargeRq( String maxver)
        {
            this.maxversion = maxver;
        }

        private void CreateItemOtherChargeAddRq(PAW_Item pItem)
        {
            ItemOtherChargeAddRq itemOhterChgAdd = new ItemOtherChargeAddRq();
            itemOhterChgAdd.reqId = reqID++;
            itemOhterChgAdd.itemOtherChargeAdd = new ItemNonInventoryAdd();
            itemOhterChgAdd.itemOtherChargeAdd.name = QBDTUtility.GetProperString(pItem.id.IDName, 31);
            // Colons in the name become spaces. If the name were null, Replace would throw and the
            // empty catch would leave the name null and carry on.
            try
            {
                itemOhterChgAdd.itemOtherChargeAdd.name = itemOhterChgAdd.itemOtherChargeAdd.name.Replace(":", " ");
            }
            catch (Exception ) {
                }
            itemOhterChgAdd.itemOtherChargeAdd.isActive = true;
            itemOhterChgAdd.itemOtherChargeAdd.salAndPur = ItemNonInventoryRq.GetSalesAndPurchase(pItem, maxversion);

            // Each missing reference gets a fresh TypeRef with the default expense or income
            // account name.
            if (itemOhterChgAdd.itemOtherChargeAdd.salAndPur.expAccRef == null)
            {
                itemOhterChgAdd.itemOtherChargeAdd.salAndPur.expAccRef = new TypeRef();
                itemOhterChgAdd.itemOtherChargeAdd.salAndPur.expAccRef.fname = QBDTUtility.defaultExpense();
            }
            if (itemOhterChgAdd.itemOtherChargeAdd.salAndPur.incAccRef == null)
            {
                itemOhterChgAdd.itemOtherChargeAdd.salAndPur.incAccRef = new TypeRef();
                itemOhterChgAdd.itemOtherChargeAdd.salAndPur.incAccRef.fname = QBDTUtility.defaultIncome();
            }
            PeachtreeConversion.sdkRq.AddDataToRequestQueue<ItemOtherChargeAddRq >(itemOhterChgAdd);
            // Recorded only after the request is queued, and under the untruncated ID name.
            itemOtherChangeList.Add(pItem.id.IDName);
        }

        public void ProcessItemOtherChargeAddRequest(PAW_Item pItem)
        {
            // Does nothing for a null id, an empty ID name, or an ID already in the list.
            if (pItem.id != null && !QBDTUtility.isStrNullOrEmpty(pItem.id.IDName) && !itemOtherChangeList.Contains(pItem.id.IDName))
            {
                this.CreateItemOtherChargeAddRq(pItem);
            }
        }
    }
}
