/*
 * Reads every row of the Peachtree Vendors table over ODBC and turns each row into a Vendor node.
 * The node's remit-to address comes from Address rows that share the vendor's name, along with
 * phone and fax numbers, payment terms, and five custom fields whose labels come from General_AP.
 * ExtractDataFromODBC drives the sequence: count the rows, connect, then run VendorsThread
 * synchronously on the stored connection. Each vendor's record number is registered in
 * PeachtreeDictonary.VendorDict. Each finished vendor is pushed to a PeachtreeDataQueue when
 * _addToQueue is set, and collected for vendors.xml when _writeToFile is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Odbc;
using System.Xml;
using System.Xml.Serialization;

using static Utilities.Logger;

namespace PeachTreeNextGen
{

    public class VendorReader : ODBCDataReaderFunc, IExtractData
    {
        /// <summary>
        /// Connection shared by ExtractDataFromODBC, VendorsThread and the custom field query. It
        /// is assigned before VendorsThread opens it and is closed again at the end of that method.
        /// </summary>
        OdbcConnection OdbcConn;
        /// <summary>
        /// Row count from the last GetNumberOfEtries call; every vendor read afterwards carries it
        /// as totalCount.
        /// </summary>
        uint numOfEntries = 0;

        /// <summary>
        /// Returns true when rows were counted and a connection object was obtained, even if the
        /// read itself then logs errors. Open and the first ExecuteReader in VendorsThread run
        /// outside its try blocks, so a failure there propagates to this method's caller.
        /// </summary>
        public bool ExtractDataFromODBC(string DSNName, string UID, string password, string xmlPath)
        {
            bool rtn = false;
            if (GetNumberOfEtries(DSNName, UID, password) > 0)
            {
                OdbcConn = this.ConnectToODBC(DSNName, UID, password);

                if (OdbcConn != null)
                {
                    rtn = true;
                    XMLPath = xmlPath;
                    VendorsThread();
                }
            }
            else
            {
                // With no rows, a consumer of the queue still receives exactly one Vendor, whose
                // totalCount is 0.
                if (PeachtreeDataManager._addToQueue)
                {
                    Vendor tempC = new Vendor();

                    tempC.totalCount = 0;
                    PeachtreeDataQueue queue = new PeachtreeDataQueue();
                    queue.push(tempC);
                }
            }

            return rtn;
        }

        /// <summary>
        /// Calls base.GetCount up to 20 times and stops at the first nonzero result. An empty table
        /// therefore costs all 20 queries before 0 is returned, while 57 rows found on the first
        /// try returns 57 after a single query.
        /// </summary>
        public uint GetNumberOfEtries(string DSNName, string UID, string password)
        {
            int attempt = 0;
            numOfEntries = 0;

            do
            {
                numOfEntries = base.GetCount(DSNName, UID, password, " SELECT COUNT(*) AS numOfEntries FROM Vendors");
                attempt++;

            } while (numOfEntries == 0 && attempt < 20);

            return numOfEntries;
        }

        /// <summary>
        /// Writing happens inside VendorsThread when PeachtreeDataManager._writeToFile is set, so
        /// this implementation returns without doing anything.
        /// </summary>
        public void SaveToFile(string xmlpath)
        {
            return;
        }

        #region Hidden_functions

        /// <summary>
        /// Runs on the caller's thread despite its name. A failure within one row is logged and
        /// skips only that vendor. A failure outside the row loop is logged once and ends the read;
        /// the connection is still closed afterwards and any collected vendors are still written.
        /// </summary>
        private void VendorsThread()
        {
            if (OdbcConn == null)
                return;

            OdbcConn.Open();
            OdbcCommand cmd = new OdbcCommand("SELECT * FROM Vendors", OdbcConn);
            if (cmd == null)
                return;
            odbcDataReader = cmd.ExecuteReader();
            Vendors vendorlist = new Vendors();
            List<Vendor> vendors = new List<Vendor>();

            try
            {
                while (odbcDataReader.Read())
                {
                    // On cancel the loop ends, but vendors already pushed stay queued and those
                    // already collected are still written to the file.
                    if (PeachtreeDictonary.CancelReadOp == true)
                        break;
                    try
                    {
                        Vendor vendor = new Vendor();
                        vendor.Name = odbcDataReader.GetString(odbcDataReader.GetOrdinal("Name"));
                        vendor.Id.IDName = odbcDataReader.GetString(odbcDataReader.GetOrdinal("VendorID"));
                        // The fallback also affects the Address lookup below, which matches on
                        // Name, so a vendor with an empty name looks up its address by VendorID.
                        if (string.IsNullOrEmpty(vendor.Name))
                            vendor.Name = vendor.Id.IDName;

                        // Registered before the remaining fields are read, so the entry stays even
                        // when a later step throws and this vendor is skipped.
                        PeachtreeDictonary.VendorDict.Add((int)GetValueFromTable(odbcDataReader, "VendorRecordNumber"), new GeneralStruct(vendor.Id.IDName, vendor.Name));

                        // Only the text "1" marks the vendor inactive; any other value, such as
                        // "0" or "-1", gives false.
                        vendor.isInactive = (GetValueFromTable("IsInactive").ToString() == "1" ? true : false);
                        vendor.contactName = (string)GetValueFromTable(odbcDataReader, "Contact");
                        vendor.accountNumber = (string)GetValueFromTable(odbcDataReader, "OurAccountWithThem");
                        vendor.venType = (string)GetValueFromTable(odbcDataReader, "VendorType");
                        vendor.taxId_Num = (string)GetValueFromTable(odbcDataReader, "FederalEIN");
                        /*************************************************
                        //Get Remittance Address from Address Tabel
                        ****************************************************/
                        string sqlcmd = "SELECT * FROM Address WHERE Name=?";

                        OdbcCommand addrCmd = new OdbcCommand(sqlcmd, OdbcConn);
                        if (addrCmd == null)
                            continue;
                        // ODBC parameters bind by position to the ? marker, so the name passed
                        // here plays no part in matching.
                        addrCmd.Parameters.AddWithValue("@Name", vendor.Name);

                        string line1, line2;
                        // When several Address rows share the name, each row overwrites City,
                        // State, Zip and Country, so the last row wins. Line1 and Line2 are
                        // replaced only by non-empty text. With no matching row, the address keeps
                        // its constructed defaults.
                        using (OdbcDataReader addrReader = addrCmd.ExecuteReader())
                        while (addrReader.Read())
                        {
                            line1 = addrReader.GetString(addrReader.GetOrdinal("AddressLine1"));

                            if (null != line1 && string.IsNullOrEmpty(line1) == false)
                                vendor.RemitToAddress.Line1 = line1;

                            line2 = addrReader.GetString(addrReader.GetOrdinal("AddressLine2"));

                            if (null != line2 && string.IsNullOrEmpty(line2) == false)
                                vendor.RemitToAddress.Line2 = line2;

                            // Empty City, State, Zip and Country values become null, so
                            // XmlSerializer leaves those elements out instead of writing them
                            // empty.
                            vendor.RemitToAddress.City = addrReader.GetString(addrReader.GetOrdinal("City"));
                            if (string.IsNullOrEmpty(vendor.RemitToAddress.City))
                                vendor.RemitToAddress.City = null;

                            vendor.RemitToAddress.State = addrReader.GetString(addrReader.GetOrdinal("State"));
                            if (string.IsNullOrEmpty(vendor.RemitToAddress.State))
                                vendor.RemitToAddress.State = null;

                            vendor.RemitToAddress.Zip = addrReader.GetString(addrReader.GetOrdinal("Zip"));
                            if (string.IsNullOrEmpty(vendor.RemitToAddress.Zip))
                                vendor.RemitToAddress.Zip = null;

                            vendor.RemitToAddress.Country = addrReader.GetString(addrReader.GetOrdinal("Country"));
                            if (string.IsNullOrEmpty(vendor.RemitToAddress.Country))
                                vendor.RemitToAddress.Country = null;
                        }

                        /*Phone, Fax number*/
                        ushort val = 0;
                        // TryParse sets val to 0 when the text is not a number from 0 to 65535, so
                        // a missing or unparsable 1099 type becomes 0.
                        UInt16.TryParse(GetValueFromTable("Typeof1099").ToString(), out val);
                        vendor.vendor1099Setting = val;

                        vendor.phoneNumbers.phoneNumberList = GetPhoneNumberList();
                        // With neither phone number present, the whole PhoneNumbers element is
                        // dropped instead of being serialized empty.
                        if (vendor.phoneNumbers.phoneNumberList.Count() == 0)
                            vendor.phoneNumbers = null;

                        vendor.faxNumber = (string)GetValueFromTable("FAXNumber");
                        if (string.IsNullOrEmpty(vendor.faxNumber))
                            vendor.faxNumber = null;

                        /****************************************************
                         * General Information
                         ****************************************************/
                        ushort ret = 0;
                        // A terms flag counts as set only when it is 1; anything else, including
                        // text that fails to parse, counts as not set. Standard terms are stored
                        // in a bool, while prepaid and month-end terms are stored as
                        // "TRUE"/"FALSE" strings.
                        UInt16.TryParse(GetValueFromTable("UseStdTerms").ToString(), out ret);
                        vendor.useStandardTerms = (ret == 1 ? true : false);

                        ret = 0;
                        UInt16.TryParse(GetValueFromTable("TermsPrepay").ToString(), out ret);

                        vendor.usePrepaidTerms = (ret == 1) ? "TRUE" : "FALSE";
                        vendor.dueDays = GetValueFromTable("DueDays").ToString();
                        vendor.discountDays = GetValueFromTable("DiscountDays").ToString();
                        // Rounded to 5 places, so a stored 2.123456 becomes 2.12346; the credit
                        // limit and the balance are rounded to 2 places.
                        vendor.discountPercent = decimal.Round((decimal)GetValueFromTable("DiscountPercent"), 5);
                        vendor.creditLimit = decimal.Round((decimal)GetValueFromTable("CreditLimitNotUsed"), 2);

                        ret = 0;
                        UInt16.TryParse(GetValueFromTable("TermsDueMonthEnd").ToString(), out ret);
                        vendor.useDueMonthEndTerms = (ret == 1) ? "TRUE" : "FALSE";
                        // Built from the due days alone: DueDays 30 gives "Net due in 30 days",
                        // whatever the prepaid or month-end flags say.
                        vendor.termsText = String.Format("Net due in {0} days", vendor.dueDays);

                        /***************************************
                         * Custom Field List
                        ***************************************/
                        vendor.CustomFields = new CustomFields();
                        // Runs one General_AP query per vendor row, on the same connection, while
                        // the Vendors reader is still open.
                        vendor.CustomFields.customFieldList = GetCustomFieldList(OdbcConn, odbcDataReader);

                        vendor.currBalance = decimal.Round((decimal)GetValueFromTable("Balance"), 2);
                        vendor.emailAddress = (string)GetValueFromTable("Email");
                        vendor.totalCount = numOfEntries;

                        if (PeachtreeDataManager._addToQueue)
                        {
                            PeachtreeDataQueue queue = new PeachtreeDataQueue();
                            queue.push(vendor);
                        }
                        if (PeachtreeDataManager._writeToFile)
                        {
                            vendors.Add(vendor);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        LoggerInstance.LogMessage(string.Format("*ErrorPeachtree data base read, Exceptions occurs while reading vendor table fields {0}", ex.Message));
                    }
                }

                odbcDataReader.Close();
            }
            catch (System.Exception ex)
            {
                LoggerInstance.LogMessage(string.Format("*ErrorPeachtree data base read, Exceptions occurs while reading vendor table {0}", ex.Message));
            }

            OdbcConn.Close();

            // No file is written when writing is off or no vendor was collected. Otherwise
            // vendors.xml is created in XMLPath, indented by two spaces with CRLF line ends, with
            // all vendors under one root.
            if (PeachtreeDataManager._writeToFile && vendors.Count > 0)
            {
                XmlSerializer ser = new XmlSerializer(typeof(Vendors));
                XmlWriterSettings xmlSettings = new XmlWriterSettings();
                xmlSettings.Indent = true;
                xmlSettings.IndentChars = ("  ");
                xmlSettings.NewLineChars = ("\r\n");
                xmlSettings.NewLineHandling = NewLineHandling.Replace;
                XmlWriter writer = XmlWriter.Create(XMLPath + "\\vendors.xml", xmlSettings);
                vendorlist.vendorList = vendors;
                ser.Serialize(writer, vendorlist);
                writer.Close();
            }
        }

        /// <summary>
        /// Returns zero, one or two entries, PhoneNumber before PhoneNumber2, and skips any that
        /// are null or empty.
        /// </summary>
        private List<PhoneNumber> GetPhoneNumberList()
        {
            List<PhoneNumber> phoneNumList = new List<PhoneNumber>();
            PhoneNumber phNum = new PhoneNumber();
            phNum.phoneNumber = (string)GetValueFromTable("PhoneNumber");

            if (string.IsNullOrEmpty(phNum.phoneNumber) == false)
                phoneNumList.Add(phNum);
            else
                phNum = null;

            PhoneNumber phNum2 = new PhoneNumber();
            phNum2.phoneNumber = (string)GetValueFromTable("PhoneNumber2");

            if (string.IsNullOrEmpty(phNum2.phoneNumber) == false)
                phoneNumList.Add(phNum2);
            else
                phNum2 = null;

            return phoneNumList;
        }

        /// <summary>
        /// Labels come from the General_AP rows for AcctgModule 2, and values come from the current
        /// Vendors row. CustomField_LabelN is paired with CustomField(N-1) under Key N; for
        /// example, Key 1 gets label CustomField_Label1 and value CustomField0. Each General_AP row
        /// read appends another five fields.
        /// </summary>
        List<CustomField> GetCustomFieldList(OdbcConnection odbcConn, OdbcDataReader reader)
        {
            List<CustomField> retList = null;
            string sqlcmd = "SELECT * FROM General_AP WHERE AcctgModule = 2";
            OdbcCommand cmd = new OdbcCommand(sqlcmd, OdbcConn);
            if (cmd == null)
                return retList;

            retList = new List<CustomField>();

            OdbcDataReader custReader = cmd.ExecuteReader();
            while (custReader.Read())
            {
                if (PeachtreeDictonary.CancelReadOp)
                    break;
                // An exception partway through is swallowed. The fields added before it stay in
                // the list, and the rest of that row's five are missing.
                try
                {
                    CustomField cField = new CustomField();
                    cField.Description = (string)GetValueFromTable(custReader, "CustomField_Label1");
                    cField.value = new Value();
                    cField.value.Key = 1;
                    cField.value.text = (string)GetValueFromTable(reader, "CustomField0");

                    retList.Add(cField);

                    CustomField cField2 = new CustomField();
                    cField2.Description = (string)GetValueFromTable(custReader, "CustomField_Label2");
                    cField2.value = new Value();
                    cField2.value.Key = 2;
                    cField2.value.text = (string)GetValueFromTable(reader, "CustomField1");

                    retList.Add(cField2);

                    CustomField cField3 = new CustomField();
                    cField3.Description = (string)GetValueFromTable(custReader, "CustomField_Label3");
                    cField3.value = new Value();
                    cField3.value.Key = 3;
                    cField3.value.text = (string)GetValueFromTable(reader, "CustomField2");
                    retList.Add(cField3);

                    CustomField cField4 = new CustomField();
                    cField4.Description = (string)GetValueFromTable(custReader, "CustomField_Label4");
                    cField4.value = new Value();
                    cField4.value.Key = 4;
                    cField4.value.text = (string)GetValueFromTable(reader, "CustomField3");
                    retList.Add(cField4);

                    CustomField cField5 = new CustomField();
                    cField5.Description = (string)GetValueFromTable(custReader, "CustomField_Label5");
                    cField5.value = new Value();
                    cField5.value.Key = 5;
                    cField5.value.text = (string)GetValueFromTable(reader, "CustomField4");
                    retList.Add(cField5);

                }
                catch (System.Exception)
                {

                }

            }

            if (custReader != null)
                custReader.Close();

            return retList;
        }

        #endregion Hidden_functions     
    }
}
