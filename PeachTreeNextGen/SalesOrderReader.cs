/*
 * Defines the XML shapes for sales orders and a reader that fills them. SalesOrderReader takes a
 * JrnlHdr sales order row from a caller-supplied ODBC reader, looks up the customer through the
 * row-0 JrnlRow entry, reads the header fields, then pulls the order lines from JrnlRow by post
 * order. Each SalesOrder is added to the list that SaveToFile serializes, queued, or both,
 * according to the PeachtreeDataManager flags. GetNumberOfEtries should run first, because its
 * count is stamped on every order as totalCount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Odbc;
using System.Xml.Serialization;
using Utilities;
using System.Xml;
using System.Data;
using System.IO;

namespace PeachTreeNextGen
{
    /// <summary>
    /// One sales order line as written to XML; taxAuthorityCode is marked XmlIgnore, so it travels
    /// on the queued object but never reaches the file.
    /// </summary>
    public class SOLine
    {
        [XmlElement("Item_Id")]
        public ID itemId { get; set; }

        [XmlElement("ItemDescription")]
        public String itemDescription { get; set; }

        [XmlElement("DistributionNumber")]
        public String distNumber { get; set; }

        [XmlElement("Quantity")]
        public decimal quantity { get; set; }

        [XmlElement("SO_Description")]
        public String soDescription { get; set; }

        [XmlElement("Unit_Price")]
        public decimal unitPrice { get; set; }

        [XmlElement("Amount")]
        public decimal amount { get; set; }

        [XmlElement("RowType")]
        public int rtype { get; set; }

        [XmlIgnore]
        public String taxAuthorityCode { get; set; }
    }
    /// <summary>
    /// Root element of the sales order file; the constructor declares the paw namespace prefix and
    /// creates an empty list, so orders can be added at once.
    /// </summary>
    [XmlRoot("PAW_SalesOrders", IsNullable = false)]
    public class SalesOrders
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;
        public SalesOrders()
        {
            this.xmlns = new XmlSerializerNamespaces();
            this.salesOrderList = new List<SalesOrder>();
            this.xmlns.Add("paw", "urn:schemas-peachtree-com/paw8.02-datatypes");
        }

        [XmlElement(ElementName = "PAW_SalesOrder")]
        public List<SalesOrder> salesOrderList { get; set; }
    }
    /// <summary>
    /// A sales order node. The constructor sets the paw:sales_order type and the sales order
    /// Peachtree type and creates every nested object, so the reader can assign into customerId,
    /// date, shipToAddress and shipBy directly.
    /// </summary>
    public class SalesOrder : NodeType
    {
        public SalesOrder()
        {
            this.type = "paw:sales_order";
            this.customerId = new ID();
            this.date = new Date();
            this.shipToAddress = new ShipToAddress();
            this.shipBy = new Date();
            solines = new List<SOLine>();
            pType = PeachtreeType.PEACHTREE_SALES_ORDERS;
        }
        [XmlElement("Customer_ID")]
        public ID customerId { get; set; }

        [XmlElement("Customer_Name")]
        public String customerName { get; set; }

        [XmlElement("Sales_Order_Number")]
        public String salesOrderNumber { get; set; }

        /// <summary>
        /// With IsNullable false, a null tax code is left out of the XML instead of being written
        /// as a nil element.
        /// </summary>
        [XmlElement("SalesTaxCode", IsNullable = false)]
        public String salesTaxCode { get; set; }

        [XmlElement("Date")]
        public Date date { get; set; }

        [XmlElement("Closed")]
        public String closed { get; set; }

        [XmlElement("ShipToAddress")]
        public ShipToAddress shipToAddress { get; set; }

        [XmlElement("Ship_VIA")]
        public String shipVIA { get; set; }

        [XmlElement("Discount_Amount")]
        public decimal discountAmount { get; set; }

        [XmlElement("Ship_By")]
        public Date shipBy { get; set; }

        [XmlElement("Proposal")]
        public String proposal { get; set; }

        /// <summary>
        /// Serialized as an SOLines wrapper element around the line items.
        /// </summary>
        [XmlArray("SOLines")]
        public List<SOLine> solines { get; set; }
    }
    public class SalesOrderReader : ODBCDataReaderFunc, IExtractData
    {
        /// <summary>
        /// Connection stored by ReadSalesOrderExt for the customer and line queries.
        /// </summary>
        OdbcConnection OdbcConn;
        /// <summary>
        /// Set only by GetNumberOfEtries and stamped on each order as totalCount.
        /// </summary>
        uint numOfEntries;
        /// <summary>
        /// Orders collected for SaveToFile while file output is on.
        /// </summary>
        SalesOrders salesOrders;
        public SalesOrderReader()
        {
            salesOrders = new SalesOrders();
        }


        #region IExtractionFunctions Members

        /// <summary>
        /// Returns true without reading anything; orders arrive through ReadSalesOrderExt.
        /// </summary>
        public bool ExtractDataFromODBC(String DSNName, String UID, String password, String xmlPath)
        {
            return true;
        }

        /// <summary>
        /// Same counting scheme as the sales journal reader, for journal 11 only: up to 20 tries
        /// while the count is 0, then 99999 if all were 0. With no journal 11 rows it logs an error
        /// and returns the previous numOfEntries.
        /// </summary>
        public uint GetNumberOfEtries(String DSNName, String UID, String password)
        {
            string sqlCommandText = String.Format("SELECT COUNT(*) AS numOfEntries FROM JrnlHdr WHERE (TransactionDate >= {0} d '{1}' {2}) AND (JrnlKey_Journal = '11')", '{', ChartReader.finStartYear, '}');
            if (hasRows(DSNName, UID, password, "SELECT * FROM JrnlHdr WHERE JrnlKey_Journal = 11"))//BUG #4157
            {
                int retry = 0; numOfEntries = 0;
                do
                {
                    numOfEntries = GetCount(DSNName, UID, password, sqlCommandText);
                    retry += 1;
                }
                while (numOfEntries == 0 && retry < 20);

                if (numOfEntries == 0)
                {
                    Logger.LoggerInstance.LogMessage(String.Format(@"failed get count of sales order so assiging defalut count..."), Logger.MsgType.INFO);
                    numOfEntries = 99999;
                }
            }
            else
            {
                Logger.LoggerInstance.LogMessage(String.Format(@"sales order doesnot contain row..."), Logger.MsgType.ERROR);
            }           

            return numOfEntries;
        }

        /// <summary>
        /// Writes SalesOrders.xml with two-space indentation and CRLF line breaks. Unlike the sales
        /// journal save it has no empty-list check, so a file holding only the root element is
        /// written when no order was read.
        /// </summary>
        public void SaveToFile(String xmlpath)
        {
            if (PeachtreeDataManager._writeToFile == false)
                return;

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(SalesOrders));
            XmlWriterSettings setting = new XmlWriterSettings();
            setting.Indent = true;
            setting.IndentChars = "  ";
            setting.NewLineChars = "\r\n";
            setting.NewLineHandling = NewLineHandling.Replace;
            XmlWriter writer = XmlWriter.Create(xmlpath + "\\SalesOrders.xml", setting);
            xmlSerializer.Serialize(writer, salesOrders);
            writer.Close();

        }

        #endregion


        /// <summary>
        /// Builds one SalesOrder from the current header row; the connection and reader are stored
        /// first because every read below depends on them. Any exception is logged and that order
        /// is neither saved nor queued.
        /// </summary>
        public void ReadSalesOrderExt(OdbcConnection odbcConnObj, OdbcDataReader odbcsjDataReader)
        {

            OdbcConn = odbcConnObj;
            odbcDataReader = odbcsjDataReader;

            if (PeachtreeDictonary.CancelReadOp)
                return;

            #region reading fileds from sales journals
            try
            {
                SalesOrder salesOrder = new SalesOrder();
                
                #region read customer info of the sales order
                // Joins the row-0 JrnlRow of this post order with Customers to get the customer's
                // id, bill name and ship-via; with no match these fields are left unset.
                String sqlCommandknowVoidInfo = "SELECT Customers.Customer_Bill_Name, Customers.CustomerID, Customers.WhichShipVia FROM Customers, JrnlRow WHERE " +
                                                "JrnlRow.PostOrder='" + odbcDataReader.GetInt32(odbcDataReader.GetOrdinal("PostOrder")) + "'"+
                                                "AND JrnlRow.RowNumber=0 AND Customers.CustomerRecordNumber = JrnlRow.CustomerRecordNumber";
                OdbcCommand odbcCmdVoid = new OdbcCommand(sqlCommandknowVoidInfo, OdbcConn);
                OdbcDataReader odbcReader = odbcCmdVoid.ExecuteReader();
                if (odbcReader != null && odbcReader.Read())
                {
                    salesOrder.customerId.IDName = odbcReader.GetString(odbcReader.GetOrdinal("CustomerID"));
                    salesOrder.customerName = odbcReader.GetString(odbcReader.GetOrdinal("Customer_Bill_Name"));
                    salesOrder.shipVIA = odbcReader.GetString(odbcReader.GetOrdinal("WhichShipVia"));
                    odbcReader.Close();
                }
                #endregion
                salesOrder.salesOrderNumber = odbcDataReader.GetString(odbcDataReader.GetOrdinal("Reference"));
                salesOrder.date.ShortDateTime = (String)GetValueFromTable("TransactionDate");//get it as a string of 8 char.
                salesOrder.salesTaxCode = (String)GetValueFromTable(odbcDataReader, "SalesTaxCode");
                //ushort int to string
                ushort intTostring = 0;
                ushort.TryParse(GetValueFromTable("POSOisClosed").ToString(), out intTostring);
                // Any value other than 1, including text that does not parse, yields FALSE.
                salesOrder.closed = intTostring == 1 ? "TRUE" : "FALSE";
                //ship to address tag
                salesOrder.shipToAddress.Name = (odbcDataReader.GetString(odbcDataReader.GetOrdinal("ShipToName")));
                // Empty ship-to parts become null so the serializer omits them instead of writing
                // empty elements.
                if (String.IsNullOrEmpty(salesOrder.shipToAddress.Name))
                    salesOrder.shipToAddress.Name = null;
                salesOrder.shipToAddress.Line1 = (odbcDataReader.GetString(odbcDataReader.GetOrdinal("ShipToAddress1")));
                if (String.IsNullOrEmpty(salesOrder.shipToAddress.Line1))
                    salesOrder.shipToAddress.Line1 = null;

                salesOrder.shipToAddress.Line2 = (odbcDataReader.GetString(odbcDataReader.GetOrdinal("ShipToAddress2")));
                if (String.IsNullOrEmpty(salesOrder.shipToAddress.Line2))
                    salesOrder.shipToAddress.Line2 = null;

                salesOrder.shipToAddress.City = odbcDataReader.GetString(odbcDataReader.GetOrdinal("ShipToCity"));
                if (String.IsNullOrEmpty(salesOrder.shipToAddress.City))
                    salesOrder.shipToAddress.City = null;

                salesOrder.shipToAddress.State = odbcDataReader.GetString(odbcDataReader.GetOrdinal("ShipToState"));
                if (String.IsNullOrEmpty(salesOrder.shipToAddress.State))
                    salesOrder.shipToAddress.State = null;

                salesOrder.shipToAddress.Zip = odbcDataReader.GetString(odbcDataReader.GetOrdinal("ShipToZip"));
                if (String.IsNullOrEmpty(salesOrder.shipToAddress.Zip))
                    salesOrder.shipToAddress.Zip = null;

                salesOrder.shipToAddress.Country = odbcDataReader.GetString(odbcDataReader.GetOrdinal("ShipToCountry"));
                if (String.IsNullOrEmpty(salesOrder.shipToAddress.Country))
                    salesOrder.shipToAddress.Country = null;
                //end ship to address tag
                //string to decimal
                salesOrder.discountAmount = Decimal.Round((decimal)GetValueFromTable("DiscountAmount"), 2);
                //end of string to decimal

                salesOrder.shipBy.ShortDateTime = (String)GetValueFromTable("ShipByDate");//get it as a string of 8 char.
                intTostring = 0;
                //Proposal
                ushort.TryParse(GetValueFromTable("ProposalAccepted").ToString(), out intTostring);
                // Proposal follows the same rule: TRUE only for a value of 1.
                salesOrder.proposal = intTostring == 1 ? "TRUE" : "FALSE";

                salesOrder.solines = GetSOLinesList(OdbcConn, odbcDataReader);
                // The order is listed before totalCount is set; SalesOrder is a class, so the
                // listed object still receives the count.
                if (PeachtreeDataManager._writeToFile)
                    salesOrders.salesOrderList.Add(salesOrder);

                salesOrder.totalCount = numOfEntries;
                if (PeachtreeDataManager._addToQueue )
                    new PeachtreeDataQueue().push(salesOrder);
            }
            catch (Exception excepObj)
            {
                Logger.LoggerInstance.LogMessage(String.Format(@"*ErrorPeachtree data base read, Exceptions occurs while reading Jrnlhdr- salesorder table fields {0}", excepObj.Message), Logger.MsgType.ERROR);
            }
            #endregion

        }


        /// <summary>
        /// Returns the JrnlRow lines of the header's post order, skipping row 0, which holds the
        /// customer. A failing row is logged and skipped; a cancel returns the lines read so far.
        /// </summary>
        List<SOLine> GetSOLinesList(OdbcConnection odbcConn, OdbcDataReader reader)
        {
            List<SOLine> soLineListTobeReturned = null;
            String sqlCommand = "SELECT RowNumber, ItemRecordNumber, DistNumber,Quantity,RowDescription,UnitCost,Amount,RowType,TaxAuthorityCode FROM JrnlRow WHERE PostOrder ='" + reader.GetInt32(reader.GetOrdinal("PostOrder")).ToString() + "'";
            OdbcCommand odbcCmd = new OdbcCommand(sqlCommand, OdbcConn);
            if (odbcCmd == null)
                return soLineListTobeReturned;

            OdbcDataReader odbcReader = odbcCmd.ExecuteReader();
            soLineListTobeReturned = new List<SOLine>();
            while (odbcReader.Read())
            {
                if (PeachtreeDictonary.CancelReadOp)
                    break;
                
                #region reading salsline info
                try
                {
                    //dont read the rowno 0 as this carries customer info
                    if ((short)GetValueFromTable2("RowNumber", odbcReader) == 0)
                        continue;

                    //at this point int this sales line null value should be not coming
                    SOLine soline = new SOLine();
                    int ItemRecordNumber = odbcReader.GetInt32(odbcReader.GetOrdinal("ItemRecordNumber"));
                    // Only positive item record numbers get an itemId; 0 or less leaves it null
                    // for lines with no item.
                    if (ItemRecordNumber > 0)
                    {
                        soline.itemId = new ID();
                        soline.itemId.IDName = PeachtreeDictonary.GetItemId(ItemRecordNumber);
                    }
                    soline.distNumber = odbcReader.GetString(odbcReader.GetOrdinal("DistNumber"));
                    // Quantity and unit price keep 5 decimal places, the amount 2.
                    soline.quantity = Decimal.Round((decimal)(odbcReader.GetValue(odbcReader.GetOrdinal("Quantity"))), 5);
                    soline.soDescription = odbcReader.GetString(odbcReader.GetOrdinal("RowDescription"));
                    soline.unitPrice = Decimal.Round((decimal)(odbcReader.GetValue(odbcReader.GetOrdinal("UnitCost"))), 5);
                    soline.amount = Decimal.Round((decimal)(odbcReader.GetValue(odbcReader.GetOrdinal("Amount"))), 2);
                    soline.rtype = (int)GetValueFromTable(odbcReader, "RowType");
                    soline.taxAuthorityCode = (String)GetValueFromTable(odbcReader, "TaxAuthorityCode");

                    soLineListTobeReturned.Add(soline);//now enough info to add this
                }
                catch (Exception excepObj)
                {
                    Logger.LoggerInstance.LogMessage(String.Format(@"*ErrorPeachtree data base read, Exceptions occurs while reading JrnlRow table fields {0}", excepObj.Message), Logger.MsgType.ERROR);
                }
                #endregion

            }

            if (odbcReader != null)
                odbcReader.Close();

            return soLineListTobeReturned;
        }


    }
}
