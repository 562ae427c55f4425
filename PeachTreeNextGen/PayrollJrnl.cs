/*
 * Reads Peachtree payroll journal entries over ODBC and turns them into PayrollInfo objects, which
 * are pushed to the data queue, collected into PayrollJournal.xml, or both. ExtractDataFromODBC
 * first counts the JrnlHdr rows of journal 5 dated from ChartReader.finStartYear onward, and only
 * continues when that count is above zero. PayrollExtractTask then opens the connection and runs
 * two passes in order. ReadDefaultPayrollFiled fills m_defaultPayrollFiled with pay field
 * descriptions. UpdateDataFromJrnlHdr walks the headers and calls UpdateDataFromJrnlRow for each
 * PostOrder to add the employee and pay lines, which need those descriptions already loaded.
 */
using System.Collections.Generic;
using System.Data.Odbc;
using System.Xml;
using System.Xml.Serialization;
using static Utilities.Logger;

namespace PeachTreeNextGen
{

	/// <summary>
	/// An XML line with invoice, quantity, item, GL account, price and amount elements; the
	/// XmlIgnore properties stay in memory and are never written to the XML.
	/// </summary>
	public class PaymentLine
	{
		public PaymentLine() { }

		/// <summary>
		/// A null source leaves every property at its default. ItemId and accountNo are rebuilt as
		/// new objects holding only IDName and AccountNo, so the copy shares no ID or BankAccount
		/// instance with the source. ptAmount is not copied and stays zero.
		/// </summary>
		public PaymentLine(PaymentLine pline)
		{
			if (pline != null)
			{
				invoicePaid     = pline.invoicePaid;
				quantity        = pline.quantity;

				if (pline.itemId != null)
				{
					itemId      = new ID();
					itemId.IDName = pline.itemId.IDName;
				}

				Description     = pline.Description;

				if (pline.accountNo != null)
				{
					accountNo   = new BankAccount();
					accountNo.AccountNo = pline.accountNo.AccountNo;
				}

				unitPrice       = pline.unitPrice;
                amount          = pline.amount;
                taxAuthorityCode = pline.taxAuthorityCode;
                LinkToAnotherTrx = pline.LinkToAnotherTrx;
                vcmPostorder = pline.vcmPostorder;
                
                
				
			}
		}

		[XmlElement("InvoicePaid")]
		public string invoicePaid { get; set; }

		[XmlElement("Quantity")]
		public decimal quantity { get; set; }

		[XmlElement("Item_ID")]
		public ID itemId { get; set; }

		[XmlElement("Description")]
		public string Description { get; set; }

		[XmlElement("GL_Account")]
        public BankAccount accountNo { get; set; }

		[XmlElement("Unit_Price")]
		public decimal unitPrice { get; set; }

        [XmlElement("Amount")]
        public decimal amount { get; set; }

        [XmlIgnore]
        public string taxAuthorityCode { get; set; }

        [XmlIgnore]
        public long LinkToAnotherTrx { get; set; }

        [XmlIgnore]
        public long vcmPostorder { get; set; }

        [XmlIgnore]
        public decimal ptAmount { get; set; }
	}

	/// <summary>
	/// Root element PAW_PayrollEntries; each PayrollInfo in payrollInfoList is written as one
	/// PAW_PayrollEntry child.
	/// </summary>
	[XmlRoot("PAW_PayrollEntries", IsNullable = false)]
	public class PayrollJrnl
	{
		[XmlNamespaceDeclarations]
		public XmlSerializerNamespaces xmlns;

		public PayrollJrnl()
		{
			xmlns = new XmlSerializerNamespaces();
			// Declares the paw prefix on the root element, so values such as "paw:payrollentry"
			// resolve to this namespace.
			xmlns.Add("paw", "urn:schemas-peachtree-com/paw8.02-datatypes");
			// The list starts empty rather than null, so the header pass can Add to it and check
			// Count without a null test.
			payrollInfoList = new List<PayrollInfo>();
		}

		[XmlElement(ElementName = "PAW_PayrollEntry")]
		public List<PayrollInfo> payrollInfoList { get; set; }
	}

    /// <summary>
    /// One payroll entry, built from one JrnlHdr row plus its JrnlRow lines. The constructor sets
    /// the type tag and PEACHTREE_PAYROLL_JOURNAL so queue consumers can tell it apart from other
    /// records. It pre-creates dateTime because the header pass assigns dateTime.ShortDateTime
    /// directly.
    /// </summary>
    public class PayrollInfo : NodeType
    {
        public PayrollInfo()
            : base()
        {
            type = "paw:payrollentry";
            dateTime = new Date();
            pType = PeachtreeType.PEACHTREE_PAYROLL_JOURNAL;
        }

        [XmlElement("EmployeeID")]
        public ID emplID { get; set; }

