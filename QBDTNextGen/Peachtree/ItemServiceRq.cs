/*
 * Builds a service-item add request from a PAW_Item and places it on PeachtreeConversion.sdkRq.
 * GetSalesAndPurchase supplies prices, descriptions and account references, and ItemsRq creates
 * one instance per service item.
 */
using System;
using System.Collections.Generic;
using PeachTreeNextGen;
using QBDTNextGen.schema;
using QBDTNextGen.QBDTRequestCreator;

namespace QBDTNextGen.Peachtree
{
    class ItemServiceRq
    {
        /// <summary>
        /// Own static counter, shared by instances of this class only.
        /// </summary>
        static uint reqID = 0;
        private List<ItemServiceAddRq> itemServiceList;
        private String maxversion = "";

        public ItemServiceRq( String maxver)
        {
            this.maxversion = maxver;
            itemServiceList = new List<ItemServiceAddRq>();
        }

        public void CreateItemServiceAddRq(PAW_Item pItem)
        {
            ItemServiceAddRq itemServiceAddRq = new ItemServiceAddRq();
            itemServiceAddRq.reqId = reqID++;
            itemServiceAddRq.itemServiceAdd = new ItemNonInventoryAdd();
            // The name passes through GetProperString with a limit of 31; unlike other-charge
            // names, colons are kept.
            itemServiceAddRq.itemServiceAdd.name = QBDTUtility.GetProperString(pItem.id.IDName, 31);
            itemServiceAddRq.itemServiceAdd.isActive = true;
            itemServiceAddRq.itemServiceAdd.salAndPur = ItemNonInventoryRq.GetSalesAndPurchase(pItem, maxversion);

            PeachtreeConversion.sdkRq.AddDataToRequestQueue<ItemServiceAddRq >(itemServiceAddRq);
        }

        public void ProcessItemServiceAddRequest(PAW_Item pItem)
        {
            this.CreateItemServiceAddRq(pItem);
        }
    }
}
