/*
 * Builds an inventory assembly item add request from a source item and places it in the shared
 * PeachtreeConversion.sdkRq for later sending. Item fields map onto the request, account ids are
 * resolved to names through AccountsRq, and each component becomes an assembly line.
 */
using System.Collections.Generic;
using PeachTreeNextGen;
using QBDTNextGen.schema;

namespace QBDTNextGen.Peachtree
{
    class ItemInventoryAssemblyRq
    {
        /// <summary>
        /// Static counter starting at 0 and shared by all instances. Each request takes the current
        /// value and then increments it.
        /// </summary>
        private static uint reqID = 0;
        private string maxversion = "";

        public ItemInventoryAssemblyRq(string xmlver)
        {
            maxversion = xmlver;
        }

        public void CreateItemInventoryAssemblyAddRq(PAW_Item pItem)
        {
            ItemInventoryAssemblyAddRq ItemInvAssemAddRq = new ItemInventoryAssemblyAddRq();
            ItemInvAssemAddRq.reqId = reqID++;
            ItemInvAssemAddRq.itemInvAssAdd = new ItemInventoryAssemblyAdd();
            // The name, description, price and purchase cost are copied from the item. The name
            // goes through GetProperString with 31, and the sale price is read from price level
            // "1".
            ItemInvAssemAddRq.itemInvAssAdd.name = QBDTUtility.GetProperString(pItem.id.IDName, 31);
            ItemInvAssemAddRq.itemInvAssAdd.isActive = true;
            ItemInvAssemAddRq.itemInvAssAdd.salDesc = pItem.descriptionFor_Sales;
            ItemInvAssemAddRq.itemInvAssAdd.salPrice = ItemNonInventoryRq.GetSalePrice(pItem.sales_Prices, "1");
            // Each account ref is set only when the item's account id is present. The id is then
            // translated with AccountsRq.GetQBAccountName.
            if ((pItem.GL_Sales_Account != null) && !QBDTUtility.isStrNullOrEmpty(pItem.GL_Sales_Account.IDName))
            {
                ItemInvAssemAddRq.itemInvAssAdd.incAccRef = new TypeRef();
                ItemInvAssemAddRq.itemInvAssAdd.incAccRef.fname = AccountsRq.GetQBAccountName(pItem.GL_Sales_Account.IDName);
            }

            if (!QBDTUtility.isStrNullOrEmpty(pItem.descriptonFor_Purchase))
            {
                ItemInvAssemAddRq.itemInvAssAdd.purdesc = pItem.descriptonFor_Purchase;
            }
            ItemInvAssemAddRq.itemInvAssAdd.purCost = pItem.Last_Unit_Cost;
            if ((pItem.GL_COGSSalary_Acct != null) && !QBDTUtility.isStrNullOrEmpty(pItem.GL_COGSSalary_Acct.IDName))
            {
                ItemInvAssemAddRq.itemInvAssAdd.cogsAccRef = new TypeRef();
                ItemInvAssemAddRq.itemInvAssAdd.cogsAccRef.fname = AccountsRq.GetQBAccountName(pItem.GL_COGSSalary_Acct.IDName);
            }
            if ((pItem.GL_Inventory_Account != null) && !QBDTUtility.isStrNullOrEmpty(pItem.GL_Inventory_Account.IDName))
            {
                ItemInvAssemAddRq.itemInvAssAdd.assAccRef = new TypeRef();
                ItemInvAssemAddRq.itemInvAssAdd.assAccRef.fname = AccountsRq.GetQBAccountName(pItem.GL_Inventory_Account.IDName);
            }
            ItemInvAssemAddRq.itemInvAssAdd.recPoint = null;
            // Component lines are built only when the item reports components and the component
            // list is not null. Otherwise the request has no assembly lines.
            if (pItem.Number_of_Components > 0 && pItem.components != null && pItem.components.component != null)
            {
                ItemInvAssemAddRq.itemInvAssAdd.itemInvAssLine = new List<ItemInventoryAssemblyLine>();
                ItemInventoryAssemblyLine invAss = null;
                foreach (Component comp in pItem.components.component)
                {
                    invAss = new ItemInventoryAssemblyLine();
                    if (comp.componentId != null)
                    {
                        // A component without an id still produces a line, but one with no item
                        // reference.
                        invAss.itemInvRef = new TypeRef();
                        invAss.itemInvRef.fname = QBDTUtility.GetProperString(comp.componentId.id, 31);
                    }

                    // Component quantities are rounded to five decimals.
                    invAss.quantity = decimal.Round(comp.Qty_Needed, 5);

                    ItemInvAssemAddRq.itemInvAssAdd.itemInvAssLine.Add(invAss);
                }
            }

            PeachtreeConversion.sdkRq.AddDataToRequestQueue<ItemInventoryAssemblyAddRq>(ItemInvAssemAddRq);
        }

        /// <summary>
        /// Only builds and queues the request. Sending happens wherever the shared queue is
        /// processed.
        /// </summary>
        public void ProcessItemInventoryAssemblyAddRequest(PAW_Item pItem)
        {
            CreateItemInventoryAssemblyAddRq(pItem);
        }
    }
}