        [XmlElement("EmployeeName")]
        public string emplName { get; set; }

        [XmlElement("CheckNumber")]
        public string chkNum { get; set; }

        [XmlElement("Date")]
        public Date dateTime { get; set; }

        [XmlElement("CashAccount")]
        public ID cashAccount { get; set; }

        [XmlElement("CashAmount")]
        public decimal cashAmount { get; set; }

        /// <summary>
        /// Filled in after the line pass with the count of distributionList, or 0 when that list
        /// was never created.
        /// </summary>
        [XmlElement("Number_of_Distributions")]
        public int numOfDistributions { get; set; }

        /// <summary>
        /// Stays null until the first nonzero pay line is added; XmlArray wraps the items in a
        /// PayFields element.
        /// </summary>
        [XmlArray("PayFields")]
        public List<PayField> distributionList { get; set; }

    }

    /// <summary>
    /// One nonzero pay line of an entry. The row pass sets pfAccntID, pfAmount and desc.
    /// </summary>
    public class PayField
    {
        [XmlElement("PayFieldAccount")]
        public ID pfAccntID { get; set; }

        [XmlElement("PayFieldExpenseAccount")]
        public ID pfExpenseAccntID { get; set; }
        
        [XmlElement("PayFieldAmount")]
        public decimal pfAmount { get; set; }

        [XmlElement("PayFieldMemoAmount")]
        public decimal pfMemoAmount { get; set; }

        [XmlElement("Description")]
        public string desc { get; set; }

    }

	class PayrollJrnlDataExtractor : ODBCDataReaderFunc, IExtractData
	{
		private OdbcConnection OdbcConn;
		/// <summary>
		/// Maps DefaultPayrollField.FieldNumber to its description. It is filled once per
		/// extraction before any JrnlRow is read.
		/// </summary>
		Dictionary<int, string> m_defaultPayrollFiled;
		/// <summary>
		/// Set by GetNumberOfEtries and copied into every PayrollInfo.totalCount.
		/// </summary>
		private uint numOfEntries;
		/// <summary>
		/// Cleared just before PayrollExtractTask runs and set only by the catch-all in
		/// UpdateDataFromJrnlHdr; a failure in a single entry's rows does not set it.
		/// </summary>
		private bool m_extractFailed;

		public PayrollJrnlDataExtractor()
		{
			m_defaultPayrollFiled = new Dictionary<int, string>();
		}

		/// <summary>
		/// Returns true only when the count is positive, a connection was obtained and the header
		/// pass did not fail. With zero entries it returns false, and when queueing is on it first
		/// pushes a PayrollInfo with totalCount 0 so consumers still receive a payroll record.
		/// </summary>
		public bool ExtractDataFromODBC(string DSNName, string UID, string password, string xmlPath)
		{
			
            bool retVal = false;

            if (GetNumberOfEtries(DSNName, UID, password) > 0)
            {
                OdbcConn = ConnectToODBC(DSNName, UID, password);
                if (OdbcConn != null)
                {
                    m_extractFailed = false;
                    // XMLPath is where the header pass writes PayrollJournal.xml.
                    XMLPath = xmlPath;
                    PayrollExtractTask();
                    retVal = !m_extractFailed;
                }
            }
            else
            {
                if (PeachtreeDataManager._addToQueue)
                {
                    PayrollInfo pInfo = new PayrollInfo();
                    pInfo.totalCount = 0;
                    PeachtreeDataQueue pDQueue = new PeachtreeDataQueue();
                    pDQueue.push(pInfo);
                }
            }

            return retVal;

		}


        /// <summary>
        /// The braces are passed as format arguments to build an ODBC date escape; with
        /// finStartYear Y the filter reads TransactionDate &gt;= { d 'Y' }. A zero result is
        /// retried up to 20 times in total, so an empty journal costs 20 GetCount calls before 0 is
        /// returned.
        /// </summary>
        public uint GetNumberOfEtries(string DSNName, string UID, string password)
        {
            int count = 0;
            numOfEntries = 0;
            string readMapStringItem =
                string.Format(
                "SELECT COUNT(*) AS numOfEntries FROM JrnlHdr WHERE (TransactionDate >= {0} d '{1}' {2}) AND ( JrnlKey_Journal = '5' )","{",ChartReader.finStartYear,"}");
             do
                {
                    numOfEntries = GetCount(DSNName, UID, password, readMapStringItem);
                    ++ count;
                } while (numOfEntries == 0 && count < 20);


             return  numOfEntries;
        }
      

		public void SaveToFile(string xmlpath)
		{
		} 

