/*
 * Builds one ItemInventoryAdd request from a QuickBooks Online item and sends it at once.
 * ProcessItemInventoryAddRequest calls CreateItemInventoryAddRq to add the request to
 * itemInvAddList. It then passes the list to a new SdkRequestCreator for
 * ConversionMgr.qbReqProcessor.ProcessRequest, and finally drops both the list and the DataExtRq.
 */
using System.Collections.Generic;
using QBDTNextGen.schema;
using QBDTNextGen.Peachtree;
using schemaItems = QBO.schema.Items;
using QBDTNextGen;
using schemaItemInventoryAddRq = QBDTNextGen.schema.ItemInventoryAddRq;
using schemaItemInventoryAdd = QBDTNextGen.schema.ItemInventoryAdd;
using schemaTypeRef = QBDTNextGen.schema.TypeRef;
using QBDTNextGen.QBDTRequestCreator;
namespace QBDTNextGen.QBODst
{
    class QBOInventoryItemsRq
    {
        private string xmlver;
        /// <summary>
        /// Static and starting at 0, so request ids keep rising across instances.
        /// </summary>
        private static uint reqID;
        private List<ItemInventoryAddRq> itemInvAddList;
        private QBDTNextGen.Peachtree.DataExtRq dextrq;

        public QBOInventoryItemsRq(string maxver)
        {
            xmlver = maxver;
            itemInvAddList = new List<schemaItemInventoryAddRq>();
            dextrq = new DataExtRq( maxver ) ;
        }

        private void CreateItemInventoryAddRq(schemaItems pItem)
        {
            ItemInventoryAddRq itemInvRq = new ItemInventoryAddRq();
            itemInvRq.reqId = reqID++;
            itemInvRq.itemInvAdd = new ItemInventoryAdd();

            // The name goes through GetProperString with 31, and both descriptions with 4095.
            itemInvRq.itemInvAdd.name = QBDTUtility.GetProperString(pItem.Name,31);
            itemInvRq.itemInvAdd.isActive = true;
            itemInvRq.itemInvAdd.salDesc = QBDTUtility.GetProperString(pItem.SalesDescription, 4095);
            itemInvRq.itemInvAdd.salPrice = pItem.SalesPrice;

            // A SalesAccountID of 0 or below leaves the income account reference unset; otherwise
            // the name that QBOAccountsRq recorded for that id is used.
            if (pItem.SalesAccountID > 0)
            {
                itemInvRq.itemInvAdd.incAccRef = new schemaTypeRef();
                itemInvRq.itemInvAdd.incAccRef.fname = QBOAccountsRq.GetQBDTAccountName(pItem.SalesAccountID);
            }

            itemInvRq.itemInvAdd.purdesc = QBDTUtility.GetProperString(pItem.PurchaseDescription, 4095);
            itemInvRq.itemInvAdd.purCost = pItem.PurchasePrice;

            itemInvAddList.Add(itemInvRq);
        }

        public void ProcessItemInventoryAddRequest(schemaItems pItem)
        {
            CreateItemInventoryAddRq(pItem);

            if (itemInvAddList != null && itemInvAddList.Count > 0)
            {
                SdkRequestCreator sdkrqcustven = new SdkRequestCreator(xmlver);
                sdkrqcustven.AddDataToRequestQueue<ItemInventoryAddRq>(itemInvAddList);
                ConversionMgr.qbReqProcessor.ProcessRequest(sdkrqcustven, "ItemInventoryAddRs");
                itemInvAddList.Clear();
                itemInvAddList = null;
            }
            dextrq = null; 
        }
    }
}
