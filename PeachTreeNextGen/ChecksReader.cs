/*
 * Turns check-journal headers (JrnlHdr rows with JrnlKey_Journal '2') and their JrnlRow lines into
 * PAW_Payment records read over ODBC. ReadCheckData maps the current row of a reader that the
 * caller supplies. PaymentThread runs its own header query and walks the rows itself. Both call
 * GetPaymentLineList with the header's PostOrder. That call fills the payee, discount and line
 * items from the matching JrnlRow rows. Records go to the cPayments list for XML output, to
 * PeachtreeDataQueue, or to both, depending on the PeachtreeDataManager flags. GetNumberOfEtries
 * filters on the static ChartReader.finStartYear, which the chart reader may overwrite, and its
 * count is stamped into every record's totalCount.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using Utilities;
using static Utilities.Logger;

namespace PeachTreeNextGen
{
    /// <summary>
    /// Payments read across calls gather in one Payments container per instance. The fields below
    /// are shared between the mapping methods and the line queries.
    /// </summary>
    public class Checks : ODBCDataReaderFunc, IExtractData
    {
        /// <summary>
        /// Whichever method ran last sets this connection (ReadCheckData or PaymentThread).
        /// GetPaymentLineList and GeneratePaymentList send their JrnlRow queries through this
        /// field.
        /// </summary>
        private OdbcConnection OdbcConn;

        /// <summary>
        /// Holds the records collected while PeachtreeDataManager._writeToFile is set. SaveToFile
        /// serializes this container as a whole.
        /// </summary>
        Payments cPayments;
        /// <summary>
        /// GetNumberOfEtries sets this value and every record copies it into totalCount. Records
        /// read before that method runs carry 0.
        /// </summary>
        uint numOfEntries;

         public Checks()
        {
            // Only the container is created here. The reading methods create paymentlist lazily
            // when it is still null.
            cPayments = new Payments();
        }

        public bool ExtractDataFromODBC(string DSNName, string UID, string password, string xmlPath)
        {
            bool retVal = false;

            return retVal;
        }

        /// <summary>
        /// Writes checks.xml into the XMLPath folder by appending a backslash and the file name, so
        /// XMLPath "out" gives "out\checks.xml". Nothing is written while the list is empty.
        /// </summary>
        public void SaveToFile(string XMLPath)
        {
            if (cPayments.paymentlist.Count > 0)
            {
                XmlSerializer xmlSer = new XmlSerializer(typeof(Payments));
                XmlWriterSettings settings = new XmlWriterSettings();

                settings.Indent = true;
                settings.IndentChars = "  ";
                settings.NewLineChars = "\r\n";
                // Replace turns any newline inside text values into the CRLF set above, so the
                // output has one line-ending style.
                settings.NewLineHandling = NewLineHandling.Replace;
                System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(XMLPath + "\\checks.xml", settings);
                xmlSer.Serialize(xmlWriter, cPayments);
                xmlWriter.Close();
            }
        }

        /// <summary>
        /// Returns the number of check headers dated on or after ChartReader.finStartYear. If the
        /// journal has no check headers at all, nothing is counted and the field is returned as it
        /// stands: 0 unless an earlier call set it.
        /// </summary>
        public uint GetNumberOfEtries(string DSNName, string UID, string password)
        {
            bool hasRow = false;


            // Braces go in as format arguments because literal braces in a format string would
            // need doubling. The result is the ODBC date escape "TransactionDate >= { d
            // 'yyyy-MM-dd' }" with finStartYear inside the quotes.
            string sqlStr = string.Format("SELECT COUNT(*) AS numOfEntries FROM JrnlHdr WHERE (TransactionDate >= {0} d '{1}' {2}) AND (JrnlKey_Journal = '2')", "{", ChartReader.finStartYear.ToString(), "}");
            
            //Check if the checks journal contains data..
            hasRow = hasRows(DSNName, UID, password, "SELECT * FROM JrnlHdr WHERE JrnlKey_Journal = '2'");
            // This existence check has no date filter, so the dated count below can still come
            // back 0.
            if (hasRow)
            {
                Logger.LoggerInstance.LogMessage(string.Format("checks table contains row..."), MsgType.MSG);
                numOfEntries = 0;
                int retryCnt = 0;
                // Retries up to 20 times, sleeping 100 ms after each attempt, for roughly two
                // seconds at most. It stops early as soon as the count is nonzero.
                do
                {
                    numOfEntries = GetCount(DSNName, UID, password, sqlStr);
                    retryCnt++;
                    System.Threading.Thread.Sleep(100);
                }
                while (numOfEntries == 0 && retryCnt < 20);
                // If the count is still 0 after all retries, the fixed value 99999 is used as
                // totalCount for every record.
                if (numOfEntries == 0)
                {
                    Logger.LoggerInstance.LogMessage(string.Format("failed get count so assiging defalut count..."), MsgType.MSG);
                    numOfEntries = 99999;
                }
            }
            else
            {
                Logger.LoggerInstance.LogMessage(string.Format("checks doesnot contain row..."), MsgType.WRN);
            }

            return numOfEntries;
        }
        /// <summary>
        /// Maps the row the reader is already positioned on and never calls Read itself, so the
        /// caller drives the loop. The connection and reader are stored in fields because the
        /// single-argument GetValueFromTable and GetPaymentLineList read through them. Any
        /// exception drops only this record and is logged.
        /// </summary>
        public void ReadCheckData(OdbcConnection odbcConnObj, OdbcDataReader odbcReceiptDataReader)
        {
              OdbcConn = odbcConnObj;
              odbcDataReader = odbcReceiptDataReader;


            try
            {
                // Once cancellation is requested, the method returns before touching the reader,
                // so nothing is added or queued.
                if (PeachtreeDictonary.CancelReadOp)
                    return;

                try
                {
                    PAW_Payment pawPayment = new PAW_Payment();

                    // OdbcDataReader.GetString throws on a DBNull column. The inner catch then
                    // logs the error and drops the whole record.
                    pawPayment.Line1 = odbcDataReader.GetString(odbcDataReader.GetOrdinal("TrxAddress1"));

               string line2Value = (string)GetValueFromTable("TrxAddress2 ");
                // Line2 is assigned only for a non-empty value, so a blank column leaves the
                // property at its default.
                if(line2Value != null && !string.IsNullOrEmpty(line2Value))
                {
                    pawPayment.Line2 = line2Value;
                }
                pawPayment.City = (string)GetValueFromTable("TrxCity");
                    pawPayment.state = (string)GetValueFromTable("TrxState");
                    pawPayment.Zip = (string)GetValueFromTable("TrxZIP");
                    pawPayment.checkNumber = (string)GetValueFromTable("Reference");
                    pawPayment.salesTaxCode = (string)GetValueFromTable("SalesTaxCode");
                    

                    // The Date wrapper tags the value with xsi:type paw:date. The column text is
                    // stored without reformatting.
                    Date _date = new Date();
                    _date.ShortDateTime = (string)GetValueFromTable("TransactionDate");
                    pawPayment.dateTime = _date;
                
                string payCustOrRecVdStr;
                ushort payCustOrRecVd;
                // A blank value leaves payCustOrRecVend untouched. A value that fails to parse
                // still assigns 0, because TryParse sets its out value to 0 on failure. So "1"
                // gives 1, while "-1" or "70000" give 0. An exception here, such as ToString on a
                // null value, is swallowed and the field stays unset.
                try {
                    payCustOrRecVdStr = GetValueFromTable("PayCustOrRecVend").ToString();
                    if (!string.IsNullOrWhiteSpace(payCustOrRecVdStr))
                    {
                        payCustOrRecVd = 0;
                        ushort.TryParse(payCustOrRecVdStr, out payCustOrRecVd);
                        pawPayment.payCustOrRecVend = payCustOrRecVd;
                    }
                }catch(Exception e) {
                  }
                string custVendRecNoStr;
                uint custVendRecNo;
                // Same rules as PayCustOrRecVend, but parsed as uint. For example, "42" gives 42
                // and "abc" gives 0.
                try { 
                    custVendRecNoStr = GetValueFromTable("CustVendRecNumber").ToString();
                    if (!string.IsNullOrWhiteSpace(custVendRecNoStr))
                    {
                        custVendRecNo = 0;
                        uint.TryParse(custVendRecNoStr, out custVendRecNo);
                        pawPayment.custVendRecNumber = custVendRecNo;
                    }
                }catch(Exception ex) { }
                    pawPayment.memo = (string)GetValueFromTable("Memo");
                    // The unboxing cast needs a boxed int; any other value throws and drops the
                    // record. When GetAccountId returns null, accountNo stays unset.
                    int GLAcntNumber = (int)GetValueFromTable("GLAcntNumber");
                    string bankAcc = PeachtreeDictonary.GetAccountId(GLAcntNumber);
                    if (bankAcc != null)
                    {
                        pawPayment.accountNo = new BankAccount();
                        pawPayment.accountNo.AccountNo = bankAcc;
                    }

                    // Decimal.Round defaults to banker's rounding, so 12.345 becomes 12.34 and
                    // 12.355 becomes 12.36.
                    pawPayment.cashAmount = Decimal.Round((decimal)GetValueFromTable("MainAmount"), 2);
                string memoCheck = (string)GetValueFromTable("Description");
                string VOID_Str = "VOID";
                // Skips a voided check: the amount must be exactly 0 and Description must equal
                // VOID in any case. "void" with 0.00 is skipped, but "VOID " with a trailing space
                // is kept because the comparison is exact. A skipped check is neither listed nor
                // queued.
                if (pawPayment.cashAmount == 0.0m && !string.IsNullOrEmpty(memoCheck) && string.Compare(memoCheck.ToUpper(), VOID_Str) == 0)
                {
                    return;
                }
                    pawPayment.totalPaidOnInvoice = Decimal.Round((decimal)GetValueFromTable("TotalInvoicePaid"), 2);
                    // voidBy starts at 0 and stays 0 when the value does not parse or reading it
                    // throws.
                    int voidBy = 0;
                    try
                    {
                        int.TryParse(GetValueFromTable("TrxVoidedBy").ToString(), out voidBy);
                    }
                    catch(Exception ex) { }
                    pawPayment.transVoidedBy = voidBy;
               
                
                // PostOrder is the key joining this header to its JrnlRow rows. GetPaymentLineList
                // also writes custVenEmp, vendorId, checkName and the discount fields directly
                // onto pawPayment.
                pawPayment.postOrder = (int) GetValueFromTable("PostOrder");
                    pawPayment.paymentLines = GetPaymentLineList(OdbcConn, pawPayment.postOrder, pawPayment);
                    // Row 0 and RowType 4 rows are not added as lines, so they are not counted
                    // here.
                    pawPayment.numOfDist = pawPayment.paymentLines.Count;
                    pawPayment.totalCount = numOfEntries;
                    // The file and queue paths are independent: with both flags set, the same
                    // object instance goes to the list and to the queue.
                    if (PeachtreeDataManager._writeToFile)
                    {
                        if (cPayments.paymentlist == null)
                        {
                            cPayments.paymentlist = new List<PAW_Payment>();
                        }

                        cPayments.paymentlist.Add(pawPayment);

                       
                    }

                    if (PeachtreeDataManager._addToQueue)
                    {
                    new PeachtreeDataQueue().push(pawPayment);
                    }
                }
                catch (Exception ex)
                {
                    // The leading '*' separates per-record failures from the outer catch below.
                    Logger.LoggerInstance.LogMessage(string.Format("*Error chart in reading data  from the JrlHdr table Peachtree data base. : {0}", ex.Message), MsgType.WRN);
                }

            }
            catch (Exception ex)
            {
                Logger.LoggerInstance.LogMessage(string.Format("Error chart in reading data  from the JrlHdr table Peachtree data base. : {0}", ex.Message), MsgType.WRN);
            }

        }

        /// <summary>
        /// Takes the connection as an object, which matches ParameterizedThreadStart. It opens the
        /// connection, reads every check header with no date filter and maps each one like
        /// ReadCheckData. Unlike ReadCheckData, it does not read PayCustOrRecVend,
        /// CustVendRecNumber or SalesTaxCode, and it has no VOID skip. Afterwards it closes the
        /// reader, reloads lines for temppaymentList and closes the connection.
        /// </summary>
        private void PaymentThread(object Objparm)
        {
            OdbcConn = (OdbcConnection)Objparm;

            if (OdbcConn == null)
                return;
            // Open and ExecuteReader run before the try block, so their exceptions propagate to
            // the caller.
            OdbcConn.Open();

            string queryStr = "SELECT TrxAddress1,TrxAddress2,TrxCity,TrxState,TrxZIP,Reference,TransactionDate," +
                "GLAcntNumber,MainAmount,TotalInvoicePaid, TrxVoidedBy,PostOrder FROM JrnlHdr WHERE JrnlKey_Journal = '2'";

            OdbcCommand PaymentArchiveMasterCmd = new OdbcCommand(queryStr, OdbcConn);
            if (PaymentArchiveMasterCmd == null)
                return;

            // The reader is stored in the shared field so the single-argument GetValueFromTable
            // reads the current header row.
            odbcDataReader = PaymentArchiveMasterCmd.ExecuteReader();

            List<PAW_Payment> temppaymentList = new List<PAW_Payment>();
            
                try
                {
                    while (odbcDataReader.Read())
                    {
                        // Breaking on cancellation still falls through to closing the reader and
                        // running GeneratePaymentList.
                        if (PeachtreeDictonary.CancelReadOp)
                            break;


                        try
                        {
                            PAW_Payment pawPayment = new PAW_Payment();

                            pawPayment.Line1 = odbcDataReader.GetString(odbcDataReader.GetOrdinal("TrxAddress1"));

                // As in ReadCheckData, Line2 is set only for a non-empty value.
                string line2Val = (string)GetValueFromTable("TrxAddress2 ");
                if (line2Val != null && !string.IsNullOrEmpty(line2Val))
                            {
                                pawPayment.Line2 = line2Val;
                            }
                pawPayment.City = (string)GetValueFromTable("TrxCity");
                            pawPayment.state = (string)GetValueFromTable("TrxState");
                            pawPayment.Zip = (string)GetValueFromTable("TrxZIP");
                            
                            pawPayment.checkNumber = (string)GetValueFromTable("Reference");

                            Date _date = new Date();
                            _date.ShortDateTime = (string)GetValueFromTable("TransactionDate");
                            pawPayment.dateTime = _date;

                            pawPayment.memo = (string)GetValueFromTable("Memo");
                            int GLAcntNumber = (int)GetValueFromTable("GLAcntNumber");
                            string bankAcc = PeachtreeDictonary.GetAccountId(GLAcntNumber);
                            if (bankAcc != null)
                            {
                                pawPayment.accountNo = new BankAccount();
                                pawPayment.accountNo.AccountNo = bankAcc;
                            }

                            pawPayment.cashAmount = Decimal.Round((decimal)GetValueFromTable("MainAmount"), 2);
                            pawPayment.totalPaidOnInvoice = Decimal.Round((decimal)GetValueFromTable("TotalInvoicePaid"), 2);
                int voidBy = 0;
                
                
                
               
                            try
                            {
                    int.TryParse(GetValueFromTable("TrxVoidedBy").ToString(), out voidBy);
                    
                }
                            catch (Exception ex) { }
                            pawPayment.transVoidedBy = voidBy;
                            pawPayment.postOrder = (int) GetValueFromTable("PostOrder");
                            // The JrnlRow reader opens on the same connection while this header
                            // reader is still open.
                            pawPayment.paymentLines = GetPaymentLineList(OdbcConn, pawPayment.postOrder, pawPayment);
                            pawPayment.numOfDist = pawPayment.paymentLines.Count;
                            pawPayment.totalCount = numOfEntries;
                            if (PeachtreeDataManager._writeToFile)
                            {
                                if (cPayments.paymentlist == null) {
                                cPayments.paymentlist = new List<PAW_Payment>();
                            }

                            cPayments.paymentlist.Add(pawPayment);
                            }

                            if (PeachtreeDataManager._addToQueue) {
                            new PeachtreeDataQueue().push(pawPayment);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.LoggerInstance.LogMessage(string.Format("*Error chart in reading data  from the JrlHdr table Peachtree data base. : {0}", ex.Message), MsgType.WRN);
                        }

                    }

                    // The header reader is closed before GeneratePaymentList issues more JrnlRow
                    // queries on the connection.
                    odbcDataReader.Close();

                    GeneratePaymentList(OdbcConn, ref temppaymentList);

                    OdbcConn.Close();
                }
                catch (Exception ex)
                {
                    Logger.LoggerInstance.LogMessage(string.Format("Error chart in reading data  from the JrlHdr table Peachtree data base. : {0}", ex.Message), MsgType.WRN);
                }


            // When no record was added to the file list, it is replaced with temppaymentList so
            // SaveToFile's Count check has a list to read.
            if (PeachtreeDataManager._writeToFile && cPayments.paymentlist == null)
            {
                cPayments.paymentlist = temppaymentList;
            }

        }
          
        /// <summary>
        /// Reloads paymentLines and numOfDist for each payment by its postOrder. Cancellation is
        /// checked after each item, so with a non-empty list at least one payment is processed
        /// before it stops. The queries use the OdbcConn field.
        /// </summary>
        private void GeneratePaymentList(OdbcConnection odbcConn, ref List<PAW_Payment> paymentList)
        {
            for(int cnt = 0; cnt < paymentList.Count; cnt++)
            {
                paymentList[cnt].paymentLines = GetPaymentLineList(OdbcConn, paymentList[cnt].postOrder, paymentList[cnt]);
                paymentList[cnt].numOfDist = paymentList[cnt].paymentLines.Count;

                if (PeachtreeDictonary.CancelReadOp)
                    return;
            }
        }


        /// <summary>
        /// Reads every JrnlRow row for one PostOrder. Row 0 sets the payee, RowType 4 rows set the
        /// discount, and all other rows become PaymentLine entries. The list exists before the
        /// reader runs, so a failure mid-read returns the lines gathered so far. An empty result
        /// gives an empty list. An exception from ExecuteReader propagates to the caller.
        /// </summary>
        private List<PaymentLine> GetPaymentLineList(OdbcConnection odbcConn, int postOrder, PAW_Payment payment)
        {

            List<PaymentLine> retVal = null; ;
            string queryStr = "SELECT RowNumber,LinkToAnotherTrx,VendorRecordNumber,CustomerRecordNumber,EmpRecordNumber,ItemRecordNumber," +
                             " RowType, InvNumForThisTrx, StockingQuantity,RowDescription,GLAcntNumber,StockingUnitCost,Amount,TaxAuthorityCode " +
                                "    FROM JrnlRow WHERE PostOrder = ?";


            // The query runs on the OdbcConn field, not the odbcConn argument.
            OdbcCommand PaymentArchiveMasterCmd = new OdbcCommand(queryStr, OdbcConn);
            if (PaymentArchiveMasterCmd == null)
                return retVal;
            // ODBC binds '?' placeholders by position, so the name "PostOrder" plays no part in
            // binding; only the order in which parameters are added matters.
            PaymentArchiveMasterCmd.Parameters.AddWithValue("PostOrder", postOrder);

            retVal = new List<PaymentLine>();
            OdbcDataReader PaymentArchMasterReader = PaymentArchiveMasterCmd.ExecuteReader();
               try
                {
                    while (PaymentArchMasterReader.Read())
                    {
                        if (PeachtreeDictonary.CancelReadOp)
                            break;
                  
                        // GetInt16 expects a 16-bit column; the value is widened to int.
                        int rowno = PaymentArchMasterReader.GetInt16(PaymentArchMasterReader.GetOrdinal("RowNumber"));
                        

                        if (rowno == 0)
                        {
                            int vrNum = 0;
                            int crNum = 0;
                            int emprNum = 0;
                            GeneralStruct gs = null;

                           
                            // custVenEmp is reset first, so a row 0 with no positive record number
                            // leaves it at 0.
                            payment.custVenEmp = 0;

                            // All three reads share one try block: if the vendor cast throws, the
                            // customer and employee numbers keep 0.
                            try
                            {
                                 vrNum = (int)GetValueFromTable(PaymentArchMasterReader, "VendorRecordNumber");
                                 crNum = (int)GetValueFromTable(PaymentArchMasterReader, "CustomerRecordNumber");
                                 emprNum = (int)GetValueFromTable(PaymentArchMasterReader, "EmpRecordNumber");
                            }
                            catch (Exception ex) { }

                            // Vendor takes precedence over customer, and customer over employee.
                            // For example, vendor 0, customer 15 and employee 3 lead to the
                            // customer lookup and custVenEmp CUSTOMER.
                            if (vrNum > 0)
                            {
                                gs = PeachtreeDictonary.GetVendorInfo(vrNum);
                                payment.custVenEmp = (ushort)SRC_TYPE.VENDOR; ;
                            }
                            else if (crNum > 0)
                            {
                                gs = PeachtreeDictonary.GetCustomerInfo(crNum);
                                payment.custVenEmp = (ushort) SRC_TYPE.CUSTOMER;;
                            }
                            else if (emprNum > 0)
                            {
                                gs = PeachtreeDictonary.GetEmployeeInfo(emprNum);
                                payment.custVenEmp = (ushort)SRC_TYPE.EMPLOYEE;
                            }
                            
                            // If the lookup returns null, vendorId and checkName stay unset even
                            // though custVenEmp is already set.
                            if (gs != null) {
                                payment.vendorId = new VendorID();
                                payment.vendorId.VendorId = gs.Id;
                                payment.checkName = gs.Name;
                            }
                        }
                        else
                        {
                            int RowType = (int) GetValueFromTable(PaymentArchMasterReader, "RowType");
                            // RowType 4 rows become the single discount account and amount. With
                            // several such rows, the last one read wins.
                            if (RowType == 4)
                            {
                                payment.discountAcc = new BankAccount();
                                payment.discountAcc.AccountNo = PeachtreeDictonary.
                                    GetAccountId((int)GetValueFromTable(PaymentArchMasterReader, "GLAcntNumber"));
                                payment.discountAmount = Decimal.Round((decimal)
                                    GetValueFromTable(PaymentArchMasterReader, "Amount"), 2);
                            }
                            else
                            {
                                PaymentLine payline = new PaymentLine();

                                payline.invoicePaid = (string)GetValueFromTable(PaymentArchMasterReader, "InvNumForThisTrx");
                                // Quantity and unit cost keep 5 decimals, and amounts keep 2, all
                                // with banker's rounding.
                                payline.quantity = Decimal.Round(
                                                                (decimal)GetValueFromTable(PaymentArchMasterReader,
                                                                "StockingQuantity"), 5);
                                // The unboxing cast needs exactly a boxed long. A boxed int would
                                // throw InvalidCastException and end the read through the catch
                                // below.
                                payline.LinkToAnotherTrx = (long)GetValueFromTable(PaymentArchMasterReader, "LinkToAnotherTrx");

                                payline.taxAuthorityCode = (string)GetValueFromTable(PaymentArchMasterReader, "TaxAuthorityCode");
                                string brText = (string)GetValueFromTable(PaymentArchMasterReader, "RowDescription");
                                if (brText != null && !string.IsNullOrEmpty(brText))
                                {
                                    payline.Description = brText;
                                }

                                string accountId = PeachtreeDictonary.
                                GetAccountId((int)GetValueFromTable(PaymentArchMasterReader, "GLAcntNumber"));
                                if (accountId != null)
                                {
                                    payline.accountNo = new BankAccount();
                                    payline.accountNo.AccountNo = accountId;
                                }

                                string itemId = PeachtreeDictonary.
                                GetItemId((int)GetValueFromTable(PaymentArchMasterReader, "ItemRecordNumber"));
                                if (itemId != null)
                                {
                                    payline.itemId = new ID();
                                    payline.itemId.IDName = itemId;
                                }

                                payline.unitPrice = Decimal.Round((decimal)GetValueFromTable(PaymentArchMasterReader, "StockingUnitCost"), 5);
                                payline.amount = Decimal.Round((decimal)GetValueFromTable(PaymentArchMasterReader, "Amount"), 2);
                                // ptAmount starts as a copy of the already rounded amount.
                                payline.ptAmount = payline.amount;
                                retVal.Add(payline);
                            }
                        }
                    }
                    PaymentArchMasterReader.Close();
                }
                catch (Exception ex)
                {
                    // This message says Jrlrow so it can be told apart from header-read failures.
                    Logger.LoggerInstance.LogMessage(string.Format("Error chart in reading data  from the Jrlrow table Peachtree data base. : {0}", ex.Message), MsgType.WRN);
                }
               

            return retVal;

        }
    }
}
