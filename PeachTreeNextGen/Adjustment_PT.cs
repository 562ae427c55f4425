/*
 * Extracts inventory adjustment journal entries from a Peachtree database over ODBC and passes
 * each one to a queue, an XML file, or both, depending on the PeachtreeDataManager flags.
 * ExtractDataFromODBC first counts the matching headers on a separate connection. It then opens
 * the main connection and reads each header row, and for every header a second query on the same
 * connection reads its JrnlRow lines. The count in numOfEntries and the header reader held by the
 * base class are shared state, so the count must be taken before the read loop starts.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Data;
using Utilities;
using System.Xml;
using System.Xml.Serialization;

namespace PeachTreeNextGen
{
    public class AdjustmentJournal : ODBCDataReaderFunc , IExtractData
    {
        private OdbcConnection OdbcConn;
        /// <summary>
        /// Set by GetNumberOfEtries and copied into every item's totalCount, so items carry the
        /// header count taken before reading, not the number actually read.
        /// </summary>
        private uint numOfEntries;
        InvAdj_PAW_Items invAdjItems;

        public AdjustmentJournal()
        {
            invAdjItems = new InvAdj_PAW_Items();
        }

        public bool ExtractDataFromODBC(string DSNName, string UID, string password, string xmlPath)
        {
            // True means only that a connection object was built and extraction ran; read errors
            // inside the extraction are logged, not returned here.
            bool Success = false;

            if (GetNumberOfEtries(DSNName, UID, password) > 0)
            {
                OdbcConn = ConnectToODBC(DSNName, UID, password);

                if (OdbcConn != null)
                {
                    XMLPath = xmlPath;
                    AdjustmentJournalThread();
                    Success = true;
                }
            }
            else
            {
                // When no headers match, queue mode still receives one item, with totalCount 0.
                if (PeachtreeDataManager._addToQueue)
                {
                    InvAdj_PAW_Item invItem = new InvAdj_PAW_Item();
                    invItem.totalCount = 0;
                    PeachtreeDataQueue queue = new PeachtreeDataQueue();
                    queue.push(invItem);
                }
            }
            return Success;
        }

        public void Dispose()
        {
            if (OdbcConn != null)
            {
              
            }
        }

        public uint GetNumberOfEtries(string DSNName, string UID, string password)
        {
            // The braces of the ODBC date escape are passed as format arguments because a literal
            // brace would otherwise need doubling in a format string; the result reads
            // TransactionDate >= { d '...' } with ChartReader.finStartYear inside the quotes.
            String query = string.Format(" {0} d '{1}' {2}) AND (JrnlKey_Journal = '7' AND Module = 'I')", "SELECT COUNT(*) AS numOfEntries FROM JrnlHdr WHERE (TransactionDate >= { ", ChartReader.finStartYear, "}");

            int tryAgain = 0;
            numOfEntries = 0;
            // Retries while the count is 0, whether from an empty journal or a failed query, for
            // up to 20 attempts; numOfEntries is unsigned, so <= 0 matches only 0.
            do
            {
                numOfEntries = GetCount(DSNName, UID, password, query);
                tryAgain++;
            }
            while (numOfEntries <= 0 && tryAgain <20);

            return numOfEntries;
        }

        public void SaveToFile(String XMLPath)
        {
            // With an empty list no file is created or overwritten.
            if (invAdjItems.ItemList.Count > 0)
            {
                XmlSerializer serializerInv = new XmlSerializer(typeof(InvAdj_PAW_Items));
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.IndentChars = ("  ");
                settings.NewLineChars = ("\r\n");
                settings.NewLineHandling = NewLineHandling.Replace;
                // XMLPath is treated as a folder, and the fixed name adjustmentJournal.xml is
                // appended after a backslash.
                XmlWriter invWriter = XmlWriter.Create(XMLPath + "\\adjustmentJournal.xml", settings);

                serializerInv.Serialize(invWriter, invAdjItems);
                invWriter.Close();
            }
        }


        private void AdjustmentJournalThread()
        {
            // One connection serves both the header reader and every per-header line query, and it
            // is closed only after the loop.
            OdbcConn.Open();
            String query = string.Format(" SELECT TransactionDate,MainAmount,PostOrder,GLAcntNumber FROM JrnlHdr WHERE (TransactionDate >= {0} d '{1}' {2}) AND (JrnlKey_Journal = '7' AND Module = 'I')", "{", ChartReader.finStartYear, "}");
            OdbcCommand cmd = new OdbcCommand(query, OdbcConn);

            if (cmd == null)
            {
                return;
            }

            odbcDataReader = cmd.ExecuteReader();

            List<InvAdj_PAW_Item> listInv = new List<InvAdj_PAW_Item>();
            try
            {
                while (odbcDataReader.Read())
                {
                    // Checked before each header, so a cancel stops between entries; items already
                    // built are still queued or saved.
                    if (PeachtreeDictonary.CancelReadOp)
                    {
                        break;
                    }

                    InvAdj_PAW_Item adj = new InvAdj_PAW_Item();
                    adj.dateTime = new Date();
                    // GetValueFromTable2 turns DateTime columns into short date strings, which is
                    // why a string cast works here.
                    adj.dateTime.ShortDateTime = (String)GetValueFromTable("TransactionDate");

                    // GLAcntNumber must come back as a non-null Int32; otherwise the unboxing cast
                    // throws and the catch below ends the whole read.
                    string AcctID = PeachtreeDictonary.GetAccountId((int)GetValueFromTable("GLAcntNumber"));
                    if (AcctID != null)
                    {
                        adj.invAccount = new BankAccount();
                        adj.invAccount.AccountNo = AcctID;
                    }

                    // Decimal.Round uses banker's rounding by default, so 2.345 becomes 2.34 and
                    // 2.355 becomes 2.36.
                    adj.amountAdj = Decimal.Round((decimal)GetValueFromTable("MainAmount"), 2);
                    adj.Postorder = (int)GetValueFromTable("PostOrder");
                    adj.totalCount = numOfEntries;
                    // Passed by ref so that the line query can set the header's ItemId from row 0
                    // while it returns the other rows.
                    adj.adjustmentItems = GetAdjustmentItems(OdbcConn, adj.Postorder, ref adj);
                    // Counts only rows other than row 0; for example, rows 0, 1 and 2 give 2.
                    adj.numOfDist = adj.adjustmentItems.Count;

                    if (PeachtreeDataManager._writeToFile)
                    {
                        listInv.Add(adj);
                    }
                    if (PeachtreeDataManager._addToQueue)
                    {
                        PeachtreeDataQueue queue = new PeachtreeDataQueue();
                        queue.push(adj);
                    }
                }

                odbcDataReader.Close();
            }
            catch (Exception)
            {
                Logger.LoggerInstance.LogMessage("*ErrorPeachtree data base read Exceptions occurs in reading Adjustment Journal...", Logger.MsgType.ERROR);
            }

            OdbcConn.Close();
            if (PeachtreeDataManager._writeToFile)
            {
                invAdjItems.ItemList = listInv;
                SaveToFile(XMLPath);
            }
        }

        /// <summary>
        /// Reads all JrnlRow lines that share the header's PostOrder. Row 0 sets invItem.ItemId,
        /// and every other row becomes one AdjustmentItem, with unit cost and quantity rounded to 5
        /// places and amount rounded to 2.
        /// </summary>
        private List<AdjustmentItem> GetAdjustmentItems(OdbcConnection odbcConn, int postOrder, ref InvAdj_PAW_Item invItem)
        {
            List<AdjustmentItem> itemList = new List<AdjustmentItem>();
            String query = "SELECT RowNumber,ItemRecordNumber,GLAcntNumber,StockingUnitCost,StockingQuantity,Amount FROM JrnlRow WHERE PostOrder = '" + postOrder.ToString() + "'";
            OdbcCommand cmd = new OdbcCommand(query, OdbcConn);

            if (cmd == null)
            {
                return itemList;
            }

            OdbcDataReader odbcReader = cmd.ExecuteReader();

            while (odbcReader.Read())
            {
                // RowNumber is read with GetInt16, so the column must hold a 16-bit integer.
                if (odbcReader.GetInt16(odbcReader.GetOrdinal("RowNumber")) == 0)
                {
                    string ItemID = PeachtreeDictonary.GetItemId((int)GetValueFromTable(odbcReader, "ItemRecordNumber"));
                    if (ItemID != null)
                    {
                        invItem.ItemId = new ID();
                        invItem.ItemId.IDName = ItemID;
                    }
                }
                else
                {
                    AdjustmentItem item = new AdjustmentItem();

                    string accountID = PeachtreeDictonary.GetAccountId((int)GetValueFromTable(odbcReader, "GLAcntNumber"));
                    if (accountID != null)
                    {
                        item.glAccount = new BankAccount();
                        item.glAccount.AccountNo = accountID;
                    }
                    item.unitCost = (decimal)decimal.Round(((decimal)GetValueFromTable(odbcReader, "StockingUnitCost")), 5);
                    item.quantity = (decimal)decimal.Round(((decimal)GetValueFromTable(odbcReader, "StockingQuantity")), 5);
                    item.amount = (decimal)decimal.Round(((decimal)GetValueFromTable(odbcReader, "Amount")), 2);

                    itemList.Add(item);

                    // The cancel check comes after the Add, so the current row is kept before the
                    // loop stops; a cancel seen while on row 0 does not stop the loop.
                    if (PeachtreeDictonary.CancelReadOp)
                    {
                        break;
                    }
                }
            }
            odbcReader.Close();

            return itemList;
        }
    }
}
