/*
 * Creates ship methods in the company file by name, each name at most once per run. A static name
 * list, shared by all instances, records every name queued, so a later call with the same name
 * queues and sends nothing. ProcessShipMethod queues and pushes at once. After a push the
 * instance's list is null, and QBOPurchaseOrderRq makes a new instance for each use.
 */
using System.Collections.Generic;
using QBO.schema;
using QBDTNextGen.QBDTRequestCreator;
using QBDTNextGen.schema;

namespace QBDTNextGen.QBODst
{
    /// <summary>
    /// Class to Create ShipMethod in QBDT.
    /// </summary>
    class QBOShipmethod
    {
        private uint reqID;

        /// <summary>
        /// List.Contains uses ordinal string equality, so names differing only in case count as
        /// different.
        /// </summary>
        private static List<string> shipMehtodNameList = new List<string>();
        private List<ShipMethoAdddRq> shipmethodRqList;

        private string maxversion = "";

        public QBOShipmethod(string maxver)
        {
            this.maxversion = maxver;
            shipmethodRqList = new List<ShipMethoAdddRq>();
        }

        /// <summary>
        /// Create and Collect ShipMethodAddRq
        /// </summary>
        /// <param name="shipmethod">Holds the shipmethod name</param>
        /// <returns></returns>
        private bool CreateShipMethodAddRq(string shipmethod)
        {
            bool isShipMethodAdded = false;
            // Null or empty names are skipped and the method returns false.
            if (!string.IsNullOrEmpty(shipmethod) && !shipMehtodNameList.Contains(shipmethod))
            {            
                ShipMethoAdddRq shpMethodRq = new ShipMethoAdddRq();
                shpMethodRq.reqId = this.reqID;
                shpMethodRq.shpMetAdd = new NameAndIsActive();
                shpMethodRq.shpMetAdd.name = shipmethod;
                shpMethodRq.shpMetAdd.isActive = true;
                this.reqID++;
                shipmethodRqList.Add(shpMethodRq);
                // The name is recorded when queued, before the push.
                shipMehtodNameList.Add(shipmethod);
                isShipMethodAdded = true;
            }
            return isShipMethodAdded;
        }

        /// <summary>
        /// Create and push ShipMethodAdd request.
        /// </summary>
        private void PushtoQBDT()
        {
            // With nothing queued, no request is sent.
            if (shipmethodRqList != null && shipmethodRqList.Count > 0)
            {
                SdkRequestCreator srcreator = new SdkRequestCreator(maxversion);
                srcreator.AddDataToRequestQueue(shipmethodRqList);
                ConversionMgr.qbReqProcessor.ProcessRequest(srcreator, "ShipMethodAddRs");

                shipmethodRqList.Clear();
                shipmethodRqList = null;
            }
        }

        /// <summary>
        /// Call from Txheader to Create ShipMehod Request and push to QBDT
        /// </summary>
        /// <param name="shmethod">Holds the shipMehtod name</param>
        public void ProcessShipMethod(string shmethod)
        {
            CreateShipMethodAddRq(shmethod);
            PushtoQBDT();
        }
    }
}
