/*
 * Converts a table of source customers into customer-add requests and sends them as one batch. For
 * each customer, CreateCustomerAddRq picks a unique name and fills contact, address and terms
 * fields. It also records the customer's NameID against the request id it was given.
 * ProcessCustomer runs that step, reports progress, queues and sends the batch, then empties both
 * lists. GetQBDTCustomerName later maps a NameID through the stored request id to the full name
 * held for that request's response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QBO.schema;
using QBDTNextGen.schema;
using QBDTNextGen.QBDTRequestCreator;
using static Utilities.Logger;
using QBDTNextGen.Peachtree;
namespace QBDTNextGen.QBODst
{
    class QBOCustomerRq : CustomersRq
    {
        /// <summary>
        /// Static, so it is shared by every instance and kept across calls; maps NameID to the
        /// reqID of the first request built for it, since later duplicates are skipped.
        /// </summary>
        private static Dictionary<int, int> qboDictCustomer = new Dictionary<int, int>();

        public QBOCustomerRq(string maxver):base(maxver)
        {
           
        }

        /// <summary>
        /// Each customer gets the current reqID and then increments it, so ids are consecutive:
        /// with reqID at 10 and three customers, the requests get 10, 11 and 12 and reqID ends at
        /// 13.
        /// </summary>
        private void CreateCustomerAddRq(CustomersTable custtable)
        {
            foreach (Customers qboCustomer in custtable.customerlist)
            {
                CustomerAddRq custAdd = new CustomerAddRq();
                custAdd.reqId =(uint) reqID;
                custAdd.custAdd = new CustomerAdd();
                // Only the Key of the unique-name pair is used; when Name is empty, the NameID
                // digits are used as the base name instead.
                if (!QBDTUtility.isStrNullOrEmpty(qboCustomer.Name))
                {
                    KeyValuePair<string, int> tmpkvp = QBDTUtility.GetUniqueName(qboCustomer.Name);
                    custAdd.custAdd.name = tmpkvp.Key;
                }
                else
                {
                    int name = qboCustomer.NameID;
                    KeyValuePair<string, int> tmpkvp = QBDTUtility.GetUniqueName(name.ToString());
                    custAdd.custAdd.name = tmpkvp.Key;
                }

                QBCustVenEmp customerVEndEmp = new QBCustVenEmp();
                customerVEndEmp.Id = qboCustomer.NameID.ToString();
                // An empty name is also flagged in the request's notes, and the NameID is kept as
                // pname so the entry still has a display value.
                if (QBDTUtility.isStrNullOrEmpty(qboCustomer.Name))
                {
                    customerVEndEmp.pname = qboCustomer.NameID.ToString();
                    custAdd.custAdd.additionalNotes = new AdditionalNotes();
                    custAdd.custAdd.additionalNotes.note = string.Format("Peachtree Customer bill name is empty");
                }
                else
                {
                    customerVEndEmp.pname = qboCustomer.Name;
                }
                // Only hidden customers are added to CustomerList, and only once per Id; isActive
                // is therefore always false for these entries.
                if (qboCustomer.Hidden)
                {
                    if (customerVEndEmp.Id != null)
                    {
                        if (!CustomerList.ContainsKey(customerVEndEmp.Id))
                        {
                            customerVEndEmp.qbname = custAdd.custAdd.name;
                            // The request itself is always sent as active; the hidden state
                            // survives only in CustomerList.
                            customerVEndEmp.isActive = !qboCustomer.Hidden;
                            customerVEndEmp.reqId = reqID;
                            CustomerList.Add(customerVEndEmp.Id, customerVEndEmp);
                        }
                    }
                }
                if (!qboDictCustomer.ContainsKey(qboCustomer.NameID))
                {
                    qboDictCustomer.Add(qboCustomer.NameID, reqID);
                }
                custAdd.custAdd.isActive = true;
                // The company name is copied only when the customer has a name.
                if (!QBDTUtility.isStrNullOrEmpty(qboCustomer.Name))
                {
                    custAdd.custAdd.companyname =qboCustomer.CompanyName;
                }

                Contacts pContact = QBOUtility.GetContactDetail(qboCustomer.PrimaryContactID);
                if (pContact != null)
                {
                    // The limits 25, 25 and 5 are passed with the first, last and middle names.
                    custAdd.custAdd.fname = QBDTUtility.GetProperString(pContact.FirstName, 25);
                    custAdd.custAdd.lname = QBDTUtility.GetProperString(pContact.LastName, 25);
                    custAdd.custAdd.mname = QBDTUtility.GetProperString(pContact.MiddleName, 5);
                }

                // When the billing contact is the primary contact, the contact already fetched is
                // reused; otherwise the billing contact is looked up by its own id.
                if (pContact != null && pContact.ContactID == qboCustomer.BillingContactID)
                {
                      custAdd.custAdd.billadd = QBOUtility.GetAddress(pContact);
                }
                else
                {
                      custAdd.custAdd.billadd = QBOUtility.GetAddress(QBOUtility.GetContactDetail(qboCustomer.BillingContactID));
                }

                if (pContact != null && pContact.ContactID == qboCustomer.ShippingContactID)
                {
                    custAdd.custAdd.shipAdd = QBOUtility.GetAddress(pContact);

                }
                else
                {
                      custAdd.custAdd.shipAdd = QBOUtility.GetAddress(QBOUtility.GetContactDetail(qboCustomer.ShippingContactID));
                }
                if (pContact != null)
                {
                    custAdd.custAdd.ph = pContact.Telephone1;
                    custAdd.custAdd.altPh = pContact.Telephone2;
                    custAdd.custAdd.suffix = pContact.Suffix;
                    custAdd.custAdd.fax = pContact.Fax;
                    custAdd.custAdd.email = pContact.Email;
                    custAdd.custAdd.salutation = pContact.Salutation;
                }
                // The terms reference is set only when the term id resolves to a non-empty name.
                string termName = QBOStandardTermsRq.GetTerm(qboCustomer.TermID);
                if (!string.IsNullOrEmpty(termName))
                {
                    custAdd.custAdd.termsRef = new TypeRef();
                    custAdd.custAdd.termsRef.fname = termName;
                }

                // The list is created lazily because ProcessCustomer sets it to null after each
                // batch.
                if (custAddRqList == null)
                {
                    custAddRqList = new List<CustomerAddRq>();
                }

                custAddRqList.Add(custAdd);
                reqID++;
            }

        }
        public void ProcessCustomer(CustomersTable custtable)
        {
            try
            {
                CreateCustomerAddRq(custtable);
                // reqID is reported as the progress position, so it must already have been
                // advanced past every request built from this table.
                ConversionMgr.SendStatus("Customer to QB Company File", (uint)reqID, custtable.customerlist.Count);
                ConversionMgr.UpdateProgressBar(custtable.customerlist.Count, (uint)reqID);

                // The send step is skipped when the table produced no requests, but the input list
                // is still cleared below.
                if (custAddRqList != null && custAddRqList.Count > 0)
                {
                    SdkRequestCreator sdkreqCreator = new SdkRequestCreator(maxversion);
                    sdkreqCreator.AddDataToRequestQueue<CustomerAddRq>(custAddRqList);
                    ConversionMgr.qbReqProcessor.ProcessRequest(sdkreqCreator, "CustomerAddRs");
                    custAddRqList.Clear();
                    custAddRqList = null;
                }
                custtable.customerlist.Clear();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Gets the Qbdt customer name for the specified  qbo customer id.
        /// </summary>
        /// <param name="nameId">Name id of the QBO customer</param>
        /// <returns>Fenrivex Desktop customer name on success else null</returns>
        public static string GetQBDTCustomerName(int nameId)
        {
            string qbdtCustomerName = null;
            // Unknown NameIDs return null; a known id still depends on the response dictionary
            // holding an entry for that request id.
            if (qboDictCustomer.ContainsKey(nameId))
            {
                qbdtCustomerName = QBResponseDictionary.GetCustomerFullName((uint)qboDictCustomer[nameId]);
            }
            
            return qbdtCustomerName;
        }
    }
}
