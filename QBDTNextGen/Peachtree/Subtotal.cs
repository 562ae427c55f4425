/*
 * Builds one request that adds an active subtotal item named "subtotal" with the description
 * "Subtotal". It places that request on the shared request queue held statically by
 * PeachtreeConversion.
 */
using QBDTNextGen.schema;

namespace QBDTNextGen.Peachtree
{
    internal class Subtotal
    {
        private string xmlver;

        public Subtotal(string ver)
        {
            xmlver = ver;
        }

        public void ProcessSubtotalAccountRq()
        {
            ItemSubtotalAddRq itemSubtotalAddRq = new ItemSubtotalAddRq();
            itemSubtotalAddRq.reqId = 0;
            itemSubtotalAddRq.itemSubAdd = new ItemSubtotalAdd();
            itemSubtotalAddRq.itemSubAdd.isActive = true;
            itemSubtotalAddRq.itemSubAdd.itemDesc = "Subtotal";
            itemSubtotalAddRq.itemSubAdd.name = "subtotal";
            // This method only queues the request. Nothing here sends it.
            PeachtreeConversion.sdkRq.AddDataToRequestQueue(itemSubtotalAddRq);
        }
    }
}
