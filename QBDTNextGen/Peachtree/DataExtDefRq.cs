using System;
using System.Collections.Generic;
using QBDTNextGen.QBDTRequestCreator;
using QBDTNextGen.schema;
using System.Collections.Concurrent;

namespace QBDTNextGen.Peachtree
{
    /// <summary>
    /// Queues data extension definitions, skipping a field name already defined for the same object
    /// type during this run.
    /// </summary>
    class DataExtDefRq
    {
        private string maxversion = "";

        /// <summary>
        /// Keyed by object type, so the same field name under two types is defined twice.
        /// </summary>
        static Dictionary<string, List<string>> DictOfDataExtDef = new Dictionary<string, List<string>>();

        static uint reqID = 0;
        public DataExtDefRq(string maxver)
        {
            maxversion = maxver;
        }

        public uint GetReqId
        {
            get { return reqID; }
        }

        public void CreateDataExtDefAddRq(string ownerId, string customField, string type)
        {

            // Stays true unless the field is already recorded for this type. Only then is a
            // definition request queued.
            bool isCustFieldRepeated = true;

            if (DictOfDataExtDef.ContainsKey(type))
            {
                foreach (string customName in DictOfDataExtDef[type])
                {
                    // string.Compare is case-sensitive, so "Color" and "color" count as different
                    // fields.
                    if (string.Compare(customName, customField) == 0)
                    {
                        isCustFieldRepeated=false;
                        break;
                    }
                }
            }

            if (isCustFieldRepeated)
            {
                // Incremented before use, so the first id is 1 and GetReqId returns the last id
                // used.
                reqID++;
                DataExtDefAddRq dataExtDefAddReq = new DataExtDefAddRq();
                dataExtDefAddReq.reqId = reqID;
                dataExtDefAddReq.dextDefAdd = new DataExtDefAdd();
                dataExtDefAddReq.dextDefAdd.owid = ownerId;
                dataExtDefAddReq.dextDefAdd.dextname = customField;
                // Every custom field is defined as a string type, whatever its source type.
                dataExtDefAddReq.dextDefAdd.dtype = "STR255TYPE";
                dataExtDefAddReq.dextDefAdd.assToObject = type;
                PeachtreeConversion.sdkRq.AddDataToRequestQueue<DataExtDefAddRq>(dataExtDefAddReq);

                try
                {
                    if (DictOfDataExtDef.ContainsKey(type))
                    {
                        DictOfDataExtDef[type].Add(customField);
                    }
                    else
                    {
                        List<string> lstName = new List<string>();
                        lstName.Add(customField);
                        DictOfDataExtDef.Add(type, lstName);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public void ProcessDataExtDef(string ownerId, string customField, string type)
        {
            CreateDataExtDefAddRq(ownerId, customField, type);
        }
    }

}
