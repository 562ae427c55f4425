/*
 * Builds vendor add requests for a second source: QBOVendorRq turns a table of vendors into a
 * batch of VendorAdd requests sent in one call, and reuses the inherited request counter,
 * inactive-vendor list and venlist batch. TxDetailsStorageClass keeps a list of transaction detail
 * lines loaded in bulk and hands them out one transaction at a time, removing each group once it
 * is returned.
 */
namespace QBDTNextGen.QBODst
{
    using System.Collections.Generic;
    using System.Text.RegularExpressions; // to validate tax id
    
    using QBO;

    using QBDTNextGen.schema; // request structures

    using Peachtree = QBDTNextGen.Peachtree;
    using QBDTNextGen.QBDTRequestCreator;

    class QBOVendorRq : Peachtree.VendorsRq
    {
        public QBOVendorRq(string maxver) : base(maxver) 
        {            

        }

        /// <summary>
        /// Maps a source NameID to the request ID of its add request; Add throws ArgumentException
        /// if two vendors share a NameID.
        /// </summary>
        private static Dictionary<int, uint> qboDictVen = new Dictionary<int, uint>();

        /// <summary>
        /// Returns the name assigned to the vendor, taken from the add response recorded under its
        /// stored request ID, or null when the NameID was never added.
        /// </summary>
        public static string GetQBDTVendorName(int nameId)
        {
            string customerName = null;

            if (qboDictVen.ContainsKey(nameId))
            {
                customerName = QBResponseDictionary.GetVendorFullName(qboDictVen[nameId]);
            }

            return customerName;
        }

        private schema.Address GetVendorAddress(QBO.schema.Vendors v)
        {
            schema.Address venAddres = null;

            return venAddres;
        }

        /// <summary>
        /// Builds one add request per vendor in the table and appends it to venlist without sending
        /// it. Hidden vendors are also stored in the inherited VendorList, keyed by Name, so the
        /// inherited ProcessInactiveVendors can later issue modify requests for them.
        /// </summary>
        private void CreateVendorAddRequest(QBO.schema.VendorsTable ventable)
        {            
            // loop through each vendor and create a request 
            foreach (var ven in ventable.vendorlist)
            {
                schema.VendorAddRq venadd = new VendorAddRq();
                venadd.venAdd = new VendorAdd();
                venadd.reqId = reqID++;

                var un = QBDTUtility.GetUniqueName(ven.Name);
                venadd.venAdd.name = un.Key;
                venadd.venAdd.isActive = true;

                QBCustVenEmp pVenDat = new QBCustVenEmp();
                pVenDat.Id = ven.Name;
                pVenDat.isActive = !ven.Hidden;
                pVenDat.pname = ven.printOnCheckName;
                pVenDat.qbname = venadd.venAdd.name;
                pVenDat.reqId = (int)venadd.reqId;

                if (ven.Hidden && !Peachtree.VendorsRq.VendorList.ContainsKey(pVenDat.Id))
                {
                    Peachtree.VendorsRq.VendorList.Add(pVenDat.Id, pVenDat);
                }

                venadd.venAdd.nameOnCheck = venadd.venAdd.compname = ven.printOnCheckName;

                QBO.schema.Contacts ctc = QBOUtility.GetContactDetail(ven.PrimaryContactID);
                // Names, address, phones, email and account number are set only when the primary
                // contact is found.
                if (null != ctc)
                {                    
                    venadd.venAdd.fname = QBDTUtility.GetProperString(ctc.FirstName, 25);
                    venadd.venAdd.lname = QBDTUtility.GetProperString(ctc.LastName, 25);
                    venadd.venAdd.mname = QBDTUtility.GetProperString(ctc.MiddleName, 5);
                    venadd.venAdd.venAddress = QBOUtility.GetAddress(ctc);
                    venadd.venAdd.ph = ctc.Telephone1;
                    venadd.venAdd.altPh = ctc.Telephone2;
                    venadd.venAdd.fax = QBDTUtility.GetProperString(ctc.Fax, 21);

                    venadd.venAdd.email = QBDTUtility.GetProperString(ctc.Email, 1023);
                    venadd.venAdd.nameOnCheck = ven.printOnCheckName;
                    venadd.venAdd.accnu = QBDTUtility.GetProperString(ven.AccountNumber, 99);
                }

                var termName = QBOStandardTermsRq.GetTerm(ven.TermID);
                if (!string.IsNullOrEmpty(termName))
                {
                    venadd.venAdd.termsRef = new TypeRef();
                    venadd.venAdd.termsRef.fname = QBOStandardTermsRq.GetTerm(ven.TermID);
                }

                // VenAdd.TaxIdent ATODataType, max length is 15
                if (!QBDTUtility.isStrNullOrEmpty(ven.TaxCodeId))
                {
                    // Same tax ID shape check as for the other source: e.g. "12-3456789" is kept,
                    // and anything else leaves the field empty.
                    System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"^(\d{3}-\d{2}-\d{4}|\d{2}-\d{7}|\d{9})$");
                    if (reg.IsMatch(ven.TaxCodeId))
                    {
                        venadd.venAdd.venTaxIdent = (ven.TaxCodeId.Length > 15) ? ven.TaxCodeId.Substring(0, 15) : ven.TaxCodeId;
                    }
                }

                QBOVendorRq.qboDictVen.Add(ven.NameID, venadd.reqId);

                if (null == venlist)
                {
                    venlist = new List<VendorAddRq>();
                }

                venlist.Add(venadd);
            }            
        }

