/*
 * Reads the 27 SalesTypeName/Taxable column pairs of each General_AR row whose record number is
 * above '0' and turns every pair into a numbered ItemTaxInfo. Depending on the
 * PeachtreeDataManager flags, each entry is collected for ItemTaxTypes.xml, pushed to a
 * PeachtreeDataQueue, or both. ExtractDataFromODBC drives the flow: it counts rows first, connects
 * only when the count is positive, and stores XMLPath before ItemTaxTypeExtractTask runs, because
 * the task uses that path when it writes the file at the end.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Linq;
using System.IO;
using System.Data.Odbc;

namespace PeachTreeNextGen
{
    class ItemTaxTypeExtractor : ODBCDataReaderFunc, IExtractData  
    {
        OdbcConnection OdbcConn = null;
        private uint numOfEntries = 0;
        public ItemTaxTypeExtractor()
        {
        }
        //Implements Extract from Base Class.
        public bool ExtractDataFromODBC(string DSNName, string UID, string password, string xmlPath)
        {
            bool rType = false;
            if (this.GetNumberOfEtries(DSNName, UID, password) > 0)
            {
                OdbcConn = this.ConnectToODBC(DSNName, UID, password);
                if (OdbcConn != null)
                {
                    rType = true;
                    this.XMLPath = xmlPath;
                    this.ItemTaxTypeExtractTask();
                }
            }
            else
            {
                // With nothing to extract, one ItemTaxInfo with totalCount 0 is still pushed when
                // queueing, so the queue gets an entry for this type; no file is written and the
                // method returns false.
                if (PeachtreeDataManager._addToQueue)
                {
                    ItemTaxInfo dummp = new ItemTaxInfo();
                    dummp.totalCount = 0;
                    PeachtreeDataQueue ptCustomerQueue = new PeachtreeDataQueue();
                    ptCustomerQueue.push(dummp);
                }
            }
            return rType;
        }

        public uint GetNumberOfEtries(string DSNName, string UID, string password)
        {
            int loop = 0;

            numOfEntries = 0;
            // The count query is retried up to 20 times while it yields 0, so an empty table costs
            // 20 queries before 0 is returned.
            do
            {
                // Each General_AR row holds 27 tax type slots, so the row count is scaled to an
                // entry count: 2 matching rows give 54, which later becomes totalCount on every
                // entry.
                numOfEntries = this.GetCount( DSNName,  UID,  password,  " SELECT COUNT(*) AS numOfEntries FROM General_AR WHERE ARAcctRecordNumber >'0'") * 27;
                loop++;
            } while (numOfEntries == 0 && loop < 20);

            return (uint)numOfEntries;
        }


        public void SaveToFile(string xmlpath)
        {
            return;
        }

        private void ItemTaxTypeExtractTask()
        {
            if (OdbcConn != null)
            {
                OdbcConn.Open();
                string sSQJuery = "SELECT ";
                // Builds the column list for slots 1 to 27 as "SELECT
                // SalesTypeName1,Taxable1,SalesTypeName2,Taxable2,..." and leaves a trailing comma
                // that TrimEnd strips before FROM is appended.
                for (int i = 1; i < 28; i++)
                {
                    sSQJuery += string.Format("SalesTypeName{0},", i) + string.Format("Taxable{0},", i);
                }
                sSQJuery = sSQJuery.TrimEnd(new char[] { ',' });
                sSQJuery += " FROM General_AR WHERE ARAcctRecordNumber>'0'";
                OdbcCommand odbcCmd = new OdbcCommand(sSQJuery, OdbcConn);
                if (odbcCmd == null)
                    return;
                odbcDataReader = odbcCmd.ExecuteReader();

                ItemTax itemtax = new ItemTax();
                // The counter is not reset between rows, so the first row's slots are numbered 1
                // to 27 and a second row's 28 to 54.
                int itemNumber = 0;
                while (odbcDataReader.Read())
                {
                    if (PeachtreeDictonary.CancelReadOp) break;
                    try
                    {
                        string data = null;
                        for (int i = 1; i < 28; i++)
                        {
                            ItemTaxInfo info = new ItemTaxInfo();
                            info.itemTaxType = (string)GetValueFromTable(string.Format("SalesTypeName{0}", i));
                            data = (string)GetValueFromTable(string.Format("Taxable{0}", i));
                            // Only the exact text "0" means not taxable; any other value,
                            // including null, gives true.
                            info.isTaxable = (data == "0") ? false : true;
                            info.nItemNumber = ++itemNumber;
                            // Setting the name to null makes XmlSerializer omit the ItemTaxType
                            // element, while Number and IsTaxable are still written for that slot.
                            if (info.itemTaxType == string.Empty)
                            {
                                // Don't put in a empty Tax info note...  It's useless.
                                info.itemTaxType = null;
                            }
                            info.totalCount = this.numOfEntries;
                            if (PeachtreeDataManager._writeToFile)
                                itemtax.itemTaxList.Add(info);
                            if (PeachtreeDataManager._addToQueue)
                            {
                                PeachtreeDataQueue ptItemTaxQueue = new PeachtreeDataQueue();
                                ptItemTaxQueue.push(info);
                            }
                        }
                    }
                    catch (System.Exception exc)
                    {
                        Utilities.Logger.LoggerInstance.LogMessage(string.Format("* Exception occurs while creating ItemTax {0}", exc.Message), Utilities.Logger.MsgType.Error);
                    }
                }
                odbcDataReader.Close();

                OdbcConn.Close();
                // The file goes to XMLPath plus \ItemTaxTypes.xml and is written with two-space
                // indentation and CRLF line endings.
                if (PeachtreeDataManager._writeToFile && itemtax.itemTaxList.Count > 0) // if no item tax infos found then don't create the file, even if we wanted to.
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ItemTax));
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.Indent = true;
                    settings.IndentChars = "  ";
                    settings.NewLineChars = "\r\n";
                    settings.NewLineHandling = NewLineHandling.Replace;
                    XmlWriter textWriter = XmlWriter.Create(this.XMLPath + @"\ItemTaxTypes.xml", settings);
                    serializer.Serialize(textWriter, itemtax);
                    textWriter.Close();
                }
            }
        }
    }
}
