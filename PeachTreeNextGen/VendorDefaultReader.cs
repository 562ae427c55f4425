/*
 * Reads vendor default settings from General_AP rows with AcctgModule = 2 over ODBC and sends each
 * row as a VendorDefault to the data queue, to VendorDefaults.xml, or both. ExtractDataFromODBC
 * counts the rows through GetNumberOfEtries, which stores the count in numOfEntries. Only a
 * nonzero count opens a connection and runs VendorsDefaultThread. That method maps flag columns to
 * TRUE or FALSE text and copies the terms and custom field labels. It queues each result and
 * collects it in a VendorDefaults root, which is serialized after the connection closes.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Data.Odbc;
using System.Xml.Serialization;
using Utilities;
using System.Collections.Generic;

namespace PeachTreeNextGen
{ 
    /// <summary>
    /// Root of VendorDefaults.xml; the root and each child entry are both named PAW_Vendor_Default.
    /// </summary>
    [XmlRoot("PAW_Vendor_Default", IsNullable = false)]
    public class VendorDefaults
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;

        public VendorDefaults()
        {
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("paw", "urn:schemas-peachtree-com/paw8.02-datatypes");
            vendorDefaultList = new List<VendorDefault>();            
        }
        [XmlElement(ElementName = "PAW_Vendor_Default")]
        public List<VendorDefault> vendorDefaultList { get; set; }
    }

    public class VendorDefaultReader : ODBCDataReaderFunc, IExtractData
    {

        /// <summary>
        /// Returns true only when rows were counted and a connection was obtained. With no rows and
        /// queueing enabled, it pushes one VendorDefault with totalCount 0 instead.
        /// </summary>
        public bool ExtractDataFromODBC(string DSNName, string UID, string password, string xmlPath)
        {
            bool returnVal = false;
            if (GetNumberOfEtries(DSNName, UID, password) > 0)
            {
                OdbcConn = ConnectToODBC(DSNName, UID, password);
                if (OdbcConn != null)
                {
                    returnVal = true;
                    XMLPath = xmlPath;
                    VendorsDefaultThread();
                }
            }
            else
            {
                if (PeachtreeDataManager._addToQueue)
                {
                    VendorDefault vDefaults = new VendorDefault();
                    vDefaults.totalCount = 0;
                    PeachtreeDataQueue pQueue = new PeachtreeDataQueue();
                    pQueue.push(vDefaults);
                }
            }

            return returnVal;

        }

        /// <summary>
        /// Retries the COUNT query while it returns 0, at most 20 times, and keeps the result in
        /// numOfEntries for each row's totalCount.
        /// </summary>
        public uint GetNumberOfEtries(string DSNName, string UID, string password)
        {
            int retryCount = 0;
            numOfEntries = 0;
            do
            {
                numOfEntries = GetCount(DSNName, UID, password, " SELECT COUNT(*) AS numOfEntries FROM General_AP WHERE AcctgModule = 2");
                retryCount++;
            } while ((numOfEntries == 0) && (retryCount < 20));

            return numOfEntries;
        }

        public void SaveToFile(string xmlpath)
        {

        }


        /// <summary>
        /// Reads all matching rows unless CancelReadOp is set between rows, then closes the
        /// connection. It writes the file only if at least one row was collected.
        /// </summary>
        void VendorsDefaultThread()
        {
            if (OdbcConn == null)
                return;
            OdbcConn.Open();

            OdbcCommand command = new OdbcCommand("SELECT * FROM General_AP WHERE AcctgModule = 2", OdbcConn);
            if (command == null)
                return;
            odbcDataReader = command.ExecuteReader();
            Logger logger = Logger.LoggerInstance;

            //Save vendor default to file
            VendorDefaults vDefaults = new VendorDefaults();
            try
            {
                while (odbcDataReader.Read() )
                {
                    if (PeachtreeDictonary.CancelReadOp) break;

                    try
                    {
                        VendorDefault vDefault = new VendorDefault();
                        ushort ageBydueDate = 0;
                        // Each flag column is parsed as a ushort. Only an exact value of 1 gives
                        // TRUE; unparsable text gives FALSE, because TryParse outputs 0 on
                        // failure.
                        ushort.TryParse(GetValueFromTable("AgeByDueDate").ToString(), out ageBydueDate);
                        vDefault.dueInNoOfDays = ageBydueDate == 1 ? "TRUE" : "FALSE";

                        ageBydueDate = 0;
                        ushort.TryParse(GetValueFromTable("TermsCOD").ToString(), out ageBydueDate);
                        vDefault.cod = ageBydueDate == 1 ? "TRUE" : "FALSE";

                        ageBydueDate = 0;
                        ushort.TryParse(GetValueFromTable("TermsPrepay").ToString(), out ageBydueDate);
                        vDefault.prepaid = ageBydueDate == 1 ? "TRUE" : "FALSE";

                        ageBydueDate = 0;
                        ushort.TryParse(GetValueFromTable("TermsDayIsActual").ToString(), out ageBydueDate);
                        vDefault.dueOnNextMonth = ageBydueDate == 1 ? "TRUE" : "FALSE";

                        ageBydueDate = 0;
                        ushort.TryParse(GetValueFromTable("TermsDueMonthEnd").ToString(), out ageBydueDate);
                        vDefault.dueMonthEndTerms = ageBydueDate == 1 ? "TRUE" : "FALSE";

                        // TermsDueDays and TermsDiscDays are read as integers and stored as text.
                        // A null in either makes GetInt32 throw, which drops this row through the
                        // catch below.
                        vDefault.dueDays = odbcDataReader.GetInt32(odbcDataReader.GetOrdinal("TermsDueDays")).ToString();
                        vDefault.discountDays = odbcDataReader.GetInt32(odbcDataReader.GetOrdinal("TermsDiscDays")).ToString();
                        // The discount percent is rounded to five places, so 2.000004 becomes
                        // 2.00000.
                        vDefault.discountPercent = Decimal.Round ((decimal)GetValueFromTable("TermsDiscPercent"),5);

                        vDefault.custField1 = odbcDataReader.GetString(odbcDataReader.GetOrdinal("CustomField_Label1")).ToString();
                        ushort fieldEnabled = 0;
                        ushort.TryParse(GetValueFromTable("CustomField_Enabled1").ToString(), out fieldEnabled);
                        vDefault.custFieldEnabled1 = fieldEnabled == 1 ? "TRUE" : "FALSE";

                        vDefault.custField2 = odbcDataReader.GetString(odbcDataReader.GetOrdinal("CustomField_Label2")).ToString();
                        fieldEnabled = 0;
                        ushort.TryParse(GetValueFromTable("CustomField_Enabled2").ToString(), out fieldEnabled);
                        vDefault.custFieldEnabled2 = fieldEnabled == 1 ? "TRUE" : "FALSE";

                        vDefault.custField3 = odbcDataReader.GetString(odbcDataReader.GetOrdinal("CustomField_Label3")).ToString();
                        fieldEnabled = 0;
                        ushort.TryParse(GetValueFromTable("CustomField_Enabled3").ToString(), out fieldEnabled);
                        vDefault.custFieldEnabled3 = fieldEnabled == 1 ? "TRUE" : "FALSE";

                        vDefault.custField4 = odbcDataReader.GetString(odbcDataReader.GetOrdinal("CustomField_Label4")).ToString();
                        // Only labels 4 and 5 get a fallback name when empty; labels 1 to 3 are
                        // kept exactly as read.
                        if (String.IsNullOrEmpty(vDefault.custField4)) vDefault.custField4 = "CustomField4";
                        fieldEnabled = 0;
                        ushort.TryParse(GetValueFromTable("CustomField_Enabled4").ToString(), out fieldEnabled);
                        vDefault.custFieleEnabled4 = fieldEnabled == 1 ? "TRUE" : "FALSE";

                        vDefault.custField5 = odbcDataReader.GetString(odbcDataReader.GetOrdinal("CustomField_Label5")).ToString();
                        if (String.IsNullOrEmpty(vDefault.custField5)) vDefault.custField5 = "CustomField5";
                        fieldEnabled = 0;
                        ushort.TryParse(GetValueFromTable("CustomField_Enabled5").ToString(), out fieldEnabled);
                        vDefault.custFieldEnabled5 = fieldEnabled == 1 ? "TRUE" : "FALSE";

                        // The terms text comes from dueDays alone, so a due days value of 30 gives
                        // "Net due in 30 days" whatever the discount or COD flags are.
                        vDefault.termsString = String.Format ("Net due in {0} days", vDefault.dueDays);

                        vDefault.totalCount = numOfEntries;
                        if (PeachtreeDataManager._addToQueue)
                        {
                            PeachtreeDataQueue pQueue = new PeachtreeDataQueue();
                            pQueue.push(vDefault);
                        }
                        // The same object that was queued above is added to the file list, so both
                        // outputs share one instance.
                        if (PeachtreeDataManager._writeToFile)
                        {
                            vDefaults.vendorDefaultList.Add(vDefault);
                        }
                    }
                    catch(Exception ex)
                    {
                        logger.LogMessage(String.Format("*ErrorPeachtree data base read, Exceptions occurs while reading General_AP table faields {0}", ex.Message), Logger.MsgType.ERROR);
                    }
                }
                odbcDataReader.Close();
            }
            catch(Exception ex)
            {
                logger.LogMessage(String.Format("*ErrorPeachtree data base read, Exceptions occurs while reading General_AP table {0}", ex.Message), Logger.MsgType.ERROR);
            }
            OdbcConn.Close() ;
            if (PeachtreeDataManager._writeToFile && vDefaults.vendorDefaultList.Count > 0)
            {
                XmlSerializer x = new XmlSerializer(typeof(VendorDefaults));
                XmlWriterSettings xmlSetting = new XmlWriterSettings();
                xmlSetting.Indent = true;
                xmlSetting.IndentChars = "  ";
                xmlSetting.NewLineChars = "\r\n";
                xmlSetting.NewLineHandling = NewLineHandling.Replace;
                // Writes VendorDefaults.xml under XMLPath with two-space indentation and CRLF line
                // endings.
                System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(XMLPath + "\\VendorDefaults.xml", xmlSetting);

                // A serialization error is caught here without logging, and the finally block
                // still closes the writer.
                try
                {
                    x.Serialize(writer, vDefaults);
                }
                catch (Exception e)
                {
                    string msg = e.InnerException.Message;
                }
                finally 
                { 
                writer.Close();
                }

            }

        }
        /// <summary>
        /// Connection from ConnectToODBC, opened and closed within VendorsDefaultThread.
        /// </summary>
        private OdbcConnection OdbcConn;
        private uint numOfEntries;

    }

}
