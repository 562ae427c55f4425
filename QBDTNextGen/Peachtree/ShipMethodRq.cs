/*
 * Queues one ship-method add request for each distinct, non-empty method name. Duplicates are
 * dropped across the whole run by a static name list shared by all instances. The check uses
 * exact, case-sensitive string equality. The three ProcessShipMethod overloads take a ShipMethod,
 * a list of names or a single name, and all of them go through CreateShipMethodAddRq.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using System.Xml.Serialization;
using PeachTreeNextGen;
using QBDTNextGen.schema;

namespace QBDTNextGen.Peachtree
{
    class ShipMethodRq
    {
        static uint reqID = 0;
        string maxversion = "";
        public ShipMethodRq(string maxver)
        {
            maxversion = maxver;
        }
        static List<string> shipMehtodNameList = new List<string>();

        /// <summary>
        /// Returns true only the first time a name is seen. The request takes the current counter
        /// value before the counter is advanced, and the name is recorded after queuing.
        /// </summary>
        bool CreateShipMethodAddRq(ShipMethod sh)
        {
            bool flag = false;
            if (!QBDTUtility.isStrNullOrEmpty(sh.shippingMethod) && !shipMehtodNameList.Contains(sh.shippingMethod))
            {
                ShipMethoAdddRq shmethodRq = new ShipMethoAdddRq();
                shmethodRq.reqId = reqID;
                shmethodRq.shpMetAdd = new NameAndIsActive();
                shmethodRq.shpMetAdd.name = sh.shippingMethod;
                shmethodRq.shpMetAdd.isActive = true;

                reqID = reqID + 1;
                PeachtreeConversion.sdkRq.AddDataToRequestQueue<QBDTNextGen.schema.ShipMethoAdddRq>(shmethodRq);
                shipMehtodNameList.Add(sh.shippingMethod);
                flag = true;
            }
            return flag;
        }

        public void ProcessShipMethod(ShipMethod shmethod)
        {
            CreateShipMethodAddRq(shmethod);
        }

        public void ProcessShipMethod(List<string> shlist)
        {
            // A name repeated within the list is queued once, because CreateShipMethodAddRq
            // records each name it adds.
            foreach (string sh in shlist)
            {
                if (!shipMehtodNameList.Contains(sh))
                {
                    ShipMethod shmethod = new ShipMethod();
                    shmethod.shippingMethod = sh;
                    CreateShipMethodAddRq(shmethod);
                }
            }
        }

        public void ProcessShipMethod(string shipvia)
        {
            if (!shipMehtodNameList.Contains(shipvia))
            {
                ShipMethod shmethod = new ShipMethod();
                shmethod.shippingMethod = shipvia;
                CreateShipMethodAddRq(shmethod);
            }
        }
    }
}
