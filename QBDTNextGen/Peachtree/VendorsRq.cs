/*
 * Converts source vendor records into VendorAdd requests, along with the terms, vendor-type and
 * custom-field requests they rely on, and later turns vendors recorded as inactive into VendorMod
 * requests. ProcessVendorAddRequest handles one vendor: it queues the supporting requests, then
 * CreateVendorAddRequest builds the add request and records its request ID against the source ID
 * in static maps. The reqID counter, VendorList and the ID map are static, so every instance and
 * subclass shares them. GetVendorQBName and ProcessInactiveVendors only give results after the add
 * requests have been sent and their responses recorded under those IDs.
 */
using QBDTNextGen.schema;
using QBDTNextGen.QBDTRequestCreator;

namespace QBDTNextGen.Peachtree
{
    using System.Collections.Generic;

    using PeachTreeNextGen;

    class VendorsRq
    {
        /// <summary>
        /// Shared, ever-increasing ID given to each VendorAdd request, including those built by
        /// subclasses; the same number is later used to find the matching add response.
        /// </summary>
        protected static uint reqID = 0;
        
        protected DataExtRq dataext;

        protected List<VendorAddRq> venlist;
        protected List<VendorModRq> venModList;

        /// <summary>
        /// Vendors keyed by ID whose add was sent as active but which are recorded with isActive
        /// false; ProcessInactiveVendors walks this to build modify requests.
        /// </summary>
        public static Dictionary<string, QBCustVenEmp> VendorList = new Dictionary<string, QBCustVenEmp>();

        /// <summary>
        /// Maps a source vendor ID to the request ID of its add request; the first request for an
        /// ID wins and later duplicates are not recorded.
        /// </summary>
        private static Dictionary<string, uint> ptDictVen = new Dictionary<string, uint>();

        /// <summary>
        /// Vendor types already requested, so each distinct type gets one VendorType request per
        /// run, across all instances.
        /// </summary>
        public static List<string> vendorTypeList = new List<string>();      

        private bool isImpPush;
        
        /// <summary>
        /// When true, each vendor's add request is sent right away instead of waiting in the shared
        /// queue.
        /// </summary>
        public bool PushImp { get { return isImpPush; } set { isImpPush = value; } }

        #region properties 
        protected string maxversion = "";
        
        #endregion 

        public VendorsRq(string maxver)
        {
            this.maxversion = maxver;
            this.dataext = new DataExtRq(maxversion);
        }
        #region PT Conversion 

        /// <summary>
        /// Creates the address object only once some field has text, so it returns null when padd
        /// is null or the name and every field are empty. The vendor name takes addr1, which pushes
        /// the street lines to addr2 and addr3. padd must be a RemitToAddress at run time,
        /// otherwise the casts throw InvalidCastException.
        /// </summary>
        private QBDTNextGen.schema.Address GetVendorAddress(string pVenName, PeachTreeNextGen.Address padd)
        {
            QBDTNextGen.schema.Address venAddres = null;

            if (null != padd)
            {
                if (!QBDTUtility.isStrNullOrEmpty(pVenName))
                {
                    if (venAddres == null)
                    {
                        venAddres = new QBDTNextGen.schema.Address();
                    }

                    venAddres.addr1 = pVenName;  // addr1 = name
                }

                if (!QBDTUtility.isStrNullOrEmpty(((RemitToAddress)padd).Line1))
                {
                    if (venAddres == null)
                    {
                        venAddres = new QBDTNextGen.schema.Address();
                    }

                    venAddres.addr2 = ((RemitToAddress)padd).Line1;
                }

                if (!QBDTUtility.isStrNullOrEmpty(((RemitToAddress)padd).Line2))
                {
                    if (venAddres == null)
                    {
                        venAddres = new QBDTNextGen.schema.Address();
                    }

                    venAddres.addr3 = ((RemitToAddress)padd).Line2;
                }

                if (!QBDTUtility.isStrNullOrEmpty(((RemitToAddress)padd).City))
                {
                    if (venAddres == null)
                    {
                        venAddres = new QBDTNextGen.schema.Address();
                    }

                    venAddres.city = ((RemitToAddress)padd).City;
                }

                if (!QBDTUtility.isStrNullOrEmpty(((RemitToAddress)padd).State))
                {
                    if (venAddres == null)
                    {
                        venAddres = new QBDTNextGen.schema.Address();
                    }

                    venAddres.state = ((RemitToAddress)padd).State;
                }

                if (!QBDTUtility.isStrNullOrEmpty(((RemitToAddress)padd).Zip))
                {
                    if (venAddres == null)
                    {
                        venAddres = new QBDTNextGen.schema.Address();
                    }

                    venAddres.pcode = ((RemitToAddress)padd).Zip;
                }

                if (!QBDTUtility.isStrNullOrEmpty(padd.Country))
                {
                    if (venAddres == null)
                    {
                        venAddres = new QBDTNextGen.schema.Address();
                    }

                    venAddres.country = padd.Country;
                }
            }                        
                                  
            return venAddres;
        }   