        /// <summary>
        /// Loads descriptions ordered by FieldNumber, storing a null or empty description as "". A
        /// row that fails to read, or a duplicate FieldNumber rejected by Add, is skipped so the
        /// first description wins. A failure of the whole query is swallowed and leaves the
        /// dictionary partly filled or empty. Setting CancelReadOp stops the read early.
        /// </summary>
        void ReadDefaultPayrollFiled()
        {
            OdbcDataReader arDataReader = null;
            string readMapStringItem =
                "SELECT  FieldNumber, Description, AccountRecordNumber FROM DefaultPayrollField ORDER BY FieldNumber";
            OdbcCommand odbCommand = new OdbcCommand(readMapStringItem, OdbcConn);

            if (odbCommand == null)
                return ;

            try
            {
                arDataReader = odbCommand.ExecuteReader();
                
                while (arDataReader.Read())
                {
                    if (PeachtreeDictonary.CancelReadOp)
                    {
                        break;
                    }

					try
					{
						string desc = (string)GetValueFromTable(arDataReader, "Description");

						if (string.IsNullOrEmpty(desc))
						{
							desc = "";
						}

						m_defaultPayrollFiled.Add((int)GetValueFromTable(arDataReader, "FieldNumber"), desc);
					}
					catch (System.Exception) { }
                }
                arDataReader.Close();
            }
			catch (System.Exception) { }
        }

        /// <summary>
        /// Reads all lines of one entry by PostOrder, ordered by PayrollFieldNumber. RowNumber 0
        /// carries the employee and every other row becomes a candidate PayField. Any exception
        /// closes the reader and is rethrown, so the header pass skips the whole entry.
        /// </summary>
        void UpdateDataFromJrnlRow(int postorder, PayrollInfo prInfo)
        {
            OdbcDataReader arDataReader = null;
            string readMapStringItem =
                "SELECT  PayrollFieldNumber, RowNumber, GLAcntNumber, Amount, EmpRecordNumber FROM JrnlRow WHERE PostOrder=? ORDER BY PayrollFieldNumber";
            OdbcCommand odbCommand = new OdbcCommand(readMapStringItem, OdbcConn);

            if (odbCommand == null)
                return;

            odbCommand.Parameters.AddWithValue("PostOrder", postorder);

            try
            {
                arDataReader = odbCommand.ExecuteReader();

                //Earning - Employee info
                int payRollfieldNo = 0;
                while (arDataReader.Read())
                {
                    if (PeachtreeDictonary.CancelReadOp)
                    {
                        break;
                    }

                    // If the employee record is 0 or not in EmpDict, GetEmployeeInfo returns null,
                    // the member access throws, and the rethrow below makes the caller drop this
                    // entry.
                    if ((short)GetValueFromTable(arDataReader, "RowNumber") == 0)
                    {
                        GeneralStruct obj = PeachtreeDictonary.GetEmployeeInfo((int)GetValueFromTable(arDataReader, "EmpRecordNumber"));
                        prInfo.emplID = new ID();
                        prInfo.emplID.IDName = obj.Id;
                        prInfo.emplName = obj.Name;
                    }
                    else
                    {
                        //Line item info
                        PayField pField = new PayField();
                        // GetAccountId returns null for GL number 0 or an unknown number;
                        // pfAccntID then stays null and is left out of the XML.
                        string accountStr = PeachtreeDictonary.GetAccountId((int)GetValueFromTable(arDataReader, "GLAcntNumber"));
                        if (accountStr != null)
                        {
                            pField.pfAccntID = new ID();
                            pField.pfAccntID.IDName = accountStr;
                        }

                        // Rounded to 2 decimals before the zero test, so a line of 0.004 becomes
                        // 0.00 and is dropped entirely.
                        pField.pfAmount = System.Decimal.Round((decimal)GetValueFromTable(arDataReader,"Amount"),2);

                        if (pField.pfAmount != 0.0m)
                        {
                            payRollfieldNo = (int)GetValueFromTable(arDataReader, "PayrollFieldNumber");
                            if (m_defaultPayrollFiled.Count > 0 && m_defaultPayrollFiled.ContainsKey(payRollfieldNo))
                            {
                                string desc;
                                if (m_defaultPayrollFiled.TryGetValue(payRollfieldNo, out desc))
                                {
                                    pField.desc = desc;
                                }
                            }
                            else if (prInfo.distributionList != null && m_defaultPayrollFiled.Count > 0)
                            {
                                foreach (PayField pf in prInfo.distributionList)
                                {
                                    if ((pf.pfAmount + pField.pfAmount) == 0.0m)
                                    {
                                        pField.desc = pf.desc;
                                    }
                                }
                            }

                            if (prInfo.distributionList == null)
                            {
                                prInfo.distributionList = new List<PayField>();
                            }
                            prInfo.distributionList.Add(pField);
                        }

                        
                    }
                    
                }
                arDataReader.Close();
            }
			catch (System.Exception)
			{
				if (arDataReader != null)
					arDataReader.Close();
				throw;
			}
            prInfo.numOfDistributions = (prInfo.distributionList == null) ? 0 : prInfo.distributionList.Count;

        }

