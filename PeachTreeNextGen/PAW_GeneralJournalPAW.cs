/*
 * Pulls general journal entries out of a Peachtree company over ODBC and emits them as
 * PAW_GLJournal_Entry records. Two PeachtreeDataManager flags decide whether they go to a queue,
 * to generalJournal.xml, or both. ExtractDataFromODBC first counts matching headers, then opens a
 * connection and runs GeneralJournalThread. That method reads JrnlHdr rows from the financial
 * start year on and loads each header's JrnlRow lines by PostOrder through GetTransactionList.
 * Rows that fail to convert are logged and skipped without stopping the run.
 */
namespace PeachTreeNextGen
{
    using System;
    using System.Collections.Generic;
    using System.Data.Odbc;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;
    using static Utilities.Logger;

    /// <summary>
    /// The connection, entry count and journal are instance state shared by the methods below, so
    /// calls on one instance depend on each other.
    /// </summary>
    public class GeneralJournalReader : ODBCDataReaderFunc, IExtractData
    {
        private OdbcConnection OdbcConn;

        private uint numOfEntries;

        private GJJournal gjJournal;

        public GeneralJournalReader()
        {
            this.gjJournal = new GJJournal();
        }

        /// <summary>
        /// Returns true only when the count is above zero and a connection was obtained; it does
        /// not report whether individual rows succeeded.
        /// </summary>
        public bool ExtractDataFromODBC(string DSNName, string UID, string password, string xmlPath)
        {
            bool result = false;
            this.numOfEntries = this.GetNumberOfEtries(DSNName, UID, password);
            if (this.numOfEntries > 0)
            {
                this.OdbcConn = this.ConnectToODBC(DSNName, UID, password);
                if (this.OdbcConn != null)
                {
                    result = true;
                    // SaveToFile builds its output path from this field, so it must be set before
                    // the read runs.
                    this.XMLPath = xmlPath;
                    this.GeneralJournalThread();
                }
            }
            else
            {
                // With nothing to read, queue mode still pushes one entry whose totalCount is 0,
                // so the consumer receives a count.
                if (PeachtreeDataManager._addToQueue)
                {
                    GLJournalEntry summary = new GLJournalEntry();
                    summary.totalCount = 0;
                    PeachtreeDataQueue peachtreeQ = new PeachtreeDataQueue();
                    peachtreeQ.push(summary);
                }
            }

            return result;
        }

        /// <summary>
        /// Runs the count query up to 20 times and stops at the first nonzero result. A journal
        /// that is truly empty costs all 20 queries and returns 0.
        /// </summary>
        public uint GetNumberOfEtries(string DSNName, string UID, string password)
        {
            int i = 0;
            this.numOfEntries = 0;
            // The braces are passed as arguments because literal braces in a string.Format pattern
            // would be read as placeholders. The result is an ODBC date escape of the form { d
            // 'value' } around ChartReader.finStartYear. Only journal key 0 headers from modules G
            // and B are kept.
            string query = string.Format("SELECT COUNT(*) AS numOfEntries FROM JrnlHdr WHERE (TransactionDate >= {0} d '{1}' {2}) AND (JrnlKey_Journal = '0' AND (Module = 'G' OR Module = 'B'))", "{", ChartReader.finStartYear, "}");
            do
            {
                this.numOfEntries = this.GetCount(DSNName, UID, password, query);
                i++;
            }
            while (this.numOfEntries == 0 && i < 20);
            return this.numOfEntries;
        }

        /// <summary>
        /// Writes only when at least one entry was collected, so an empty run leaves any existing
        /// generalJournal.xml untouched. Output is indented with two spaces and uses CRLF line
        /// ends.
        /// </summary>
        public void SaveToFile(string xmlpath)
        {
            if (this.gjJournal.GLJournalEntryList.Count > 0)
            {
                XmlSerializer srlzr = new XmlSerializer(typeof(GJJournal));
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.IndentChars = ("  ");
                settings.NewLineChars = ("\r\n");
                settings.NewLineHandling = NewLineHandling.Replace;
                XmlWriter writer = XmlWriter.Create(this.XMLPath + "\\generalJournal.xml", settings);
                srlzr.Serialize(writer, this.gjJournal);
                writer.Close();
            }
        }

