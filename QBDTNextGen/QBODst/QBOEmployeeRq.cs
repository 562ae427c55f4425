/*
 * Converts a table of QuickBooks Online employee rows into EmployeeAdd requests, reusing
 * EmployeeRq's static request counter, its emplist and the shared empsList of inactive employees.
 * ProcessEmployeeAddRequest builds every row into emplist and sends the whole batch in one
 * ProcessRequest call. It then empties both emplist and the caller's table. Each row's NameID is
 * mapped to its request id in qboDictEmp, so GetQBDTEmployeeName can later return the name
 * QuickBooks recorded.
 */
using System;
using System.Collections.Generic;
using QBDTNextGen;
using schemaEmployee = QBO.schema.Employees ;
using schemaEmployeesTbl = QBO.schema.EmployeesTable ;
using schemaContacts = QBO.schema.Contacts;

using schemaAddress = QBDTNextGen.schema.Address;
using schemaEmployeeAddRq = QBDTNextGen.schema.EmployeeAddRq;
using schemaEmployeeAdd = QBDTNextGen.schema.EmployeeAdd;

using schemaTypeRef = QBDTNextGen.schema.TypeRef;
using schemaTxHeaders = QBO.schema.TxHeaders;
using schemaTxDetails = QBO.schema.TxDetails;
using QBDTNextGen.QBDTRequestCreator;
namespace QBDTNextGen.QBODst
{
    class QBOEmployeeRq : Peachtree.EmployeeRq
    {
        /// <summary>
        /// Maps the NameID of a source employee to its EmployeeAdd request id; it is static, so it
        /// spans all instances.
        /// </summary>
        static Dictionary<int, uint> qboDictEmp = new Dictionary<int, uint>();
        public QBOEmployeeRq(string maxver) : base (maxver) { }
        private schemaAddress GetAddress(schemaEmployee e)
        {
            schemaAddress qbdtAdd = null;
            return qbdtAdd;
        }