        /// <summary>
        /// Builds one VendorAdd request and puts it on the shared request queue. A vendor with an
        /// empty name is skipped, with no request built and no ID used. The ID is taken before the
        /// maps are updated, so the maps and the queued request share the same number.
        /// </summary>
        private bool CreateVendorAddRequest(Vendor pVen)
        {
            bool status = false;

            if (QBDTUtility.isStrNullOrEmpty(pVen.Name))
            {
                return status;
            }
            
            VendorAddRq venadd = new VendorAddRq();
            venadd.venAdd = new VendorAdd();
            venadd.reqId = reqID++;

            // removing special characters
            string pattern = @"[^a-zA-Z0-9!@#$%^&*()/;""',.\  ]";            
            pVen.Name = System.Text.RegularExpressions.Regex.Replace(pVen.Name, pattern, "");

            var uniqueNameAndLength = QBDTUtility.GetUniqueName(pVen.Name);  
            venadd.venAdd.name = uniqueNameAndLength.Key;
            venadd.venAdd.isActive = true;

            // Only inactive vendors are stored here; the add is still sent as active, and
            // ProcessInactiveVendors later issues the change using the stored request ID. A
            // repeated ID is logged and not stored again.
            if (pVen.isInactive)
            {
                QBCustVenEmp pVenDat = new QBCustVenEmp();
                pVenDat.Id = pVen.Id.IDName;
                pVenDat.isActive = !pVen.isInactive;
                pVenDat.pname = pVen.Name;
                pVenDat.qbname = venadd.venAdd.name;
                pVenDat.reqId = (int)venadd.reqId;

                if (!VendorList.ContainsKey(pVenDat.Id))
                {
                    VendorList.Add(pVenDat.Id, pVenDat);
                }
                else
                {
                    Utilities.Logger.LoggerInstance.LogMessage(string.Format("vendor id exist in dictionary {0} name {1}\n", pVenDat.Id, pVenDat.pname), Utilities.Logger.MsgType.info);
                }                
            }

            if (!ptDictVen.ContainsKey(pVen.Id.IDName))
            {
                ptDictVen.Add(pVen.Id.IDName, venadd.reqId);
            }             

            if (null != pVen.Id)
            {
                venadd.venAdd.compname = pVen.Id.IDName;
            }
                        
            venadd.venAdd.nameOnCheck = pVen.Name;
            venadd.venAdd.venAddress = this.GetVendorAddress(pVen.Name, pVen.RemitToAddress);
            venadd.venAdd.ph = PTUtility.GetPhNumber(pVen.phoneNumbers, 0);
            venadd.venAdd.altPh = PTUtility.GetPhNumber(pVen.phoneNumbers, 1);
            venadd.venAdd.fax = QBDTUtility.GetProperString(pVen.faxNumber, 21);

            venadd.venAdd.email = QBDTUtility.GetProperString(pVen.emailAddress, 1023);
            if (!QBDTUtility.isStrNullOrEmpty(venadd.venAdd.email))
            {
                string patternEmail = @"[^a-zA-Z0-9@_.+\- ]";
                venadd.venAdd.email = System.Text.RegularExpressions.Regex.Replace(venadd.venAdd.email, patternEmail, "");
            }

            venadd.venAdd.contact = QBDTUtility.GetProperString(pVen.contactName, 41);

            venadd.venAdd.nameOnCheck = pVen.Name;
            venadd.venAdd.accnu = QBDTUtility.GetProperString(pVen.accountNumber, 99);

            if (!QBDTUtility.isStrNullOrEmpty(pVen.venType))
            {
                venadd.venAdd.venTypeRef = new TypeRef();
                venadd.venAdd.venTypeRef.fname = pVen.venType;
            }

            // dueDays is used as text, e.g. "30" gives the terms name "Net due in 30 days".
            if (!QBDTUtility.isStrNullOrEmpty(pVen.dueDays))
            {
                venadd.venAdd.termsRef = new TypeRef();
                venadd.venAdd.termsRef.fname = string.Format("Net due in {0} days", pVen.dueDays);
            }

            // default credit limit 0
            venadd.venAdd.creLimit = "0.00";

            // VenAdd.TaxIdent ATODataType, max length is 15
            if (!QBDTUtility.isStrNullOrEmpty(pVen.taxId_Num))
            {
                // Accepts only the shapes 123-45-6789, 12-3456789 or 123456789; any other value,
                // such as "12345-6789", leaves the tax ID unset rather than failing the request.
                System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"^(\d{3}-\d{2}-\d{4}|\d{2}-\d{7}|\d{9})$");
                if (reg.IsMatch(pVen.taxId_Num))
                {
                    venadd.venAdd.venTaxIdent = (pVen.taxId_Num.Length > 15) ? pVen.taxId_Num.Substring(0, 15) : pVen.taxId_Num;
                }
            }