        /// <summary>
        /// Main pass over the payroll headers in date order. Each header becomes a PayrollInfo,
        /// gets its lines, and is then added to the XML list and/or pushed to the queue according
        /// to the static mode flags. Any exception outside the per-entry line read sets
        /// m_extractFailed and stops the pass.
        /// </summary>
        void UpdateDataFromJrnlHdr()
        {
            string readMapStringItem =
                string.Format(
                "SELECT PostOrder, Reference, MainAmount, GLAcntNumber, TransactionDate FROM JrnlHdr WHERE  (TransactionDate >= {0} d '{1}' {2}) AND ( JrnlKey_Journal = '5' )  ORDER BY TransactionDate","{",ChartReader.finStartYear,"}");
            OdbcCommand odbCommand = new OdbcCommand(readMapStringItem, OdbcConn);

            if (odbCommand == null)
                return;

            try
            {
                PayrollJrnl xmlPayrollJrnl = new PayrollJrnl();
                OdbcDataReader arDataReader = odbCommand.ExecuteReader();

                //loop for each data row in data header
                PayrollInfo prInfo;
                int postorder;
                while (arDataReader.Read())
                {
                    if (PeachtreeDictonary.CancelReadOp)
                    {
                        break;
                    }

                    prInfo = new PayrollInfo();
                    prInfo.totalCount = numOfEntries;
                    // The check number (Reference) is recorded only when the rounded cash amount
                    // is nonzero.
                    prInfo.cashAmount = System.Decimal.Round((decimal)GetValueFromTable(arDataReader, "MainAmount"),2);
                    if (!prInfo.cashAmount.Equals(0.0m))
                    {
                        prInfo.chkNum = (string)GetValueFromTable(arDataReader, "Reference");
                    }
                    
                    prInfo.cashAccount = new ID();
                    prInfo.cashAccount.IDName =
                        PeachtreeDictonary.GetAccountId((int)GetValueFromTable(arDataReader, "GLAcntNumber"));
                    prInfo.dateTime.ShortDateTime = ((string)GetValueFromTable(arDataReader, "TransactionDate"));

                    //Update Data
                    postorder = (int)GetValueFromTable(arDataReader, "PostOrder");
                    // A failed line read skips only this entry; it is neither written nor queued,
                    // and the loop moves to the next header.
                    try
                    {
                        UpdateDataFromJrnlRow(postorder,prInfo);
                    }
                    catch (System.Exception)
                    {
                        continue;
                    }

                    if (PeachtreeDataManager._writeToFile)
                    {
                        xmlPayrollJrnl.payrollInfoList.Add(prInfo);
                    }
                    if (PeachtreeDataManager._addToQueue)
                    {
                        PeachtreeDataQueue queue = new PeachtreeDataQueue();
                        queue.push(prInfo);
                    }
                    
                }
                
                // A cancel break also reaches this point, so the entries collected up to that
                // moment are still written.
                arDataReader.Close();

                //Generate XML
                if (PeachtreeDataManager._writeToFile)
                {
                    // No file is produced when no entry was collected. Otherwise
                    // PayrollJournal.xml is written under XMLPath with two-space indentation and
                    // CRLF line ends.
                    if (xmlPayrollJrnl.payrollInfoList.Count > 0)
                    {
                        XmlSerializer jrnlEntriesSerializer =
                            new XmlSerializer(typeof(PayrollJrnl));
                        XmlWriterSettings dataXMLSetting = new XmlWriterSettings();
                        dataXMLSetting.Indent = true;
                        dataXMLSetting.IndentChars = "  ";
                        dataXMLSetting.NewLineChars = "\r\n";
                        dataXMLSetting.NewLineHandling = NewLineHandling.Replace;
                        XmlWriter journalXMLFile = XmlWriter.Create(XMLPath + @"\PayrollJournal.xml", dataXMLSetting);
                        jrnlEntriesSerializer.Serialize(journalXMLFile, xmlPayrollJrnl);
                        journalXMLFile.Close();
                    }
                }
            }
			catch (System.Exception) { m_extractFailed = true; }

        }

		/// <summary>
		/// The order is required: default descriptions must be loaded before the header pass reads
		/// lines. Both passes catch their own failures, so Close is reached after either of them
		/// fails.
		/// </summary>
		private void PayrollExtractTask()
		{
			if (OdbcConn == null)
				return;

			OdbcConn.Open();
			//read default payroll field and save it locally
			ReadDefaultPayrollFiled();
			UpdateDataFromJrnlHdr();
            OdbcConn.Close();
		}

	}
}
