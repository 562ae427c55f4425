/*
 * Reads purchase orders from JrnlHdr headers with JrnlKey_Journal '10', together with their
 * JrnlRow lines, into PurchaseOrder objects. These are kept for a PAW_PurchaseOrders XML file,
 * pushed onto PeachtreeDataQueue, or both. The caller positions a reader on each header and calls
 * ReadPurchaseOrderData once per row. That method stores the connection and reader in fields and
 * reads addresses, dates, closed flag, account and ship-via; GetPurchaseLineList then fetches the
 * lines by PostOrder and sets the vendor from row 0. GetNumberOfEtries supplies the count copied
 * into totalCount, so it should run first, and SaveToFile writes the collected orders.
 */
using System;
using System.Data.Odbc;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using static Utilities.Logger;

namespace PeachTreeNextGen
{
    /// <summary>
    /// Keeps one PurchaseOrders root for the run; ReadPurchaseOrderData appends to it when file
    /// output is on.
    /// </summary>
    public class PurchaseOrderReader : ODBCDataReaderFunc, IExtractData
    {
        /// <summary>
        /// Set by ReadPurchaseOrderData and used by GetPurchaseLineList, so lines can only be read
        /// after that call has stored a connection.
        /// </summary>
        private OdbcConnection OdbcConn = null;
        private uint numOfEntries = 0;

        private PurchaseOrders puchaseOrders = null;

        public PurchaseOrderReader()
        {
            puchaseOrders = new PurchaseOrders();
        }
        #region IExtractData Members

        public bool ExtractDataFromODBC(string DSNName, string UID, string password, string xmlPath)
        {
            bool retVal = false;
                  
            return retVal;
        }
        
        /// <summary>
        /// Loads lines for orders already built; a cancel returns at once and leaves the later
        /// orders untouched.
        /// </summary>
        private void GenratePurchaseOrderLines(OdbcConnection odbcConn, ref List<PurchaseOrder> purchaseOrderList)
        {
            for (int i = 0; i < purchaseOrderList.Count; i++)
            {
                if (PeachtreeDictonary.CancelReadOp)
                {
                    return;
                }
                purchaseOrderList[i].PurchaseLines = GetPurchaseLineList(OdbcConn, purchaseOrderList[i].postOrder, purchaseOrderList[i]);
                purchaseOrderList[i].numOfDist = purchaseOrderList[i].PurchaseLines.Count;
            }
        }

        /// <summary>
        /// Reads the named JrnlRow columns for one PostOrder. Row 0 sets purOrder's vendor and is
        /// not a line, and every other row becomes a PurchaseLine. Quantity and unit price keep
        /// five decimals and amount keeps two. Unlike the purchase journal, amounts keep their
        /// signs as read.
        /// </summary>
        private List<PurchaseLine> GetPurchaseLineList(OdbcConnection odbcConn, int postOrder, PurchaseOrder purOrder)
        {
            List<PurchaseLine> purLineList = null;
            string strCmd = "SELECT RowNumber,VendorRecordNumber,DistNumber,StockingQuantity,ItemRecordNumber,GLAcntNumber,StockingUnitCost,Amount, RowDescription, TaxAuthorityCode " + 
                " FROM JrnlRow WHERE PostOrder = '" + postOrder.ToString() + "'";
          
            OdbcCommand vendorCmd = new OdbcCommand(strCmd, OdbcConn);
            if (vendorCmd == null)
            {
                return purLineList;
            }

            purLineList = new List<PurchaseLine>();
            OdbcDataReader reader = vendorCmd.ExecuteReader();

            while(reader.Read())
            {
                if (PeachtreeDictonary.CancelReadOp)
                {
                    break;
                }

                // A failed read, cast or lookup on any column throws, and the catch below logs it
                // and skips only this row.
                try
                {
                    GeneralStruct gsRec = null;
                    short rowNum = reader.GetInt16(reader.GetOrdinal("RowNumber"));
                    // An unknown vendor leaves vendorId and vendorName unset.
                    if (rowNum == 0)
                    {
                        gsRec = PeachtreeDictonary.GetVendorInfo((int)GetValueFromTable(reader,"VendorRecordNumber"));
                        if (gsRec != null)
                        {
                            purOrder.vendorId = new VendorID();
                            purOrder.vendorId.VendorId = gsRec.Id;
                            purOrder.vendorName = gsRec.Name;
                        }
                        continue;
                    }
                    
                    PurchaseLine purLine = new PurchaseLine();
                    purLine.DistNumber = (short)GetValueFromTable(reader, "DistNumber");
                    purLine.quantity = decimal.Round((decimal)GetValueFromTable(reader, "StockingQuantity"), 5);
                    purLine.Description = (string)GetValueFromTable(reader, "RowDescription");

                    // Item_ID is created only for record numbers above 0; a positive number the
                    // dictionary cannot map still gives an Item_ID whose IDName is null.
                    int itemRecoNum = (int)GetValueFromTable(reader, "ItemRecordNumber");
                    if (itemRecoNum > 0)
                    {
                        purLine.itemId = new ID();
                        purLine.itemId.IDName = PeachtreeDictonary.GetItemId(itemRecoNum);
                    }
                    // A null lookup leaves accountNo null, so GL_Account is left out.
                    string accountId = PeachtreeDictonary.GetAccountId((int)GetValueFromTable(reader,"GLAcntNumber"));
                    if (accountId != null)
                    {
                        purLine.accountNo = new BankAccount();
                        purLine.accountNo.AccountNo = accountId;
                    }
                    purLine.unitPrice = decimal.Round((decimal)GetValueFromTable(reader,"StockingUnitCost"), 5);
					purLine.amount = decimal.Round((decimal)GetValueFromTable(reader,"Amount"), 2);					
					purLine.taxAuthorityCode = (string)GetValueFromTable(reader, "TaxAuthorityCode");
                    purLineList.Add(purLine);

                }
                catch (Exception ex)
                {
                    Utilities.Logger.LoggerInstance.LogMessage(string.Format("*ErrorPeachtree data base read, Exceptions occurs while reading JrnlRow table fields {0}", ex.Message), MsgType.ERROR);
                }

            }
            // A cancel breaks out of the loop above, so the lines read so far are returned and the
            // reader is still closed.
            if (reader != null)
            {
                reader.Close();
            }
            return purLineList;
        }