        /// <summary>
        /// Builds the requests, reports progress from the shared reqID, sends venlist as one
        /// request that expects VendorAddRs responses, then empties the table.
        /// </summary>
        public void ProcessVendorAddRequest(QBO.schema.VendorsTable ventable)
        {
            this.CreateVendorAddRequest(ventable);

            ConversionMgr.SendStatus("Vendor to QB Company File", Peachtree.VendorsRq.reqID, ventable.vendorlist.Count);
            ConversionMgr.UpdateProgressBar(ventable.vendorlist.Count, Peachtree.VendorsRq.reqID);
            
            if (null != venlist)
            {
                SdkRequestCreator requestCreator = new SdkRequestCreator(maxversion);
                requestCreator.AddDataToRequestQueue<VendorAddRq>(venlist);
                ConversionMgr.qbReqProcessor.ProcessRequest(requestCreator, "VendorAddRs");
            }

            ventable.vendorlist.Clear();
        }
    }
    
    class TxDetailsStorageClass
    {
        // in FenriVex Online getting TxDetaisl individually for each docs is a expensive operayion so getting all 
        // txdetails at one operting and strroing it locally for later use.
        private List<QBO.schema.TxDetails> txDetailsList;

        /// <summary>
        /// Replaces the stored list only when the table has a non-null, non-empty list; otherwise
        /// the previous list is kept.
        /// </summary>
        public void saveTxDetails(QBO.schema.TxDetailsTable txTable)
        {
            if (null != txTable.txDetailsList)
            {
                if (txTable.txDetailsList.Count > 0)
                {
                    this.txDetailsList = txTable.txDetailsList;
                }
            }
        }

        /// <summary>
        /// Returns all lines with the given TxId and removes them from the store, so a second call
        /// for the same ID returns an empty list. If nothing was ever saved, the search on the null
        /// list throws; the exception is caught and null is returned.
        /// </summary>
        public List<QBO.schema.TxDetails> GetTxLines(int TxId)
        {
            List<QBO.schema.TxDetails> txLines = null;
            try
            {
                // get all txlines for given ite    
                txLines = txDetailsList.FindAll(td => td.TxID == TxId);

                // clear all txlines for given item - such that next time previous object will be not be included in search operation
                txDetailsList.RemoveAll(td => td.TxID == TxId);
            }
            catch (System.Exception)
            {

            }

            return txLines;
        }
    }
}
