/*
 * Owns one SDK session with a company file, passing it QBXML requests and tearing it down again.
 * The constructor registers the matching installed executable as a server, OpenQBSDKNormally
 * obtains a session ticket, ProcessRequestFromQB sends requests with that ticket, and
 * DisconnectFromQB ends it all. The request processor and ticket live in fields, so requests only
 * work between a successful open and the disconnect. The shared QBDTInformation object supplies
 * paths and settings and receives the highest supported QBXML version and the account-number flag
 * back.
 */
using System;
using System.Linq;
using Interop.QBXMLRP2Lib;
using System.Diagnostics;
using Utilities;
using QBInstanceFinder;

namespace QBDTNextGen
{
    public class ConnectionManager
    {
        #region Private Mebers
        /// <summary>
        /// Ticket from BeginSession; DisconnectFromQB acts only while it is non-null, and an empty
        /// value means no session was obtained.
        /// </summary>
        private string qbSDKTicket;
        /// <summary>
        /// Replaced by every TryOpenQBSDK call and used afterwards by ProcessRequestFromQB and
        /// DisconnectFromQB.
        /// </summary>
        private RequestProcessor2 rp;
        private string logFileToUse;
        /// <summary>
        /// Indicates the open QB mode.
        /// </summary>
        private QBFileMode mode = QBFileMode.qbFileOpenDoNotCare;

        private QBDTInformation qbdtInfo;
        private Company qbCompanyFile;
        #endregion

        public ConnectionManager(QBDTInformation qbInfo, string inLogFileToUse)
        {
            logFileToUse = inLogFileToUse;
            qbdtInfo = qbInfo;
            // Runs in the constructor, before any session is opened.
            RegisterQBWServer();
            qbCompanyFile = new Company();
        }
        /// <summary>
        /// Determines the max request xml version supported by the installd instance
        /// of QBDT.
        /// </summary>
        /// <returns></returns>
        public string GetMaxXMLVersion()
        {
            // Reflects the session only after TryOpenQBSDK has stored the last entry of its
            // version list.
            return qbdtInfo.MaxXMLversion;
        }
        public void SetAccountNumberFlag(bool val)
        {
            qbdtInfo.IsAccnoRequired = val;
        }
        public bool GetAccountNumberFlag()
        {
            return qbdtInfo.IsAccnoRequired;
        }
        /// <summary>
        /// Loads a new instance of the QBW32 process with the company file.
        /// </summary>
        public int LunchQB()
        {
            Process qbProcess = new Process();
            qbProcess.StartInfo.FileName = qbdtInfo.QBW2ExePath;
            // The company path is quoted so a path with spaces stays one argument; the fixed
            // five-second sleep below gives the process time to start before its id is returned.
            qbProcess.StartInfo.Arguments = "\"" + qbdtInfo.CompanyFileName + "\"";
            qbProcess.StartInfo.UseShellExecute = true; //Without this flag, the process is not launched
            qbProcess.Start();
            System.Threading.Thread.Sleep(5000);
            return qbProcess.Id;
        }
        private void RegisterQBWServer()
        {
            try
            {
                InstalledInstanceFinder instanceFinder;
                IInstalledInstanceInfo info;

                instanceFinder = new InstalledInstanceFinder();

                info = instanceFinder.GetInstallation(qbdtInfo.Flavor, FLAVORMATCHTYPE.MATCH_FLAVOR, qbdtInfo.MajVersion, VERSIONMATCHTYPE.EXACT_VERSION, VERSIONTYPE.MATCH_MAJOR_VERSION);
                // Registration happens only when an install of the configured flavor and exact
                // major version is found and its executable path equals QBW2ExePath under a
                // case-sensitive comparison; otherwise, and on any exception, the method returns
                // quietly.
                if (info == null || string.Compare(info.exePath, qbdtInfo.QBW2ExePath) != 0)
                {
                    return;
                }
                info.RegisterAsServer();
            }
            catch (Exception)
            {
            }
        }

        public bool CreateCompanyFile()
        {
            return qbCompanyFile.CreateCompanyFile(qbdtInfo);
        }
        public void CloseCompanyFile()
        {
            qbCompanyFile.CloseCompanyFile();
        }

        public bool OpenQBSDKNormally()
        {
            bool bResult = false;
            try
            {
                qbSDKTicket = TryOpenQBSDK();
                // A second attempt is made when the first yields no ticket.
                if (string.IsNullOrEmpty(qbSDKTicket))
                    qbSDKTicket = TryOpenQBSDK();
                if (!string.IsNullOrEmpty(qbSDKTicket))
                {
                    bResult = true;
                    Logger.LoggerInstance.LogMessage("QBSDK Ticket obtained");
                }
            }
            catch (Exception)
            {
                bResult = false;
            }
            return bResult;
        }

        private void OpenCompanyFileWithSDKAPI()
        {
        }

        private string TryOpenQBSDK()
        {
            string bResult = "";
            try
            {
                // Each attempt builds a fresh processor, replacing any earlier one in the field.
                rp = new RequestProcessor2();
                rp.OpenConnection(qbdtInfo.APPID, qbdtInfo.AppName);
                bResult = rp.BeginSession(qbdtInfo.CompanyFileName, mode);
                Array vers = rp.get_QBXMLVersionsForSession(bResult);
                // The last entry of the session's version list is stored as the maximum.
                qbdtInfo.MaxXMLversion = (string)vers.GetValue(vers.Length - 1);
            }
            catch (Exception exception)
            {
                // The ticket obtained so far, or the empty string if BeginSession never returned,
                // is what the caller gets.
                Logger.LoggerInstance.LogMessage("Exception:" + exception.Message, Logger.MsgType.ERROR);

            }
            return bResult;
        }
        public string ProcessRequestFromQB(string request)
        {
            try
            {
                string response;
                // Needs rp and qbSDKTicket from a successful OpenQBSDKNormally; any failure is
                // logged and reported as null, which isIncludeAccuntNumber treats as no reply.
                response = rp.ProcessRequest(qbSDKTicket, request);
                Logger.LoggerInstance.LogMessage("#*response revcevied from QB", Logger.MsgType.INFO);
                return response;

            }
            catch (Exception exception)
            {
                Logger.LoggerInstance.LogMessage("Exception occured while processing the request. Error Message:" + exception.Message, Logger.MsgType.ERROR);
                return null;
            }
        }
        public void DisconnectFromQB()
        {

            if (null != qbSDKTicket)
            {
                // Teardown runs in order: end session, clear the ticket, close the connection,
                // close the company file, then end the running process; an exception stops the
                // remaining steps without any log.
                try
                {
                    rp.EndSession(qbSDKTicket);
                    qbSDKTicket = null;
                    rp.CloseConnection();
                    qbCompanyFile.CloseCompanyFile(); 
                    CloseQBW32Proc();
                }
                catch (Exception)
                {
                }
            }
        }
        void CloseQBW32Proc()
        {
            CompanyFileUpdater.CloseRunningQBProcess();
        }
    }
}
