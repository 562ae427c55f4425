/*
 * Creates QuickBooks data extension add requests for Peachtree values. CreateDataExtAddRq first
 * has DataExtDefRq process the field's definition and then queues the value on the shared
 * PeachtreeConversion.sdkRq. PushDataExt posts whatever the static dataExtAddrqList holds as one
 * XML batch.
 */
using System.Collections.Generic;
using QBDTNextGen.QBDTRequestCreator;
using QBDTNextGen.schema;
using System.Collections.Concurrent;

namespace QBDTNextGen.Peachtree
{
    class DataExtRq
    {
        private string maxversion = "";

        /// <summary>
        /// Static, so GetReqId reports the last ID used by any instance; it reads 0 until the first
        /// request.
        /// </summary>
        static uint reqID = 0;

        static List<DataExtAddRq> dataExtAddrqList = new List<DataExtAddRq>();

        public DataExtRq(string maxver)
        {
            maxversion = maxver;
        }

        public uint GetReqId
        {
            get { return reqID; }
        }

        /// <summary>
        /// Advances the counter before using it, so the first request gets ID 1. Owner ID "0" is
        /// used for both the definition and the value. The name, list object and value go through
        /// GetProperString with limits of 31, 159 and 30.
        /// </summary>
        public void CreateDataExtAddRq(string listObjname, string dataExtName, string listDataExtType, string dataExtValue)
        {
            DataExtDefRq dataExtDefReq = new DataExtDefRq(PeachtreeConversion.qbXMLMaxVer);
            dataExtDefReq.ProcessDataExtDef("0", dataExtName, listDataExtType);
            reqID++;
            DataExtAddRq dataExtAddReq = new DataExtAddRq();
            dataExtAddReq.reqId = reqID;
            dataExtAddReq.dextAdd = new DataExtAdd();
            dataExtAddReq.dextAdd.owid = "0";
            dataExtAddReq.dextAdd.dextname = QBDTUtility.GetProperString(dataExtName, 31);
            if (!QBDTUtility.isStrNullOrEmpty(listObjname))
            {
                dataExtAddReq.dextAdd.listObjRef = new TypeRef();
                dataExtAddReq.dextAdd.listObjRef.fname = QBDTUtility.GetProperString(listObjname, 159);
            }
            if (!QBDTUtility.isStrNullOrEmpty(listDataExtType))
            {
                dataExtAddReq.dextAdd.lDataExtType = listDataExtType;
            }
            dataExtAddReq.dextAdd.dataExtVal = QBDTUtility.GetProperString(dataExtValue, 30);
            PeachtreeConversion.sdkRq.AddDataToRequestQueue<DataExtAddRq>(dataExtAddReq);
        }

        /// <summary>
        /// Sends only when the list holds items and XML was produced, then replaces the list with a
        /// new empty one.
        /// </summary>
        public void PushDataExt()
        {
            if (dataExtAddrqList != null)
            {
                if (dataExtAddrqList.Count > 0)
                {
                    string strReqXML = SdkRequestCreator.GetXMLRequest<QBDTNextGen.schema.DataExtAddRq>(this.maxversion, dataExtAddrqList);
                    if (!QBDTUtility.isStrNullOrEmpty(strReqXML))
                    {
                        PeachtreeConversion.qbReqProcessor.SendRequestToQB("DataExtAddRq", strReqXML);
                        dataExtAddrqList = new List<DataExtAddRq>();
                    }
                }
            }
        }
    }
}
