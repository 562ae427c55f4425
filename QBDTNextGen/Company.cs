/*
 * Creates a fresh company file through an SDK application object and opens it, retrying on
 * failure. It also closes that file again, probes whether the open company requires account
 * numbers, and reads the installed product's SKU name. CreateCompanyFile keeps the application
 * object in the ap field so CloseCompanyFile can close that same file later. The account-number
 * probe goes through a ConnectionManager that already holds a session instead.
 */
using System;
using Interop.QBXMLRP2Lib;
using Utilities;
using FenriVex;
using QBDTNextGen.schema;
using QBDTNextGen.QBDTRequestCreator;

namespace QBDTNextGen
{
    public class Company
    {
        /// <summary>
        /// Set by CreateCompanyFile and cleared by CloseCompanyFile; null means this instance holds
        /// no opened file.
        /// </summary>
        private ApplicationGeneric ap;
        /// <summary>
        /// Creates a new company file instance.
        /// </summary>
        /// <returns></returns>
        public bool CreateCompanyFile(QBDTInformation qbdtInfo)
        {
            bool bResult = false;
            try
            {
                QBFileOperations clFileOperations = new QBFileOperations();
                //delete the existing company file if its exists
                clFileOperations.DeleteExitingQBDTCompany(qbdtInfo.CompanyFileName);
                Guid clsid = new Guid("FAC93D42-FFC2-11D1-9DEB-0008C7A08EBA");
                ap = new ApplicationGeneric();
                if (null != ap)
                {
                    ap.MyVisibleName = qbdtInfo.Company;
                    ICompanyFile ic = ap.Application.CreateCompany(qbdtInfo.CompanyFileName);

                    if (null != ic)
                    {
                        int retryCount = 0;
                        // The open is retried with a one-second pause after each failure; because
                        // the counter is checked with <= 10, there are at most 11 attempts, about
                        // ten seconds of waiting, before the method returns false.
                        do
                        {
                            try
                            {
                                ap.SDKOpenFile(qbdtInfo.CompanyFileName, SDKOpenFileMode.sdkOpenFileModeDoNotCare, qbdtInfo.APPID, qbdtInfo.AppName, CertificateStatus.certValid, DateTime.Now, DateTime.Now.AddDays(1), "Intuit", "CCTNextGenTeam", "", AppSource.appIntuit);
                                bResult = true;
                                break;
                            }
                            catch (Exception)
                            {
                                bResult = false;
                                System.Threading.Thread.Sleep(1000);
                                retryCount++;
                            }

                        } while (retryCount <= 10);
                    }

                }
            }
            catch (Exception ex)
            {
                // Failures in deletion, creation or the application object land here and are only
                // logged; the caller sees false.
                Logger.LoggerInstance.LogMessage(string.Format("SDK initialize failed :{0} & stack Trace {1}", ex.Message, ex.StackTrace), Logger.MsgType.EXCEPTION);
                bResult = false;
            }
            return bResult;
        }
        public void CloseCompanyFile()
        {
            // A second call finds ap null and does nothing.
            if (null != ap)
            {
                ap.SDKCloseFile();

                ap = null;
            }
        }

        public bool isIncludeAccuntNumber(ConnectionManager qbConnectionManager)
        {
            bool retVal = false;
            SdkRequestCreator rqCreator = new SdkRequestCreator("2.0");
            // The probe is a real add request for an inactive Bank account named *Default with a
            // zero opening balance; only the reply text is inspected afterwards.
            AccountAddRq accountAddRq = new AccountAddRq();
            accountAddRq.reqId = 000;
            accountAddRq.accAdd = new AccountAdd();
            accountAddRq.accAdd.acctype = "Bank";
            accountAddRq.accAdd.isActive = false;
            accountAddRq.accAdd.name = "*Default";
            accountAddRq.accAdd.OpenBalance = decimal.Round(0.00m, 2);
            rqCreator.AddDataToRequestQueue(accountAddRq);
            string response = qbConnectionManager.ProcessRequestFromQB(rqCreator.GetRquestAsString());
            // A null or empty reply, which ProcessRequestFromQB returns on failure, leaves the
            // result false; only the error text found past position zero of the reply sets it
            // true.
            if (!QBDTUtility.isStrNullOrEmpty(response))
            {
                if (response.IndexOf("An account number must be specified.", 0) > 0)
                {
                    retVal = true;
                }
            }
            return retVal;
        }

        public static string GetProductSKUName()
        {
            // Stays null when the application object cannot be created or reading the property
            // throws; the error is only logged.
            string returnProductSKU = null;

            try
            {
                Guid clsid = new Guid("FAC93D42-FFC2-11D1-9DEB-0008C7A08EBA");
                ApplicationGeneric ap = new ApplicationGeneric();
                if (null != ap)
                {
                    returnProductSKU = ap.ProductSKUName;

                }
            }
            catch (Exception ex)
            {
                Logger.LoggerInstance.LogMessage(string.Format("Failed to get QBDT ProductSKUName :{0} & \nstack Trace {1}", ex.Message, ex.StackTrace), Logger.MsgType.EXCEPTION);
            }
            return returnProductSKU;
        }
    }
}
