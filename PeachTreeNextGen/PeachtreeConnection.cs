/*
 * Runs a whole Peachtree extraction. PeachtreeDataManager calls a fixed sequence of IExtractData
 * readers, choosing them by bits in listTrans and checking the shared cancel flag between them. In
 * file-only mode (_writeToFile set, _addToQueue clear) each reader runs on a worker thread while
 * the caller publishes progress once a second. In any other mode the reader runs directly on the
 * calling thread. Marker objects are then pushed through PeachtreeDataQueue:
 * transaction-read-completed after payroll, success at the end, and one read-completed per maximum
 * queue count. The mode lives in static flags that the extractors also read.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Xml.Serialization;
using System.Threading;
using static Utilities.Logger;

namespace PeachTreeNextGen
{
    /// <summary>
    /// Each push wraps the object in a new InputSourceDataQueue&lt;PechtreeBaseClass&gt; and pushes
    /// it there, so callers never hold a queue instance themselves.
    /// </summary>
    public class PeachtreeDataQueue
    {
        public void push(PechtreeBaseClass pObj)
        {
            var queue = new CommonInterfacelib.InputSourceDataQueue<PechtreeBaseClass>();
            queue.push(pObj);
        }
    }


    public class PeachtreeDataManager
    {
        /// <summary>
        /// Static and volatile because extractors on worker threads read them. Each constructor
        /// overwrites them, so the most recently constructed manager sets the mode for every
        /// extractor.
        /// </summary>
        public static volatile bool _writeToFile = false;
        public static volatile bool _addToQueue = true;
        public static bool ImportAllHistTrData = true;

        /// <summary>
        /// Denominator for progress fractions; for example step 5 reports 5/18, about 0.278.
        /// </summary>
        const int XMLCount = 18;
        private string _dsnName;
        private string _uid;
        private string _pasw;
        private string _xmlPath;
        private List<WaitHandle> waitHandle;
        List<IExtractData> objList;
        /// <summary>
        /// Written by the worker thread and read only after Join.
        /// </summary>
        private volatile bool _threadResult;
        public PeachtreeDataManager(string dsnname, string uid, string pasw, bool writeToFile, bool isQueable)
        {
            _dsnName = dsnname;
            _uid = uid;
            _pasw = pasw;
            objList = new List<IExtractData>();
            _writeToFile = writeToFile;
            _addToQueue = isQueable;
        }

        /// <summary>
        /// Builds the export path from the current directory, ExportedFiles and the company name,
        /// deletes any existing folder recursively, waits 100 ms and recreates it. All errors are
        /// swallowed, so _xmlPath is set even if the folder could not be created.
        /// </summary>
        void CreateExportDir(string companyname)
        {
            _xmlPath = System.IO.Directory.GetCurrentDirectory() + @"\ExportedFiles\" + companyname;
            try
            {
                if (System.IO.Directory.Exists(_xmlPath))
                {
                    try
                    {
                        System.IO.Directory.Delete(_xmlPath, true);
                    }
                    catch (Exception)
                    {
                    }
                }

                
                System.Threading.Thread.Sleep(100);
                System.IO.Directory.CreateDirectory(_xmlPath);
            }
            catch (Exception )
            {
            }
             
        }

        public static void Cancel(bool val)
        {
            PeachtreeDictonary.CancelReadOp = val;
        }

        /// <summary>
        /// Runs the readers in a fixed order and returns false as soon as a cancel is seen; that
        /// path skips CleanAll, so the lookup dictionaries keep their contents. Otherwise the
        /// result is true, and an exception is rethrown after an error is reported.
        /// </summary>
        public bool ExtractPreachtreeData(string companyname, uint listTrans, bool importAllHistTrData)
        {
            ImportAllHistTrData = importAllHistTrData;
            bool retVal = true;

            // The export folder is created only in file-only mode; in other modes _xmlPath is left
            // unset.
            if (_writeToFile && !_addToQueue)
            {
                CreateExportDir(companyname);
            }
            try
            {
                int count = 1;
                waitHandle = new List<WaitHandle>();
                
                if (_writeToFile && !_addToQueue)
                {
                    PublishProgressBarMesg(1.0f, "Extracting data from Peachtree",
                            CommonInterfacelib.ProgressbarMesgEventLib.JOB_STATUS.JOB_START,
                            "Please wait Conversion is in progress...");
                }

                // A reader runs only when all bits of its TRANSACTION value are set in listTrans.
                if ((listTrans & (uint)TRANSACTION.CHARTACCOUNT) == (uint)TRANSACTION.CHARTACCOUNT)
                {
                    ReadPeachTreeData(new ChartReader(), "Accounts", count++);
                }

                if (PeachtreeDictonary.CancelReadOp)
                {
                    return false;
                }

                if ((listTrans & (uint)TRANSACTION.CUSTOMERS) == (uint)TRANSACTION.CUSTOMERS)
                {
                    ReadPeachTreeData(new JobTypes(), "JobTypes", count++);

                    if (PeachtreeDictonary.CancelReadOp)
                    {
                        return false;
                    }

                    ReadPeachTreeData(new CustomerReader(), "Customers", count++);

                    if (PeachtreeDictonary.CancelReadOp)
                    {
                        return false;
                    }

                }

                ReadPeachTreeData(new ShipMethodReader(), "shipMethods", count++);

                if (PeachtreeDictonary.CancelReadOp)
                {
                    return false;
                }

                if ((listTrans & (uint)TRANSACTION.VENDOR) == (uint)TRANSACTION.VENDOR)
                {
                    ReadPeachTreeData(new VendorDefaultReader(), "VendorDefaults", count++);
                    
                    if (PeachtreeDictonary.CancelReadOp)
                    {
                        return false;
                    }

                    ReadPeachTreeData(new VendorReader(), "vendors", count++);

                    if (PeachtreeDictonary.CancelReadOp)
                    {
                        return false;
                    }

                }

                if ((listTrans & (uint)TRANSACTION.EMPLYEE) == (uint)TRANSACTION.EMPLYEE)
                {
                    ReadPeachTreeData(new EmployeeReader(), "employees", count++);
                }


                if (PeachtreeDictonary.CancelReadOp)
                {
                    return false;
                }

                if ((listTrans & (uint)TRANSACTION.ITEM) == (uint)TRANSACTION.ITEM)
                {
                    // The item reader counts as two progress steps.
                    ReadPeachTreeData(new ItemsReader(), "ItemDefaults and Items", count++); 
                    count++; //item count is +2

                    if (PeachtreeDictonary.CancelReadOp)
                    {
                        return false;
                    }

                    ReadPeachTreeData(new SalesTaxCodeReader(), "salestaxcodes", count++);

                    if (PeachtreeDictonary.CancelReadOp)
                    {
                        return false;
                    }

                    ReadPeachTreeData(new ItemTaxTypeExtractor(), "ItemTaxTypes", count++);

                    if (PeachtreeDictonary.CancelReadOp)
                    {
                        return false;
                    }
                }
                // The adjustment journal, the transactions and the payroll journal all run under
                // the ADJUSTMENT bit.
                if ((listTrans & (uint)TRANSACTION.ADJUSTMENT) == (uint)TRANSACTION.ADJUSTMENT)
                {
                    ReadPeachTreeData(new AdjustmentJournal(), "adjustmentJournal", count++);

                    if (PeachtreeDictonary.CancelReadOp)
                    {
                        return false;
                    }
                }
                if ((listTrans & (uint)TRANSACTION.ADJUSTMENT) == (uint)TRANSACTION.ADJUSTMENT)
                {
                    LoggerInstance.LogMessage(string.Format("Starting Transaction ..."), Utilities.Logger.MsgType.CONVERSION_TO_GP);

                    ReadPeachTreeData(new TransactionDataExtractor(), "Transactions", count++);

                    if (PeachtreeDictonary.CancelReadOp)
                    {
                        return false;
                    }
                }
                if ((listTrans & (uint)TRANSACTION.ADJUSTMENT) == (uint)TRANSACTION.ADJUSTMENT)
                {
                    ReadPeachTreeData(new PayrollJrnlDataExtractor(), "PayrollJournal", count++);

                    if (PeachtreeDictonary.CancelReadOp)
                    {
                        return false;
                    }
                    // Pushed whenever the ADJUSTMENT bit is set, whatever _addToQueue holds. It
                    // comes after payroll and before the general journal.
                    PechtreeBaseClass transReadCompltion = new PechtreeBaseClass();
                    transReadCompltion.pType = PeachtreeType.PEACHTREE_TRANSACTION_READ_COMPLETED;
                    PeachtreeDataQueue dataQueue = new PeachtreeDataQueue();
                    dataQueue.push(transReadCompltion);

                    // The last step, so count is not incremented.
                    ReadPeachTreeData(new GeneralJournalReader(), "generalJournal", count);
                    if (PeachtreeDictonary.CancelReadOp)
                    {
                        return false;
                    }
                }

                PechtreeBaseClass pObj = new PechtreeBaseClass();
                pObj.pType = PeachtreeType.PEACHTREE_SUCESS;
                PeachtreeDataQueue pDQueue = new PeachtreeDataQueue();
                pDQueue.push(pObj);

                // The same read-completed object is pushed GetMaxQueueCount times; a maximum of 4
                // gives four pushes, and 0 or less gives none.
                int maxQueueCount = CommonInterfacelib.InputSourceDataQueue<PechtreeBaseClass>.GetMaxQueueCount();
                PechtreeBaseClass readCompletion = new PechtreeBaseClass();
                readCompletion.pType = PeachtreeType.PEACHTREE_SUCCESSFULL_READ_COMPLETED;
                PeachtreeDataQueue completionQueue = new PeachtreeDataQueue();
                for (; maxQueueCount > 0; maxQueueCount--)
                {
                    completionQueue.push(readCompletion);
                }

                if (_writeToFile && !_addToQueue)
                {
                    PublishProgressBarMesg(100.0f, "Completed xml extraction", 
                            CommonInterfacelib.ProgressbarMesgEventLib.JOB_STATUS.JOB_INPROCESS,
                            "Conversion is in progress...");
                }
                
            }
            catch (Exception)
            {
				// The error marker is queued only when queueing is on. An abort is then published
				// and the exception rethrown, so CleanAll is not reached.
				PechtreeBaseClass pObj = new PechtreeBaseClass();
				pObj.pType = PeachtreeType.PEACHTREE_UNKNOWN_ERROR;

				if(_addToQueue)
					new PeachtreeDataQueue().push(pObj);

				PublishProgressBarMesg(-1.0f, "exception accours",
                        CommonInterfacelib.ProgressbarMesgEventLib.JOB_STATUS.JOB_INPROCESS,
                        "Conversion aborted...");
				PublishJobStatus(CommonInterfacelib.ProgressbarMesgEventLib.JOB_STATUS.JOB_ABORTED);
                
                throw;
            }

            // The dictionaries are cleared only after a run that was not cancelled.
            PeachtreeDictonary.CleanAll();
            return retVal;
        }
        /// <summary>
        /// In file-only mode the reader goes through PTXMLThread. Otherwise it runs synchronously.
        /// A false result, or a cancel already set, pushes PEACHTREE_DATA_READ_ERROR when queueing
        /// is on and publishes a failure for tableName.
        /// </summary>
        public void ReadPeachTreeData(IExtractData obj, string tableName, int count)
        {
            if(_writeToFile && !_addToQueue)
            {
                PTXMLThread(obj, tableName, count);
            }
            else
            {
                if (!PeachtreeDictonary.CancelReadOp && obj.ExtractDataFromODBC(_dsnName, _uid, _pasw, _xmlPath))
                {
                    string message = string.Format(@"Reading data from Peachtree is in progress {0}/{1} ",
                                                    count, XMLCount);
                    if (_writeToFile && !_addToQueue)
                    {
                        double steps = (count) / (double)XMLCount;
                        PublishProgressBarMesg(steps, message,
                            CommonInterfacelib.ProgressbarMesgEventLib.JOB_STATUS.JOB_INPROCESS,
                            "Conversion is in progress...");
                    }
                }
                else
                {
                    PechtreeBaseClass pObj = new PechtreeBaseClass();
                    pObj.pType = PeachtreeType.PEACHTREE_DATA_READ_ERROR;
                    pObj.errorMsg = string.Format("Read failed name :{0} , may be this type tranaction doesn't contain any data", tableName);
                    
                    if (_addToQueue)
                    {
                        PeachtreeDataQueue pDQueue = new PeachtreeDataQueue();
                        pDQueue.push(pObj);
                    }

                    PublishProgressBarMesg(0.0f, string.Format("Failed extract {0} from Peachtree Data base",tableName),
                    CommonInterfacelib.ProgressbarMesgEventLib.JOB_STATUS.JOB_ERROR,
                    string.Format("{0} Extraction failed",tableName));
                }
            }
        }

        /// <summary>
        /// Starts the reader on a worker thread and publishes a message every second, ending in one
        /// to three '#' characters in a cycle. Polling stops on cancel, but Join still waits for
        /// the worker to finish. It then publishes either a failure or the count/18 step fraction.
        /// </summary>
        void PTXMLThread(IExtractData obj, string tableName, int count)
        {
            string message = string.Format(@"Reading data from Peachtree is in progress {0}/{1} ", count, XMLCount);
            System.Threading.Thread pTXMLThread = new System.Threading.Thread(PTXMLGeneraterThread);
            // Reset before the start so a result from the previous reader cannot be mistaken for
            // this one.
            _threadResult = false;
            pTXMLThread.Start(obj);

            int dot = 1;
            string strDot;
            int iDot;
            while (pTXMLThread.IsAlive && !PeachtreeDictonary.CancelReadOp)
            {
                strDot = "";
                for (iDot = 0; iDot < dot; ++iDot)
                {
                    strDot += @"#";
                }

                //when something is writng to file then send continus update of remining work is in progress
                if (_writeToFile && !_addToQueue)
                {
                    PublishProgressBarMesg(-1.0f, string.Format("{0}  {1}", message, strDot),
                       CommonInterfacelib.ProgressbarMesgEventLib.JOB_STATUS.JOB_INPROCESS, null);
                    dot++;
                    if (dot > 3)
                    {
                        dot = 1;
                    }
                }

                Thread.Sleep(1000);
            }

            pTXMLThread.Join();

            if (!_threadResult)
            {
                PublishProgressBarMesg(0.0f, string.Format("Failed extract {0} from Peachtree Data base", tableName),
                    CommonInterfacelib.ProgressbarMesgEventLib.JOB_STATUS.JOB_ERROR,
                    string.Format("{0} Extraction failed", tableName));
                return;
            }

            double steps = (count) / (double)XMLCount;
            PublishProgressBarMesg(steps, message,
                CommonInterfacelib.ProgressbarMesgEventLib.JOB_STATUS.JOB_INPROCESS,
                "Conversion is in progress...");
            
        }

        /// <summary>
        /// Any exception from the reader counts as failure instead of escaping the thread.
        /// </summary>
        void PTXMLGeneraterThread(object obj)
        {
            IExtractData extData = (IExtractData)obj;
            try
            {
                _threadResult = extData.ExtractDataFromODBC(_dsnName, _uid, _pasw, _xmlPath);
            }
            catch (Exception)
            {
                _threadResult = false;
            }
        }

        /// <summary>
        /// Builds a Proinfo from the step and message, sets the status, and hands it to
        /// JobStatusPublishingCalss; ErrorMsg is always set to the same fixed text.
        /// </summary>
        private void PublishProgressBarMesg(double strep, string umesg, 
                    CommonInterfacelib.ProgressbarMesgEventLib.JOB_STATUS jstatus,
                    string error)
        {
            CommonInterfacelib.ProgressbarMesgEventLib.Proinfo pinfo =
                new CommonInterfacelib.ProgressbarMesgEventLib.Proinfo(strep, umesg);
			pinfo.ErrorMsg = "Conversion is in progress";
            pinfo.JobStatus = jstatus;

            new CommonInterfacelib.ProgressbarMesgEventLib.JobStatusPublishingCalss(pinfo);
        }

        private void PublishJobStatus(CommonInterfacelib.ProgressbarMesgEventLib.JOB_STATUS jstatus)
        {
            new CommonInterfacelib.ProgressbarMesgEventLib.JobStatusPublishingCalss(jstatus);
        }
    }
}
