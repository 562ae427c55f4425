/*
 * Exports customer data from an ODBC data source to XML files and/or a processing queue.
 * ExtractDataFromODBC counts the Customers rows first and opens a connection only when the count
 * is non-zero. CustomerThread then reads the receivables defaults row, then CreateCustomer walks
 * every customer, pulling addresses and a contact from other tables. The defaults step must run
 * first, because it overwrites the custom-field labels that every customer record later copies.
 * The static PeachtreeDataManager flags decide whether records are queued, collected for XML, or
 * both. The serializable classes at the end fix the XML element names.
 */
using System;
using System.Data.Odbc;
using System.IO;
using System.Xml.Serialization;
using Utilities;
using static Utilities.Logger;


namespace PeachTreeNextGen
{
    /// <summary>
    /// Holds the open connection, the row count and the five custom-field labels as instance state
    /// between ExtractDataFromODBC and the private readers it drives.
    /// </summary>
    internal class CustomerReader : ODBCDataReaderFunc, IExtractData
    {
        /// <summary>
        /// Assigned only by ExtractDataFromODBC. CustomerThread opens it, hands it by reference to
        /// CreateCustomer, and closes it at the end.
        /// </summary>
        private OdbcConnection OdbcConn = null;
        /// <summary>
        /// Written by GetNumberOfEtries and then stamped unchanged onto every PAW_Customer as
        /// totalCount.
        /// </summary>
        private uint numOfCustEntries = 0;
        /// <summary>
        /// The five strCustom fields start as placeholder labels. CustomerThread replaces one only
        /// when the defaults row marks that field enabled. Because they live on the instance, a
        /// label read in an earlier run survives a later run in which the field is disabled.
        /// </summary>
        private string strCustom1 = "<Custom Field 1>";
        private string strCustom2 = "<Custom Field 2>";
        private string strCustom3 = "<Custom Field 3>";
        private string strCustom4 = "<Custom Field 4>";
        private string strCustom5 = "<Custom Field 5>";

        /// <summary>
        /// Returns true once a connection was made and the whole export ran synchronously. It
        /// returns false when the count is zero or the connection fails. On a zero count with
        /// queueing on, it pushes one defaults entry and one customer entry, each with totalCount
        /// 0, instead of reading anything.
        /// </summary>
        public bool ExtractDataFromODBC(string DSNName, string UID, string password, string xmlPath)
        {
            bool bRetVal = false;
            // The count comes first, so an empty or unreachable Customers table never opens a
            // connection.
            uint numberOfEntries = GetNumberOfEtries(DSNName, UID, password);
            if (numberOfEntries > 0)
            {
                // A null result skips the export and leaves bRetVal false, with nothing pushed to
                // the queue.
                OdbcConn = ConnectToODBC(DSNName, UID, password);
                if (OdbcConn != null)
                {
                    // XMLPath is inherited state; the XML writers in CustomerThread and
                    // CreateCustomer append file names to it.
                    XMLPath = xmlPath;
                    // Runs on the calling thread despite the name, so the method returns only
                    // after both XML files are written and every record is queued.
                    CustomerThread();
                    bRetVal = true;
                }
            }
            else if (PeachtreeDataManager._addToQueue)
            {
                // Add a null customer so that the rest of the pipeline shuts down gracefully
                PAW_Customer_Default nullEntry = new PAW_Customer_Default();
                // A totalCount of 0 is the only thing that sets these entries apart from real
                // records, which carry 1 for defaults and the table count for customers.
                nullEntry.totalCount = 0;
                PeachtreeDataQueue q = new PeachtreeDataQueue();
                q.push(nullEntry);

                PAW_Customer nullCustomerEntry = new PAW_Customer();
                nullCustomerEntry.totalCount = 0;
                // Each push goes through a freshly constructed PeachtreeDataQueue object, as every
                // push in this class does.
                q = new PeachtreeDataQueue();
                q.push(nullCustomerEntry);
            }
            return bRetVal;
        }

        /// <summary>
        /// Retries the count query while it returns 0, for at most 20 attempts. Example: an empty
        /// table yields 0 on all 20 calls, and the method returns 0; a first result of 150 returns
        /// 150 after one call.
        /// </summary>
        public uint GetNumberOfEtries(string DSNName, string UID, string password)
        {
            int retryCount = 0;
            // Reset so a previous run's count can't leak into this one if every attempt yields 0.
            numOfCustEntries = 0;
            do
            {
                numOfCustEntries = GetCount(DSNName, UID, password, "SELECT COUNT(*) AS numOfEntries FROM Customers");
                retryCount++;
            } while ((numOfCustEntries == 0) && (retryCount < 20));
            return numOfCustEntries;
        }

