/*
 * Turns JrnlHdr sales rows, delivered one at a time through a caller-supplied ODBC reader, into
 * SalesJournal objects with their lines read from JrnlRow. Each journal goes to the list that
 * SaveToFile serializes, onto the Peachtree data queue, or both, as the PeachtreeDataManager flags
 * decide. GetNumberOfEtries should run first, because its count becomes every journal's
 * totalCount. When the amount paid differs from the main amount, an extra net-due journal or
 * receipt is queued. Credit memos also queue a receipt built from their linked lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Odbc;
using Utilities;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace PeachTreeNextGen
{
    class SalesJournalReader : ODBCDataReaderFunc, IExtractData
    {
        /// <summary>
        /// Connection captured by ReadSalesJournaltData and reused by GetSalesLinesList and
        /// getInvoiceNumber for their JrnlRow queries.
        /// </summary>
        OdbcConnection OdbcConn;
        /// <summary>
        /// Set only by GetNumberOfEtries and copied into the totalCount of every journal built
        /// afterwards, so it stays 0 if the count is never taken.
        /// </summary>
        uint numOfEntries;
        /// <summary>
        /// Journals kept for SaveToFile; filled only while PeachtreeDataManager._writeToFile is
        /// true at read time.
        /// </summary>
        SalesJournals salesjournals;
        public SalesJournalReader()
        {
            salesjournals = new SalesJournals();
        }

        #region IExtractionFunctions Members

        /// <summary>
        /// Returns true without doing any work; journals are built row by row through
        /// ReadSalesJournaltData.
        /// </summary>
        public bool ExtractDataFromODBC(String DSNName, String UID, String password, String xmlPath)
        {
            return true;
        }

        /// <summary>
        /// Counts sales journal headers dated on or after ChartReader.finStartYear, retrying while
        /// the count comes back 0, and returns 99999 if every try gives 0. If no journal 3 or 12
        /// row exists at all, it logs an error and returns whatever numOfEntries already held.
        /// </summary>
        public uint GetNumberOfEtries(String DSNName, String UID, String password)
        {
            // The braces are passed as format arguments so the text becomes an ODBC date escape, {
            // d '...' } around finStartYear, without clashing with String.Format's own
            // placeholders.
            string sqlCommandText = String.Format("SELECT COUNT(*) AS numOfEntries FROM JrnlHdr WHERE (TransactionDate >= {0} d '{1}' {2}) AND (JrnlKey_Journal = '3' OR JrnlKey_Journal = '12')", '{', ChartReader.finStartYear, '}');
            if (hasRows(DSNName, UID, password, "SELECT * FROM JrnlHdr WHERE (JrnlKey_Journal = '3' OR JrnlKey_Journal = '12')"))//BUG #41574
            {
                int retry = 0; numOfEntries = 0;
                // Example: if GetCount returns 0, 0, then 12, the loop stops after the third call
                // with 12; twenty zeros in a row end it with 0.
                do
                {
                    numOfEntries = GetCount(DSNName, UID, password, sqlCommandText);
                    retry += 1;
                }
                while (numOfEntries == 0 && retry < 20);

                if (numOfEntries == 0)
                {
                    Logger.LoggerInstance.LogMessage(String.Format(@"failed get count of sales journal so assiging defalut count..."), Logger.MsgType.INFO);
                    numOfEntries = 99999;
                }             
            }
            else
            {
                Logger.LoggerInstance.LogMessage(String.Format(@"sales journal doesnot contain row..."), Logger.MsgType.ERROR);                            
            }           

            return numOfEntries;
        }

        /// <summary>
        /// Writes the collected journals with two-space indentation and CRLF line breaks; it does
        /// nothing when file output is off or no journal was collected, so no empty file is
        /// created.
        /// </summary>
        public void SaveToFile(String xmlpath)
        {
            if (PeachtreeDataManager._writeToFile == false)
                return;

            if (salesjournals.salesJournalList.Count == 0)
                return;

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(SalesJournals));
            XmlWriterSettings setting = new XmlWriterSettings();
            setting.Indent = true;
            setting.IndentChars = "  ";
            setting.NewLineChars = "\r\n";
            setting.NewLineHandling = NewLineHandling.Replace;
            // The file name is joined to xmlpath with a backslash, so xmlpath must be a folder
            // path.
            XmlWriter writer = XmlWriter.Create(xmlpath + "\\SalesJournal.xml", setting);
            xmlSerializer.Serialize(writer, salesjournals);
            writer.Close();

        }

        #endregion



        /// <summary>
        /// Builds one SalesJournal from the header row the given reader is positioned on. The
        /// connection and reader are stored first, since the field reads and the later JrnlRow
        /// queries depend on them. Any exception is logged and that journal is neither saved nor
        /// queued, so one bad header does not stop the caller's loop.
        /// </summary>
        public void ReadSalesJournaltData(OdbcConnection odbcConnObj, OdbcDataReader odbcsjDataReader)
        {
            OdbcConn = odbcConnObj;
            odbcDataReader = odbcsjDataReader;

            // A cancelled read returns before anything is built or queued.
            if (PeachtreeDictonary.CancelReadOp)
                return;

            #region reading fileds from sales journals

            try
            {
                SalesJournal salesJournal = new SalesJournal();
                //invoice number (Reference filed in table)
                salesJournal.invoiceNumber = (String)GetValueFromTable2("Reference");

                //Date
                salesJournal.date.ShortDateTime = (String)GetValueFromTable2("TransactionDate");//get it as a string of 8 char.
                //journal 3 is an invoice, any other journal is a quote
                int whichJournalType = (int)GetValueFromTable2("JrnlKey_Journal");
                if (whichJournalType == 3)
                {
                   salesJournal.isQuote = false;
                }   
                else 
                {
                    salesJournal.isQuote = true;
                    // Quotes reuse the Reference value as their quote number.
                    salesJournal.qNum = salesJournal.invoiceNumber;
                }

                ///Ship to address tag///
                salesJournal.shipToAddress = new ShipToAddress();

                //Ship to name
                salesJournal.shipToAddress.Name = (String)GetValueFromTable2("ShipToName");
                //ship to address line1
                salesJournal.shipToAddress.Line1 = (String)GetValueFromTable2("ShipToAddress1");
                //ship to address line2
                salesJournal.shipToAddress.Line2 = (String)GetValueFromTable2("ShipToAddress2");
                //ship to address city
                salesJournal.shipToAddress.City = (String)GetValueFromTable2("ShipToCity");
                //ship to address State
                salesJournal.shipToAddress.State = (String)GetValueFromTable2("ShipToState");
                //ship to address zip
                salesJournal.shipToAddress.Zip = (String)GetValueFromTable2("ShipToZip");
                //ship to address country
                salesJournal.shipToAddress.Country = (String)GetValueFromTable2("ShipToCountry");
                ///End ship to address///

                //ship via
                salesJournal.shipVIA = (String)GetValueFromTable2("ShipVia");

                //invoice due date
                salesJournal.dueDate = new Date();
                salesJournal.dueDate.ShortDateTime = (String)GetValueFromTable2("DateDue");
                //ship date
                String TempShipDate = (String)GetValueFromTable2("ShipDate");
                // The ship date is set only when the column has text; otherwise shipDate keeps the
                // SalesJournal default.
                if (!String.IsNullOrEmpty(TempShipDate))
                {
                    salesJournal.shipDate = new Date();
                    salesJournal.shipDate.ShortDateTime = TempShipDate;
                }

                //account receivable
                int GLAccountNumber = (int)GetValueFromTable2("GLAcntNumber");
                // A GL account number of 0 maps to the literal name Cash Basis instead of a
                // dictionary lookup.
                if (GLAccountNumber == 0)
                {
                    salesJournal.accountRecievableAccount.IDName = "Cash Basis";
                }
                else
                {
                    String accountId = PeachtreeDictonary.GetAccountId(GLAccountNumber);
                    salesJournal.accountRecievableAccount.IDName = accountId;
                }
                //account recievable amount
                salesJournal.accountRecievableAmount = Decimal.Round((decimal)GetValueFromTable2("MainAmount"), 5);

                // ptCashAmount starts equal to the receivable amount; GetSalesLinesList may later
                // overwrite it with the net of the line amounts.
                salesJournal.ptCashAmount = salesJournal.accountRecievableAmount;

                //IsBegBal holds 1 and 0, it is not a bool field.
                //if 1, then set the bool trye else false
                String IntValueTobeConverted = (String)GetValueFromTable2("IsBegBal");
                if (IntValueTobeConverted == "1")
                {
                    salesJournal.beginingBalanceTransaction = true;
                }
                else
                {
                    salesJournal.beginingBalanceTransaction = false;
                }
                // JrnlTypeEx is turned into text with ToString, so it is compared as a string
                // whatever its column type.
                String credit = GetValueFromTable2("JrnlTypeEx").ToString();
                // Credit memos also keep INV_POSOOrderNumber, which CreateReceiptsForCreditMemo
                // puts on each distribution as the invoice paid.
                if (credit == "2")//2= credit memo
                {
                    salesJournal.creditMemoType = true;
                    salesJournal.INV_POSOOrderNumber = (String)GetValueFromTable2("INV_POSOOrderNumber");
                }
                else
                    salesJournal.creditMemoType = false;

                //TrxVoidedBy
                salesJournal.TrxVoidedBy = (long)GetValueFromTable2("TrxVoidedBy");

                //for pos refund we have to look into this field to mkae the net payment equal to main amont.
                decimal amountPaid = Decimal.Round((decimal)GetValueFromTable2("AmountPaid"), 5);

                //comments
                salesJournal.comments = (String)GetValueFromTable2("Comment");

                // PostOrder
                salesJournal.postorder = (int)GetValueFromTable("PostOrder");

                //salestaxcode                
                salesJournal.salesTaxCode = (String)GetValueFromTable("SalesTaxCode");
                ///////////////////////////////////////////
                //get sales lines from table JournalRow ///
                ///////////////////////////////////////////
                salesJournal.salesLineList = GetSalesLinesList(OdbcConn, salesJournal.postorder,ref salesJournal);
                // A journal with no usable lines is neither saved nor queued, and no extra receipt
                // or net-due journal is made for it.
                if (salesJournal.salesLineList == null || salesJournal.salesLineList.Count < 1)
                    return;

                //only when both the amount paid and the main amount are non-zero
                //the difference is booked as net due invoice or as receipt.
                Boolean HasAmountPaid = (amountPaid == 0.0m || salesJournal.accountRecievableAmount == 0.0m) ? false : true;
                // HasAmountPaid is true only when both amounts are nonzero. Magnitudes are
                // compared: main 100 and paid 150 give calcuateCash 50, the net-due branch; main
                // 150 and paid 100 give -50, the receipt branch when paid is positive; equal
                // magnitudes take neither branch.
                if (HasAmountPaid && salesJournal.salesLineList != null && salesJournal.salesLineList.Count > 0)
                {
                    decimal calcuateCash = (amountPaid < 0.0m ? amountPaid * -1 : amountPaid) -
                        (salesJournal.accountRecievableAmount < 0.0m ? salesJournal.accountRecievableAmount * -1 : salesJournal.accountRecievableAmount);
                   // Credit memos never get the extra net-due line here.
                   if (calcuateCash > 0.0m && !salesJournal.creditMemoType)
                   {
                       //create extra sales line as cash                         
                       //add the sales line
                       SalesLine sales_line = new SalesLine();
                       // With main 100 and paid 150 this line is 50, and the receivable below
                       // grows to 150 so that it matches the amount paid.
                       sales_line.amount = amountPaid - salesJournal.accountRecievableAmount;
                       sales_line.description = "Amount paid at sale( Net due)";
                       sales_line.glAccount = salesJournal.salesLineList[0].glAccount;
                       salesJournal.salesLineList.Add(sales_line);
                       //create new invoice
                       salesJournal.accountRecievableAmount += sales_line.amount;
                       // The net-due journal copies the header and customer fields and carries one
                       // copy of the extra line. It is flagged as a credit memo, is only queued
                       // and never added to the file list, and is pushed before the journal it
                       // came from.
                       SalesJournal salesJournalNetDue = new SalesJournal();
                       salesJournalNetDue.accountRecievableAccount = salesJournal.accountRecievableAccount;
                       salesJournalNetDue.accountRecievableAmount = sales_line.amount;
                       salesJournalNetDue.beginingBalanceTransaction = false;
                       salesJournalNetDue.creditMemoType = true;
                       salesJournalNetDue.customerId = salesJournal.customerId;
                       salesJournalNetDue.customerName = salesJournal.customerName;
                       salesJournalNetDue.date = salesJournal.date;
                       salesJournalNetDue.dueDate = salesJournal.dueDate;
                       salesJournalNetDue.invoiceNumber = salesJournal.invoiceNumber;
                       salesJournalNetDue.noOfDistributions = 1;
                       salesJournalNetDue.postorder = salesJournal.postorder;
                       salesJournalNetDue.shipDate = salesJournal.shipDate;
                       salesJournalNetDue.shipToAddress = salesJournal.shipToAddress;
                       salesJournalNetDue.shipVIA = salesJournal.shipVIA;
                       salesJournalNetDue.accountRecievableAmount = sales_line.amount;
                       salesJournalNetDue.totalCount = numOfEntries;

                       //create a new sales line for clash sale
                       SalesLine newsalesLine_line = new SalesLine();
                       newsalesLine_line.amount = sales_line.amount;
                       newsalesLine_line.description = sales_line.description;
                       newsalesLine_line.glAccount = sales_line.glAccount;
                       newsalesLine_line.itemId = sales_line.itemId;
                       newsalesLine_line.quantity = sales_line.quantity;
                       newsalesLine_line.salesTaxAuthority = sales_line.salesTaxAuthority;
                       newsalesLine_line.umStockingUnits = sales_line.umStockingUnits;
                       newsalesLine_line.unitPrice = sales_line.unitPrice;
                       // linkToAnotherInv is 0, so this line points to no other transaction.
                       newsalesLine_line.linkToAnotherInv = 0;

                       salesJournalNetDue.salesLineList = new List<SalesLine>();
                       salesJournalNetDue.salesLineList.Add(newsalesLine_line);


                       if (PeachtreeDataManager._addToQueue)
                           new PeachtreeDataQueue().push(salesJournalNetDue);

                   }///end create extra sales line as cash  
                   else if(calcuateCash < 0.0m  && amountPaid > 0) 
                   {
                       //create a new receipt as extra cash payment apperars
                       ReceiptInfo receiptInfo = new ReceiptInfo();
                       // With main 150 and paid 100 the receipt is for 50; it references the
                       // invoice number and takes the journal's date.
                       receiptInfo.cashAmount = salesJournal.accountRecievableAmount - amountPaid;
                       receiptInfo.reference = salesJournal.invoiceNumber;
                       receiptInfo.dateTime.ShortDateTime = salesJournal.date.ShortDateTime;
                       receiptInfo.totalPaidInvoice = receiptInfo.cashAmount;
                       receiptInfo.customerID = salesJournal.customerId;
                       receiptInfo.customerName = salesJournal.customerName;
                       List<Distribution> distributionList = new List<Distribution>();
                       Distribution tempDstruct = new Distribution();
                       tempDstruct.invoicePaid = salesJournal.invoiceNumber;
                       tempDstruct.quantity = 0;
                       tempDstruct.unitPrice = 0;
                       tempDstruct.amount = receiptInfo.cashAmount;
                       tempDstruct.description = "Amount paid at sale";
                       tempDstruct.itemId = null;
                       // The single distribution takes its GL account and link from the first
                       // sales line, which exists because journals with no lines returned earlier.
                       tempDstruct.glAccnt = salesJournal.salesLineList[0].glAccount;
                       tempDstruct.LinkToAnotherTrx = salesJournal.salesLineList[0].postOrder;
                       distributionList.Add(tempDstruct);
                       receiptInfo.totalCount = 1;
                       receiptInfo.numOfDistributions = distributionList.Count;
                       receiptInfo.distributionList = distributionList;
                       if (PeachtreeDataManager._addToQueue)
                           new PeachtreeDataQueue().push(receiptInfo);
                   }                     
                }//end if hasAmount Paid (94884)
                //get receipts for credit memo(s)
                if (salesJournal.creditMemoType)
                    CreateReceiptsForCreditMemo(salesJournal);
                else
                {
                    // For journals that are not credit memos and whose PurchOrder is exactly
                    // Payment, the shadow key and POS order number are recorded. Failures here are
                    // swallowed, so the journal is still saved and queued.
                    try
                    {
                        String purchaseOrder = (String)GetValueFromTable2("PurchOrder");//(purchase order)
                        if (!String.IsNullOrWhiteSpace(purchaseOrder) && purchaseOrder == "Payment")
                        {
                            //get journal row number
                            String JrnlKeyShadow = GetValueFromTable2("JrnlKey_Shadow").ToString();
                            if (!String.IsNullOrEmpty(JrnlKeyShadow))
                            {
                                int linkKey = 0;
                                // TryParse leaves linkKey at 0 when the text is not an integer.
                                int.TryParse(JrnlKeyShadow, out linkKey);
                                salesJournal.JrnlKey_Shadow = linkKey;
                            }

                            salesJournal.INV_POSOOrderNumber = (String)GetValueFromTable2("INV_POSOOrderNumber");
                        }
                    }
                    catch (Exception) { }//do nothing
                }//end if else
                
                // noOfDistributions counts the lines, including any net-due line added above.
                salesJournal.noOfDistributions = salesJournal.salesLineList.Count;
                salesJournal.totalCount = numOfEntries;

                // The same journal object may go both to the file list and onto the queue.
                if (PeachtreeDataManager._writeToFile)
                    salesjournals.salesJournalList.Add(salesJournal);

                if (PeachtreeDataManager._addToQueue)
                    new PeachtreeDataQueue().push(salesJournal);
            }
            catch (Exception excepObj)
            {
                Logger.LoggerInstance.LogMessage(String.Format(@"*ErrorPeachtree data base read, Exceptions occurs while reading Jrnlhdr table fields {0}", excepObj.Message), Logger.MsgType.ERROR);             
            }
            #endregion

           
            return;
        }

        /// <summary>
        /// this function try to feed the number of item within each sales journal
        /// </summary>
        /// <param name="odbcConn"></param>
        /// <param name="salesjournals"></param>
        void GenrateSalesJournalLines(OdbcConnection odbcConn, ref SalesJournals salesjournals)
        {

            // Sets each collected journal's distribution count from its line list; a cancel stops
            // partway and leaves later journals unchanged.
            for (int i = 0; i < salesjournals.salesJournalList.Count; i++)
            {
                if (PeachtreeDictonary.CancelReadOp)
                    return;

                salesjournals.salesJournalList[i].noOfDistributions = salesjournals.salesJournalList[i].salesLineList.Count;
            }
        }


        /// <summary>
        /// Reads every JrnlRow of the journal's post order through the OdbcConn field. Row 0
        /// supplies the customer id and name, written straight onto salesJournal; other rows become
        /// sales lines with their amount sign flipped. A cancel stops reading and returns the lines
        /// gathered so far, and a failing row is logged and skipped.
        /// </summary>
        List<SalesLine> GetSalesLinesList(OdbcConnection odbcConn, int postOrder, ref SalesJournal salesJournal)
        {
            // Running totals of line amounts after the sign flip: negatives go into sumVoid, zero
            // and positives into sumNotVoid.
            decimal sumVoid = -0.0m;
            decimal sumNotVoid = 0.0m;
            List<SalesLine> salesLineListTobeReturned = new List<SalesLine>();

              String sqlCommand = "SELECT * FROM JrnlRow WHERE PostOrder ='" + postOrder + "'";
            OdbcCommand odbcCmd = new OdbcCommand(sqlCommand, OdbcConn);
            if (odbcCmd == null)
                return salesLineListTobeReturned;

            OdbcDataReader odbcReader = odbcCmd.ExecuteReader();
            while (odbcReader.Read())
            {
                if (PeachtreeDictonary.CancelReadOp)
                    break;
                
                #region reading salsline info
                try
                {
                    SalesLine salesLine = new SalesLine();

                    //if RowNumber !=0 then there are two cases 
                    //1. positive :contibute to total main amount 
                    //2. negative :no contribution to the total main amount 
                    //Decision: if one rownumber !=0 and amount is negative set salesline amount as positive
                    //          and add all positive one make the total amount sum up the main amount
                    //          no change to description

                    #region RowNumber !=0
                    if ((short)GetValueFromTable2("RowNumber", odbcReader) != 0)
                    {
                        salesLine.postOrder = (long)GetValueFromTable2("PostOrder", odbcReader);
                        salesLine.quantity = decimal.Round((decimal)GetValueFromTable2("Quantity", odbcReader), 5);
                        salesLine.description = (String)GetValueFromTable2("RowDescription", odbcReader);
                        // The link to another transaction is read only for credit memos; other
                        // lines keep their default value, so CreateReceiptsForCreditMemo finds no
                        // link on them.
                        if (salesJournal.creditMemoType)
                            salesLine.linkToAnotherInv = (long)GetValueFromTable2("LinkToAnotherTrx", odbcReader);
                        String itemId = PeachtreeDictonary.GetItemId((int)GetValueFromTable2("ItemRecordNumber", odbcReader));
                        // An item record the dictionary cannot resolve leaves itemId unset.
                        if (itemId != null)
                        {
                            salesLine.itemId = new ID();
                            salesLine.itemId.IDName = itemId;//item name
                        }
                        String accountId = PeachtreeDictonary.GetAccountId((int)GetValueFromTable((odbcReader), "GLAcntNumber"));
                        salesLine.glAccount.IDName = accountId;
                        salesLine.unitPrice = decimal.Round((decimal)GetValueFromTable2("StockingUnitCost", odbcReader), 5);

                        // The amount is rounded to 2 places, while unit price and quantity keep 5.
                        decimal temAmount = decimal.Round((decimal)GetValueFromTable2("Amount", odbcReader), 2);

                        salesLine.umStockingUnits = Decimal.Round((decimal)(GetValueFromTable2("StockingQuantity", odbcReader)), 2);
                        salesLine.salesTaxAuthority = (String)GetValueFromTable2("TaxAuthorityCode", odbcReader);                      


                        // Rows with both a zero amount and a zero unit price are dropped and add
                        // to neither total.
                        if (temAmount == 0 && salesLine.unitPrice == 0)
                            continue;

                        // Each stored amount is negated: a stored -25.00 becomes a line of 25.00
                        // and adds to sumNotVoid.
                        salesLine.amount = temAmount * -1;
                        salesLine.ptAmount = salesLine.amount;
                        if (salesLine.amount < 0.0m)
                            sumVoid += salesLine.amount;
                        else
                            sumNotVoid += salesLine.amount;

                        salesLineListTobeReturned.Add(salesLine);//now enough info to add this
                    }
                    #endregion

                    #region else line row number = 0
                    else
                    {
                        // Row 0 carries the customer record; an unknown record leaves the
                        // journal's customer fields as they were.
                        int customerRecordnumber = (int)GetValueFromTable2("CustomerRecordNumber", odbcReader);

                        GeneralStruct cInfo = PeachtreeDictonary.GetCustomerInfo(customerRecordnumber);
                        if (cInfo != null)
                        {
                            salesJournal.customerId = new ID();//customer id
                            salesJournal.customerId.IDName = cInfo.Id;
                            salesJournal.customerName = cInfo.Name; //customer name
                        }
                      
                    }
                    #endregion
                }
                catch (Exception excepObj)
                {
                    Logger.LoggerInstance.LogMessage(String.Format(@"*ErrorPeachtree data base read, Exceptions occurs while reading JrnlRow table fields {0}", excepObj.Message), Logger.MsgType.ERROR);
                }
                #endregion
            }

            if (odbcReader != null)
                odbcReader.Close();

            // Runs only when some negative line exists and the positives total less than the
            // negatives' magnitude. Example: lines -80 and 30 give sumVoid -80 and sumNotVoid 30;
            // ptCashAmount becomes -50, the -80 line becomes 80 and the 30 line becomes -30, each
            // with its prior amount written into the description.
            if ((sumVoid != 0.0m) && (sumNotVoid < sumVoid * -1.0m))
            {
                salesJournal.ptCashAmount = sumNotVoid + sumVoid;
                foreach (SalesLine sl in salesLineListTobeReturned)
                {
                     if (sl.amount < 0.0m)
                     {
                         sl.description = String.Format("Peachtree amount : {0}", sl.amount);
                         sl.amount *= -1.0m;

                     }
                     else if (sumNotVoid > 0.0m)
                     {
                         sl.description = String.Format("Peachtree amount : {0}", sl.amount);
                         sl.amount *= -1.0m;
                     }
                }
            }
            return salesLineListTobeReturned;
        }

        /// <summary>
        /// Returns InvNumForThisTrx from the first JrnlRow of the given post order, or null when no
        /// row matches or the query throws, which is logged.
        /// </summary>
        string getInvoiceNumber(long linkToAnotherInv)
        {
            string inoviceNumber = null;
            String sqlCommand = "SELECT InvNumForThisTrx FROM JrnlRow WHERE PostOrder ='" + linkToAnotherInv + "'";
            try
            {
                OdbcCommand odbcCmd = new OdbcCommand(sqlCommand, OdbcConn);
                if (odbcCmd != null)
                {
                    OdbcDataReader odbcReader = odbcCmd.ExecuteReader();
                    if (odbcReader.Read())
                    {
                        inoviceNumber = (String)GetValueFromTable2("InvNumForThisTrx", odbcReader);
                        odbcReader.Close();
                    }

                }
            }
            catch (Exception excepObj)
            {
                Logger.LoggerInstance.LogMessage(String.Format(@"*ErrorPeachtree data base read, Exceptions occurs while reading JrnlRow table fields {0}", excepObj.Message), Logger.MsgType.ERROR);
            }
            return inoviceNumber;
        }

        /// <summary>
        /// Queues one credit-memo receipt for the magnitude of the receivable amount, with one
        /// distribution per sales line linked to another transaction. Each distribution takes the
        /// line's magnitude, item, GL account and post order. Nothing is queued when no line is
        /// linked.
        /// </summary>
        void CreateReceiptsForCreditMemo(SalesJournal sales_journal)
        {
            //payment info structure
            ReceiptInfo receiptInfo = new ReceiptInfo();
            // Example: a receivable of -40 gives a cash amount of 40, which also becomes
            // totalPaidInvoice.
            receiptInfo.cashAmount = sales_journal.accountRecievableAmount > 0 ? sales_journal.accountRecievableAmount : sales_journal.accountRecievableAmount * -1;
            receiptInfo.reference = "";
            receiptInfo.dateTime.ShortDateTime = sales_journal.date.ShortDateTime;
            receiptInfo.totalPaidInvoice = receiptInfo.cashAmount;
            receiptInfo.customerID = sales_journal.customerId;
            receiptInfo.customerName = sales_journal.customerName;
            receiptInfo.isCreditMemo = true;

            List<Distribution> distributionList = new List<Distribution>();

            foreach (SalesLine sl in sales_journal.salesLineList)
            {
                if (sl.linkToAnotherInv > 0)
                {
                    Distribution tempDstruct = new Distribution();

                    tempDstruct.invoicePaid = sales_journal.INV_POSOOrderNumber;
                    tempDstruct.LinkToAnotherTrx = sl.linkToAnotherInv;
                    tempDstruct.quantity = 0;
                    tempDstruct.unitPrice = 0;
                    tempDstruct.amount = sl.amount > 0 ? sl.amount : sl.amount * -1;
                    tempDstruct.itemId = sl.itemId;
                    tempDstruct.glAccnt = sl.glAccount;
                    tempDstruct.postOrder = sl.postOrder;
                    distributionList.Add(tempDstruct);
                }
            }
            if (distributionList.Count > 0)
            {
                receiptInfo.totalCount = 1;
                receiptInfo.numOfDistributions = distributionList.Count;
                receiptInfo.distributionList = distributionList;
                if (PeachtreeDataManager._addToQueue)
                    new PeachtreeDataQueue().push(receiptInfo);
            }
        }
    }
}