        /// <summary>
        /// Writes PurchaseOrders.xml into XMLPath, indented with two spaces and CRLF line breaks,
        /// overwriting any file already there. With no orders collected no file is written, and an
        /// older file is left as it was.
        /// </summary>
        public void SaveToFile(string XMLPath)
        {
            if(puchaseOrders.puchaseOrderList != null && puchaseOrders.puchaseOrderList.Count > 0)
            {
            XmlSerializer ser = new XmlSerializer(typeof(PurchaseOrders));
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = ("  ");
            settings.NewLineChars = ("\r\n");
            settings.NewLineHandling = NewLineHandling.Replace;

          
                XmlWriter writer = XmlWriter.Create(XMLPath + "\\PurchaseOrders.xml", settings);
            
            ser.Serialize(writer, puchaseOrders);
            writer.Close();
            }
        }

        /// <summary>
        /// Counts headers with JrnlKey_Journal '10' dated on or after ChartReader.finStartYear,
        /// retrying up to 20 times 100 ms apart while the count is zero; a final zero becomes
        /// 99999. If no such headers exist at all, numOfEntries is returned unchanged.
        /// </summary>
        public uint GetNumberOfEtries(string DSNName, string UID, string password)
        {
			// The braces are passed as format arguments to build the ODBC date literal {d '...'}
			// without string.Format reading them as placeholders.
			string strCountQuery = string.Format("SELECT COUNT(*) AS numOfEntries FROM JrnlHdr WHERE (TransactionDate >= {0} d '{1}' {2}) AND (JrnlKey_Journal = '10')", "{", ChartReader.finStartYear, "}");
            bool rows = hasRows(DSNName, UID, password, "SELECT * FROM JrnlHdr WHERE JrnlKey_Journal = '10'");
            if (rows)
            {
                Utilities.Logger.LoggerInstance.LogMessage(string.Format("puchase order table contains row..."), MsgType.INFORMATION);
                int retryCount = 0;
                numOfEntries = 0;
                do
                {
                    numOfEntries = GetCount(DSNName, UID, password, strCountQuery);
                    retryCount++;
                    System.Threading.Thread.Sleep(100);
                } while (numOfEntries == 0 && retryCount < 20);

                if (numOfEntries == 0)
                {
                    Utilities.Logger.LoggerInstance.LogMessage(string.Format("failed get count so assiging defalut count..."), MsgType.INFORMATION);
                    numOfEntries = 99999;
                }
            }
            else
            {
                Utilities.Logger.LoggerInstance.LogMessage(string.Format("puchaseorder doesnot contain row..."), MsgType.ERROR);
            }

            return numOfEntries;
        }
        #endregion //IExtractData Members
        