        public void SaveToFile(string xmlpath)
        {
            // Not used. Use this function to save to a file
        }

        // Thread procedure that saves the results from a SELECT query to a file   
        private void CustomerThread()
        {
            // Guards direct calls; ExtractDataFromODBC only gets here with a non-null connection.
            if(OdbcConn == null)
            {
                return;
            }
            ///////////////////////////////////////////////////////
            // Get Default Terms
            ///////////////////////////////////////////////////////
            OdbcConn.Open();
            // Fetches the accounts-receivable settings row whose AcctgModule is 1. Only the first
            // row returned is used below.
            OdbcCommand cmd = new OdbcCommand(string.Format("SELECT * FROM General_AR where AcctgModule={0}",1),OdbcConn);
            if (cmd == null)
            {
                return;
            }

            // Collects the defaults for XML output. It holds at most one entry, since only one row
            // is read.
            Customer_Defaults customDefs = new Customer_Defaults();

            // The outer try wraps only reading the row; an exception from ExecuteReader itself
            // escapes the method.
            OdbcDataReader dataReader = cmd.ExecuteReader();
            try
            {
                if (dataReader.Read())
                {
                    try
                    {
                        // Each column read has its own empty catch. A missing column or an
                        // unexpected type leaves that property null, and the remaining fields are
                        // still filled in.
                        PAW_Customer_Default PAW_custDef = new PAW_Customer_Default();
                        try
                        {
                            // The byte flag is mapped to the strings "TRUE" and "FALSE" rather
                            // than a bool; any byte other than 1 gives "FALSE".
                            PAW_custDef.Charge_Finance_Charges = (dataReader.GetByte(dataReader.GetOrdinal("Terms_ChgInterest")).ToString() == "1" ? "TRUE" : "FALSE");
                        }
                        catch (Exception) { }
                        try
                        {
                            PAW_custDef.COD = (dataReader.GetByte(dataReader.GetOrdinal("Terms_COD")).ToString() == "1" ? "TRUE" : "FALSE");
                        }
                        catch (Exception) { }
                        try
                        {
                            PAW_custDef.Prepaid = (dataReader.GetByte(dataReader.GetOrdinal("Terms_Prepay")).ToString() == "1" ? "TRUE" : "FALSE");
                        }
                        catch (Exception) { }
                        try
                        {
                            PAW_custDef.Due_On_Day_Of_Next_Month = (dataReader.GetByte(dataReader.GetOrdinal("TermsDaysAreActual")).ToString() == "1" ? "TRUE" : "FALSE");
                        }
                        catch (Exception) { }
                        try
                        {
                            PAW_custDef.Due_Month_End_Terms = (dataReader.GetByte(dataReader.GetOrdinal("TermsDueAtMonthEnd")).ToString() == "1" ? "TRUE" : "FALSE");
                        }
                        catch (Exception) { }

                        // Due_In_Number_Of_Days is derived, not read: it is "TRUE" unless any of
                        // Prepaid, Due_On_Day_Of_Next_Month, COD or Due_Month_End_Terms is "TRUE".
                        // Example: Terms_COD = 1 gives COD "TRUE" and therefore "FALSE" here. A
                        // flag left null by a failed read counts as not set.
                        string flag;
                        flag = "TRUE";

                        if ((!string.IsNullOrEmpty(PAW_custDef.Prepaid) && PAW_custDef.Prepaid == "TRUE") ||
                                (!string.IsNullOrEmpty(PAW_custDef.Due_On_Day_Of_Next_Month) && PAW_custDef.Due_On_Day_Of_Next_Month == "TRUE") ||
                                (!string.IsNullOrEmpty(PAW_custDef.COD) && PAW_custDef.COD == "TRUE") ||
                                    (!string.IsNullOrEmpty(PAW_custDef.Due_Month_End_Terms) && PAW_custDef.Due_Month_End_Terms == "TRUE"))
                        {
                            flag = "FALSE";
                        }

                        PAW_custDef.Due_In_Number_Of_Days = flag;

                        try { PAW_custDef.Due_Days = dataReader.GetInt32(dataReader.GetOrdinal("Terms_DueDays")).ToString(); }
                        catch (Exception) { }
                        try { PAW_custDef.Discount_Days = dataReader.GetInt32(dataReader.GetOrdinal("Terms_DiscDays")).ToString(); }
                        catch (Exception) { }
                        // Rounds to 5 decimal places with Decimal.Round's default to-even midpoint
                        // rule; 2.1234567 becomes 2.12346.
                        try
                        { PAW_custDef.Discount_Percent = Decimal.Round(dataReader.GetDecimal(dataReader.GetOrdinal("Terms_DiscountPcnt")), 5); }
                        catch (Exception) { }


                        try
                        {
                            PAW_custDef.Custom_Field_1_Enabled = (dataReader.GetByte(dataReader.GetOrdinal("CustomField_Enabled1")).ToString() == "1" ? "TRUE" : "FALSE");
                        }
                        catch (Exception) { }

                        // Unlike labels 2 to 5, this label read is outside an inner try. A failure
                        // here lands in the logging catch below, and the defaults record is then
                        // neither listed nor queued.
                        if (!string.IsNullOrEmpty(PAW_custDef.Custom_Field_1_Enabled) && PAW_custDef.Custom_Field_1_Enabled == "TRUE")
                        {
                            // The chained assignment stores the label both in the defaults record
                            // and in strCustom1, which CreateCustomer later copies into every
                            // customer's first custom field.
                            strCustom1 = PAW_custDef.Custom_Field_1_Label = dataReader.GetString(dataReader.GetOrdinal("CustomField_Label1"));
                        }
                        try
                        {
                            // For fields 2 to 5, the enabled flag and the label share one try. A
                            // failed label read leaves the enabled value set but the label null,
                            // and strCustom keeps its previous value.
                            PAW_custDef.Custom_Field_2_Enabled = (dataReader.GetByte(dataReader.GetOrdinal("CustomField_Enabled2")).ToString() == "1" ? "TRUE" : "FALSE");
                            if (PAW_custDef.Custom_Field_2_Enabled == "TRUE")
                            {
                                strCustom2 = PAW_custDef.Custom_Field_2_Label = dataReader.GetString(dataReader.GetOrdinal("CustomField_Label2"));
                            }
                        }
                        catch (Exception) { }
                        try
                        {
                            PAW_custDef.Custom_Field_3_Enabled = (dataReader.GetByte(dataReader.GetOrdinal("CustomField_Enabled3")).ToString() == "1" ? "TRUE" : "FALSE");
                            if (PAW_custDef.Custom_Field_3_Enabled == "TRUE")
                            {
                                strCustom3 = PAW_custDef.Custom_Field_3_Label = dataReader.GetString(dataReader.GetOrdinal("CustomField_Label3"));
                            }
                        }
                        catch (Exception) { }
                        try
                        {
                            PAW_custDef.Custom_Field_4_Enabled = (dataReader.GetByte(dataReader.GetOrdinal("CustomField_Enabled4")).ToString() == "1" ? "TRUE" : "FALSE");
                            if (PAW_custDef.Custom_Field_4_Enabled == "TRUE")
                            {
                                strCustom4 = PAW_custDef.Custom_Field_4_Label = dataReader.GetString(dataReader.GetOrdinal("CustomField_Label4"));
                            }
                        }
                        catch (Exception) { }
                        try
                        {
                            PAW_custDef.Custom_Field_5_Enabled = (dataReader.GetByte(dataReader.GetOrdinal("CustomField_Enabled5")).ToString() == "1" ? "TRUE" : "FALSE");
                            if (PAW_custDef.Custom_Field_5_Enabled == "TRUE")
                            {
                                strCustom5 = PAW_custDef.Custom_Field_5_Label = dataReader.GetString(dataReader.GetOrdinal("CustomField_Label5"));
                            }
                        }
                        catch (Exception) { }

                        // Built from the string Due_Days: "30" gives "Net due in 30 days". If
                        // Due_Days failed to read, the text has an empty gap where the number
                        // would be.
                        PAW_custDef.Terms_String = string.Format("Net due in {0} days", PAW_custDef.Due_Days);

                        // The defaults are a single record, so consumers see a total of 1.
                        PAW_custDef.totalCount = 1;

                        // The two output flags are independent; with both set, the same object is
                        // both serialized and queued.
                        if (PeachtreeDataManager._writeToFile)
                        {
                            customDefs.customerDefList.Add(PAW_custDef);
                        }
                        if (PeachtreeDataManager._addToQueue)
                        {
                            PeachtreeDataQueue q = new PeachtreeDataQueue();
                            q.push(PAW_custDef);
                        }
                    }
                    catch (Exception e)
                    {
                        LoggerInstance.LogMessage(string.Format("*ErrorPeachtree data base read Exceptions occurs while reading cutomer table {0}", e.Message), MsgType.ERROR);
                    }
                    dataReader.Close();
                }
            }
            catch (Exception) { }

            // The file is written only when a defaults record was actually built, so a missing or
            // failed row produces no CustomerDefaults.xml.
            if (PeachtreeDataManager._writeToFile && (customDefs.customerDefList.Count > 0))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Customer_Defaults));
                // The path joins XMLPath and the file name with a literal backslash, so XMLPath is
                // expected without a trailing separator.
                TextWriter writer = new StreamWriter(XMLPath + "\\CustomerDefaults.xml");
                serializer.Serialize(writer, customDefs);
                writer.Close();
            }

            // Runs after the defaults so the strCustom labels are final before any customer copies
            // them; the connection stays open for all of CreateCustomer's nested queries.
            CreateCustomer(ref OdbcConn);
            OdbcConn.Close();
        }

        /// <summary>
        /// Fills the fax number and bill-to name parts from the first Contacts row whose
        /// CustomerRecord matches. With no matching row, those fields keep their prior values.
        /// Errors are logged and not rethrown, so the customer is still emitted.
        /// </summary>
        private void ReadFromContactTable(ref OdbcConnection OdbcConn, ref PAW_Customer pawCustomer, int custRecno)
        {
            // The record number is formatted into the SQL text as a quoted literal.
            OdbcCommand cmdContake = new OdbcCommand(string.Format("SELECT LastName, FirstName, MiddleInitial, Fax FROM  Contacts  WHERE (CustomerRecord = '{0}')", custRecno), OdbcConn);

            try
            {
                if (cmdContake != null)
                {
                    OdbcDataReader contactDataReader = cmdContake.ExecuteReader();
                    // Only the first matching contact is used, even when a customer has several.
                    if (contactDataReader.Read())
                    {
                        pawCustomer.faxNumber = (string)GetValueFromTable(contactDataReader, "Fax");
                        pawCustomer.billToFirstName = (string)GetValueFromTable(contactDataReader, "FirstName");
                        pawCustomer.billToLastName = (string)GetValueFromTable(contactDataReader, "LastName");
                        pawCustomer.MiddleInitial = (string)GetValueFromTable(contactDataReader, "MiddleInitial");
                        contactDataReader.Close();
                    }
                }
            }
            catch (Exception e)
            {
                // The reader isn't closed on this path or when Read finds no row.
                LoggerInstance.LogMessage(string.Format("Error in reading contact table : {0}", e.Message), MsgType.ERROR);
            }
        }

        // Thread procedure that saves the results from a SELECT query to a XML file  
        private void CreateCustomer(ref OdbcConnection OdbcConn)
        {
            OdbcCommand cmd = new OdbcCommand("SELECT * FROM Customers", OdbcConn);
            if (cmd == null)
            {
                return;
            }

            // Accumulates customers for the XML file only when _writeToFile is set; queued records
            // are pushed one at a time as each row finishes.
            Customers customers = new Customers();

            OdbcDataReader dataReader = cmd.ExecuteReader();
            while (dataReader.Read())
            {
                // Cancellation is checked before each row. Breaking out still closes the reader
                // and writes the customers gathered so far.
                if (PeachtreeDictonary.CancelReadOp)
                {
                    break;
                }

                // A failure anywhere in this block drops only the current customer after logging
                // it; the loop goes on with the next row.
                try
                {
                    //
                    // Get the name, ID and record nomber
                    //
                    PAW_Customer PAW_cust = new PAW_Customer();
                    // GetValueFromTable's result is cast directly, so each column must come back
                    // as the cast type or the cast throws into the per-row catch.
                    PAW_cust.id.IDName = (string)GetValueFromTable(dataReader, "CustomerID");
                    PAW_cust.Name = (string)GetValueFromTable(dataReader, "Customer_Bill_Name");
                    // Falls back to the ID when the bill name is empty: Name "" with ID "ABC"
                    // gives Name "ABC".
                    if (string.IsNullOrEmpty(PAW_cust.Name))
                    {
                        PAW_cust.Name = PAW_cust.id.IDName;
                    }
                    int custRecno = (int)GetValueFromTable(dataReader, "CustomerRecordNumber");
                    // Registers the record number with the ID and name in the shared dictionary
                    // before any address or terms query runs. The entry exists even if a later
                    // step for this row throws.
                    PeachtreeDictonary.CustomerDict.Add(custRecno, new GeneralStruct(PAW_cust.id.IDName, PAW_cust.Name));

                    //
                    // Get isInactive and contact
                    //
                    PAW_cust.isInactive = (((string)GetValueFromTable(dataReader, "CustomerIsInactive")) == "1");
                    // The column value is compared to the string "1"; anything else, including
                    // null, gives false.
                    PAW_cust.ContactName = (string)GetValueFromTable(dataReader, "Contact");
                    PAW_cust.creditStatusmsg = (string)GetValueFromTable(dataReader, "CreditStatusMsg");
                    PAW_cust.custType = (string)GetValueFromTable(dataReader, "Customer_Type");

                    //
                    // Read the address with record number and type, AddressTypeNumber=0 for BillTo, AdderssTypeNumber=1 for shipTo
                    //
                    string custRecordNumber = custRecno.ToString();
                    // Read the Bill to address
                    OdbcCommand cmdAddress = new OdbcCommand(string.Format("SELECT * FROM Address where CustomerRecordNumber={0} and AddressTypeNumber=0",
                        custRecordNumber), OdbcConn);

                    // The bill-to address is the first row with AddressTypeNumber 0; any further
                    // type-0 rows are ignored.
                    if (cmdAddress != null)
                    {
                        OdbcDataReader addressDataReader = cmdAddress.ExecuteReader();
                        if (addressDataReader != null)
                        {
                            // With no type-0 row, billToAddr stays null, and XmlSerializer then
                            // omits the BillToAddress element.
                            if (addressDataReader.Read())
                            {
                                try
                                {
                                    // If a column read throws after this, a partly filled address
                                    // is kept, and the catch below swallows the error.
                                    PAW_cust.billToAddr = new Address();

                                    PAW_cust.billToAddr.Line1 = (string)GetValueFromTable(addressDataReader, "AddressLine1");
                                    PAW_cust.billToAddr.Line2 = (string)GetValueFromTable(addressDataReader, "AddressLine2");
                                    PAW_cust.billToAddr.City = (string)GetValueFromTable(addressDataReader, "City");
                                    PAW_cust.billToAddr.State = (string)GetValueFromTable(addressDataReader, "State");
                                    PAW_cust.billToAddr.Zip = (string)GetValueFromTable(addressDataReader, "Zip");
                                    PAW_cust.billToAddr.Country = (string)GetValueFromTable(addressDataReader, "Country");
                                    addressDataReader.Close();
                                }
                                catch (Exception)
                                {
                                }
                                addressDataReader.Close();
                            }
                        }
                    }

                    // Read the Ship to addresses
                    cmdAddress = new OdbcCommand(string.Format("SELECT * FROM Address where CustomerRecordNumber={0} and AddressTypeNumber=1",
                        custRecordNumber), OdbcConn);

                    if (cmdAddress != null)
                    {
                        OdbcDataReader addressDataReader = cmdAddress.ExecuteReader();
                        if (addressDataReader != null)
                        {
                            // Every type-1 row becomes one ship-to entry. Errors on a single row
                            // skip only that address.
                            while (addressDataReader.Read())
                            {
                                try
                                {
                                    ShipToAddress addr = new ShipToAddress();
                                    addr.Name = (string)GetValueFromTable(addressDataReader, "Name");

                                    addr.Line1 = (string)GetValueFromTable(addressDataReader, "AddressLine1");
                                    addr.Line2 = (string)GetValueFromTable(addressDataReader, "AddressLine2");
                                    addr.City = (string)GetValueFromTable(addressDataReader, "City");
                                    addr.State = (string)GetValueFromTable(addressDataReader, "State");
                                    addr.Zip = (string)GetValueFromTable(addressDataReader, "Zip");
                                    addr.Country = (string)GetValueFromTable(addressDataReader, "Country");
                                    // The container is created lazily, so a customer without
                                    // ship-to rows keeps null and gets no ShipToAddresses element.
                                    if (PAW_cust.shipToAddresses == null)
                                    {
                                        PAW_cust.shipToAddresses = new Addresses();
                                    }
                                    PAW_cust.shipToAddresses.shipToAddressList.Add(addr);
                                }
                                catch (Exception) { }
                            }
                            try { addressDataReader.Close(); }
                            catch (Exception) { }
                        }
                    }
                    // Phone Numbers
                    string phone = (string)GetValueFromTable(dataReader, "Phone_Number");
                    // Empty or null numbers are skipped. The key records which column the number
                    // came from: "0" for Phone_Number and "1" for PhoneNumber2.
                    if (!string.IsNullOrEmpty(phone))
                    {
                        PhoneNumber pNumber = new PhoneNumber();
                        pNumber.Key = "0";
                        pNumber.phoneNumber = phone;
                        if (PAW_cust.phoneNumbers == null)
                        {
                            PAW_cust.phoneNumbers = new PhoneNumbers();
                        }
                        PAW_cust.phoneNumbers.phoneNumberList.Add(pNumber);
                    }
                    phone = (string)GetValueFromTable(dataReader, "PhoneNumber2");
                    if (!string.IsNullOrEmpty(phone))
                    {
                        PhoneNumber pNumber = new PhoneNumber();
                        pNumber.Key = "1";
                        pNumber.phoneNumber = phone;
                        if (PAW_cust.phoneNumbers == null)
                        {
                            PAW_cust.phoneNumbers = new PhoneNumbers();
                        }
                        PAW_cust.phoneNumbers.phoneNumberList.Add(pNumber);
                    }
                    //
                    // Get Terms
                    //
                    try
                    {
                        // All terms fields share one try. The first failing read leaves it and
                        // every later field in the block at its prior value, such as Due_Days
                        // staying at the constructor's 30.
                        PAW_cust.EMail_Address = (string)GetValueFromTable(dataReader, "eMail_Address");

                        string UseStandardTerms = (string)GetValueFromTable(dataReader, "Use_Std_Terms");
                        // Standard terms are a real bool here, while the prepaid and month-end
                        // flags below are kept as "TRUE"/"FALSE" strings.
                        if (!string.IsNullOrEmpty(UseStandardTerms) && UseStandardTerms == "1")
                        {
                            PAW_cust.Use_Standard_Terms = true;
                        }
                        else
                            PAW_cust.Use_Standard_Terms = false;

                        string UsePrepaidTerms = (string)GetValueFromTable(dataReader, "Terms_Prepay");
                        if (!string.IsNullOrEmpty(UsePrepaidTerms) && UsePrepaidTerms == "1")
                        {
                            PAW_cust.Use_Prepaid_Terms = "TRUE";
                        }
                        else
                            PAW_cust.Use_Prepaid_Terms = "FALSE";

                        // A null or non-int value makes the cast throw, which skips the discount,
                        // credit-limit, month-end and stored-account fields after it.
                        PAW_cust.Due_Days = (int)GetValueFromTable(dataReader, "Terms_DueDays");
                        // ToString is called on the result, so a null value throws into the
                        // block's catch.
                        PAW_cust.Discount_Days = GetValueFromTable(dataReader, "Terms_DiscDays").ToString();
                        PAW_cust.Discount_Percent = Decimal.Round((decimal)GetValueFromTable(dataReader, "Terms_DiscountPcnt"), 5);
                        // Rounded to 2 places and stored as text: 1500.005 rounds to even and
                        // gives "1500.00".
                        PAW_cust.Credit_Limit = Decimal.Round((decimal)GetValueFromTable(dataReader, "Terms_CreditLimit"), 2).ToString();

                        string UseDueMonthEndTerms = (string)GetValueFromTable(dataReader, "TermsDueAtMonthEnd");
                        if (!string.IsNullOrEmpty(UseDueMonthEndTerms) && UseDueMonthEndTerms == "1")
                        {
                            PAW_cust.Use_Due_Month_End_Terms = "TRUE";
                        }
                        else
                            PAW_cust.Use_Due_Month_End_Terms = "FALSE";

                        PAW_cust.CcStoredAcctRef = (string)GetValueFromTable(dataReader, "CcStoredAcctRef");

                    }
                    catch (Exception) { }

                    // Always adds exactly five custom fields, indexed "1" to "5". Each description
                    // is the label from the defaults row when that field was enabled, otherwise
                    // the placeholder from the field initializers.
                    CustomField custField = new CustomField();
                    custField.Description = strCustom1;
                    custField.value.Index = "1";
                    PAW_cust.customFields.customFieldList.Add(custField);

                    custField = new CustomField();
                    custField.Description = strCustom2;
                    custField.value.Index = "2";
                    PAW_cust.customFields.customFieldList.Add(custField);

                    custField = new CustomField();
                    custField.Description = strCustom3;
                    custField.value.Index = "3";
                    PAW_cust.customFields.customFieldList.Add(custField);

                    custField = new CustomField();
                    custField.Description = strCustom4;
                    custField.value.Index = "4";
                    PAW_cust.customFields.customFieldList.Add(custField);

                    custField = new CustomField();
                    custField.Description = strCustom5;
                    custField.value.Index = "5";
                    PAW_cust.customFields.customFieldList.Add(custField);

                    // Runs last among the reads, so contact fax and names are set just before the
                    // record is emitted.
                    ReadFromContactTable(ref OdbcConn, ref PAW_cust, custRecno);

                    ////
                    //// TotalRecords
                    ////
                    PAW_cust.totalCount = numOfCustEntries;

                    // Queued before the list add. With both flags set, the queue consumer and the
                    // XML file share the same object.
                    if (PeachtreeDataManager._addToQueue)
                    {
                        PeachtreeDataQueue q = new PeachtreeDataQueue();
                        q.push(PAW_cust);
                    }
                    if (PeachtreeDataManager._writeToFile)
                    {
                        customers.customerList.Add(PAW_cust);
                    }
                }
                catch (Exception e)
                {
                    // Logs and moves on, so a bad row leaves no record in the queue or the file.
                    LoggerInstance.LogMessage(string.Format("Error customer table : {0}", e.Message), MsgType.ERROR);
                }
            }
            dataReader.Close();

            // As with the defaults, no file is written when no customer was collected.
            if (PeachtreeDataManager._writeToFile && (customers.customerList.Count > 0))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Customers));
                TextWriter writer = new StreamWriter(XMLPath + "\\Customers.xml");
                serializer.Serialize(writer, customers);
                writer.Close();
            }
        }
    }

    /// <summary>
    /// Root element for CustomerDefaults.xml; the defaults list is emitted as repeated
    /// PAW_Customer_Default children with no wrapper element.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("PAW_Customer_Defaults", IsNullable = false)]
    public class Customer_Defaults
    {
        public Customer_Defaults()
        {
            xmlns = new System.Xml.Serialization.XmlSerializerNamespaces();
            // Declares the "paw" prefix on the root element so child elements and type values can
            // use it.
            xmlns.Add("paw", "urn:schemas-peachtree-com/paw8.02-datatypes");
            customerDefList = new System.Collections.Generic.List<PAW_Customer_Default>();
        }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "PAW_Customer_Default")]
        public System.Collections.Generic.List<PAW_Customer_Default> customerDefList { get; set; }

        [System.Xml.Serialization.XmlNamespaceDeclarationsAttribute()]
        public System.Xml.Serialization.XmlSerializerNamespaces xmlns;
    }

    /// <summary>
    /// One receivables defaults record. The flags are the strings "TRUE"/"FALSE", and any property
    /// left null by a failed read is left out of the XML.
    /// </summary>
    public class PAW_Customer_Default : NodeType
    {
        /// <summary>
        /// Sets the NodeType type string and pType so queue consumers can tell a defaults entry
        /// from a customer.
        /// </summary>
        public PAW_Customer_Default()
        {
            type = "paw:customer_defaults";
            pType = PeachtreeType.PEACHTREE_CUSTOMER_DEFAULTS;
        }

        [System.Xml.Serialization.XmlElement("Charge_Finance_Charges")]
        public string Charge_Finance_Charges { get; set; }

        [System.Xml.Serialization.XmlElement("Due_In_Number_Of_Days")]
        public string Due_In_Number_Of_Days { get; set; }

        [System.Xml.Serialization.XmlElement("COD")]
        public string COD { get; set; }

        [System.Xml.Serialization.XmlElement("Prepaid")]
        public string Prepaid { get; set; }

        [System.Xml.Serialization.XmlElement("Due_On_Day_Of_Next_Month")]
        public string Due_On_Day_Of_Next_Month { get; set; }

        [System.Xml.Serialization.XmlElement("Due_Month_End_Terms")]
        public string Due_Month_End_Terms { get; set; }

        [System.Xml.Serialization.XmlElement("Due_Days")]
        public string Due_Days { get; set; }

        [System.Xml.Serialization.XmlElement("Discount_Days")]
        public string Discount_Days { get; set; }

        [System.Xml.Serialization.XmlElement("Discount_Percent")]
        public decimal Discount_Percent { get; set; }

        [System.Xml.Serialization.XmlElement("Custom_Field_1_Label")]
        public string Custom_Field_1_Label { get; set; }

        [System.Xml.Serialization.XmlElement("Custom_Field_1_Enabled")]
        public string Custom_Field_1_Enabled { get; set; }

        [System.Xml.Serialization.XmlElement("Custom_Field_2_Label")]
        public string Custom_Field_2_Label { get; set; }

        [System.Xml.Serialization.XmlElement("Custom_Field_2_Enabled")]
        public string Custom_Field_2_Enabled { get; set; }

        [System.Xml.Serialization.XmlElement("Custom_Field_3_Label")]
        public string Custom_Field_3_Label { get; set; }

        [System.Xml.Serialization.XmlElement("Custom_Field_3_Enabled")]
        public string Custom_Field_3_Enabled { get; set; }

        [System.Xml.Serialization.XmlElement("Custom_Field_4_Label")]
        public string Custom_Field_4_Label { get; set; }

        [System.Xml.Serialization.XmlElement("Custom_Field_4_Enabled")]
        public string Custom_Field_4_Enabled { get; set; }

        [System.Xml.Serialization.XmlElement("Custom_Field_5_Label")]
        public string Custom_Field_5_Label { get; set; }

        [System.Xml.Serialization.XmlElement("Custom_Field_5_Enabled")]
        public string Custom_Field_5_Enabled { get; set; }

        [System.Xml.Serialization.XmlElement("Terms_String")]
        public string Terms_String { get; set; }
    }

    /// <summary>
    /// Root element for Customers.xml; every PAW_Customer is written as a repeated PAW_Customer
    /// child directly under it.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("PAW_Customers", IsNullable = false)]
    public class Customers
    {
        public Customers()
        {
            xmlns = new System.Xml.Serialization.XmlSerializerNamespaces();
            xmlns.Add("paw", "urn:schemas-peachtree-com/paw8.02-datatypes");
            customerList = new System.Collections.Generic.List<PAW_Customer>();
        }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "PAW_Customer")]
        public System.Collections.Generic.List<PAW_Customer> customerList { get; set; }

        [System.Xml.Serialization.XmlNamespaceDeclarationsAttribute()]
        public System.Xml.Serialization.XmlSerializerNamespaces xmlns;
    }

    /// <summary>
    /// One exported customer. Reference-typed members left null, such as addresses, phones or
    /// contact names, produce no element in the XML.
    /// </summary>
    public class PAW_Customer : NodeType
    {

        /// <summary>
        /// Allocates id and customFields up front so CreateCustomer can set id.IDName and add
        /// custom fields without null checks. Due_Days starts at 30, which stays in place when the
        /// terms columns can't be read.
        /// </summary>
        public PAW_Customer()
        {
            type = "paw:customer";
            id = new ID();
            customFields = new CustomFields();
            Use_Standard_Terms = false;
            Due_Days = 30;
            pType = PeachtreeType.PEACHTREE_CUSTOMERS;
        }

        [System.Xml.Serialization.XmlElement("ID")]
        public ID id { get; set; }
        [System.Xml.Serialization.XmlElement("Name")]
        public string Name { get; set; }
        [System.Xml.Serialization.XmlElement("isInactive")]
        public bool isInactive { get; set; }
        [System.Xml.Serialization.XmlElement("ContactName")]
        public string ContactName { get; set; }
        [System.Xml.Serialization.XmlElement("BillToAddress")]
        public Address billToAddr { get; set; }
        [System.Xml.Serialization.XmlElement("ShipToAddresses")]
        public Addresses shipToAddresses { get; set; }
        [System.Xml.Serialization.XmlElement("PhoneNumbers")]
        public PhoneNumbers phoneNumbers { get; set; }
        [System.Xml.Serialization.XmlElement("Customer_Type")]
        public string custType { get; set; }
        [System.Xml.Serialization.XmlElement("FaxNumber")]
        public string faxNumber { get; set; }
        [System.Xml.Serialization.XmlElement("EMail_Address")]
        public string EMail_Address { get; set; }

        [System.Xml.Serialization.XmlElement("Use_Standard_Terms")]
        public bool Use_Standard_Terms { get; set; }

        [System.Xml.Serialization.XmlElement("Use_Prepaid_Terms")]
        public string Use_Prepaid_Terms { get; set; }

        [System.Xml.Serialization.XmlElement("Due_Days")]
        public Int32 Due_Days { get; set; }

        [System.Xml.Serialization.XmlElement("Discount_Days")]
        public string Discount_Days { get; set; }

        [System.Xml.Serialization.XmlElement("Discount_Percent")]
        public decimal Discount_Percent { get; set; }

        [System.Xml.Serialization.XmlElement("Credit_Limit")]
        public string Credit_Limit { get; set; }

        [System.Xml.Serialization.XmlElement("Use_Due_Month_End_Terms")]
        public string Use_Due_Month_End_Terms { get; set; }

        [System.Xml.Serialization.XmlElement("CC_STORED_ACCOUNT_REFERENCE")]
        public string CcStoredAcctRef { get; set; }

        [System.Xml.Serialization.XmlElement("CustomFields")]
        public CustomFields customFields { get; set; }

        [System.Xml.Serialization.XmlElement("CreditStatusMsg")]
        public string creditStatusmsg { get; set; }

        /// <summary>
        /// IsNullable = false makes a null name part be omitted instead of written as a nil
        /// element, which happens when no contact row exists.
        /// </summary>
        [System.Xml.Serialization.XmlElement("BillToFirstName", IsNullable = false)]
        public string billToFirstName { get; set; }

        [System.Xml.Serialization.XmlElement("BillToLastName", IsNullable = false)]
        public string billToLastName { get; set; }

        [System.Xml.Serialization.XmlElement("MiddleInitial", IsNullable = false)]
        public string MiddleInitial { get; set; }
    }
}
