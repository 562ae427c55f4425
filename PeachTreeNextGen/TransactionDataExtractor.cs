/*
 * Coordinates six journal readers so that all transactions are read in a single pass over JrnlHdr.
 * ExtractDataFromODBC creates the readers, then GetNumberOfEtries asks each one for its own count
 * and sums them. Only a nonzero total opens a connection and runs TransactionReaderThread. That
 * method queues a transaction count and the first transaction date. It then hands the open
 * connection and the reader, positioned on the current header row, to the reader that
 * JrnlKey_Journal selects. After the pass, each reader writes its own output through SaveToFile
 * when writing to file is enabled.
 */
using System;
using System.Data.Odbc;
using System.Xml.Serialization;
using Utilities;

namespace PeachTreeNextGen
{
    class TransactionDataExtractor : ODBCDataReaderFunc, IExtractData
    {
        public bool ExtractDataFromODBC(string DSNName, string UID, string paswd, string xmlPath)
        {
            bool returnVal = false;

             // The readers must exist before GetNumberOfEtries runs, because it calls into each
             // one; on an instance where this step has not run, those fields are null.
             salesJournalread = new SalesJournalReader();
             salesOrderExt = new SalesOrderReader();
             checks = new Checks();
             receiptDataExt = new ReceiptDataExtractor();
             purchaseOrder = new PurchaseOrderReader();
             purchaseJournal = new PurchaseJournal();


            // A total above zero can still include kinds whose own count is 0; those are skipped
            // row by row in the switch below.
            if (GetNumberOfEtries(DSNName, UID, paswd) > 0)
            {
                OdbcConn = ConnectToODBC(DSNName, UID, paswd);
                if (OdbcConn != null)
                {
                    returnVal = true;
                    XMLPath = xmlPath;
                    dsnName =DSNName;
                    uid = UID;
                    password = paswd;
                    TransactionReaderThread();
                }
            }
            else
            {
                Logger.LoggerInstance.LogMessage(String.Format("$$$$Transaction Error transactions not found.....", ""), Logger.MsgType.ERROR);
            }

            return returnVal;

        }



        /// <summary>
        /// Stores each reader's count in a field, so that TransactionReaderThread can skip any
        /// journal kind whose count is 0, and returns the sum of all six.
        /// </summary>
        public uint GetNumberOfEtries(string DSNName, string UID, string Password)
        {
            salesJournalCount = salesJournalread.GetNumberOfEtries(DSNName, UID, Password);
            receiptCount = receiptDataExt.GetNumberOfEtries(DSNName, UID, Password);
            checkCount = checks.GetNumberOfEtries(DSNName, UID, Password);
            purchaseJurnCount = purchaseJournal.GetNumberOfEtries(DSNName, UID, Password);
            purchaseOrderCount = purchaseOrder.GetNumberOfEtries(DSNName, UID, Password);
            salesOrderCount = salesOrderExt.GetNumberOfEtries(DSNName, UID, Password);

            return salesOrderCount + salesJournalCount + receiptCount + checkCount + purchaseJurnCount + purchaseOrderCount;
        }

        public void SaveToFile(string xmlpath)
        {

        }


        /// <summary>
        /// Selects headers dated on or after ChartReader.finStartYear, written as an ODBC date
        /// escape of the form { d '...' }. The braces are passed as format arguments because
        /// literal braces in a String.Format pattern would need doubling. SQL gives AND higher
        /// precedence than OR, so the Module = 'P' test applies only to journal key 4, while keys
        /// 1, 2, 3, 10, 11 and 12 match on the key alone. Rows come back ordered by
        /// TransactionDate.
        /// </summary>
        private OdbcCommand ExecuteQuery()
        {
            string query = String.Format("SELECT * FROM JrnlHdr  WHERE (TransactionDate >= {0} d '{1}' {2}) AND ( (JrnlKey_Journal = '1') OR  (JrnlKey_Journal = '3' OR JrnlKey_Journal = '12') OR  (JrnlKey_Journal = '2') OR   (JrnlKey_Journal = '4') AND (\"Module\" = 'P') OR   (JrnlKey_Journal = '10') OR   (JrnlKey_Journal = '11') )  ORDER BY TransactionDate", "{", ChartReader.finStartYear, "}");
            return new OdbcCommand(query, OdbcConn);
        }

