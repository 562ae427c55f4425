/*
 * Turns accounting journal receipts read over ODBC into ReceiptInfo objects, each holding its
 * Distribution lines, and sends them to an in-memory list, a queue or both. GetNumberOfEtries
 * counts the qualifying header rows, and its result is stamped on every receipt as totalCount, so
 * it needs to run before ReadReceiptData. ReadReceiptData takes a reader positioned on one JrnlHdr
 * row and reads the header columns. UpdateDataFromJrnlRow then queries the matching JrnlRow lines
 * by PostOrder and sorts them into regular, discount and credit-memo lines, possibly splitting
 * offsetting pairs into extra receipts. SaveToFile serializes the collected list to receipts.xml.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using System.Xml;
using PeachtreeDictonary = PeachTreeNextGen.PeachtreeDictonary;
using Utilities;
using static Utilities.Logger;


namespace PeachTreeNextGen
{
    class ReceiptDataExtractor : ODBCDataReaderFunc, IExtractData
    {
        /// <summary>
        /// Connection handed in by ReadReceiptData and reused by UpdateDataFromJrnlRow to run the
        /// JrnlRow query.
        /// </summary>
        private OdbcConnection OdbcConn;
        /// <summary>
        /// PostOrder of the header row being read; ReadReceiptData sets it before
        /// UpdateDataFromJrnlRow builds its query from it.
        /// </summary>
        private int nCurPostOrder_JrnlHdr;
        /// <summary>
        /// Count from GetNumberOfEtries, copied into totalCount of each receipt; stays 0 if that
        /// method never ran.
        /// </summary>
        private uint numOfEntries;
        /// <summary>
        /// Receipts collected for SaveToFile; ReadReceiptData adds to it only while
        /// PeachtreeDataManager._writeToFile is set.
        /// </summary>
        private Receipts receiptData;

        public ReceiptDataExtractor()
        {
            receiptData = new Receipts();
        }

        public bool ExtractDataFromODBC(string DSNName, string UID, string password, string xmlPath)
        {
            return true;
        }

        /// <summary>
        /// Writes nothing when no receipts were collected, so an earlier receipts.xml in the folder
        /// is left as is. Otherwise the file is created or overwritten with two-space indentation
        /// and CRLF line breaks.
        /// </summary>
        public void SaveToFile(string XMLPath)
        {
            if (receiptData.receiptInfoList.Count > 0)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Receipts));
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.IndentChars = ("  ");
                settings.NewLineChars = ("\r\n");
                // Replace also turns line breaks inside text values into CRLF, so every line
                // ending in the output is the same.
                settings.NewLineHandling = NewLineHandling.Replace;
                // XMLPath is a folder, and the file name is appended after a backslash, e.g.
                // C:\out becomes C:\out\receipts.xml.
                string FilePath = XMLPath + "\\receipts.xml";
                XmlWriter writer = XmlWriter.Create(FilePath, settings);
                serializer.Serialize(writer, receiptData);
                writer.Close();
            }
        }

        /// <summary>
        /// First confirms that JrnlHdr has any rows with JrnlKey_Journal '1', then counts those
        /// dated on or after ChartReader.finStartYear. A zero count is retried up to 20 times, with
        /// a 100 ms sleep after every attempt, so a steady zero costs about two seconds before the
        /// 99999 fallback is used. When no rows exist, the field is returned as it stands, which is
        /// 0 on a fresh instance.
        /// </summary>
        public uint GetNumberOfEtries(string DSNName, string UID, string password)
        {
            // The braces are passed as arguments because literal braces in a format string would
            // need escaping; the result is an ODBC date escape of the form { d 'value' }.
            string dbQuery = string.Format("SELECT COUNT(*) AS numOfEntries FROM JrnlHdr WHERE (TransactionDate >= {0} d '{1}' {2}) AND (JrnlKey_Journal = '1')", "{", ChartReader.finStartYear, "}");
            bool bHasRows = hasRows(DSNName, UID, password, "SELECT * FROM JrnlHdr WHERE JrnlKey_Journal = '1'");
            if (bHasRows)
            {
                Logger.LoggerInstance.LogMessage(string.Format("table contains row..."), MsgType.MSG_TYPE_INFO);
                int retryCount = 0;
                numOfEntries = 0;
                do
                {
                    numOfEntries = GetCount(DSNName, UID, password, dbQuery);
                    retryCount++;
                    Thread.Sleep(100);
                } while (numOfEntries == 0 && retryCount < 20);

                if (numOfEntries == 0)
                {
                    Logger.LoggerInstance.LogMessage(string.Format("failed get count so assiging defalut count..."), MsgType.MSG_TYPE_INFO);
                    // Nonzero fallback, so receipts are not stamped with a total count of 0 after
                    // rows were found.
                    numOfEntries = 99999;
                }
            }
            else
            {
                Logger.LoggerInstance.LogMessage(string.Format("receipt doesnot contain row..."), MsgType.MSG_TYPE_ERROR);
            }
            return numOfEntries;
        }

        /// <summary>
        /// Builds one ReceiptInfo from the current header row of odbcReceiptDataReader, then fills
        /// its lines through UpdateDataFromJrnlRow. Zero-amount voids are dropped, as are receipts
        /// whose cash and invoice totals stay zero after the lines are read. An exception is logged
        /// by the inner catch or swallowed by the outer one, and only that receipt is lost.
        /// </summary>
        public void ReadReceiptData(OdbcConnection odbcConnObj, OdbcDataReader odbcReceiptDataReader)
        {
            try
            {
                OdbcConn = odbcConnObj;
                // Stored on the base-class field before the single-argument GetValueFromTable
                // calls below.
                this.odbcDataReader = odbcReceiptDataReader;

                // A cancelled read skips the row without creating anything.
                if (PeachtreeDictonary.CancelReadOp)
                    return;

                try
                {
                    ReceiptInfo rInfo = new ReceiptInfo();

                    rInfo.cashAmount = Decimal.Round((decimal)GetValueFromTable("MainAmount"), 2);
                    // ptCashAmount keeps the header MainAmount even after cashAmount is replaced
                    // later, and the split test in UpdateDataFromJrnlRow compares against it.
                    rInfo.ptCashAmount = rInfo.cashAmount;

                    string ptType = (string)GetValueFromTable("Description");

                    // A header with a zero amount and a description of VOID in any letter case,
                    // e.g. 'Void', is skipped; a nonzero amount is kept whatever the description
                    // says.
                    if (rInfo.cashAmount == 0.0m && !string.IsNullOrEmpty(ptType))
                    {
                        string compare = "VOID";
                        if (string.Compare(ptType.ToUpper(), compare) == 0)
                            return;
                    }

                    rInfo.reference = (string)GetValueFromTable("Reference");
                    rInfo.dateTime.ShortDateTime = (string)GetValueFromTable("TransactionDate");
                    rInfo.paymentMethod = (string)GetValueFromTable("PaymentMethod");
                    rInfo.totalPaidInvoice = Decimal.Round((decimal)GetValueFromTable("TotalInvoicePaid"), 2);
                    int voidId = 0;
                    
                    // The try guards ToString on a missing value; TryParse leaves voidId at 0 when
                    // the text is not an integer.
                    try
                    {
                        int.TryParse(GetValueFromTable("TrxVoidedBy").ToString(), out voidId);
                    }
                    catch (Exception) { }
                    
                    rInfo.trxVoidedBy = voidId;
                    rInfo.salesTaxCode = (string)GetValueFromTable("SalesTaxCode");
                    // Must be set before UpdateDataFromJrnlRow, which filters JrnlRow by this
                    // PostOrder.
                    nCurPostOrder_JrnlHdr = (int)GetValueFromTable("PostOrder");

                    String cashAccountId = PeachtreeDictonary.GetAccountId((int)GetValueFromTable("GLAcntNumber"));
                    // An account the dictionary does not resolve leaves cashAccount null, so the
                    // Cash_Account element is left out of the XML.
                    if (cashAccountId != null)
                    {
                        rInfo.cashAccount = new ID();
                        rInfo.cashAccount.IDName = cashAccountId;
                    }

                    UpdateDataFromJrnlRow(ref rInfo);

                    // When both totals were zero, UpdateDataFromJrnlRow already replaced them with
                    // the summed line amounts, so this drops only a receipt whose lines also sum
                    // to zero.
                    if (rInfo.cashAmount == 0.0m && rInfo.totalPaidInvoice == 0.0m)
                        return;
                    // Example: MainAmount 0 and TotalInvoicePaid 40.00 give a cashAmount of 40.00.
                    if (rInfo.cashAmount == 0.0m)
                        rInfo.cashAmount = rInfo.totalPaidInvoice;
                    // Falls back to the header description when no line yielded a known customer.
                    if (string.IsNullOrEmpty(rInfo.customerName))
                        rInfo.customerName = (string)GetValueFromTable("Description");

                    rInfo.totalCount = numOfEntries;

                    // Both flags may be set, and the same object then goes to the file list and to
                    // the queue.
                    if (PeachtreeDataManager._writeToFile)
                        receiptData.receiptInfoList.Add(rInfo);

                    if (PeachtreeDataManager._addToQueue)
                        new PeachtreeDataQueue().push(rInfo);
                }
                catch (Exception e)
                {
                    Logger.LoggerInstance.LogMessage(string.Format("error in creating receipt: {0}", e.Message), MsgType.MSG_TYPE_ERROR);
                }
            }
            catch (System.Exception) { }
        }

        /// <summary>
        /// Reads every JrnlRow line of the current PostOrder into Distribution objects and adjusts
        /// rInfo from them. Regular lines go to rInfo.distributionList. Discount lines are held
        /// aside and their amounts copied onto regular lines that share LinkToAnotherTrx.
        /// Credit-memo lines found while cashAmount is zero are held back for the post-processing
        /// at the end. totalAmountCount sums the regular lines and serves as a fallback total and
        /// as the split threshold.
        /// </summary>
        private void UpdateDataFromJrnlRow(ref ReceiptInfo rInfo)
        {
            bool bIsCreditMemoReceipt = false;
            decimal totalAmountCount = 0.0m;
            List<Distribution> discountList = new List<Distribution>();
            List<Distribution> creditMemoReceiptList = null;

            OdbcCommand dbCommand = null;

            // Rows are ordered by RowDate when the driver allows it; if building the command
            // throws, the loop falls back to the same filter without ORDER BY.
            string query = string.Format("SELECT * FROM JrnlRow WHERE ( PostOrder='{0}' AND RowNumber>'0' ) ORDER BY RowDate", nCurPostOrder_JrnlHdr);
            bool orderbyDateFailed = false;
            while (true)
            {
                try
                {
                    dbCommand = new OdbcCommand(query, OdbcConn);
                    if (orderbyDateFailed == false && dbCommand == null)
                    {
                        query = string.Format("SELECT * FROM JrnlRow WHERE ( PostOrder='{0}' AND RowNumber>'0' )", nCurPostOrder_JrnlHdr);
                        orderbyDateFailed = true;
                        continue;
                    }
                }
                catch (Exception e)
                {
                    if(orderbyDateFailed == false)
                    {
                        query = string.Format("SELECT * FROM JrnlRow WHERE ( PostOrder='{0}' AND RowNumber>'0' )", nCurPostOrder_JrnlHdr);
                        continue;
                    }
                }
                break;
            }
            if (dbCommand == null)
            {
                return;
            }

            OdbcDataReader dr = dbCommand.ExecuteReader();

            // A cancel stops reading, but the lines read so far still go through the steps after
            // the loop.
            while (dr.Read())
            {
                if (PeachtreeDictonary.CancelReadOp)
                    break; ;
                try
                {
                    //Finding customerInfo
                    if (rInfo.customerID == null)
                    {
                        // The customer comes from the first line whose positive
                        // CustomerRecordNumber the dictionary resolves; once customerID is set,
                        // later lines are not looked up.
                        int customerId = (int)GetValueFromTable(dr, "CustomerRecordNumber");
                        if (customerId > 0)
                        {
                            GeneralStruct gInfo = PeachtreeDictonary.GetCustomerInfo(customerId);
                            if (gInfo != null)
                            {
                                rInfo.customerID = new ID();
                                rInfo.customerID.IDName = gInfo.Id;

                                rInfo.customerName = gInfo.Name;
                            }
                        }
                    }

                    Distribution dist = new Distribution();

                    dist.invoicePaid = (string)GetValueFromTable(dr, "InvNumForThisTrx");
                    dist.quantity = Decimal.Round((decimal)GetValueFromTable(dr, "Quantity"), 5);
                    dist.unitPrice = Decimal.Round((decimal)GetValueFromTable(dr, "UnitCost"), 5);
                    // The stored sign is flipped, e.g. a row Amount of 25.50 becomes dist.amount
                    // -25.50. Quantity and unit price keep five decimals, money amounts two.
                    dist.amount = Decimal.Round((decimal)GetValueFromTable(dr, "Amount"), 2) * new decimal(-1);
                    decimal stockingUnitCost = Decimal.Round((decimal)GetValueFromTable(dr, "StockingUnitCost"), 2);
                    dist.description = (string)GetValueFromTable(dr, "RowDescription");
                    dist.LinkToAnotherTrx = (long)GetValueFromTable(dr, "LinkToAnotherTrx");
                    dist.taxAuthorityCode = (string)GetValueFromTable(dr, "TaxAuthorityCode");
                    dist.postOrder = (long)GetValueFromTable(dr, "PostOrder");

                    // A line with zero amount and zero stocking unit cost is skipped; -0.0m
                    // compares equal to zero for decimal.
                    if (dist.amount == -0.0m && stockingUnitCost == -0.0m)
                        continue;

                    int LinkJournalRowEx = (int)GetValueFromTable(dr, "LinkJournalRowEx");
                    int journalRowEx = (int)GetValueFromTable(dr, "JournalRowEx");
                    int rowType = (int)GetValueFromTable(dr, "RowType");

                    // RowType 4 lines are handled as discounts: their amount becomes the discount
                    // amount, and their GL account becomes the receipt's discount account, with
                    // the last such line winning.
                    if (rowType == 4)
                    {
                        dist.discountAmount = dist.amount;
                        rInfo.discountAcc = new ID();
                        rInfo.discountAcc.IDName = PeachtreeDictonary.GetAccountId((int)GetValueFromTable(dr, "GLAcntNumber"));
                    }
                    else
                    {
                        // Negative lines linked to another transaction count as positive, and
                        // other lines count as they are: -30 with a link of 5 adds 30, while -30
                        // with no link adds -30.
                        totalAmountCount += (dist.amount < 0.0m && dist.LinkToAnotherTrx > 0) ? (dist.amount * -1) : dist.amount;
                        dist.discountAmount = 0;
                    }

                    String itemId = PeachtreeDictonary.GetItemId((int)GetValueFromTable(dr, "ItemRecordNumber"));
                    if (itemId != null)
                    {
                        dist.itemId = new ID();
                        dist.itemId.IDName = itemId;
                    }
                    dist.glAccnt = new ID();
                    dist.glAccnt.IDName = PeachtreeDictonary.GetAccountId((int)GetValueFromTable(dr, "GLAcntNumber"));

                    // Lines with LinkJournalRowEx 13 and JournalRowEx 3, on a receipt whose cash
                    // amount is still zero, are held in creditMemoReceiptList and kept out of both
                    // the distribution and discount lists.
                    if (LinkJournalRowEx == 13 && journalRowEx == 3 && rInfo.cashAmount == 0.0m)
                    {
                        if (creditMemoReceiptList == null)
                            creditMemoReceiptList = new List<Distribution>();
                        bIsCreditMemoReceipt = true;
                        creditMemoReceiptList.Add(dist);
                        continue;
                    }

                    // The same kind of line on a receipt with cash stays a regular line, but it is
                    // flagged and its postOrder is pointed at the linked transaction.
                    if (LinkJournalRowEx == 13 && journalRowEx == 3)
                    {
                        dist.isCreditMemoReceipt = true;
                        dist.postOrder = dist.LinkToAnotherTrx;
                    }

                    // Discount lines never enter distributionList; they only pass their amount to
                    // matching lines below.
                    if (rowType != 4)
                        rInfo.distributionList.Add(dist);
                    else
                        discountList.Add(dist);
                }
                catch (Exception e)
                {
                    Logger.LoggerInstance.LogMessage(string.Format("error in creating receipt: {0}", e.Message), MsgType.MSG_TYPE_ERROR);
                }
            }
            if (dr != null)
                dr.Close();

            // Copies each discount onto every regular line with the same LinkToAnotherTrx; when
            // two discounts share a link, the later one overwrites the earlier.
            if (discountList.Count > 0)
            {
                foreach (Distribution discount in discountList)
                {
                    foreach (Distribution d in rInfo.distributionList)
                    {
                        if (d.LinkToAnotherTrx == discount.LinkToAnotherTrx)
                        {
                            d.discountAmount = discount.discountAmount;
                        }
                    }
                }
                discountList.Clear();
            }

            // A receipt with no header totals takes the summed line amount for both.
            if (rInfo.cashAmount == 0.0m && rInfo.totalPaidInvoice == 0.0m)
            {
                rInfo.totalPaidInvoice = totalAmountCount;
                rInfo.cashAmount = totalAmountCount;
            }
            #region Split_Receipt_Code

            // One of three exclusive cases applies. When only held credit-memo lines exist, they
            // become the distributions, each pointed at its own linked transaction.
            if (rInfo.distributionList.Count == 0 && creditMemoReceiptList != null && creditMemoReceiptList.Count > 0)
            {
                foreach (Distribution d in creditMemoReceiptList)
                {
                    d.postOrder = d.LinkToAnotherTrx;
                    rInfo.distributionList.Add(d);
                }
                creditMemoReceiptList.Clear();
                creditMemoReceiptList = null;
            }
            else if (bIsCreditMemoReceipt && creditMemoReceiptList != null && rInfo.distributionList.Count > 0)
            {
                // When there are both regular and held credit-memo lines, the receipt is flagged
                // as a credit memo and every line is pointed at the first held line's linked
                // transaction.
                rInfo.isCreditMemo = true;
                foreach (Distribution d in rInfo.distributionList)
                {
                    d.postOrder = creditMemoReceiptList[0].LinkToAnotherTrx;
                }
            }
            else if (rInfo.ptCashAmount > 0.0m && rInfo.ptCashAmount < totalAmountCount && rInfo.distributionList.Count > 1)
            {
                // Split case: the header cash is positive but below the line total, and there are
                // at least two lines. Lines that cancel each other out, e.g. 100 against -100, are
                // moved into a group that becomes its own receipt.
                try
                {
                    Dictionary<int, List<Distribution>> receiptList = new Dictionary<int, List<Distribution>>();
                    int distCount = rInfo.distributionList.Count;
                    int receiptCount = 0;
                    // Example with amounts [-100, 100, -50]: at index 0, 100 cancels -100, so
                    // group 1 is [100, -100]. Both are removed, leaving [-50], and the index is
                    // stepped back so the shortened list is rescanned from its start.
                    for (int distIdx = 0; distIdx < distCount; distIdx++)
                    {
                        List<Distribution> distributions = new List<Distribution>();

                        for (int idx = (distIdx + 1); idx < distCount; idx++)
                        {
                            Distribution currDist = rInfo.distributionList[distIdx];
                            Distribution nextDist = rInfo.distributionList[idx];
                            if (currDist.amount + nextDist.amount == 0.0m)
                            {
                                distributions.Add(nextDist);
                            }
                        }

                        if (distributions.Count > 0)
                        {
                            receiptCount++;
                            distributions.Add(rInfo.distributionList[distIdx]);
                            receiptList.Add(receiptCount, distributions);

                            foreach (var d in distributions)
                            {
                                rInfo.distributionList.Remove(d);
                            }
                            distCount = rInfo.distributionList.Count;
                            distIdx--;
                        }
                        // After each index, the remaining lines are summed as absolute values;
                        // once the sum equals the header cash, e.g. 50 for [-50], scanning stops
                        // and no more pairs are split off.
                        decimal tempCashAmount = 0.0m;
                        //To Avoid duplicate's if MainAmount is equalt to sum of dist amounts  
                        foreach (var d in rInfo.distributionList)
                        {
                            tempCashAmount += (d.amount < 0.0m) ? (d.amount * -1) : d.amount;
                        }
                        if (tempCashAmount == rInfo.ptCashAmount)
                            break;
                    }

                    if (receiptCount > 0 && receiptList.Count > 0)
                    {
                        foreach (var items in receiptList)
                        {
                            // The copy constructor leaves distributionList null, so the group's
                            // lines are assigned below.
                            ReceiptInfo newRecInfo = new ReceiptInfo(rInfo);

                            newRecInfo.ptCashAmount = 0.0m;
                            // Cash amount is the absolute value of the group's first line, e.g.
                            // 100 for [100, -100], and ptCashAmount is cleared.
                            newRecInfo.cashAmount = (items.Value[0].amount < 0.0m) ? (items.Value[0].amount * -1) : items.Value[0].amount;
                            newRecInfo.distributionList = items.Value;
                            newRecInfo.numOfDistributions = newRecInfo.distributionList.Count;
                            newRecInfo.totalCount = numOfEntries;

                            // Split receipts go only to the queue and never to receiptData, while
                            // rInfo keeps the unpaired lines.
                            if (PeachtreeDataManager._addToQueue)
                                new PeachtreeDataQueue().push(newRecInfo);
                        }
                    }
                }
                catch (Exception) 
                {
                    // On failure, the receipt carries on as a single receipt with whatever lines
                    // its list still holds.
                    Logger.LoggerInstance.LogMessage(string.Format("Some issue while trying to split the receipt for {0}, considering as Single receipt ",          rInfo.reference), MsgType.MSG_TYPE_WARNING);
                }
            }

            #endregion
            // Set last, so the count matches the list after every move and removal above.
            rInfo.numOfDistributions = rInfo.distributionList.Count();
        }
    }
    /// <summary>
    /// Root of receipts.xml: PAW_Receipts with a paw namespace prefix, with each ReceiptInfo
    /// written as a PAW_Receipt element directly under it and no wrapping list element.
    /// </summary>
    [XmlRootAttribute("PAW_Receipts", IsNullable = false)]
    public class Receipts
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;
        public Receipts()
        {
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("paw", "urn:schemas-peachtree-com/paw8.02-datatypes");

            this.receiptInfoList = new List<ReceiptInfo>();
        }
        [XmlElementAttribute(ElementName = "PAW_Receipt")]
        public List<ReceiptInfo> receiptInfoList { get; set; }        
    }
    /// <summary>
    /// Properties marked XmlIgnore are used while building and splitting receipts but are not
    /// written to the XML.
    /// </summary>
    public class ReceiptInfo : NodeType
    {
        /// <summary>
        /// Starts with an empty line list and a blank Date; the customer, cash account and discount
        /// account stay null until found.
        /// </summary>
        public ReceiptInfo()
        {
            this.type = ("paw:receipt");
            this.dateTime = new Date();
            this.distributionList = new List<Distribution>();
            this.pType = PeachtreeType.PEACHTREE_RECEIPTS;
            this.isCreditMemo = false;
        }
        /// <summary>
        /// Copies a receipt's header fields, creating new ID and Date objects that carry the same
        /// IDName and ShortDateTime. customerID is always created, with a null IDName when the
        /// source had none. distributionList ends up null and numOfDistributions 0, so the caller
        /// must supply the lines.
        /// </summary>
        public ReceiptInfo(ReceiptInfo receipt)
        {
            this.type = receipt.type;
            this.dateTime = new Date();
            this.distributionList = new List<Distribution>();
            this.pType = receipt.pType;
            this.isCreditMemo = receipt.isCreditMemo;

            this.customerID = new ID();
            if (receipt.customerID != null)
                this.customerID.IDName = receipt.customerID.IDName;
            this.customerName = receipt.customerName;
            this.reference = receipt.reference;
            this.paymentMethod = receipt.paymentMethod;
            if (receipt.dateTime != null)
            {
                this.dateTime = new Date();
                this.dateTime.ShortDateTime = receipt.dateTime.ShortDateTime;
            }
            if (receipt.cashAccount != null)
            {
                this.cashAccount = new ID();
                this.cashAccount.IDName = receipt.cashAccount.IDName;
            }
            this.cashAmount = receipt.cashAmount;
            this.ptCashAmount = receipt.ptCashAmount;
            this.totalPaidInvoice = receipt.totalPaidInvoice;
            if (receipt.discountAcc != null)
            {
                this.discountAcc = new ID();
                this.discountAcc.IDName = receipt.discountAcc.IDName;
            }
            this.isCreditMemo = receipt.isCreditMemo;
            this.trxVoidedBy = receipt.trxVoidedBy;
            this.salesTaxCode = receipt.salesTaxCode;

            this.numOfDistributions = 0;
            this.distributionList = null;
        }
        [XmlElement("Customer_ID")]
        public ID customerID { get; set; }

        [XmlElement("Customer_Name")]
        public string customerName { get; set; }

        [XmlElement("Reference")]
        public string reference { get; set; }

        [XmlElement("Date")]
        public Date dateTime { get; set; }

        [XmlElement("Payment_Method")]
        public string paymentMethod { get; set; }

        [XmlElement("Cash_Account")]
        public ID cashAccount { get; set; }

        [XmlElement("Cash_Amount")]
        public decimal cashAmount { get; set; }

        [XmlIgnore]
        public decimal ptCashAmount { get; set; }

        [XmlElement("Total_Paid_On_Invoices")]
        public decimal totalPaidInvoice { get; set; }

        [XmlElement("Discount_Account")]
        public ID discountAcc { get; set; }

        [XmlElement("Number_of_Distributions")]
        public int numOfDistributions { get; set; }

        [XmlElement]
        public bool isCreditMemo { get; set; }

        [XmlIgnore]
        public int trxVoidedBy { get; set; }

        [XmlIgnore]
        public string salesTaxCode { get; set; }

        [XmlArray("Distributions")]
        public List<Distribution> distributionList { get; set; }
    }
    /// <summary>
    /// One receipt line. amount holds the journal Amount with its sign flipped, and the ignored
    /// properties carry the link and posting data used for grouping.
    /// </summary>
    public class Distribution
    {
        public Distribution() 
        {
            this.isCreditMemoReceipt = false;
        }
        /// <summary>
        /// Copies every property, giving itemId and glAccnt new ID objects with the same IDName.
        /// </summary>
        public Distribution(Distribution d) 
        {
            this.invoicePaid = d.invoicePaid;
            this.discountAmount = d.discountAmount;
            this.quantity = d.quantity;
            if (d.itemId != null) 
            {
                this.itemId = new ID();
                this.itemId.IDName = d.itemId.IDName;
            }
            this.description = d.description;
            if (d.glAccnt != null)
            {
                this.glAccnt = new ID();
                this.glAccnt.IDName = d.glAccnt.IDName;
            }
            this.unitPrice = d.unitPrice;
            this.amount = d.amount;
            this.LinkToAnotherTrx = d.LinkToAnotherTrx;
            this.taxAuthorityCode = d.taxAuthorityCode;
            this.postOrder = d.postOrder;
            this.isCreditMemoReceipt = d.isCreditMemoReceipt;
        }

        [XmlElement("InvoicePaid")]
        public string invoicePaid { get; set; }

        [XmlElement("DiscountAmount")]
        public decimal discountAmount { get; set; }

        [XmlElement("Quantity")]
        public decimal quantity { get; set; }

        [XmlElement("Item_ID")]
        public ID itemId { get; set; }

        [XmlElement("Description")]
        public string description { get; set; }

        [XmlElement("GL_Account")]
        public ID glAccnt { get; set; }

        [XmlElement("Unit_Price")]
        public decimal unitPrice { get; set; }

        [XmlElement("Amount")]
        public decimal amount { get; set; }

        [XmlIgnore]
        public long LinkToAnotherTrx { get; set; }

        [XmlIgnore]
        public string taxAuthorityCode { get; set; }

        [XmlIgnore]
        public long postOrder { get; set; }

        [XmlIgnore]
        public bool isCreditMemoReceipt { get; set; }
    }
}
