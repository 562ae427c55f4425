/*
 * Reads sales tax codes from the Tax_Code table over ODBC and sends each one to the data queue, to
 * an XML file, or both, as PeachtreeDataManager._addToQueue and _writeToFile decide.
 * ExtractDataFromODBC first counts the rows through GetNumberOfEtries, which also stores that
 * count in numOfEntries. Only a nonzero count opens a connection and runs SalesTaxCodeThread. That
 * method reads each code row and calls GetAuthorityList, which uses the same open connection to
 * look up as many as five authorities per code in Tax_Authority, and each authority's account in
 * Chart. SalesTaxCodes is the serialization root that collects the codes for salestaxcodes.xml.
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
    /// Root of salestaxcodes.xml; the xmlns field declares the paw namespace prefix on the root
    /// element, and the list holds one PAW_Sales_Tax_Code element per collected code.
    /// </summary>
    [XmlRoot("PAW_Sales_Tax_Codes", IsNullable = false)]
    public class SalesTaxCodes
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;

        public SalesTaxCodes()
        {
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("paw", "urn:schemas-peachtree-com/paw8.02-datatypes");
            salesTaxCodelList = new List<SalesTaxCode>();
        }

        [XmlElement(ElementName = "PAW_Sales_Tax_Code")]
        public List<SalesTaxCode> salesTaxCodelList { get; set; }
    }

    /// <summary>
    /// Wrapper so that the authorities serialize as one Authorities element holding one Authority
    /// element per list entry.
    /// </summary>
    public class Authorities
    {
        [XmlElement("Authority")]
        public List<Authority> authorityList { get; set; }
    }

    public class SalesTaxCode : NodeType
    {
        /// <summary>
        /// The ID is created here so that readers can assign id.IDName directly; type and pType tag
        /// the node as a sales tax code.
        /// </summary>
        public SalesTaxCode()
        {
            type = "paw:sales_tax_code";
            id = new ID();
            pType = PeachtreeType.PEACHTREE_SALES_TAX_CODES;
        }

        [XmlElement("ID")]
        public ID id { get; set; }

        [XmlElement("Description")]
        public string description { get; set; }

        [XmlElement("Freight")]
        public string freight { get; set; }

        /// <summary>
        /// This stays null when GetAuthorityList returns null, and in that case XmlSerializer
        /// leaves the element out.
        /// </summary>
        [XmlElement("Authorities")]
        public Authorities authorities { get; set; }

        [XmlElement("GUID")]
        public string guid { get; set; }
    }

    public class SalesTaxCodeReader : ODBCDataReaderFunc, IExtractData
    {

        /// <summary>
        /// Returns true only when the count is above zero and a connection was obtained; rows that
        /// fail to read later do not change the result. With no rows and queueing enabled, it
        /// pushes a single SalesTaxCode with totalCount 0 instead.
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
                    // XMLPath must be set before SalesTaxCodeThread runs, because that method
                    // builds the output file path from it.
                    XMLPath = xmlPath;
                    SalesTaxCodeThread();
                }
            }
            else
            {
                if (PeachtreeDataManager._addToQueue)
                {
                    SalesTaxCode pCodes = new SalesTaxCode();
                    pCodes.totalCount = 0;
                    PeachtreeDataQueue pQueue = new PeachtreeDataQueue();
                    pQueue.push(pCodes);
                }
            }

            return returnVal;

        }

        /// <summary>
        /// Repeats the COUNT query until it returns nonzero or 20 attempts have run, so an empty
        /// table costs 20 queries and yields 0. The result is also kept in numOfEntries, which
        /// SalesTaxCodeThread copies into every code's totalCount.
        /// </summary>
        public uint GetNumberOfEtries(string DSNName, string UID, string password)
        {
            int retryCount = 0;
            numOfEntries = 0;
            do
            {                
                numOfEntries = GetCount(DSNName, UID, password, " SELECT COUNT(*) AS numOfEntries FROM Tax_Code");
                retryCount++;
            } while ((numOfEntries == 0) && (retryCount < 20) );

            return numOfEntries;
        }

        /// <summary>
        /// Does nothing; the XML file is written at the end of SalesTaxCodeThread instead.
        /// </summary>
        public void SaveToFile(string xmlpath)
        {
            
        }

         /// <summary>
         /// Opens the connection from ConnectToODBC and reads Tax_Code rows until the reader ends
         /// or PeachtreeDictonary.CancelReadOp is set between rows. It then closes the connection
         /// and serializes the codes, if writing to file is enabled and at least one code was
         /// collected.
         /// </summary>
         void SalesTaxCodeThread()
        {
            if (OdbcConn == null)
                return;
            OdbcConn.Open();

            OdbcCommand command = new OdbcCommand("SELECT * FROM Tax_Code", OdbcConn);
            if (command == null)
                return;
            odbcDataReader = command.ExecuteReader();
            Logger logger = Logger.LoggerInstance;

            //Save sales tax Rate to file
            SalesTaxCodes sTaxes = new SalesTaxCodes(); 
            try {
                while (odbcDataReader.Read())
                {
                    if (PeachtreeDictonary.CancelReadOp) break;
                    // A failure on one row is logged and the loop moves on, so a bad row drops
                    // only that code.
                    try
                    {
                        SalesTaxCode pCode = new SalesTaxCode();
                        pCode.id.IDName = odbcDataReader.GetString(odbcDataReader.GetOrdinal("ID"));
                        pCode.description = odbcDataReader.GetString(odbcDataReader.GetOrdinal("Description"));
                        ushort freight = 0;
                        // TryParse leaves freight at 0 when the text is not a whole number in
                        // ushort range, so "1" gives TRUE while "0", "2" or "abc" give FALSE.
                        ushort.TryParse(GetValueFromTable("TaxFreight").ToString(), out freight);
                        pCode.freight = freight == 1 ? "TRUE" : "FALSE";
                        // Called while odbcDataReader is still on the current row, because the
                        // authority IDs come from this row's TaxAuthority columns and the lookups
                        // share OdbcConn.
                        List<Authority> authList = GetAuthorityList(OdbcConn, odbcDataReader);
                        if (authList != null)
                        {
                            pCode.authorities = new Authorities();
                            pCode.authorities.authorityList = authList;
                        }
                        pCode.guid = odbcDataReader.GetString(odbcDataReader.GetOrdinal("GUID"));

                        if (PeachtreeDataManager._writeToFile)
                        {
                            sTaxes.salesTaxCodelList.Add(pCode);
                        }

                        // totalCount is the table row count from GetNumberOfEtries, so in a table
                        // of 12 codes each queued code carries 12.
                        pCode.totalCount = numOfEntries;
                        if (PeachtreeDataManager._addToQueue)
                        {
                            PeachtreeDataQueue pQueue = new PeachtreeDataQueue();
                            pQueue.push(pCode);
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.LogMessage(String.Format("*ErrorPeachtree data base read, Exceptions occurs while reading Tax_Code table fields {0}", ex.Message), Logger.MsgType.ERROR);
                    }
                }
                odbcDataReader.Close();
            }
            catch (Exception) {  }
            // Any failure outside a single row, such as the reader itself throwing, is swallowed
            // by the empty catch above, and the connection is still closed here.
            OdbcConn.Close();

            //Write Sales Tax Code object to XML file

            if (PeachtreeDataManager._writeToFile && sTaxes.salesTaxCodelList.Count > 0)
            {
                XmlSerializer x = null;
                XmlWriterSettings xmlSetting = null;
                XmlWriter writer = null;
                x = new XmlSerializer(typeof(SalesTaxCodes));

                xmlSetting = new XmlWriterSettings();
                xmlSetting.Indent = true;
                xmlSetting.IndentChars = "  ";
                xmlSetting.NewLineChars = "\r\n";
                xmlSetting.NewLineHandling = NewLineHandling.Replace;
                // Writes salestaxcodes.xml under XMLPath with two-space indentation and CRLF line
                // endings, replacing any existing file of that name.
                writer = XmlWriter.Create(XMLPath + "\\salestaxcodes.xml", xmlSetting);
                x.Serialize(writer, sTaxes);
                writer.Close();
            }
        }

         /// <summary>
         /// Returns null when TaxAuthority1 is missing or blank. Otherwise it returns a list,
         /// possibly empty, with one Authority for each filled column read before the first blank
         /// one, provided its Tax_Authority row was found and read without error. With
         /// TaxAuthority1 and TaxAuthority2 filled and TaxAuthority3 blank, at most two lookups
         /// run.
         /// </summary>
         List<Authority> GetAuthorityList(OdbcConnection odbcConn, OdbcDataReader reader)
        {
            List<Authority> authList = null;
          // Different tax Codes can have  from 1 to 5 authorities assigned to them.
            for (int i = 0; i < 5; i++)
            {
                string id = null;
                try
                {
                    id = reader.GetString(reader.GetOrdinal(String.Format("TaxAuthority{0}",i+1)));
                }
                catch(Exception)
                {
                    break;
                }

                // A blank column ends the scan, so authorities listed after a gap are not read.
                if (String.IsNullOrEmpty(id) || String.IsNullOrWhiteSpace(id)) break;

                string query = "SELECT * FROM Tax_Authority WHERE ID = ?";
                OdbcCommand city_Command = new OdbcCommand(query, OdbcConn);
                if (city_Command == null)
                    return authList;
                // OdbcCommand binds parameters by position to each ? placeholder, so the name
                // given here plays no part in matching.
                city_Command.Parameters.AddWithValue("ID", id);
                OdbcDataReader auth_reader = city_Command.ExecuteReader();

                if(authList == null) authList = new List<Authority> ();

                // Only the first matching Tax_Authority row is used.
                if (auth_reader.Read())
                {
                    if (PeachtreeDictonary.CancelReadOp) break;

                    try
                    {
                        Authority authority = new Authority();
                        authority.id.IDName = auth_reader.GetString(auth_reader.GetOrdinal("ID"));
                        authority.description = auth_reader.GetString(auth_reader.GetOrdinal("Description"));
                        // Rate1 is rounded to six decimal places with the default banker's
                        // rounding, so 0.07250049 becomes 0.072500.
                        authority.rate = Decimal.Round((decimal)auth_reader.GetValue(auth_reader.GetOrdinal("Rate1")),6);
                        // Vendor ID and name are filled in only when PeachtreeDictonary returns a
                        // record for this VendorRecordNumber; otherwise they are left as the
                        // Authority constructor sets them.
                        GeneralStruct gs = PeachtreeDictonary.GetVendorInfo((int)GetValueFromTable(auth_reader, "VendorRecordNumber"));
                        if (gs != null)
                        {
                            authority.vendorID.IDName = gs.Id;
                            authority.vendorName = gs.Name;
                        }                       

                        string query2 = "SELECT AccountID, AccountDescription FROM Chart" + " WHERE GLAcntNumber = ?";
                        OdbcCommand account_Command = new OdbcCommand(query2, OdbcConn);
                        if (account_Command == null) return authList;
                        // GLAcntNumber is read as an integer and passed in its text form to find
                        // the Chart row that holds the account ID and description.
                        account_Command.Parameters.AddWithValue("GLAcntNumber", auth_reader.GetInt32(auth_reader.GetOrdinal("GLAcntNumber")).ToString());
                        OdbcDataReader account_reader = account_Command.ExecuteReader();
                        if (account_reader != null)
                        {
                            if (account_reader.Read())
                            {
                                authority.accountID.IDName = account_reader.GetString(account_reader.GetOrdinal("AccountID"));
                                authority.accountDescription = account_reader.GetString(account_reader.GetOrdinal("AccountDescription"));
                                account_reader.Close();
                            }
                        }
                        
                        // The authority is added even when no Chart row matched; its account
                        // fields are then left unset.
                        authList.Add(authority);
                       
                    }
                    catch (Exception ex)
                    {
                        Logger.LoggerInstance.LogMessage(String.Format("*ErrorPeachtree data base read, Exceptions occurs while reading Tax_Authority table fields {0}", ex.Message), Logger.MsgType.ERROR);
                    }
                }
                if (auth_reader != null) auth_reader.Close();
            }           
           
             return authList;
        }
        
        /// <summary>
        /// Connection from ConnectToODBC, shared by SalesTaxCodeThread and the nested queries in
        /// GetAuthorityList.
        /// </summary>
        private OdbcConnection OdbcConn;
        private uint numOfEntries;

        
    }
}
