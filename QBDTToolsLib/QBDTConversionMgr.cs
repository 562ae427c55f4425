/*
 * Runs a conversion of source accounting data, read either from a database through
 * PeachtreeDataManager or from XML through QBOXmlReaderEngine, into a target company file.
 * QBDTConversionMangaer keeps the shared state in static fields that the converter classes read by
 * class name: the ConversionData and the ConnectionManager. Callers construct the manager, call
 * InitializeConversion to create the company file and open the connection, then call
 * StartConversionEngine, and finally call CloseAll. Each converter starts a background reader
 * thread that fills a static InputSourceDataQueue. The calling thread pops batches from that queue
 * and routes each record by its type tag until a completion or unknown-error marker arrives, or
 * until ConversionData.CancelConversion is set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.IO;
using QBDTNextGen;
using QBDTNextGen.QBODst;
using CommonInterfacelib;
using CommonInterfacelib.ProgressbarMesgEventLib;

using PeachTreeNextGen;
using QBO;
using QBO.schema;
using Utilities;
using static Utilities.Logger;


namespace QBDTConversionToolLib
{
    /// <summary>
    /// Entry point for one conversion run; the constructor copies the target settings, and the
    /// instance methods must run in the order InitializeConversion, StartConversionEngine,
    /// CloseAll.
    /// </summary>
    public class QBDTConversionMangaer
    {
        const string MASTER_LOG_FILE_NAME = "Master.log";
        /// <summary>
        /// InitializeConversion appends this name to LogFileToUse to form the log path handed to
        /// ConnectionManager.
        /// </summary>
        const string CONVERSION_LOG_FILE_NAME = "Conversion.log";

        /// <summary>
        /// Static so the converters and their loops can reach it without an instance;
        /// InitializeConversion replaces it on every call that converts, and both DoConversion
        /// methods pass it to their conversion objects.
        /// </summary>
        public static QBDTNextGen.ConnectionManager _qbConnectionManager = null;
        /// <summary>
        /// Every constructor call overwrites this, so the converters and background threads always
        /// see the data of the most recently constructed manager.
        /// </summary>
        public static ConversionData _conVerInfo = null;

        /// <summary>
        /// Filled once from ConversionData in the constructor and shared by ConnectionManager
        /// creation and SetupQBCompanyFile.
        /// </summary>
        QBDTNextGen.QBDTInformation qbdtInfo = null;
        /// <summary>
        /// Chooses the converter in StartConversionEngine and the subfolder name in
        /// SetUpResponseFile.
        /// </summary>
        SourceTypes srtype = SourceTypes.Peachtree;

        public QBDTConversionMangaer(ConversionData conInfo, SourceTypes stype)
        {
            _conVerInfo = conInfo;
            srtype = stype;
            qbdtInfo = new QBDTInformation();
            qbdtInfo.CompanyFileName = conInfo.QBCompanyFile;
            qbdtInfo.QBW2ExePath = conInfo.QBWExePath;
            qbdtInfo.Company = conInfo.PTCompanyName;
            qbdtInfo.MajVersion = conInfo.MajVersion;
            qbdtInfo.Flavor = conInfo.Flavor;
        }

        /// <summary>
        /// Sets a static flag that both DoConversion loops poll before each batch, and that the
        /// record-based loop also checks before each record.
        /// </summary>
        public void CancelConverion(bool val)
        {
            ConversionData.CancelConversion = val;
        }

        /// <summary>
        /// Returns true at once without connecting when ConvertToQB is false; otherwise returns
        /// false if the company file cannot be created or the connection cannot be opened, after
        /// publishing JOB_FAILED and SERIOUS_ERROR_TERMINATE.
        /// </summary>
        public bool InitializeConversion()
        {
            if (!_conVerInfo.ConvertToQB)
                return true;

            PublichNotification.PublishProgressBarMesg(0, "Initializing FenriVex Desktop... ", JOB_STATUS.JOB_STARTED, "Conversion is in prosess...");
            LoggerInstance.LogMessage("Initailizing conversion process...", MsgType.Error);

            bool ret = true;

            // Only informs the user through a PROMPT_USER_INPUT message; the close call below runs
            // whether or not the process was found.
            if (CompanyFileUpdater.QBIsRunning())
                PublichNotification.PublishProgressBarMesg(-1, "FenriVex Desktop is open. Please close it and Click OK to continue", JOB_STATUS.PROMPT_USER_INPUT, "Close FenriVex Desktop");

            CompanyFileUpdater.CloseRunningQBProcess();
            PublichNotification.PublishProgressBarMesg(0, "Initializing FenriVex Desktop... ", JOB_STATUS.JOB_NORMAL, "Conversion is in prosess...");

            // Treats LogFileToUse as a directory and turns it into a file path; a second call
            // would append the file name again.
            _conVerInfo.LogFileToUse += "\\" + CONVERSION_LOG_FILE_NAME;

            _qbConnectionManager = new ConnectionManager(qbdtInfo, _conVerInfo.LogFileToUse);

            LoggerInstance.LogMessage("Conversion file=" + _conVerInfo.QBShellFileName);
            // Closes any running process again just before creating the company file, so nothing
            // started since the prompt holds the file open.
            CompanyFileUpdater.CloseRunningQBProcess();

            // Creation failure skips the connection attempt and goes to the else branch, leaving
            // ret false.
            ret = _qbConnectionManager.CreateCompanyFile();

            if (ret)
            {
                try
                {
                    LoggerInstance.LogMessage("Opening FenriVex Desktop SDK", MsgType.Error);

                    // Disconnects before throwing, so the catch below only has to report the
                    // failure and set ret to false.
                    if (!_qbConnectionManager.OpenQBSDKNormally())
                    {
                        CloseAll();
                        throw new Exception("Open SDK call failed");
                    }

                    // When the company object reports that account numbers are included, the
                    // connection manager is flagged so later requests can use them.
                    Company c =new Company();
                    if (c.isIncludeAccuntNumber(_qbConnectionManager))
                        _qbConnectionManager.SetAccountNumberFlag(true);

                    LoggerInstance.LogMessage("Opened FenriVex Desktop SDK", MsgType.Critical);

                }
                catch (Exception ex)
                {
                    LoggerInstance.LogMessage("Failed to open FenriVex Desktop SKD." + "Exception:" + ex.Message, MsgType.Normal);
                    PublichNotification.PublishProgressBarMesg(-1, "Failed to open FenriVex Desktop SDK...", JOB_STATUS.JOB_FAILED, "Error in opening QB SDK");
                    PublichNotification.PublishJobStatus(JOB_STATUS.SERIOUS_ERROR_TERMINATE);
                    ret = false;
                }
            }
            else
            {
                PublichNotification.PublishProgressBarMesg(-1, "FenriVex Desktop company file creation failed:", JOB_STATUS.JOB_FAILED, "Error in opening QB SDK");
                PublichNotification.PublishJobStatus(JOB_STATUS.SERIOUS_ERROR_TERMINATE);
            }
            // Published on both the success and failure paths, so the progress display always
            // leaves the initializing state.
            PublichNotification.PublishProgressBarMesg(0, "Initializing FenriVex Desktop... ", JOB_STATUS.JOB_NO_PROGRESS, "Conversion is in prosess...");
            return ret;
        }

        /// <summary>
        /// Does nothing when InitializeConversion has not created a connection manager, for example
        /// when ConvertToQB is false.
        /// </summary>
        public void CloseAll()
        {
            if (_qbConnectionManager != null)
                _qbConnectionManager.DisconnectFromQB();
        }

        /// <summary>
        /// Derives a log folder from the company file name; for "D:\\files\\books.dat" the folder
        /// becomes "books_convertLogs" under the current directory.
        /// </summary>
        private void createConversionLogDir()
        {
            string currentDir = System.IO.Directory.GetCurrentDirectory();

            // Relative path, so the folder is created under the process's current directory.
            if (!Directory.Exists("FenriVex Conversion Logs"))
                Directory.CreateDirectory("FenriVex Conversion Logs");

            // Requires a dot in the company file name; with none, LastIndexOf returns -1 and
            // Substring throws.
            string folderName = _conVerInfo.QBCompanyFile.Substring(0, _conVerInfo.QBCompanyFile.LastIndexOf(".")) + "_convertLogs";

            // Keeps only the last path segment, so the log folder sits in the current directory
            // and not beside the company file.
            int index = folderName.LastIndexOf("\\");
            if (index > -1)
                folderName = folderName.Substring(index + 1);

            _conVerInfo.LogFileToUse = currentDir + "\\" + folderName;
            if (!Directory.Exists(_conVerInfo.LogFileToUse))
                Directory.CreateDirectory(_conVerInfo.LogFileToUse);
        }
		
        /// <summary>
        /// Prepares the response-file folder, picks the converter for srtype, and runs it on the
        /// calling thread until the conversion ends. Returns false for an unsupported source type.
        /// Any exception from the converter is logged with its stack trace and reaches the caller
        /// as a new exception rather than as false.
        /// </summary>
        public bool StartConversionEngine()
        {
            QBDTConversionMgr conMgr = null;
            // Runs before the source-type check, so the response folder and writer are set up even
            // when the method then returns false.
            SetUpResponseFile();

            if (srtype == SourceTypes.Peachtree)
                conMgr = new QBDTPeachtreeConverter();
            else if (srtype == SourceTypes.QBO)
                conMgr = new QBDT_QBOConversionMgr();
            else
                return false;

            // Static, so code reading QBDTUtility.stype sees the source type of the latest run.
            QBDTNextGen.QBDTUtility.stype = srtype;

            bool ret = false;
            try
            {
                ret = conMgr.DoConversion();
            }
            catch (Exception ex)
            {
                LoggerInstance.LogMessage(string.Format("@@error serious. {0}\n stack trace : \n {1} ", ex.Message, ex.StackTrace), MsgType.Fatal);
                ret = false;
                // The original message and stack trace survive only in the log entry above.
                throw new Exception("Unknown error");
            }
            return ret;
        }

        /// <summary>
        /// Builds the folder for response and user error files as Personal\Intuit\QuickBook
        /// ConversionTool\&lt;company name&gt;, creating each level. It stores a Responsewriter for
        /// that folder on the shared ConversionData. It also names the user error log after the
        /// company inside that folder.
        /// </summary>
        private void SetUpResponseFile()
        {
            string dirpath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Intuit";
            try
            {
                if (!Directory.Exists(dirpath))
                    Directory.CreateDirectory(dirpath);
                dirpath += "\\QuickBook ConversionTool";
                if (!Directory.Exists(dirpath))
                    Directory.CreateDirectory(dirpath);
            }
            catch (Exception ex) {
                // If the nested folders cannot be created, the current directory becomes the base
                // instead.
                dirpath = System.IO.Directory.GetCurrentDirectory();
            }

            string tempDirName = "temp";

            if (!Directory.Exists(dirpath))
                Directory.CreateDirectory(dirpath);

            // The company name becomes both the subfolder and the error log base name; any other
            // source type keeps "temp".
            if (srtype == SourceTypes.Peachtree)
                tempDirName = _conVerInfo.PTCompanyName;
            else if (srtype == SourceTypes.QBO)
                tempDirName = _conVerInfo.qboInfo.CompanyName;

            dirpath = dirpath + "\\" + tempDirName;
            // Errors while creating the company subfolder are ignored, and the path is still used
            // below.
            try
            {
                if (!Directory.Exists(dirpath))
                    Directory.CreateDirectory(dirpath);
            }
            catch (Exception ex) {}


            // Stored on the shared ConversionData, so code that holds _conVerInfo writes responses
            // into this folder.
            _conVerInfo.RespWriter = new Responsewriter(dirpath, _conVerInfo.QBDataLog);

            // For a company named X this gives ...\\X\\X, the folder path followed by the company
            // name again.
            UserErrorLogCSVFileWriter.UserErrorLogWriter.SetUserErrorLogFileName(dirpath + "\\" + tempDirName);
        }

        /// <summary>
        /// Creates the company file through Company rather than through ConnectionManager, and does
        /// not open a connection.
        /// </summary>
        public bool SetupQBCompanyFile()
        {
            Company company = new Company();


            return company.CreateCompanyFile(qbdtInfo);
        }

        /// <summary>
        /// Static pass-through, so callers can query the product name without constructing a
        /// manager.
        /// </summary>
        public static string GetQBDTProductSkuName()
        {
            return Company.GetProductSKUName();
        }

        /// <summary>
        /// Static pass-through used to check for a running process without an instance.
        /// </summary>
        public static bool isQBRunning()
        {
            return CompanyFileUpdater.QBIsRunning();
        }

        public static void CloseRunningQBProcess()
        {
            CompanyFileUpdater.CloseRunningQBProcess();
        }
    }

    /*******************************************
     * this class is responcible for logic  of peachtree database read and 
     * qb conversion
     * 
     * *****************************************/
    class QBDTPeachtreeConverter : QBDTConversionMgr
    {
        /// <summary>
        /// Producer thread that reads the database and pushes typed records into the shared queue.
        /// </summary>
        Thread peachtreeThead = null;
        public QBDTPeachtreeConverter()
        {
        }

        /// <summary>
        /// Sends the requests pcon has buffered; only valid after DoConversion has created pcon.
        /// </summary>
        private void FlushRequest()
        {
            pcon.SendAllPendingRq();
        }
        PeachtreeConversion pcon = null;
        /// <summary>
        /// Consumer loop for database records. It starts the reader thread, then every 500 ms pops
        /// a batch and calls the pcon method that matches each record's PeachtreeType. It flushes
        /// buffered requests at batch ends, every 101 records, and around markers that need earlier
        /// data to be sent first. The loop ends on peachtree_completed, on
        /// peachtree_read_unknown_error, or on cancellation, and then waits for the reader thread
        /// to finish.
        /// </summary>
        public bool DoConversion()
        {
            bool ret = true;
            bool Notdone = true;

            // The queue is static and generic, so this resets the one queue the reader thread
            // fills for this record type, with a limit of 100.
            InputSourceDataQueue<PeachTreeNextGen.PechtreeBaseClass>.InitializeInputQueue();
            InputSourceDataQueue<PeachTreeNextGen.PechtreeBaseClass>.SetMaxQueueCount(100);

            peachtreeThead = new Thread(new ThreadStart(PeachtreeBackgroundThread));
            peachtreeThead.Start();
            peachtreeThead.Priority = ThreadPriority.Highest;

            // When ConvertToQB is false, the first check in the loop below cancels the reader and
            // breaks, so the run only waits for the reader thread to finish.
            if (!QBDTConversionMangaer._conVerInfo.ConvertToQB)
                Thread.Sleep(5000);

            pcon = new PeachtreeConversion(QBDTConversionMangaer._qbConnectionManager);
            // Gives the reader thread a head start before the first pop.
            Thread.Sleep(5000);
            pcon.AutoAccountAdj = QBDTConversionMangaer._conVerInfo.AutoAccountAdjusetment;

            // Static setting read by PeachtreeConversion, and copied from the same conversion
            // level that the reader receives.
            QBDTNextGen.PeachtreeConversion.SetGetDataConversionLevel = QBDTConversionMangaer._conVerInfo.DataConversionLevel.List_Transactions;

            do
            {
                // Checked once per batch; ConvertToQB being false is handled here as a cancel.
                if (ConversionData.CancelConversion || 
                    !QBDTConversionMangaer._conVerInfo.ConvertToQB)
                {
                    PublichNotification.PublishProgressBarMesg(-1, "Please wait, Aborting conversion process...",
                        JOB_STATUS.JOB_IN_PROCESS, "Conversion is in progress...");

                    PeachtreeDataManager.Cancel(true);
                    ret = false;
                    break;
                }

                Thread.Sleep(500);
                // A null or empty batch skips the inner loop and only triggers the flush at the
                // end of the batch.
                Queue<PeachTreeNextGen.PechtreeBaseClass> objList = InputSourceDataQueue<PeachTreeNextGen.PechtreeBaseClass>.Pop();

                // A fresh request creator is prepared for each batch.
                pcon.InitializeRequestCreatorObject();
                int cnt = 0;
                bool purchaseadded = false;
                bool aborted = false;
                while (objList != null && objList.Count > 0)
                {
                    PeachTreeNextGen.PechtreeBaseClass obj = objList.Dequeue();
                    PeachTreeNextGen.PeachtreeType pt = (PeachTreeNextGen.PeachtreeType)obj.pType;

                    if (ConversionData.CancelConversion)
                    {
                        PeachTreeNextGen.PeachtreeDataManager.Cancel(true);
                        ret = false;
                        PublichNotification.PublishProgressBarMesg(-1, "Please wait, Aborting conversion process...",
                            JOB_STATUS.JOB_IN_PROCESS, "Conversion is in progress...");
                        aborted = true;
                        break;
                    }

                    // cnt is checked before it is incremented, so after a flush records 1 to 101
                    // raise cnt to 101, and record 102 triggers the next flush and sets cnt to 1;
                    // transaction markers always flush first.
                    if (cnt > 100 || pt == PeachtreeType.table_pAW_Transaction)
                    {
                        FlushRequest();
                        cnt = 0;
                    }
                    cnt++;

                    switch (pt)
                    {
                        case PeachtreeType.set_transactionStartDate:
                            pcon.SetTransactionStartDate((PeachTreeNextGen.TransactionStartDate)obj);
                            break;

                        case PeachtreeType.table_pAW_Accounts:
                            pcon.AddAccounts((PeachTreeNextGen.AccountInfo)obj);
                            break;

                        case PeachtreeType.table_pAW_AdjustmentJournal:
                            pcon.AddAdjustmentJournal((PeachTreeNextGen.InvAdj_PAW_Item)obj);
                            break;

                        case PeachtreeType.table_pAW_Checks:
                            // Sends buffered purchase requests before the first following check is
                            // added, so checks are never batched together with earlier purchases.
                            if (purchaseadded)
                            {
                                FlushRequest();
                                purchaseadded = false;
                                cnt = 0;
                            }
                            pcon.AddChecks((PeachTreeNextGen.PAW_Payment)obj);
                            break;

                        case PeachtreeType.table_pAW_CustomerDefault:
                            pcon.AddCustomerDefault((PAW_Customer_Default)obj);
                            break;

                        case PeachtreeType.table_pAW_Customers:
                            pcon.AddCustomer((PeachTreeNextGen.PAW_Customer)obj);
                            break;

                        case PeachtreeType.table_pAW_Employee:
                            pcon.AddEmployee((PeachTreeNextGen.PAW_Employee)obj);
                            break;

                        case PeachtreeType.table_pAW_GeneralJournal:
                            pcon.AddGeneralJournal((PeachTreeNextGen.GLJournalEntry)obj);
                            break;

                        case PeachtreeType.table_pAW_InventoryItem_Default:
                            pcon.AddItemDefault((PAW_InventoryItem_Default)obj);
                            break;

                        case PeachtreeType.table_pAW_Items:
                            pcon.AddItems((PAW_Item)obj);
                            break;

                        case PeachtreeType.table_pAW_ItemTaxRates:
                            pcon.AddItemTaxTypes((PeachTreeNextGen.ItemTaxInfo)obj);
                            break;

                        case PeachtreeType.table_pAW_Job:
                            pcon.AddJobType((PeachTreeNextGen.Job)obj);
                            break;

                        case PeachtreeType.table_pAW_PayrollJournal:
                            pcon.AddPayrollJournal((PeachTreeNextGen.PayrollInfo)obj);
                            break;

                        case PeachtreeType.table_pAW_Purchases:
                            pcon.AddPurchaseJournal((PeachTreeNextGen.Purchase)obj);
                            purchaseadded = true;
                            break;

                        case PeachtreeType.table_pAW_PurchaseOrders:
                            pcon.AddPurchaseOrders((PeachTreeNextGen.PurchaseOrder)obj);
                            break;

                        case PeachtreeType.table_pAW_Receipts:
                            pcon.AddSalesReceipts((PeachTreeNextGen.ReceiptInfo)obj);
                            break;

                        case PeachtreeType.table_pAW_Sales:
                            pcon.AddSalesJournal((PeachTreeNextGen.SalesJournal)obj);
                            break;

                        case PeachtreeType.table_pAW_SalesOrders:
                            pcon.AddSalesOrders((PeachTreeNextGen.SalesOrder)obj);
                            // Each sales order is sent immediately instead of waiting for the
                            // 101-record flush.
                            FlushRequest();
                            cnt = 0;
                            break;

                        case PeachtreeType.table_pAW_SalesTaxCodes:
                            pcon.AddSalesTaxCodes((PeachTreeNextGen.SalesTaxCode)obj);
                            break;

                        case PeachtreeType.table_pAW_ShipMethods:
                            pcon.AddShipMethods((PeachTreeNextGen.ShipMethod)obj);
                            break;

                        case PeachtreeType.table_pAW_VendorDefault:
                            pcon.AddVendorDefault((PeachTreeNextGen.VendorDefault)obj);
                            break;

                        case PeachtreeType.table_pAW_Vendors:
                            pcon.AddVendors((PeachTreeNextGen.Vendor)obj);
                            break;

                        // Flushes before and after CleanUp, so earlier requests go out before the
                        // totals are applied and the cleanup requests go out at once.
                        case PeachtreeType.table_pAW_Transaction:
                            FlushRequest();
                            pcon.TotalTransaction = obj.totalCount;
                            pcon.CleanUp();
                            FlushRequest();
                            break;

                        case PeachtreeType.convert_pending_transactions:
                            FlushRequest();
                            cnt = 0;
                            // Bit test on the conversion level; pending transactions are added
                            // only when the TRANSACTIONS bit is set.
                            if ((QBDTConversionMangaer._conVerInfo.DataConversionLevel.List_Transactions & DataConversionLevel.TRANSACTIONS) == DataConversionLevel.TRANSACTIONS)
                                pcon.AddPendingTransactios();
                            break;

                        case PeachtreeType.table_pAW_GeneralGL:
                            pcon.SaveGeneral_GL((PeachTreeNextGen.GeneralGL)obj);
                            break;

                        // Flushes everything read so far before pushing inactive accounts, so
                        // those updates follow the data they refer to.
                        case PeachtreeType.peachtree_read_sucess:
                            ret = true;
                            LoggerInstance.LogMessage("peachtree readd success ", MsgType.Normal);
                            FlushRequest();
                            cnt = 0;
                            pcon.PushInavtiveAccounts();
                            break;

                        case PeachtreeType.peachtree_completed:
                            ret = true;
                            LoggerInstance.LogMessage("completed data base read  ", MsgType.Error);
                            // Stops the outer loop only after the rest of this batch has been
                            // processed.
                            Notdone = false;
                            break;

                        // A read error is only logged, and the loop keeps processing.
                        case PeachtreeType.peachtree_read_error:
                            LoggerInstance.LogMessage(string.Format("###Error Peachtree read failed  : {0}", obj.errorMsg),
                                MsgType.Normal);
                            break;
                        case PeachtreeType.peachtree_read_unknown_error:
                            // Ends the outer loop after this batch, and the method returns false.
                            Notdone = ret = false;
                            LoggerInstance.LogMessage("###Error Peachtree read failed, unknown error ", MsgType.Normal);
                            PublichNotification.PublishProgressBarMesg(100, "Conversion Error...", JOB_STATUS.SERIOUS_ERROR_TERMINATE, "Conversion completed...");
                            break;
                    }
                }
                // A cancel inside the batch skips the final flush, so buffered requests are not
                // sent.
                if (aborted)
                    break;
                FlushRequest();
                objList = null;
            }
            while (Notdone);

            // The reader thread is still running only when the loop ended early, so a failure
            // status is published before the join waits for it.
            if (peachtreeThead.IsAlive)
            {
                PublichNotification.PublishProgressBarMesg(100, "Conversion Error...", JOB_STATUS.JOB_FAILED, "Conversion completed...");

                LoggerInstance.LogMessage("###waiting for peachtree thread to exit normal ", MsgType.Error);
                peachtreeThead.Join();
                LoggerInstance.LogMessage("### peachtree thread to exited normal ", MsgType.Error);
            }
            // Completion messages and the user log are shown only for a run that converted and was
            // not cancelled; the return value is still ret.
            if (!ConversionData.CancelConversion && QBDTConversionMangaer._conVerInfo.ConvertToQB)
            {
                PublichNotification.PublishProgressBarMesg(100, QBDTConversionMangaer._conVerInfo.QBCompanyFile,
                       JOB_STATUS.JOB_WRITE_RESPONSE_FILE, QBDTConversionMangaer._conVerInfo.QBWExePath);

                PublichNotification.PublishProgressBarMesg(100, "Conversion completed", JOB_STATUS.JOB_COMPLETED,
                                            "Conversion completed...");
                UserErrorLogCSVFileWriter.LunchUserLogFile();
            }
            else if (ConversionData.CancelConversion || !QBDTConversionMangaer._conVerInfo.ConvertToQB)
            {
                PublichNotification.PublishProgressBarMesg(-1, "Aborted conversion process...",
                    JOB_STATUS.JOB_IN_PROCESS, "Conversion is in progress...");
            }
            return ret;
        }

        /// <summary>
        /// Runs on the reader thread; it opens the database with the stored credentials and
        /// extracts the company's data into the shared queue. Exceptions are only logged, so the
        /// consumer loop learns of the outcome only from the markers the extractor has queued.
        /// </summary>
        private void PeachtreeBackgroundThread()
        {
            try
            {
                PeachTreeNextGen.PeachtreeDataManager PTDataMananger =
                    new PeachtreeDataManager(QBDTConversionMangaer._conVerInfo.peachtreeInfo.DBName,
                                             QBDTConversionMangaer._conVerInfo.peachtreeInfo.DBUserName,
                                             QBDTConversionMangaer._conVerInfo.peachtreeInfo.DBPassword,
                                             QBDTConversionMangaer._conVerInfo.CreatePTXMLFile,
                                             QBDTConversionMangaer._conVerInfo.ConvertToQB);

                PTDataMananger.ExtractPreachtreeData(
                    QBDTConversionMangaer._conVerInfo.PTCompanyName,
                    QBDTConversionMangaer._conVerInfo.DataConversionLevel.List_Transactions,
                    QBDTConversionMangaer._conVerInfo.DataConversionLevel.ImportAllHistoricalTr);
            }
            catch (Exception ex)
            {
                LoggerInstance.LogMessage(String.Format("$$$Exception occurs in PeachtreeBackground thread, exception : {0}", ex.Message),
                   MsgType.Normal);
            }
        }
    }


    /*******************************************
     * this class is responcible for logic  of qbo database read and 
     * qb conversion
     * 
     * *****************************************/

    class QBDT_QBOConversionMgr : QBDTConversionMgr
    {
        /// <summary>
        /// Producer thread that reads the XML source into the shared queue.
        /// </summary>
        Thread QBOThread = null;

        /// <summary>
        /// Consumer loop for XML-sourced records: it starts the reader, pops a batch every second,
        /// and calls the ConversionMgr method that matches each record's QBOType. It ends on
        /// QuickBoooks_read_complete, on QuickBoooks_read_unknown_error, or on cancellation, and
        /// then waits for the reader thread.
        /// </summary>
        public bool DoConversion()
        {
            bool ret = true;
            bool Notdone = true;

            QBOThread = new Thread(new ThreadStart(QBOBackgroundThread));
            QBOThread.Start();
            QBOThread.Priority = ThreadPriority.AboveNormal;

            if (!QBDTConversionMangaer._conVerInfo.ConvertToQB)
                Thread.Sleep(5000);

            // Uses the connection opened by InitializeConversion through the static manager field.
            QBDTNextGen.QBODst.ConversionMgr cMgr = new ConversionMgr(QBDTConversionMangaer._qbConnectionManager);

            Thread.Sleep(5000);
            do
            {
                if (ConversionData.CancelConversion || !QBDTConversionMangaer._conVerInfo.ConvertToQB)
                {
                    // Stops the reader engine so the join below does not wait for a full read.
                    QBOXmlReaderEngine.AbortEngine();
                    ret = false;
                    break;
                }

                Thread.Sleep(1000);
                Queue<QBOSchemaBaseClass> objList = InputSourceDataQueue<QBOSchemaBaseClass>.Pop();

                try
                {
                    QBOSchemaBaseClass obj = null;
                    // Queue.Dequeue throws InvalidOperationException on an empty queue; the catch
                    // below treats that as the end of the batch. Notdone is tested first, so
                    // records after a completion marker are left unprocessed.
                    while (Notdone && (obj = objList.Dequeue()) != null)
                    {
                        QBOType pt = (QBOType)obj.qboType;

                        switch (pt)
                        {
                            case QBOType.Accounts:
                                cMgr.AddAccounts((AccountsTable)obj);
                                break;

                            case QBOType.Addresses:
                                cMgr.AddAddress((AddressesTable)obj);
                                break;

                            case QBOType.Contacts:
                                cMgr.AddContacts((ContactsTable)obj);
                                break;

                            case QBOType.PaymentMethods:
                                cMgr.AddPaymentMethod((PaymentMethodsTable)obj);
                                break;

                            case QBOType.ARAPCreditPmntChargeLinks:
                                cMgr.SaveARAPCreditPmntChargeLinks((ARAPCreditPmntChargeLinksTable)obj);
                                break;

                            case QBOType.TxDetails:
                                cMgr.SaveTxDetails((TxDetailsTable)obj);
                                break;

                            case QBOType.TxHeaders:
                                cMgr.Transactions((TxHeadersTable)obj);
                                break;

                            case QBOType.Customers:
                                cMgr.AddCustomer((CustomersTable)obj);
                                break;

                            case QBOType.Employees:
                                cMgr.AddEmployee((EmployeesTable)obj);
                                break;

                            case QBOType.Items:
                                cMgr.AddItems((ItemsTable)obj);
                                break;

                            case QBOType.Terms:
                                cMgr.AddTerms((TermsTable)obj);
                                break;

                            case QBOType.Vendors:
                                cMgr.AddVendors((VendorsTable)obj);
                                break;

                            // Completion is published from inside the loop, unlike the
                            // record-based converter, which publishes it after the loop.
                            case QBOType.QuickBoooks_read_complete:
                                ret = true;
                                PublichNotification.PublishProgressBarMesg(100, QBDTConversionMangaer._conVerInfo.QBCompanyFile,
                                    JOB_STATUS.JOB_WRITE_RESPONSE_FILE, QBDTConversionMangaer._conVerInfo.QBWExePath);
                                PublichNotification.PublishProgressBarMesg(100, "Conversion completed...", JOB_STATUS.JOB_COMPLETED, "Conversion completed...");
                                LoggerInstance.LogMessage("completed QBO xml file read  ", MsgType.Error);
                                Notdone = false;
                                break;
                            // Pushes inactive accounts once the reader reports success, after the
                            // earlier records in this batch have been handled.
                            case QBOType.QuickBoooks_read_sucess:
                                LoggerInstance.LogMessage("peachtree readd success ", MsgType.Normal);
                                cMgr.PushInavtiveAccounts();
                                break;

                            case QBOType.QuickBoooks_read_error:
                                LoggerInstance.LogMessage(string.Format("###Error QBO read failed  : {0}", obj.errorMsg),
                                    MsgType.Normal);
                                break;
                            case QBOType.QuickBoooks_read_unknown_error:
                                  // Stops processing the current batch and ends the outer loop;
                                  // the method returns false.
                                  Notdone = ret = false;
                                  LoggerInstance.LogMessage("###Error QBO read failed, unknown error ", MsgType.Normal);
                                  PublichNotification.PublishProgressBarMesg(100, "Conversion Error...", JOB_STATUS.SERIOUS_ERROR_TERMINATE, "Conversion completed...");
                                break;
                        }
                    }
                }
                catch (System.InvalidOperationException ex)
                {
                }
            }
            while (Notdone);

            // After a normal completion the reader is expected to be finished, so the join returns
            // quickly.
            if (QBOThread.IsAlive)
                QBOThread.Join();

            return ret;
        }


        /// <summary>
        /// Runs on the reader thread; it creates the XML reader engine from qboInfo and starts it,
        /// and any exception is only logged.
        /// </summary>
        private void QBOBackgroundThread()
        {
            try
            {
                QBOXmlReaderEngine engine = new QBOXmlReaderEngine(QBDTConversionMangaer._conVerInfo.qboInfo);
                engine.StartReaderEngine();
            }
            catch (Exception ex)
            {
                LoggerInstance.LogMessage(String.Format("$$$Exception occurs in PeachtreeBackground thread, exception : {0}", ex.Message),
                   MsgType.Normal);
            }
        }
    }
}