        /// <summary>
        /// Builds one PurchaseOrder from the header row the reader is on, without advancing it.
        /// Storing odbcDataReader lets the one-argument GetValueFromTable calls read this row. Any
        /// exception outside the inner try blocks is logged and drops the whole order.
        /// </summary>
        public void ReadPurchaseOrderData(OdbcConnection odbcConnObj, OdbcDataReader odbcReceiptDataReader)
        {
            OdbcConn = odbcConnObj;
            odbcDataReader = odbcReceiptDataReader;
            PurchaseOrder purOrder = null;
            try
            {
                if (PeachtreeDictonary.CancelReadOp)
                {
                    return;
                }
              
                try
                {
                    purOrder = new PurchaseOrder();
                    purOrder.RemitToAddress = new Address();
                    // TrxAddress1 is read with GetString rather than GetValueFromTable, so any
                    // exception from that read drops the order through the catch below.
                    purOrder.RemitToAddress.Line1 = odbcDataReader.GetString(odbcDataReader.GetOrdinal("TrxAddress1"));
                    string line2 = (string)GetValueFromTable("TrxAddress2");
                    // Line2 is set only when non-empty, while City, State, Zip and Country are
                    // copied as read.
                    if (line2 != null && !string.IsNullOrEmpty(line2))
                    {
                        purOrder.RemitToAddress.Line2 = line2;
                    }
                    purOrder.RemitToAddress.City   = (string)GetValueFromTable("TrxCity");
                    purOrder.RemitToAddress.State   = (string)GetValueFromTable("TrxState");
					purOrder.RemitToAddress.Zip   = (string)GetValueFromTable("TrxZIP");
					purOrder.RemitToAddress.Country = (string)GetValueFromTable("TrxCountry");

					purOrder.shipToAddress = new ShipToAddress();
					purOrder.shipToAddress.Name = (string)GetValueFromTable("ShipToName");
					purOrder.shipToAddress.Line1 = (string)GetValueFromTable("ShipToAddress1");
					purOrder.shipToAddress.Line2 = (string)GetValueFromTable("ShipToAddress2");
					purOrder.shipToAddress.State = (string)GetValueFromTable("ShipToState");
					purOrder.shipToAddress.City = (string)GetValueFromTable("ShipToCity");
					purOrder.shipToAddress.Country = (string)GetValueFromTable("ShipToCountry");

					purOrder.poNumber = (string)GetValueFromTable("Reference");
                    purOrder.dateTime = new Date();
                    purOrder.dateTime.ShortDateTime = (string)GetValueFromTable("TransactionDate");
                    // Only a POSOisClosed value that parses to 1 marks the order closed; missing,
                    // unparsable or other values leave it open.
                    ushort poClosed = 0;
                    string strClosed;
               //     Following check is added to avoid crash happening due to missing field
                    try
                    {
                        strClosed = (string)GetValueFromTable(odbcDataReader, "POSOisClosed");
                        UInt16.TryParse(strClosed, out poClosed);
                    }
                    catch (Exception) {}
                    
                    purOrder.poClosed = poClosed == 1 ? true : false;
					// poGoodThruDate is created before the read, so if reading GoodThruDate fails
					// it stays an empty Date rather than null.
					try
                    {
                        purOrder.poGoodThruDate = new Date();
                        purOrder.poGoodThruDate.ShortDateTime = (string)GetValueFromTable("GoodThruDate");
                    }
                    catch (Exception) {}

					// apAccount is always created, so AP_Account is written even when the lookup
					// returns null and AccountNo stays unset.
					purOrder.apAccount = new BankAccount();
                    string accountID = PeachtreeDictonary.GetAccountId((int)GetValueFromTable("GLAcntNumber"));
                    if (accountID != null)
                    {
                        purOrder.apAccount.AccountNo = accountID;
                    }

                  
                    // Ship_Via is likewise always present; a failed read only leaves ShipAdd
                    // unset.
                    purOrder.shipvia = new ShipVia();
                    try{
                    purOrder.shipvia.ShipAdd = (string)GetValueFromTable("ShipVia");
                    }
                    catch (Exception){}
                    
                    purOrder.postOrder = (int)GetValueFromTable("PostOrder");
                    purOrder.salesTaxCode = (string)GetValueFromTable("SalesTaxCode");			

                    // Uses the PostOrder read just above as the JrnlRow key, and the line count
                    // becomes numOfDist.
                    purOrder.PurchaseLines = GetPurchaseLineList(OdbcConn, purOrder.postOrder, purOrder);
                    purOrder.numOfDist = purOrder.PurchaseLines.Count;
					purOrder.totalCount = numOfEntries;

					// _writeToFile and _addToQueue are checked separately, so an order can go to
					// the file list, the queue, both or neither.
					if (PeachtreeDataManager._writeToFile)
					{
						if (puchaseOrders.puchaseOrderList == null)
						{
							puchaseOrders.puchaseOrderList = new List<PurchaseOrder>();
						}
						puchaseOrders.puchaseOrderList.Add(purOrder);
					}
					if (PeachtreeDataManager._addToQueue)
					{
						new PeachtreeDataQueue().push(purOrder);
					}

				}
                catch (Exception ex)
                {
                    Utilities.Logger.LoggerInstance.LogMessage(string.Format("*ErrorPeachtree data base read, Exceptions occurs while reading JrnlHdr table fields {0}", ex.Message), MsgType.ERROR);
                }
            }
            catch (Exception ex1)
            {
                Utilities.Logger.LoggerInstance.LogMessage(string.Format("*ErrorPeachtree data base read, Exceptions occurs while reading JrnlHdr table {0}", ex1.Message), MsgType.ERROR);
            }
        }//void ReadPurchaseOrderData()
    }//Enf of class PurchaseOrderReader

