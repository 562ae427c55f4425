/*
 * Turns Peachtree employee records into QuickBooks EmployeeAdd requests and tracks them for later
 * lookups. For each record, ProcessEmployeeAddRequest calls CreateEmployeeAddRequest, which cleans
 * the names, dates, SSN and email and queues the request on PeachtreeConversion.sdkRq. It also
 * maps the Peachtree id, or the built QuickBooks name, to the request id in ptDictEmp, and parks
 * inactive employees in the shared empsList. Once the add responses are recorded,
 * ProcessInactiveAccounts turns each parked employee into an EmployeeModRq, and
 * PushInactiveAccounts sends those as one batch. GetEmployeeQBName later resolves a Peachtree id
 * to the full name that QuickBooks returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using QBDTNextGen;
using QBDTNextGen.schema;
using PeachTreeNextGen;
using QBDTNextGen.QBDTRequestCreator;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using Address = QBDTNextGen.schema.Address;
namespace QBDTNextGen.Peachtree
{
    internal class EmployeeRq
    {
        /// <summary>
        /// Next request id. It is static, so it keeps counting across instances and is shared with
        /// QBOEmployeeRq, and it also serves as the number of requests created so far for status
        /// and progress.
        /// </summary>
        protected static uint reqID = 0;
        protected List<EmployeeAddRq> emplist;
        protected List<EmployeeModRq> empModlist;
        /// <summary>
        /// qbXML version handed to the request builders and to SalesRepRq.
        /// </summary>
        protected string maxversion="";
        /// <summary>
        /// Inactive employees waiting for a later EmployeeModRq, keyed by source id, or by the
        /// built QuickBooks name when the id is missing or taken; it is public and static so
        /// QBOEmployeeRq adds to the same map.
        /// </summary>
        public static Dictionary<string, QBCustVenEmp> empsList = new Dictionary<string, QBCustVenEmp>();
        /// <summary>
        /// Maps a Peachtree employee id, or the built QuickBooks name, to its EmployeeAdd request
        /// id; GetEmployeeQBName reads it.
        /// </summary>
        private static Dictionary<string, uint> ptDictEmp = new Dictionary<string, uint>();
        public EmployeeRq(string ver)        
        {
            maxversion = ver;
        }

        /// <summary>
        /// The Address is created lazily, so a null source address, or one whose six fields are all
        /// empty, yields null rather than an empty Address; a source with only City "Austin" gives
        /// an Address with just city set.
        /// </summary>
        private Address GetAddress(PeachTreeNextGen.Address padd)
        {
            Address addr = null;
            if (padd != null)
            {
                if(!QBDTUtility.isStrNullOrEmpty(padd.Line1))
                {
                    if(addr == null)
                        addr = new Address();
                    addr.addr1 = padd.Line1;
                }

                if(!QBDTUtility.isStrNullOrEmpty(padd.Line2))
                {
                    if(addr == null)
                        addr = new Address();
                    addr.addr2 = padd.Line2;
                }

                if(!QBDTUtility.isStrNullOrEmpty(padd.City))
                {
                    if(addr == null)
                        addr = new Address();
                    addr.city = padd.City;
                }

                if(!QBDTUtility.isStrNullOrEmpty(padd.State))
                {
                    if(addr == null)
                        addr = new Address();
                    addr.state = padd.State;
                }

                if(!QBDTUtility.isStrNullOrEmpty(padd.Zip))
                {
                    if(addr == null)
                        addr = new Address();
                    addr.pcode = padd.Zip;
                }

                if(!QBDTUtility.isStrNullOrEmpty(padd.Country))
                {
                    if(addr == null)
                        addr = new Address();
                    addr.country = padd.Country;
                }
            }
            return addr;
        }

        /// <summary>
        /// Appends the duplicate counter in parentheses when it is above zero, so ("Smith", 2)
        /// gives "Smith (2)"; a counter of 0 or below leaves the name unchanged.
        /// </summary>
        private string GetName(string name, int index)
        {
            if (index > 0)            
                return string.Format("{0} ({1})", name, index);
            
            return name;
        }

        private bool CreateEmployeeAddRequest(PAW_Employee pEmp)
        {
            bool isSalsRep = false;

            // Records with an empty Name return before a request id is taken, so they use up no
            // id; the returned flag is false on every path.
            if (QBDTUtility.isStrNullOrEmpty(pEmp.Name))
                return isSalsRep;
            string emplname = "";
            QBCustVenEmp qbemp = new QBCustVenEmp();
            EmployeeAddRq emprq = new EmployeeAddRq();
            emprq.reqId = reqID++;
            emprq.empAdd = new EmployeeAdd();
            emprq.empAdd.isActive = true;
            int index = 0;
            // GetUniqueName supplies the fallback name and the counter that GetName appends to
            // exactly one name part below.
            KeyValuePair<string, int> key = QBDTUtility.GetUniqueName(pEmp.Name);
            emplname = key.Key;
            index = key.Value;

            // Keeps letters, digits, space and !@#$%^&*()/;"',. and deletes every other character;
            // the escaped backslash only escapes the space, so a backslash is removed too. For
            // example "O'Brien-Smith" becomes "O'BrienSmith".
            string regString = "[^a-zA-Z0-9!@#$%^&*()/;\"',.\\  ]";
            if (!QBDTUtility.isStrNullOrEmpty(pEmp.LastName))
            {
                // The cleaned value is written back onto pEmp, so the source record changes as
                // well.
                pEmp.LastName = Regex.Replace(pEmp.LastName, regString, "");
                string name = QBDTUtility.GetProperString(pEmp.LastName, 25).Trim();
                // The counter suffix goes on the last name when there is one, otherwise on the
                // middle initial, otherwise on the first name, so it appears once.
                emprq.empAdd.lname = GetName(name, index);
            }

            if (!QBDTUtility.isStrNullOrEmpty(pEmp.MiddleInitial))
            {
                emprq.empAdd.mname = QBDTUtility.GetProperString(pEmp.MiddleInitial, 5).Trim();
                if (QBDTUtility.isStrNullOrEmpty(emprq.empAdd.lname))
                    emprq.empAdd.mname = GetName(emprq.empAdd.mname, index);
            }

            if(!QBDTUtility.isStrNullOrEmpty(pEmp.FirstName))
            {
                pEmp.FirstName = Regex.Replace(pEmp.FirstName, regString, "");
                emprq.empAdd.fname = QBDTUtility.GetProperString(pEmp.FirstName, 25).Trim();
                if (QBDTUtility.isStrNullOrEmpty(emprq.empAdd.mname) && QBDTUtility.isStrNullOrEmpty(emprq.empAdd.lname))
                    emprq.empAdd.fname = GetName(emprq.empAdd.fname, index);
                // qbname starts from the first name, and the middle and last parts are appended
                // below with single spaces; "John", "Q", "Smith (2)" gives "John Q Smith (2)".
                qbemp.qbname = emprq.empAdd.fname;
            }
            //emp has no first, last, middle name, use the unique name
            if (QBDTUtility.isStrNullOrEmpty(emprq.empAdd.fname) && 
                    QBDTUtility.isStrNullOrEmpty(emprq.empAdd.mname) && 
                    QBDTUtility.isStrNullOrEmpty(emprq.empAdd.lname))
                qbemp.qbname = emprq.empAdd.fname = emplname;
            else
            {
                if (!QBDTUtility.isStrNullOrEmpty(emprq.empAdd.mname))
                    qbemp.qbname = qbemp.qbname + " " + emprq.empAdd.mname;

                if (!QBDTUtility.isStrNullOrEmpty(emprq.empAdd.lname))
                    qbemp.qbname = qbemp.qbname + " " + emprq.empAdd.lname;
            }

            emprq.empAdd.empAddr = GetAddress(pEmp.address);
            // printAs keeps the original Peachtree Name, not the composed one.
            emprq.empAdd.printAs = pEmp.Name;

            emprq.empAdd.ph = QBDTUtility.GetProperString(pEmp.Phone,21);

            if (!QBDTUtility.isStrNullOrEmpty(pEmp.SocialSecurityNumber))
            {
                // Only the exact ddd-dd-dddd form is kept, such as "123-45-6789"; "123456789" or a
                // value with surrounding spaces leaves ssn unset.
                Regex regEx = new Regex(@"^\d{3}-\d{2}-\d{4}$");

                if (regEx.IsMatch(pEmp.SocialSecurityNumber))
                    emprq.empAdd.ssn = pEmp.SocialSecurityNumber;

            }

            emprq.empAdd.email = QBDTUtility.GetProperString(pEmp.email,1023);
            if (!QBDTUtility.isStrNullOrEmpty(emprq.empAdd.email))
            {
                string regStringEmail = @"[^a-zA-Z0-9@_.+\- ]";
                emprq.empAdd.email = Regex.Replace(emprq.empAdd.email, regStringEmail, "");
            }

            // Any non-empty value other than "1" maps to Female.
            if (!QBDTUtility.isStrNullOrEmpty(pEmp.Gender))
            {
                //gender 1 represents male and 0 female
                if (string.Compare(pEmp.Gender, "1") == 0)
                    emprq.empAdd.gender = "Male";
                else
                    emprq.empAdd.gender = "Female";
            }

            //set the hire date
            if (pEmp.date != null && !QBDTUtility.isStrNullOrEmpty(pEmp.date.ShortDateTime))
                emprq.empAdd.hiredDate = DateTime.Parse(pEmp.date.ShortDateTime).ToString("yyyy-MM-dd");

            //check for release date
            if (pEmp.releaseDate != null && !QBDTUtility.isStrNullOrEmpty(pEmp.releaseDate.ShortDateTime))
                emprq.empAdd.releaseDate = DateTime.Parse(pEmp.releaseDate.ShortDateTime).ToString("yyyy-MM-dd");

            //check for rehire date
            if (pEmp.rehireDate != null && !QBDTUtility.isStrNullOrEmpty(pEmp.rehireDate.ShortDateTime))
            {
                // hiredDate must already hold the first hire date here: that date moves to
                // orgHireDate and the rehire date replaces it.
                emprq.empAdd.orgHireDate = emprq.empAdd.hiredDate;
                emprq.empAdd.hiredDate = DateTime.Parse(pEmp.rehireDate.ShortDateTime).ToString("yyyy-MM-dd");
            }
 
            // As with the dates above, DateTime.Parse reads the text in the current culture and
            // throws on text it cannot read, which leaves the method before the request is queued.
            if (pEmp.birthDate != null && !QBDTUtility.isStrNullOrEmpty(pEmp.birthDate.ShortDateTime))
                emprq.empAdd.birthDate = DateTime.Parse(pEmp.birthDate.ShortDateTime).ToString("yyyy-MM-dd");
 
            // accnu carries the Peachtree id name, or null when there is no id.
            emprq.empAdd.accnu = pEmp.id != null ? pEmp.id.IDName : null;
            //add the employee to the peachtree id dictionary
            //most of the employees in pt is with the id field we should add the id to the dictionary
            if (pEmp.id != null && !ptDictEmp.ContainsKey(pEmp.id.IDName))
                ptDictEmp.Add(pEmp.id.IDName, emprq.reqId);
            else
                ptDictEmp.Add(qbemp.qbname, emprq.reqId);

            // Only inactive employees enter empsList. Each entry stores its reqId so
            // ProcessInactiveAccounts can match it to its add response, and the key falls back to
            // qbname when there is no id or the id is already present.
            if (pEmp.isInactive)
            {
                qbemp.Id = pEmp.id != null ? pEmp.id.IDName : null;
                qbemp.pname = pEmp.Name;

                qbemp.isActive = !pEmp.isInactive;
                   
                qbemp.reqId = (int)emprq.reqId;
                if(pEmp.id != null && !empsList.ContainsKey(pEmp.id.IDName))
                    empsList.Add(pEmp.id.IDName, qbemp);
                else
                    empsList.Add(qbemp.qbname, qbemp);
            }

            // The request is only queued here; sending happens through PeachtreeConversion.sdkRq.
            PeachtreeConversion.sdkRq.AddDataToRequestQueue(emprq);
            return isSalsRep;
        }

        /// <summary>
        /// Status is reported before the request is built, so reqID + 1 is the 1-based position of
        /// this record; progress afterwards uses the advanced reqID. Sales reps get an additional
        /// SalesRepRq request.
        /// </summary>
        public void ProcessEmployeeAddRequest(PAW_Employee pEmployee)
        {
            PeachtreeConversion.SendStatus("Employee", reqID + 1, pEmployee.totalCount);
            CreateEmployeeAddRequest(pEmployee);
            if (pEmployee.isSalesRep)
            {                
                SalesRepRq salRep = new SalesRepRq(maxversion);
                salRep.CreateSalesReqAddRequest(pEmployee);
            }

            PeachtreeConversion.UpdateProgressBar(pEmployee.totalCount, reqID);
        }

        /// <summary>
        /// Serializes the whole pending list into one request and sends it. Nothing happens when
        /// the list is null or empty; if serialization returns null nothing is sent, but the list
        /// is still cleared and dropped.
        /// </summary>
        public void PushInactiveAccounts()
        {
            if (empModlist != null && empModlist.Count > 0)
            {
                string request = SdkRequestCreator.GetXMLRequest<EmployeeModRq>(maxversion, empModlist);
                if (request != null)
                {
                    PeachtreeConversion.SendStatus("Inactive Employee", (uint)empModlist.Count, 0);
                    PeachtreeConversion.qbReqProcessor.SendRequestToQB("EmployeeModRs ", request);
                }
                empModlist.Clear();
                empModlist = null;
            }
        }

        /// <summary>
        /// Must run after the EmployeeAdd responses are recorded. An inactive employee whose add
        /// request has no response entry is skipped, and modify ids restart at 0 on each call.
        /// </summary>
        public void ProcessInactiveAccounts()
        {
            Dictionary<string, QBCustVenEmp>.Enumerator dicvenemp = empsList.GetEnumerator();
            Dictionary<uint, QBResponse> dictResponse = QBResponseDictionary.GetlistResponseDictionary(QBRequestType.QBDT_EMPLOYEEADDRS);
            int index = 0;
            while (dicvenemp.MoveNext())
            {
                if (!dicvenemp.Current.Value.isActive)
                {
                    QBResponse resp = null;
                    // The stored add request id links the employee to its EmployeeAdd response,
                    // from which AccountsRq.GetModifyRequest builds the modify body.
                    if (dictResponse.TryGetValue((uint)dicvenemp.Current.Value.reqId, out resp))
                    {
                        if (empModlist == null)
                            empModlist = new List<EmployeeModRq>();

                        EmployeeModRq modrq = new EmployeeModRq();
                        modrq.reqId = (uint)index++;
                        modrq.empMod = AccountsRq.GetModifyRequest(resp);
                        empModlist.Add(modrq);
                    }
                }
            }
            PushInactiveAccounts();
        }

        /// <summary>
        /// Returns null for a key that was never registered; the key is whatever
        /// CreateEmployeeAddRequest used, either the Peachtree id or the built QuickBooks name.
        /// </summary>
        public static string GetEmployeeQBName(string empId)
        {
            string empname = null;
            if (ptDictEmp.ContainsKey(empId))
                empname = QBResponseDictionary.GetEmployeeFullName(ptDictEmp[empId]);
            return empname;
        }
    } //class
}
