/*
 * Queues QuickBooks customer type add requests on the shared PeachtreeConversion.sdkRq, one for
 * each non-empty type name, numbered from a static counter that starts at 0.
 */
using System;
using System.Collections.Generic;
using QBDTNextGen.QBDTRequestCreator;
using QBDTNextGen.schema;
using PeachTreeNextGen;

namespace QBDTNextGen.Peachtree
{
    class CustomerTypeRq
    {
        static uint reqID = 0;
        private List<QBDTNextGen.schema.CustomerTypeAddRq> custTypeAddRqList;
        private string maxversion = "";

        public CustomerTypeRq(string maxver)
        {
            maxversion = maxver;
            custTypeAddRqList = new List<QBDTNextGen.schema.CustomerTypeAddRq>();
        }

        /// <summary>
        /// Returns false and queues nothing for a null or empty name. A name longer than 41
        /// characters keeps its first 41, so a 50-character type is cut to 41. The counter advances
        /// only after a request has been queued.
        /// </summary>
        public bool CreateCustomerTypeAddRq(string custType)
        {
            bool bstatus = false;
            if (!String.IsNullOrEmpty(custType))
            {
                QBDTNextGen.schema.CustomerTypeAddRq CustTypeAdd = new QBDTNextGen.schema.CustomerTypeAddRq();

                CustTypeAdd.reqId = reqID;
                CustTypeAdd.customerTypeAdd = new NameAndIsActive();

                CustTypeAdd.customerTypeAdd.name = (custType.Length > 41) ? custType.Substring(0, 41) : custType;
                CustTypeAdd.customerTypeAdd.isActive = true;
                PeachtreeConversion.sdkRq.AddDataToRequestQueue<QBDTNextGen.schema.CustomerTypeAddRq>(CustTypeAdd);
                reqID++;
                bstatus = true;
            }
            return bstatus;
        }
    }
}