        public  void TransactionReaderThread()
        {
            Logger.LoggerInstance.LogMessage(String.Format("starting transaction ...receiptCount={0}, checkCount = {1}  purchaseJurnCount= {2}  purchaseOrderCount={3}", receiptCount, checkCount, purchaseJurnCount, purchaseOrderCount), Logger.MsgType.INFO);
            if (OdbcConn == null)
                return;
            OdbcConn.Open();

            Logger.LoggerInstance.LogMessage(String.Format("starting transaction ..... " , ""), Logger.MsgType.INFO);
            OdbcCommand command = ExecuteQuery();

            if (command == null || (odbcDataReader = command.ExecuteReader()) == null)
            {
                Logger.LoggerInstance.LogMessage(String.Format("error in execeuting ODBC Peachtee query " , ""), Logger.MsgType.ERROR);
                OdbcConn.Close();
                return;
            }

            // Pushed before any transaction row is read; it sums the receipt, check, purchase
            // journal and purchase order counts.
            if (PeachtreeDataManager._addToQueue)
            {
                PechtreeBaseClass pQueue = new PechtreeBaseClass();
                pQueue.pType = PeachtreeType.PEACHTREE_TRANSACTION_COUNT;
                pQueue.totalCount = receiptCount + checkCount + purchaseJurnCount + purchaseOrderCount;
                PeachtreeDataQueue peachtreeQueue = new PeachtreeDataQueue();
                peachtreeQueue.push(pQueue);
            }
            
            TransactionStartDate transactionStartDate = null;
            try
            {
                while (odbcDataReader.Read())
                {
                    int jrnKeyJounral = 0;
                    // Cancelling closes the reader and the connection and returns at once, so no
                    // SaveToFile call runs after a cancelled read.
                    if (PeachtreeDictonary.CancelReadOp) { odbcDataReader.Close(); OdbcConn.Close(); return; }

                    //get transactionDate
                    if (transactionStartDate == null)
                    {
                        // Runs on the first row only; because rows are sorted by TransactionDate,
                        // that row holds the earliest date in range. The object is assigned before
                        // the cast, so if the cast or the push throws, no later row tries again.
                        try
                        {
                            transactionStartDate = new TransactionStartDate();
                            transactionStartDate.startDate = (string)GetValueFromTable("TransactionDate");
                            PeachtreeDataQueue pQueue = new PeachtreeDataQueue();
                            pQueue.push(transactionStartDate);
                        }
                        catch (Exception ) { }
                    }
                    //get jrnkey_journal
                    try
                    {
                        // If this cast fails, jrnKeyJounral stays 0 and the row falls to the
                        // default case, which logs it as invalid.
                        jrnKeyJounral = (int)GetValueFromTable("JrnlKey_Journal");
                    }
                    catch (Exception ex)
                    {
                        Logger.LoggerInstance.LogMessage("starting transaction .....3 " + ex.Message, Logger.MsgType.ERROR);
                    }

                    // Each case passes the shared connection and the reader still positioned on
                    // this row to one sub-reader; keys 3 and 12 both go to the sales journal
                    // reader.
                    switch (jrnKeyJounral)
                    {
                        case 1:  //Reciept data
                            {
                                if (receiptCount > 0)
                                {
                                    receiptDataExt.ReadReceiptData(OdbcConn, odbcDataReader);
                                }
                                break;
                            }
                        case 2:
                            {
                                if (checkCount > 0)
                                {
                                    checks.ReadCheckData(OdbcConn, odbcDataReader);
                                }
                                break;
                            }
                        case 12 : //Credit Memos
                        case 3:
                            {
                                

                                if (salesJournalCount > 0)
                                {
                                    salesJournalread.ReadSalesJournaltData(OdbcConn, odbcDataReader);
                                }

                                break;
                            }
                        case 4:
                            {
                                if (purchaseJurnCount > 0)
                                {
                                    purchaseJournal.ReadPurchaseData(OdbcConn, odbcDataReader);
                                }
                                break;
                            }
                        case 10:
                            {
                                if (purchaseOrderCount > 0)
                                {
                                    purchaseOrder.ReadPurchaseOrderData(OdbcConn, odbcDataReader);
                                }
                                break;
                            }
                        case 11://Sales order
                            {
                                if (salesOrderCount > 0)
                                {
                                    salesOrderExt.ReadSalesOrderExt(OdbcConn, odbcDataReader);
                                }
                                break;
                            }
           default:
                            {
                                Logger.LoggerInstance.LogMessage(String.Format("Invalid JrnlKey_Journal : {0}", jrnKeyJounral), Logger.MsgType.ERROR);
                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from any sub-reader ends the whole pass here, so later rows are not
                // read, but the files are still written below.
                Logger.LoggerInstance.LogMessage(String.Format("Error in reading transaction from Peachtree data : {0}", ex.Message), Logger.MsgType.ERROR);
            }
            if (!odbcDataReader.IsClosed)
                odbcDataReader.Close();
            OdbcConn.Close();

            // Each reader saves what it collected during the pass; XMLPath was set in
            // ExtractDataFromODBC before the thread started.
            if (PeachtreeDataManager._writeToFile == true)
            {
                salesJournalread.SaveToFile(XMLPath);
                purchaseOrder.SaveToFile(XMLPath);
                purchaseJournal.SaveToFile(XMLPath);
                checks.SaveToFile(XMLPath);
                receiptDataExt.SaveToFile(XMLPath);
                salesOrderExt.SaveToFile(XMLPath);
            }

        }

       

        /// <summary>
        /// Connection opened and closed in TransactionReaderThread and shared with every sub-reader
        /// during the pass.
        /// </summary>
        private OdbcConnection OdbcConn;
        private SalesJournalReader salesJournalread;
        private SalesOrderReader salesOrderExt;

        private Checks checks;
        private ReceiptDataExtractor receiptDataExt;
        private PurchaseOrderReader purchaseOrder;
        private PurchaseJournal purchaseJournal;

        private string dsnName;
        private string uid;
        private string password;

        /// <summary>
        /// Per-journal counts set by GetNumberOfEtries and checked before each dispatch in the
        /// switch.
        /// </summary>
        private uint purchaseOrderCount;
        private uint purchaseJurnCount;
        private uint checkCount;
        private uint receiptCount;
        private uint salesJournalCount;
        private uint salesOrderCount;
    }

}
