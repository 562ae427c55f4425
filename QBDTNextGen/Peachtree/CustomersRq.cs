/*
 * Builds customer add requests for the target company file from PAW_Customer records, and later
 * deactivates the inactive ones. ProcessCustomer first runs standard-term processing and queues
 * any new customer type, then CreateCustomerAddRq maps names, addresses, phones, terms, job type
 * and custom fields into a CustomerAddRq placed on the shared request queue. Static state is
 * shared by every instance and by subclasses: the reqID counter, the map from source id to request
 * id used by GetCustomerQBName, the customer-type list, and CustomerList of customers to
 * deactivate. Every customer is added as active. ProcessInactiveAccounts runs afterward, finds
 * each listed customer's recorded add response and sends one batch of modify requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QBDTNextGen.schema;
using PeachTreeNextGen;
using static Utilities.Logger;
using QBDTNextGen.QBDTRequestCreator;
using Address = QBDTNextGen.schema.Address;

namespace QBDTNextGen.Peachtree
{
    class CustomersRq
    {
        /// <summary>
        /// Created per instance for the given version; each customer's custom fields become
        /// data-extension requests through it.
        /// </summary>
        DataExtRq dataext;
        /// <summary>
        /// Static, so the counter continues across instances and subclasses; each add request takes
        /// the current value, and it also serves as the done count for progress reporting.
        /// </summary>
        protected static int reqID = 0;
        protected string maxversion = "";
        /// <summary>
        /// custAddRqList collects add requests that are sent as a direct batch, and custModRqList
        /// holds deactivation requests until PushInactiveAccounts sends them.
        /// </summary>
        protected List<CustomerAddRq> custAddRqList;
        protected List<CustomerModRq> custModRqList;
        /// <summary>
        /// Keyed by source id, or by name when the id is null; each entry keeps the request id
        /// whose add response ProcessInactiveAccounts later looks up.
        /// </summary>
        public static Dictionary<string, QBCustVenEmp> CustomerList = new Dictionary<string, QBCustVenEmp>();
        /// <summary>
        /// Maps a source customer id to the reqID of its add request; the first mapping for an id
        /// is kept, and GetCustomerQBName resolves names through it.
        /// </summary>
        private static Dictionary<string, int> ptDictCustomer = new Dictionary<string, int>();
        /// <summary>
        /// Customer types already queued for creation, so each type is requested only once.
        /// </summary>
        public static List<string> customerTypeList = new List<string>();

        /// <summary>
        /// Gets the current request id for customer.
        /// </summary>
        public int GetReqId
        {
            get { return reqID; }
        }

        public CustomersRq(string maxver)
        {
            maxversion = maxver;
            dataext = new DataExtRq(maxversion);
        }
        /// <summary>
        /// Merges every ship-to entry into one address: each non-empty field overwrites the value
        /// from earlier entries, so entries {City "Austin"} then {Line1 "5 Main"} give addr1 "5
        /// Main" and city "Austin". Zip becomes pcode, and the result is null when the collection
        /// is null or every field is empty.
        /// </summary>
        private Address GetShipAddress(Addresses shipToAddresses)
        {
            Address addr = null;
            if (shipToAddresses != null)
            {
                foreach (ShipToAddress shipAddr in shipToAddresses.shipToAddressList)
                {
                    if (!QBDTUtility.isStrNullOrEmpty(shipAddr.Line1))
                    {
                        if (addr == null)
                        {
                            addr = new Address();
                        }
                        addr.addr1 = shipAddr.Line1;
                    }
                    if (!QBDTUtility.isStrNullOrEmpty(shipAddr.Line2))
                    {
                        if (addr == null)
                        {
                            addr = new Address();
                        }
                        addr.addr2 = shipAddr.Line2;
                    }

                    if (!QBDTUtility.isStrNullOrEmpty(shipAddr.City))
                    {
                        if (addr == null)
                        {
                            addr = new Address();
                        }
                        addr.city = shipAddr.City;
                    }

                    if (!QBDTUtility.isStrNullOrEmpty(shipAddr.Country))
                    {
                        if (addr == null)
                        {
                            addr = new Address();
                        }
                        addr.country = shipAddr.Country;
                    }

                    if (!QBDTUtility.isStrNullOrEmpty(shipAddr.State))
                    {
                        if (addr == null)
                        {
                            addr = new Address();
                        }
                        addr.state = shipAddr.State;
                    }

                    if (!QBDTUtility.isStrNullOrEmpty(shipAddr.Zip))
                    {
                        if (addr == null)
                        {
                            addr = new Address();
                        }
                        addr.pcode = shipAddr.Zip;
                    }
                }

            }
            return addr;

        }


        /// <summary>
        /// Builds the bill-to address with the customer name on addr1, so the source lines shift
        /// down to addr2 and addr3. Returns null when padd is null; if padd has no non-empty fields
        /// but custName is set, the address holds only the name.
        /// </summary>
        private Address GetAddress(string custName, PeachTreeNextGen.Address padd)
        {
            Address addr = null;
            if (padd != null)
            {
                if (!QBDTUtility.isStrNullOrEmpty(custName))
                {
                    if(addr == null)
                    {
                        addr =new Address();
                    }
                    addr.addr1 = custName;
                }

                if (!QBDTUtility.isStrNullOrEmpty(padd.Line1))
                {
                    if(addr == null)
                    {
                        addr =new Address();
                    }
                    addr.addr2 = padd.Line1;
                }
                if (!QBDTUtility.isStrNullOrEmpty(padd.Line2))
                {
                    if(addr == null)
                    {
                        addr =new Address();
                    }
                    addr.addr3 = padd.Line2;
                }
                if (!QBDTUtility.isStrNullOrEmpty(padd.City))
                {
                    if(addr == null)
                    {
                        addr =new Address();
                    }
                    addr.city = padd.City;
                }

                if (!QBDTUtility.isStrNullOrEmpty(padd.Country))
                {
                    if(addr == null)
                    {
                        addr =new Address();
                    }
                    addr.country = padd.Country;
                }

                if (!QBDTUtility.isStrNullOrEmpty(padd.State))
                {
                    if(addr == null)
                    {
                        addr =new Address();
                    }
                    addr.state = padd.State;
                }

                if (!QBDTUtility.isStrNullOrEmpty(padd.Zip))
                {
                    if(addr == null)
                    {
                        addr =new Address();
                    }
                    addr.pcode = padd.Zip;
                }
            }
            return addr;

        }

        /// <summary>
        /// Builds one CustomerAddRq and puts it on the shared queue; a record without an id name is
        /// skipped and does not consume a request id.
        /// </summary>
        private void CreateCustomerAddRq(PAW_Customer inCustomer)
        {
            if (string.IsNullOrEmpty(inCustomer.id.IDName))
            {
                return;
            }
            CustomerAddRq custAdd = new CustomerAddRq();
            custAdd.reqId = (uint)reqID;
            custAdd.custAdd = new CustomerAdd();

            if (!QBDTUtility.isStrNullOrEmpty(inCustomer.Name))
            {
                // GetUniqueName supplies the name actually sent; when Name is empty the id name is
                // used instead.
                KeyValuePair<string, int> tmpkvp = QBDTUtility.GetUniqueName(inCustomer.Name);
                custAdd.custAdd.name = tmpkvp.Key;
            }
            else if (inCustomer.id != null)
            {
                KeyValuePair<string, int> tmpkvp = QBDTUtility.GetUniqueName(inCustomer.id.IDName);
                custAdd.custAdd.name = tmpkvp.Key;
            }
            //Get Valid Name    
            string validcharacters = "[^a-zA-Z0-9!@#$%^&*()/;\"',.\\  ]";
            // Deletes every character outside the allowed set, for example "Café Ltd" becomes "Caf
            // Ltd"; the qbname saved below and the custom-field requests use this cleaned value.
            custAdd.custAdd.name = System.Text.RegularExpressions.Regex.Replace(custAdd.custAdd.name, validcharacters,"");
            //To Remove if any colons internal to the name. Otherwise, throws an error "The request contains a bad name (&) for the (Customer::CustomerRef::FullName) field."
          if (custAdd.custAdd.name.Contains(":"))
                   {
                       custAdd.custAdd.name = custAdd.custAdd.name.Replace(":", " ");
                   }

            QBCustVenEmp customerVEndEmp = new QBCustVenEmp();

            // An empty bill name is recorded as a note on the new customer, and the id name stands
            // in as pname.
            if (QBDTUtility.isStrNullOrEmpty(inCustomer.Name))
            {
                customerVEndEmp.pname = inCustomer.id.IDName;
                custAdd.custAdd.additionalNotes = new AdditionalNotes();
                custAdd.custAdd.additionalNotes.note = string.Format("Peachtree Customer bill name is empty");
            }
            else
            {
                customerVEndEmp.pname = inCustomer.Name;
            }
            customerVEndEmp.qbname = custAdd.custAdd.name;
            customerVEndEmp.Id = inCustomer.id.IDName;
            customerVEndEmp.isActive = !inCustomer.isInactive;
            // reqID is read before the increment at the end, so this id, the request's reqId and
            // the ptDictCustomer entry are the same number.
            customerVEndEmp.reqId = reqID;

            if (!ptDictCustomer.ContainsKey(customerVEndEmp.Id))
            {
                ptDictCustomer.Add(customerVEndEmp.Id, reqID);
            }

            // Only inactive customers go into CustomerList; the add itself still sends isActive
            // true, and the deactivation happens later in ProcessInactiveAccounts.
            if (inCustomer.isInactive)
            {
                if (customerVEndEmp.Id != null)
                {
                    if (!CustomerList.ContainsKey(customerVEndEmp.Id))
                    {
                        CustomerList.Add(customerVEndEmp.Id, customerVEndEmp);
                    }
                }
                if (customerVEndEmp.Id == null)
                {
                    CustomerList.Add(customerVEndEmp.qbname, customerVEndEmp);
                }
            }

            custAdd.custAdd.notes = inCustomer.creditStatusmsg;

            custAdd.custAdd.isActive = true;
            if (inCustomer.id != null)
            {
                custAdd.custAdd.companyname = inCustomer.id.IDName;  //Pull the company from peachtree customer id
            }
            if (!QBDTUtility.isStrNullOrEmpty(inCustomer.billToFirstName))
            {
                custAdd.custAdd.fname = inCustomer.billToFirstName;  //Pull the first name from peachtree bill to first name
            }
            if (!QBDTUtility.isStrNullOrEmpty(inCustomer.billToLastName))
            {
                custAdd.custAdd.lname = inCustomer.billToLastName;  //Pull the last name from peachtree bill to last name
            }
            if (!QBDTUtility.isStrNullOrEmpty(inCustomer.MiddleInitial))
            {
                custAdd.custAdd.mname = inCustomer.MiddleInitial;  //Pull the middle name from peachtree middle initial
            }
            // The bill name, not the id, goes on the first address line.
            custAdd.custAdd.billadd = GetAddress(inCustomer.Name, inCustomer.billToAddr);

            custAdd.custAdd.shipAdd = GetShipAddress(inCustomer.shipToAddresses);

            // Index 0 of the phone list becomes the main phone and index 1 the alternate.
            custAdd.custAdd.ph = PTUtility.GetPhNumber(inCustomer.phoneNumbers, 0);
            custAdd.custAdd.altPh = PTUtility.GetPhNumber(inCustomer.phoneNumbers, 1);

            custAdd.custAdd.fax = QBDTUtility.GetProperString(inCustomer.faxNumber, 21);  //Pull the Fax from Fax number and trim to 21 chars to accomadate QBDT

            custAdd.custAdd.email = QBDTUtility.GetProperString(inCustomer.EMail_Address, 1023);        //Pull the email address and trims to 1023 chars

            if (!QBDTUtility.isStrNullOrEmpty(custAdd.custAdd.email))
            {
                string validChar = @"[^a-zA-Z0-9@_.+\-  ]";
                custAdd.custAdd.email = System.Text.RegularExpressions.Regex.Replace(custAdd.custAdd.email, validChar, "");
            }

            custAdd.custAdd.contact = QBDTUtility.GetProperString(inCustomer.ContactName, 41);  //Pull the contact name from peachtree contact name field

            
            
            //setting the customer type to the one provided by PT
            if (!QBDTUtility.isStrNullOrEmpty(inCustomer.custType))
            {
                // The type is sent by name only; ProcessCustomer queues the type's own add request
                // before this customer is built.
                custAdd.custAdd.customerTypeRef = new TypeRef();
                custAdd.custAdd.customerTypeRef.fname = inCustomer.custType;
            }
            custAdd.custAdd.termsRef = new TypeRef();
            // Terms are referenced by a name built from Due_Days, so 15 gives "Net due in 15
            // days"; the reference is set for every customer, even when Due_Days is zero.
            custAdd.custAdd.termsRef.fname = string.Format("Net due in {0} days", inCustomer.Due_Days);

            // The job type is looked up by the customer's id name and attached only when one is
            // found.
            string strJobTypeName = JobTypeRq.GetJobTypeName(inCustomer.id.IDName);
            if (!QBDTUtility.isStrNullOrEmpty(strJobTypeName))
            {
                custAdd.custAdd.jobTypeRef = new TypeRef();
                custAdd.custAdd.jobTypeRef.fname = strJobTypeName;
            }

            if (inCustomer.customFields != null)
            {
                ProcessCustomeFields(custAdd.custAdd.name, inCustomer.customFields);
            }
            PeachtreeConversion.sdkRq.AddDataToRequestQueue<CustomerAddRq>(custAdd);
            // Incremented only after the request is queued, so a customer whose build throws does
            // not advance the counter.
            reqID++;
        }

        /// <summary>
        /// Only fields with a description and a non-empty text value become data-extension add
        /// requests, with the description as the field name and the text as its value.
        /// </summary>
        private void ProcessCustomeFields(string customerName, CustomFields pCustFields)
        {
            foreach (CustomField pCustomField in pCustFields.customFieldList)
            {
                if (!QBDTUtility.isStrNullOrEmpty(pCustomField.Description) && pCustomField.value != null && !QBDTUtility.isStrNullOrEmpty(pCustomField.value.text))
                {
                    dataext.CreateDataExtAddRq(customerName, pCustomField.Description, "Customer", pCustomField.value.text);
                }
            }
        }

        /// <summary>
        /// Returns false when either step throws; terms and type setup run in their own try, so a
        /// failure there still lets the customer request be attempted.
        /// </summary>
        public bool ProcessCustomer(PAW_Customer pCustomer)
        {
            bool bsuccess = true;
            try
            {
                StandardTermsRq standardTera = new StandardTermsRq(maxversion);
                standardTera.ProcessStandardTerm(pCustomer);
                if (!QBDTUtility.isStrNullOrEmpty(pCustomer.custType) && !customerTypeList.Contains(pCustomer.custType))
                {
                    customerTypeList.Add(pCustomer.custType);
                    CustomerTypeRq customerType = new CustomerTypeRq(maxversion);
                    customerType.CreateCustomerTypeAddRq(pCustomer.custType);
                }
            }
            catch (Exception e)
            { bsuccess = false; }
            try
            {
                CreateCustomerAddRq(pCustomer);
                dataext = null;
            }
            catch (Exception e)
            {
                bsuccess = false;
                Utilities.Logger.LoggerInstance.LogMessage(string.Format("###Error, failed to convert customer {0} : {1}", pCustomer.id != null ? pCustomer.id.IDName : "", e.Message), Utilities.Logger.MsgType.ErrorMessage);
            }

            // reqID doubles as the count of processed customers for the status and progress
            // display.
            PeachtreeConversion.SendStatus("Customer", (uint)reqID, pCustomer.totalCount);
            PeachtreeConversion.UpdateProgressBar(pCustomer.totalCount, (uint)reqID);
            return bsuccess;
        }

        /// <summary>
        /// Gets the Fenrivex desktop custome full name for the specified peachtree cuatomer id.
        /// </summary>
        /// <param name="custId">Peachtree customer id</param>
        /// <returns>Fenrivex destop customer full name on success else null</returns>
        public static string GetCustomerQBName(string custId)
        {
            string qbCustomerName = null;
            // Resolves in two steps, source id to request id through ptDictCustomer, then request
            // id to full name through the recorded add responses; an unknown id gives null without
            // reading the responses.
            if (ptDictCustomer.ContainsKey(custId))
            {
                qbCustomerName = QBResponseDictionary.GetCustomerFullName((uint)ptDictCustomer[custId]);
            }
            return qbCustomerName;
        }

        /// <summary>
        /// Sends all pending modify requests as one XML request file and discards the list; nothing
        /// happens when the list is null or empty, and the list is dropped even if no file name
        /// comes back.
        /// </summary>
        public void PushInactiveAccounts()
        {
            if (custModRqList != null && custModRqList.Count > 0)
            {
                string fileName = SdkRequestCreator.GetXMLRequest<CustomerModRq>(maxversion, custModRqList);
                if (fileName != null)
                {
                    PeachtreeConversion.SendStatus("Inactive Customer", (uint)custModRqList.Count, 0);
                    PeachtreeConversion.qbReqProcessor.SendRequestToQB("CustomerModRs ", fileName);
                }
                custModRqList.Clear();
                custModRqList = null;
            }
        }

        /// <summary>
        /// Depends on the add responses already being recorded: each inactive CustomerList entry is
        /// matched to its CustomerAddRs by request id, and entries without a response are skipped.
        /// </summary>
        public void ProcessInactiveAccounts()
        {
            int cnt = 0;
            foreach (KeyValuePair<string, QBCustVenEmp> tempkvp in CustomerList)
            {

                if (!tempkvp.Value.isActive)
                {
                    QBResponse tempResp = null;
                    Dictionary<uint, QBResponse> CustomerAddRs =
                        QBResponseDictionary.GetlistResponseDictionary(QBRequestType.QBDT_CUSTOMERADDRS);

                    if (CustomerAddRs.TryGetValue((uint)tempkvp.Value.reqId, out tempResp))
                    {
                        if (custModRqList == null)
                        {
                            custModRqList = new List<CustomerModRq>();
                        }

                        CustomerModRq custModRq = new CustomerModRq();
                        // Modify requests are numbered from 0 within this batch, independent of
                        // reqID.
                        custModRq.reqId = (uint)cnt++;
                        // The modify request is built from the add response returned for the
                        // customer.
                        custModRq.custMod = AccountsRq.GetModifyRequest(tempResp);
                        custModRqList.Add(custModRq);
                    }
                }
            }
            PushInactiveAccounts();
        }

        /// <summary>
        /// Creates a placeholder customer once and returns its display name; later calls find
        /// "DummyCust" in ptDictCustomer and only return the name.
        /// </summary>
        public string GetTempCustomer()
        {
            string tempCustomer = "DummyCust";
            string tempCustomerName = "Dummy Customer";
            if (!ptDictCustomer.ContainsKey(tempCustomer))
            {
                CustomerAddRq custAdd = new CustomerAddRq();
                // Pre-increment: the request takes reqID plus one and the counter stays at that
                // value, so ptDictCustomer below stores the same id as the request.
                custAdd.reqId = (uint)(++reqID);
                custAdd.custAdd = new CustomerAdd();
                custAdd.custAdd.name = tempCustomerName;
                custAdd.custAdd.isActive = true;
                custAdd.custAdd.termsRef = new TypeRef();
                custAdd.custAdd.termsRef.fname = string.Format("Net due in {0} days", 30);
                QBCustVenEmp customerVEndEmp = new QBCustVenEmp();
                customerVEndEmp.pname = tempCustomer;
                customerVEndEmp.qbname = custAdd.custAdd.name;
                customerVEndEmp.Id = tempCustomer;
                // Marked inactive so ProcessInactiveAccounts deactivates the placeholder after it
                // is added.
                customerVEndEmp.isActive = false;
                customerVEndEmp.reqId = (int)custAdd.reqId;
                CustomerList.Add(customerVEndEmp.Id, customerVEndEmp);
                if (!ptDictCustomer.ContainsKey(customerVEndEmp.Id))
                {
                    ptDictCustomer.Add(customerVEndEmp.Id, reqID);
                }
                if (custAddRqList == null)
                {
                    custAddRqList = new List<CustomerAddRq>();
                }

                custAddRqList.Add(custAdd);
                #region   //Dirctly Adding
                // The placeholder is sent at once through its own request creator rather than the
                // shared queue, and the list is dropped afterward.
                if (custAddRqList != null && custAddRqList.Count > 0)
                {
                    SdkRequestCreator sdkreqCreator = new SdkRequestCreator(maxversion);
                    sdkreqCreator.AddDataToRequestQueue<CustomerAddRq>(custAddRqList);
                    PeachtreeConversion.qbReqProcessor.ProcessRequest(sdkreqCreator, "CustomerAddRs");
                    custAddRqList.Clear();
                    custAddRqList = null;
                }
                #endregion
            }
            return tempCustomerName;
        }
    }
}
