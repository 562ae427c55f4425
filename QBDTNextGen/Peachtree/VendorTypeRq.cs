/*
 * Creates and sends vendor type add requests one name at a time. ProcessVendorType builds a
 * request into the instance list and turns it into XML with GetXMLRequest for maxversion. It sends
 * that XML directly under "VendorTypeAddRs", then drops the list, so each call sends at most one
 * type. Names are not checked for duplicates here.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Xml.Serialization;
using PeachTreeNextGen;
using QBDTNextGen.schema;
using Utilities;

namespace QBDTNextGen.Peachtree
{
    class VendorTypeRq
	{
        const int VENTYPE_NAME_MAX_LENGTH = 41;

        static uint reqID;
		List<VendorTypeAddRq> venTypeAddRqList;
        string maxversion = "";
        public VendorTypeRq(string maxver)
        { maxversion = maxver; }

	    public void CreateVendorTypeRq(string vname)
	    {
		    if (!QBDTUtility.isStrNullOrEmpty(vname))
		    {
		        VendorTypeAddRq venTypeAddrq = new VendorTypeAddRq();
                venTypeAddrq.reqId = reqID++;
			    venTypeAddrq.vendorTypeAdd = new NameAndIsActive();
                // Names longer than 41 characters are cut, so a 50-character name keeps its first
                // 41.
                venTypeAddrq.vendorTypeAdd.name = vname.Length > VENTYPE_NAME_MAX_LENGTH ? vname.Substring(0,VENTYPE_NAME_MAX_LENGTH) : vname;
			    venTypeAddrq.vendorTypeAdd.isActive = true;
		        // The list is created on first use and is null again after each ProcessVendorType.
		        if (venTypeAddRqList == null)
		        {
			        venTypeAddRqList =  new List<VendorTypeAddRq>();
		        }
		        venTypeAddRqList.Add(venTypeAddrq);
        	}
	    }
		
	    public void ProcessVendorType(string vname)
	        {
                CreateVendorTypeRq(vname);

	            String request = QBDTNextGen.QBDTRequestCreator.SdkRequestCreator.GetXMLRequest<QBDTNextGen.schema.VendorTypeAddRq>(maxversion, venTypeAddRqList);
	            // An empty name leaves the list null. Sending happens only when GetXMLRequest
	            // returns a non-null string.
	            if (request != null)
	            {
	                PeachtreeConversion.qbReqProcessor.SendRequestToQB("VendorTypeAddRs", request);
	            }
                if (venTypeAddRqList != null)
                {
                    venTypeAddRqList.Clear();
                }
                venTypeAddRqList = null;
	        }
	}
}