        /// <summary>
        /// Names come from the row's primary contact as they are, without the character filtering
        /// or counter suffix used on the Peachtree path; only when all three are empty does the
        /// GetUniqueName form of e.Name become the first name.
        /// </summary>
        private void CreateEmployeeAddRequest(schemaEmployeesTbl pEmpTable)
        {
            foreach (schemaEmployee e in pEmpTable.emplist)
            {
                QBCustVenEmp qbemp = new QBCustVenEmp();
                schemaEmployeeAddRq emprq = new schemaEmployeeAddRq();
                emprq.reqId = reqID++;
                emprq.empAdd = new schemaEmployeeAdd();
                emprq.empAdd.isActive = true;

                schemaContacts contacts = QBOUtility.GetContactDetail(e.PrimaryContactID);
                if (contacts != null)
                {
                    emprq.empAdd.lname = QBDTUtility.GetProperString(contacts.LastName, 25);
                    emprq.empAdd.fname = QBDTUtility.GetProperString(contacts.FirstName,25);
                    emprq.empAdd.mname = QBDTUtility.GetProperString(contacts.MiddleName,5);
                }

                if (QBDTUtility.isStrNullOrEmpty(emprq.empAdd.fname) &&
                    QBDTUtility.isStrNullOrEmpty(emprq.empAdd.mname) &&
                    QBDTUtility.isStrNullOrEmpty(emprq.empAdd.lname))
                {
                    KeyValuePair<string, int> key = QBDTUtility.GetUniqueName(e.Name);
                    qbemp.qbname = emprq.empAdd.fname = key.Key;
                }
                else
                {
                    // Same composition as the Peachtree path: the first name, then the middle and
                    // last names each after a single space, skipping empty parts.
                    qbemp.qbname = emprq.empAdd.fname;
                    if (!QBDTUtility.isStrNullOrEmpty(emprq.empAdd.mname))
                        qbemp.qbname = qbemp.qbname + " " + emprq.empAdd.mname;

                    if (!QBDTUtility.isStrNullOrEmpty(emprq.empAdd.lname))
                        qbemp.qbname = qbemp.qbname + " " + emprq.empAdd.lname;
                }

                emprq.empAdd.empAddr = GetAddress(e);
                emprq.empAdd.printAs = e.PrintOnCheckName;

                // Only values in the exact ddd-dd-dddd form are kept; anything else leaves ssn
                // unset.
                if (!QBDTUtility.isStrNullOrEmpty(e.SSN))
                {
                    System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex(@"^\d{3}-\d{2}-\d{4}$");

                    if (regEx.IsMatch(e.SSN))
                        emprq.empAdd.ssn = e.SSN;
                }

                if (contacts != null)
                {
                    emprq.empAdd.email = QBDTUtility.GetProperString(contacts.Email,1023);
                    emprq.empAdd.ph = contacts.Telephone1;                    
                    emprq.empAdd.altPh = contacts.Telephone2;
                    emprq.empAdd.mobilePh = contacts.Mobile;
                    emprq.empAdd.fax = contacts.Fax;
                    emprq.empAdd.salutation = contacts.Salutation;
                }

                // "1" becomes Male, and any other non-empty value becomes Female.
                if (!QBDTUtility.isStrNullOrEmpty(e.Gender))
                {
                    if (string.Compare(e.Gender, "1") == 0)
                        emprq.empAdd.gender = "Male";
                    else
                        emprq.empAdd.gender = "Female";
                }

                // Dates are copied as text, with no parsing or reformatting.
                if (!QBDTUtility.isStrNullOrEmpty(e.HiredDate))
                    emprq.empAdd.hiredDate = e.HiredDate;

                if (!QBDTUtility.isStrNullOrEmpty(e.Birthdate))
                    emprq.empAdd.birthDate = e.Birthdate;

                emprq.empAdd.accnu = e.Name;

                // Hidden rows are parked in the base class's empsList so
                // EmployeeRq.ProcessInactiveAccounts can mark them inactive once the add responses
                // exist; the key falls back to qbname when e.Name is already present.
                if (e.Hidden)
                {
                    qbemp.Id = e.Name;
                    qbemp.pname = e.PrintOnCheckName;
                    qbemp.isActive = !e.Hidden;
                    
                    qbemp.reqId = (int)emprq.reqId;

                    if (!QBDTNextGen.Peachtree.EmployeeRq.empsList.ContainsKey(e.Name))
                        Peachtree.EmployeeRq.empsList.Add(e.Name, qbemp);
                    else
                        Peachtree.EmployeeRq.empsList.Add(qbemp.qbname, qbemp);
                }
                qboDictEmp.Add(e.NameID, emprq.reqId);

                // emplist is set to null after every send, so it is recreated here.
                if (emplist == null)
                    emplist = new List<schemaEmployeeAddRq>();
                emplist.Add(emprq);
            }
        }

        /// <summary>
        /// Status and progress are sent only after all rows are built, so reqID + 1 here is one
        /// past the last id used.
        /// </summary>
        public void ProcessEmployeeAddRequest(schemaEmployeesTbl pEmpTable)
        {
            CreateEmployeeAddRequest(pEmpTable);
            ConversionMgr.SendStatus("Employee to QB Company File", reqID + 1, pEmpTable.emplist.Count);
            ConversionMgr.UpdateProgressBar(pEmpTable.emplist.Count,reqID);

            if (emplist != null && emplist.Count > 0)
            {
                SdkRequestCreator sdkrqcustven = new SdkRequestCreator(maxversion);
                sdkrqcustven.AddDataToRequestQueue<schemaEmployeeAddRq>(emplist);
                ConversionMgr.qbReqProcessor.ProcessRequest(sdkrqcustven, "EmployeeAddRs");
                emplist.Clear();
                emplist = null;
            }
            // Empties the caller's table as well, so it cannot be processed twice.
            pEmpTable.emplist.Clear();
        }

        /// <summary>
        /// Returns null for a NameID that was never registered.
        /// </summary>
        public static string GetQBDTEmployeeName(int nameId)
        {
            string empName = null;
            if (qboDictEmp.ContainsKey(nameId))
                empName = QBResponseDictionary.GetEmployeeFullName(qboDictEmp[nameId]);
            return empName;
        }

    }
}