            // Only the value 1 marks the vendor as 1099-eligible; any other value gives false.
            venadd.venAdd.isVenElg1099 = pVen.vendor1099Setting == 1 ? true : false;
            
            PeachtreeConversion.sdkRq.AddDataToRequestQueue<VendorAddRq>(venadd);

            // Custom fields are attached under the unique name assigned above, not the source
            // name.
            if (null != pVen.CustomFields)
            {
                ProcessCustomeFields(venadd.venAdd.name, pVen.CustomFields);
            }
            return status;
        }

        /// <summary>
        /// Creates one data extension add request for each custom field that has both a description
        /// and value text, passing the description, the "Vendor" type and the text; fields missing
        /// either are skipped.
        /// </summary>
        private void ProcessCustomeFields(string vendorName, CustomFields pCustFields)
        {
            foreach (CustomField thisCustFeild in pCustFields.customFieldList)
            {
                if (QBDTUtility.isStrNullOrEmpty(thisCustFeild.Description) == false && null != thisCustFeild.value && QBDTUtility.isStrNullOrEmpty(thisCustFeild.value.text) == false)
                {
                    dataext.CreateDataExtAddRq(vendorName, thisCustFeild.Description, "Vendor", thisCustFeild.value.text);
                }
            }
        }
                                   
        /// <summary>
        /// With PushImp set, anything already queued is sent first, and this vendor's requests are
        /// then sent on their own, so earlier requests reach the target before this one. Without
        /// it, the add stays in the shared queue for a later send.
        /// </summary>
        public void ProcessVendorAddRequest(Vendor pVendor)
        {                        
            if (this.PushImp)
            {
                // maintain order for unique name, imported customers needs to be processed first with all requests
                PeachtreeConversion.qbReqProcessor.ProcessRequest(PeachtreeConversion.sdkRq);
                PeachtreeConversion.sdkRq.NewRquest();
            }

            StandardTermsRq stdRq = new StandardTermsRq(maxversion);
            stdRq.ProcessStandardTerm(pVendor);

            if (!QBDTUtility.isStrNullOrEmpty(pVendor.venType) && !vendorTypeList.Contains(pVendor.venType))
            {
                vendorTypeList.Add(pVendor.venType);
                VendorTypeRq vendorTypeRq = new VendorTypeRq(maxversion);
                vendorTypeRq.ProcessVendorType(pVendor.venType);                
            }

            this.CreateVendorAddRequest(pVendor);

            if (this.PushImp)
            {
                PeachtreeConversion.qbReqProcessor.ProcessRequest(PeachtreeConversion.sdkRq, "VendorAddRs");
                PeachtreeConversion.sdkRq.NewRquest();
            }

            // Progress is counted by the shared reqID, so adds made by subclasses or for the
            // placeholder vendor also advance it.
            PeachtreeConversion.SendStatus("Vendor", reqID, pVendor.totalCount);
            PeachtreeConversion.UpdateProgressBar(pVendor.totalCount, reqID);
        }  
      