    #region purchase order support classes
    /// <summary>
    /// Root of PurchaseOrders.xml; each order is a PAW_PurchaseOrder element directly under it, and
    /// the constructor declares the 'paw' namespace prefix.
    /// </summary>
    [XmlRoot("PAW_PurchaseOrders", IsNullable = false)]
    public class PurchaseOrders
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;
        public PurchaseOrders()
        {
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("paw", "urn:schemas-peachtree-com/paw8.02-datatypes");
         
        }

        [XmlElement(ElementName = "PAW_PurchaseOrder")]
        public List<PurchaseOrder> puchaseOrderList { get; set; }
       
    }//End of class
    
    /// <summary>
    /// One purchase order header with its lines; salesTaxCode and postOrder are kept in memory only
    /// and are left out of the XML.
    /// </summary>
    public class PurchaseOrder : NodeType
    {
        public PurchaseOrder()
        {
            this.type = "paw:purchase_orders";
            this.pType = PeachtreeType.PEACHTREE_PURCHASE_ORDER;
        }
        [XmlElement("VendorID")]
        public VendorID vendorId { get; set; }

        [XmlElement("VendorName")]
        public string vendorName { get; set; }

        [XmlElement("RemitToAddress")]
        public Address RemitToAddress { get; set; }

		[XmlElement("ShipToAddress")]
		public ShipToAddress shipToAddress { get; set; }

		[XmlElement("PO_Number")]
        public string poNumber { get; set; }

        [XmlElement("Date")]
        public Date dateTime { get; set; }
        
		[XmlElement("PO_Closed")]
        public bool poClosed { get; set; }

        [XmlElement("PO_GoodThruDate")]
        public Date poGoodThruDate { get; set; }

        [XmlElement("AP_Account")]
        public BankAccount apAccount { get; set; }

        [XmlElement(ElementName = "Ship_Via")]
        public ShipVia shipvia { get; set; }
		
		[XmlIgnore]
        public string salesTaxCode { get; set; }
        
        [XmlElement("Number_of_Distributions")]
        public int numOfDist { get; set; }
		[XmlIgnore]
		public int postOrder { get; set; }
        /// <summary>
        /// Serialized inside a PurchaseLines element, with each entry written as a PurchaseLine
        /// element named after the class.
        /// </summary>
        [XmlArray("PurchaseLines")]
        public List<PurchaseLine> PurchaseLines { get; set; }
    }//End of class
    
    /// <summary>
    /// One JrnlRow distribution of a purchase order; taxAuthorityCode is filled but not serialized.
    /// </summary>
    public class PurchaseLine
    {
        [XmlElement("DistributionNumber")]
        public Int16 DistNumber { get; set; }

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
	}//End of class
    #endregion
}//End of namespace
