/*
 * Turns employees into sales reps in two steps. CreateSalesReqAddRequest records each employee
 * with a unique initial. ProcessSalesRepAddRq then queues one sales-rep add request for each
 * recorded employee. Initials are kept unique through a static counter table keyed by upper-cased
 * initials. After the queueing pass both static lists are cleared and set to null, so all
 * recording must be done before ProcessSalesRepAddRq is called.
 */
using System;
using System.Collections.Generic;
using System.Text;

using QBDTNextGen;
using QBDTNextGen.schema;
using PeachTreeNextGen;
using Utilities;

namespace QBDTNextGen.Peachtree
{
    class SalesRepRq
    {

        static uint reqID = 0;

        /// <summary>
        /// Length limit that decides whether a repeat number is added as "(n)" or as a bare digit.
        /// </summary>
        private const int INITIAL_MAX_LENGTH = 5;

        private string maxversion = "";

        public SalesRepRq(string maxver)
        {
            maxversion = maxver;
        }


        private string GetFirstChar(string inName)
        {
            if (!string.IsNullOrEmpty(inName))
                return inName.Substring(0, 1);

            return "";
        }

        /// <summary>
        /// Takes the first letters of the first, middle and last names. If all are empty, it takes
        /// the first letters of the parts of Name split on space, slash, comma and colon. A
        /// repeated initial gets the next count: "JS" becomes "JS(1)" (5 characters), but "JAS"
        /// becomes "JAS1" because "JAS(1)" would be longer than 5. The loop retries while the
        /// candidate is itself a key.
        /// </summary>
        private string GetUniqueInitial(PAW_Employee pEmp)
        {
            string newInitial = null;

            StringBuilder initial = new StringBuilder();

            initial.Append(GetFirstChar(pEmp.FirstName));
            initial.Append(GetFirstChar(pEmp.MiddleInitial));
            initial.Append(GetFirstChar(pEmp.LastName));

            if (QBDTUtility.isStrNullOrEmpty(initial.ToString()))
            {
                char[] ch = new char[] { ' ', '/', ',', ':' };

                string[] names = pEmp.Name.Split(ch);

                foreach (string name in names)
                {
                    initial.Append(GetFirstChar(name));
                }
            }

            string pInitial = initial.ToString();

            if (uniqueInitialList.ContainsKey(pInitial.ToUpper()))
            {
                do
                {
                    uniqueInitialList[pInitial.ToUpper()]++;

                    string appendInitialNumber = string.Format("({0})", uniqueInitialList[pInitial.ToUpper()]);

                    if ((pInitial.Length + appendInitialNumber.Length) > INITIAL_MAX_LENGTH)
                    {
                        newInitial = string.Format("{0}{1}", pInitial, uniqueInitialList[pInitial.ToUpper()]);
                    }
                    else
                    {
                        newInitial = pInitial + appendInitialNumber;
                    }

                } while (uniqueInitialList.ContainsKey(newInitial.ToUpper()));
            }
            else
            {
                uniqueInitialList.Add(pInitial.ToUpper(), 0);
                newInitial = pInitial;
            }
            return newInitial;

        }


        /// <summary>
        /// Pairs an employee id with its assigned initial until the queueing pass.
        /// </summary>
        private class sEmpInfo
        {
            public string empId;
            public string initial;
        }

        private static List<sEmpInfo> empInfolist = new List<sEmpInfo>();
        /// <summary>
        /// Maps each upper-cased initial to the number of repeats seen so far, starting at 0.
        /// </summary>
        private static Dictionary<string, int> uniqueInitialList = new Dictionary<string, int>();


        public void CreateSalesReqAddRequest(PAW_Employee pEmp)
        {
            sEmpInfo pInfo = new sEmpInfo();

            pInfo.initial = GetUniqueInitial(pEmp);
            pInfo.empId = pEmp.id.IDName;

            empInfolist.Add(pInfo);
        }

        private void ConstructSalesAddRq()
        {
            if (empInfolist != null)
            {
                foreach (sEmpInfo pInfo in empInfolist)
                {
                    SalesRepAddRq salesRepart = new SalesRepAddRq();

                    salesRepart.reqId = reqID++;
                    salesRepart.salRepAdd = new SalesRepAdd();

                    salesRepart.salRepAdd.isActive = true;
                    salesRepart.salRepAdd.initial = pInfo.initial;
                    salesRepart.salRepAdd.salesRepEntityRef = new TypeRef();
                    // The rep's entity name is looked up from the employee id when the request is
                    // queued, not when the employee is recorded.
                    salesRepart.salRepAdd.salesRepEntityRef.fname = EmployeeRq.GetEmployeeQBName(pInfo.empId);

                    PeachtreeConversion.sdkRq.AddDataToRequestQueue<SalesRepAddRq>(salesRepart);

                }

                empInfolist.Clear();
                uniqueInitialList.Clear();
            }

            empInfolist = null;
            uniqueInitialList = null;

        }

        public void ProcessSalesRepAddRq()
        {
            ConstructSalesAddRq();
        }
    }
}