        /// <summary>
        /// Sends all collected modify requests as one XML request and then discards the list,
        /// whether or not the XML could be built, so a second call does nothing until
        /// ProcessInactiveVendors fills it again.
        /// </summary>
        private void PushInactiveAccounts()
        {
            if (null != this.venModList && this.venModList.Count > 0)
            {
                string request = QBDTNextGen.QBDTRequestCreator.SdkRequestCreator.GetXMLRequest<QBDTNextGen.schema.VendorModRq>(maxversion, this.venModList);
                if (null != request)
                {
                    PeachtreeConversion.SendStatus("Inacitve Vendor", (uint)venModList.Count, 0);
                    PeachtreeConversion.qbReqProcessor.SendRequestToQB("VendorModRs ", request);
                }

                this.venModList.Clear();
                this.venModList = null;
            }
        }

        /// <summary>
        /// Looks up the add response stored under the vendor's request ID; returns null for an ID
        /// that was never added.
        /// </summary>
        public static string GetVendorQBName(string vendorId)
        {
            string customerName = null;

            if (ptDictVen.ContainsKey(vendorId))
            {
                customerName = QBResponseDictionary.GetVendorFullName(ptDictVen[vendorId]);
            }

            return customerName;
        }

        /// <summary>
        /// Each inactive entry in VendorList is matched to its add response by request ID, and an
        /// entry with no recorded response is skipped. The modify requests are numbered from 1,
        /// apart from reqID, and each is built from the add response by
        /// AccountsRq.GetModifyRequest.
        /// </summary>
        public void ProcessInactiveVendors()
        {
            int reqNum = 1;

            var responses = QBResponseDictionary.GetlistResponseDictionary(QBRequestType.QBDT_VENDORADDRS);

            // preparing requests for inactive vendors 
            foreach (var vendor in VendorList)
            {
                if (!vendor.Value.isActive)
                {                    
                    QBResponse qbResp = null;

                    if (responses.TryGetValue((uint)vendor.Value.reqId, out qbResp))
                    {
                        if (null == this.venModList)
                        {
                            this.venModList = new List<VendorModRq>();
                        }

                        VendorModRq tempVenMod = new VendorModRq();
                        tempVenMod.reqId = (uint)reqNum++;
                        tempVenMod.venMod = AccountsRq.GetModifyRequest(qbResp);
                        this.venModList.Add(tempVenMod);
                    }                    
                }
            }

            this.PushInactiveAccounts();
        }
        #endregion

        /// <summary>
        /// Creates a placeholder vendor on the first call only, with 30-day terms and a VendorList
        /// entry marked inactive, so ProcessInactiveVendors also modifies it. It is sent at once
        /// through its own request creator instead of the shared queue. Later calls find "DummyVen"
        /// in the map and just return the name.
        /// </summary>
        public string GetTempVendor()
        {            
            string vendorId = "DummyVen";
            string vendorName = "Dummy Vendor";

            if (!ptDictVen.ContainsKey(vendorId))
            {
                StandardTermsRq stdRq = new StandardTermsRq(maxversion);
                stdRq.AddDefaultDueDay();
                VendorAddRq venadd = new VendorAddRq();
                venadd.venAdd = new VendorAdd();
                venadd.reqId = reqID++;
                venadd.venAdd.name = vendorName;
                venadd.venAdd.isActive = true;

                ptDictVen.Add(vendorId, venadd.reqId);

                venadd.venAdd.nameOnCheck = vendorName;

                venadd.venAdd.termsRef = new TypeRef();
                venadd.venAdd.termsRef.fname = string.Format("Net due in {0} days", 30);

                // default credit limit 0
                venadd.venAdd.creLimit = "0.00";

                QBCustVenEmp pVenDat = new QBCustVenEmp();
                pVenDat.pname = vendorId;
                pVenDat.qbname = venadd.venAdd.nameOnCheck;
                pVenDat.Id = vendorId;
                pVenDat.isActive = false;
                pVenDat.reqId = (int)venadd.reqId;
                VendorList.Add(vendorId, pVenDat);

                if (null == venlist)
                {
                    venlist = new List<VendorAddRq>();
                }

                venlist.Add(venadd);

                SdkRequestCreator reqCreator = new SdkRequestCreator(maxversion);
                reqCreator.AddDataToRequestQueue<VendorAddRq>(venlist);

                PeachtreeConversion.qbReqProcessor.ProcessRequest(reqCreator, "VendorAddRs");
                venlist.Clear();
                venlist = null;
            }

            return vendorName;
        }
    }
}