        private void GeneralJournalThread()
        {
            if (this.OdbcConn != null)
            {
                this.OdbcConn.Open();
                string query = string.Format("SELECT TransactionDate,Reference,PostOrder FROM JrnlHdr WHERE (TransactionDate >= {0} d '{1}' {2}) AND (JrnlKey_Journal = '0' AND (Module = 'G' OR Module = 'B'))", "{", ChartReader.finStartYear, "}");
                OdbcCommand cmd = new OdbcCommand(query, this.OdbcConn);
                if (cmd != null)
                {
                    this.odbcDataReader = cmd.ExecuteReader();
                    List<GLJournalEntry> glJournalEntryList = new List<GLJournalEntry>();
                    try
                    {
                        while (this.odbcDataReader.Read())
                        {
                            try
                            {
                                GLJournalEntry entry = new GLJournalEntry();
                                entry.dateTime = new Date();
                                // A cast throws when the column holds another type; the per-row
                                // catch below logs it and moves on to the next header.
                                entry.dateTime.ShortDateTime = (string)this.GetValueFromTable("TransactionDate");
                                string reference = (string)this.GetValueFromTable("Reference");
                                // An empty Reference leaves the property null, and XmlSerializer
                                // then omits the Reference element.
                                if ((reference != null) && (!string.IsNullOrEmpty(reference)))
                                {
                                    entry.reference = reference;
                                }

                                // PostOrder ties this header to its JrnlRow lines. The nested
                                // query runs on the same open connection while this reader is
                                // still open.
                                entry.postOrder = (int)this.GetValueFromTable("PostOrder");
                                entry.transaction = this.GetTransactionList(this.OdbcConn, entry.postOrder);
                                // Counts only the lines kept, so rows skipped for RowNumber 0 or
                                // errors are excluded; four JrnlRow rows with one at RowNumber 0
                                // give 3.
                                entry.numOfDist = entry.transaction.Count;
                                entry.totalCount = this.numOfEntries;
                                if (PeachtreeDataManager._writeToFile)
                                {
                                    glJournalEntryList.Add(entry);
                                }

                                if (PeachtreeDataManager._addToQueue)
                                {
                                    PeachtreeDataQueue peachtreeQ = new PeachtreeDataQueue();
                                    peachtreeQ.push(entry);
                                }
                            }
                            catch (Exception ex)
                            {
                                    LoggerInstance.LogMessage(string.Format("Error in creating generaljouranla  : {0}", ex.Message), MsgType.Error);
                            }
                        }

                        this.odbcDataReader.Close();
                    }
                    catch (Exception ex)
                    {
                         
                            LoggerInstance.LogMessage(string.Format("Error in creating genraljournal : {0}", ex.Message), MsgType.Error);
                    }

                    // Also reached after the outer catch handles an error, so the connection is
                    // closed when reading fails part way.
                    this.OdbcConn.Close();
                    if (PeachtreeDataManager._writeToFile)
                    {
                        // Replaces the journal's list wholesale, so each run writes only its own
                        // entries.
                        this.gjJournal.GLJournalEntryList = glJournalEntryList;
                        this.SaveToFile(string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Fills transaction and numOfDist for each entry of an already built list, running one
        /// JrnlRow query per entry.
        /// </summary>
        private void GenrateTransactionList(OdbcConnection OdbcConn, ref List<GLJournalEntry> glJournalEntryList)
        {
            for (int i = 0; i < glJournalEntryList.Count; i++)
            {
                glJournalEntryList[i].transaction = this.GetTransactionList(OdbcConn, glJournalEntryList[i].postOrder);
                glJournalEntryList[i].numOfDist = glJournalEntryList[i].transaction.Count;
            }
        }

        private List<Transaction> GetTransactionList(OdbcConnection OdbcConn, int postOrder)
        {
            List<Transaction> transactionList = new List<Transaction>();
            string query = "SELECT RowNumber,GLAcntNumber,RowDescription,Amount FROM JrnlRow WHERE PostOrder = '" + postOrder + "'";
            OdbcCommand cmd = new OdbcCommand(query, OdbcConn);
            if (cmd != null)
            {
                OdbcDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    try
                    {
                        // Rows with RowNumber 0 are skipped. GetInt16 needs a 16-bit integer
                        // column; any other type throws into the catch below.
                        if ((!reader.GetInt16(reader.GetOrdinal("RowNumber")).Equals(0)))
                        {
                            Transaction transaction = new Transaction();
                            // Maps GLAcntNumber to an account id through PeachtreeDictonary. When
                            // that yields null, glAccount stays null and no GL_Account element is
                            // written.
                            string id = PeachtreeDictonary.GetAccountId((int)this.GetValueFromTable(reader, "GLAcntNumber"));
                            if (id != null)
                            {
                                transaction.glAccount = new BankAccount();
                                transaction.glAccount.AccountNo = id;
                            }

                            string descrption = (string)this.GetValueFromTable(reader, "RowDescription");
                            if ((descrption != null) && (!string.IsNullOrEmpty(descrption)))
                            {
                                transaction.desc = descrption;
                            }

                            // Decimal.Round uses banker's rounding to two places, so 12.345
                            // becomes 12.34 and 12.355 becomes 12.36.
                            transaction.amount = Decimal.Round((decimal)this.GetValueFromTable(reader, "Amount"), 2);
                            transactionList.Add(transaction);
                        }
                    }
                    catch (Exception ex)
                    {
                             
                           LoggerInstance.LogMessage(string.Format("Error in creating generaljournal . : {0}", ex.Message), MsgType.Error);
                    }
                }

                reader.Close();
            }

            return transactionList;
        }
    }

    /// <summary>
    /// Root element of generalJournal.xml. The constructor declares the paw prefix so it appears as
    /// a namespace declaration on the root.
    /// </summary>
    [XmlRoot("PAW_GLJournal_Entries", IsNullable = false)]
    public class GJJournal
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;

        [XmlElement(ElementName = "PAW_GLJournal_Entry")]
        public List<GLJournalEntry> GLJournalEntryList { get; set; }

        public GJJournal()
        {
            this.xmlns = new XmlSerializerNamespaces();
            this.xmlns.Add("paw", "urn:schemas-peachtree-com/paw8.02-datatypes");
        }
    }

    public class GLJournalEntry : NodeType
    {
        [XmlElement("Date")]
        public Date dateTime
        {
            get;
            set;
        }

        [XmlElement("Reference")]
        public string reference
        {
            get;
            set;
        }

        [XmlElement("Number_of_Distributions")]
        public int numOfDist
        {
            get;
            set;
        }

        /// <summary>
        /// Used only to join a header to its lines during extraction; it is never written to XML.
        /// </summary>
        [XmlIgnore]
        public int postOrder
        {
            get;
            set;
        }

        /// <summary>
        /// Written as a Transactions element, with each line as a Transaction child, the default
        /// name taken from the type.
        /// </summary>
        [XmlArray("Transactions")]
        public List<Transaction> transaction
        {
            get;
            set;
        }

        public GLJournalEntry()
        {
            this.type = "paw:gljournal_entry";
            this.pType = PeachtreeType.PEACHTREE_GENERAL_JOURNAL;
        }
    }

    public class Transaction
    {
        [XmlElement("GL_Account")]
        public BankAccount glAccount
        {
            get;
            set;
        }

        [XmlElement("Description")]
        public string desc
        {
            get;
            set;
        }

        [XmlElement("Amount")]
        public decimal amount
        {
            get;
            set;
        }
    }
}
