/*
 * Reads purchase journal entries over ODBC and turns them into Purchase objects. These are kept
 * under a PAW_Purchases root for XML output, pushed onto PeachtreeDataQueue, or both. The caller
 * positions a reader on a JrnlHdr row and calls ReadPurchaseData once per header row. That method
 * saves the connection in a field and reads the header columns; BuildPuchaseLineList then queries
 * JrnlRow by PostOrder, taking the vendor from row 0 and making one PurchaseJournalLine from each
 * other row. Credit memos also yield a vendor payment through CreatePaymentForVendorCM.
 * GetNumberOfEtries should run first because its count is copied into every purchase, and
 * SaveToFile writes whatever has gathered in purJournal.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using static Utilities.Logger;

namespace PeachTreeNextGen
{
    /// <summary>
    /// One distribution row of a purchase. XmlElement properties become child elements of each
    /// PurchaseLine element, while XmlIgnore properties are carried only in memory, for example for
    /// the grouping done in CreatePaymentForVendorCM.
    /// </summary>
    public class PurchaseJournalLine
    {
        [XmlElement("Quantity")]
        public decimal quantity { set; get; }

        [XmlElement("Item_ID")]
        public ID itemId { set; get; }

        [XmlElement("Description")]
        public string Description { set; get; }

        [XmlElement("GL_Account")]
        public BankAccount glAccount { set; get; }
        
        [XmlElement("Unit_Price")]
        public decimal unitPrice { set; get; }

        [XmlElement("Amount")]
        public decimal amount { set; get; }
        /// <summary>
        /// Set only when BuildPuchaseLineList flips the sign of the line, holding the amount as it
        /// was read; lines left unchanged keep 0 here.
        /// </summary>
        [XmlIgnore]
        public decimal ptAmout { get; set; }

        /// <summary>
        /// BuildPuchaseLineList sets this to 1.00000 on every line it builds.
        /// </summary>
        [XmlElement("UM_Stocking_Units")]
        public decimal umStUnits { set; get; }

        /// <summary>
        /// Set to 0 for lines built from JrnlRow; the balancing line added by ReadPurchaseData also
        /// keeps the default 0.
        /// </summary>
        [XmlElement("ApplyToInvoiceDistNumber")]
        public int  applyToInvDistNum { set; get; }

      

        [XmlIgnore]
        public long postorder { set; get; }
        [XmlIgnore]
        public string taxAuthorityCode { set; get; }
        /// <summary>
        /// LinkToAnotherTrx from JrnlRow. CreatePaymentForVendorCM groups lines with a value above
        /// 0 by it, and a value of 0 or less keeps the line out of the payment.
        /// </summary>
        [XmlIgnore]
        public long linkToAnotherInv { set; get; }

        public PurchaseJournalLine()
        {

        }

    }
    #region Purchase Journal
    /// <summary>
    /// Root of PurchaseJournal.xml; purchaseList entries serialize as repeated PAW_Purchase
    /// elements directly under the root, with no wrapping element.
    /// </summary>
    [XmlRoot("PAW_Purchases", IsNullable = false)]
    public class Purchases
    {
        /// <summary>
        /// Marked so the 'paw' prefix added in the constructor is written as a namespace
        /// declaration on the root element.
        /// </summary>
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;
        public Purchases()
        {
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("paw", "urn:schemas-peachtree-com/paw8.02-datatypes");
         
        }

        [XmlElement(ElementName = "PAW_Purchase")]
        public List<Purchase> purchaseList { set; get; }

    }
    
    /// <summary>
    /// Header of one purchase journal entry. ReadPurchaseData fills the header fields,
    /// BuildPuchaseLineList adds the vendor and the lines, and numOfDist is set to the line count
    /// after the lines are built.
    /// </summary>
    public class Purchase : NodeType
    {
        public Purchase()
        {
            this.type = "paw:purchase";
            this.pType = PeachtreeType.PEACHTREE_PURCHASE_JOURNAL;
        }
        [XmlElement("VendorID")]
        public VendorID vendorId { set; get; }

        [XmlElement("VendorName")]
        public string vendorName { set; get; }

        [XmlElement("Invoice_Number")]
        public string invNumber { set; get; }

        [XmlElement("Date")]
        public Date date { set; get; }

        [XmlElement("Date_Due")]
        public Date dueDate { set; get; }

        [XmlElement("AP_Account")]
        public BankAccount apAccountNo { set; get; }

        /// <summary>
        /// Filled from MainAmount rounded to five places with its sign kept; ReadPurchaseData
        /// compares its absolute value with AmountPaid.
        /// </summary>
        [XmlElement("AP_Amount")]
        public decimal cashAmount { set; get; }

        [XmlElement("Ship_Via")]
        public ShipVia shipVia { set; get; }

        /// <summary>
        /// The string "TRUE" or "FALSE" rather than a bool, set from IsBegBal being exactly "1".
        /// </summary>
        [XmlElement("Beginning_Balance_Transaction")]
        public string begBalTra { set; get; }

        /// <summary>
        /// True when JrnlTypeEx reads as "3"; such purchases also produce a vendor payment.
        /// </summary>
        [XmlElement("CreditMemoType")]
        public bool creMemoType { set; get; }

        [XmlElement("Number_of_Distributions")]
        public int numOfDist { set; get; }

        /// <summary>
        /// JrnlHdr PostOrder, the key used to fetch this entry's JrnlRow rows and copied into the
        /// payment's postOrder.
        /// </summary>
        [XmlIgnore]
        public int postorder { set; get; }
        [XmlIgnore]
        public int trxVoidedBy { set; get; }
        [XmlIgnore]
        public String salesTaxCode { set; get; }
        /// <summary>
        /// Copied into a credit-memo payment as its memo and as invoicePaid on each payment line.
        /// </summary>
        [XmlIgnore]
        public string INV_POSOOrderNumber { set; get; }
        
        [XmlArray("PurchaseLines")]
        [XmlArrayItem("PurchaseLine")]
        public List<PurchaseJournalLine> purLineList {get; set;}
    }



    /// <summary>
    /// Keeps one Purchases root for the whole run: ReadPurchaseData appends to it and SaveToFile
    /// serializes it.
    /// </summary>
    public class PurchaseJournal : ODBCDataReaderFunc, IExtractData
    {
        /// <summary>
        /// Set by ReadPurchaseData and used by BuildPuchaseLineList for its JrnlRow query, so lines
        /// can only be read after ReadPurchaseData has stored a connection.
        /// </summary>
        private OdbcConnection OdbcConn = null;
        /// <summary>
        /// Set by GetNumberOfEtries and copied into each purchase's totalCount; stays 0 until that
        /// method runs.
        /// </summary>
        private uint numOfEntries = 0;


        private Purchases purJournal = null;

        public PurchaseJournal()
        {
            purJournal = new Purchases();
        }
        #region IExtractData Members

        public bool ExtractDataFromODBC(string DSNName, string UID, string password, string xmlPath)
        {
            bool retVal = false;                 
            return retVal;
        }

        /// <summary>
        /// Fills lines for purchases already built. On cancel it returns at once, leaving later
        /// purchases without lines and with their earlier numOfDist.
        /// </summary>
        private void GenratePurchaseJournalLines(OdbcConnection odbcConn, ref List<Purchase> purchaseList)
        {
            for (int iterator = 0; iterator < purchaseList.Count; iterator++)
            {
                if (PeachtreeDictonary.CancelReadOp)
                {
                    return;
                }

                // The line query goes through the OdbcConn field, not the odbcConn argument.
                purchaseList[iterator].purLineList = BuildPuchaseLineList(OdbcConn, purchaseList[iterator].postorder, purchaseList[iterator]);
                purchaseList[iterator].numOfDist = purchaseList[iterator].purLineList.Count;
            }

        }


        /// <summary>
        /// Reads every JrnlRow row with the given PostOrder. Row 0 supplies the vendor for
        /// purchase, and each other row becomes one line. Afterwards the signs of the lines may be
        /// flipped as a group when the negative amounts outweigh the rest.
        /// </summary>
        private List<PurchaseJournalLine> BuildPuchaseLineList(OdbcConnection odbcConn, int postOrder, Purchase purchase)
        {
            // As the loop below fills them, plusSum gathers the negative amounts and minusSum the
            // zero and positive ones.
            decimal plusSum = new decimal(0.0);
            decimal minusSum = new decimal(0.0);

            List<PurchaseJournalLine> purLineList = new List<PurchaseJournalLine>();
            // Selects every column; only the columns named in the loop are read.
            string strCmd = "SELECT  * FROM JrnlRow WHERE PostOrder = '" + postOrder.ToString() + "'";
                           
            OdbcCommand sumCmd = new OdbcCommand(strCmd, OdbcConn);
            if (sumCmd == null)
            {
                return purLineList;
            }

            OdbcDataReader purLineReader = sumCmd.ExecuteReader();
            while (purLineReader.Read())
            {
                // On cancel the loop stops, but the reader is still closed and the lines read so
                // far still go through the sign check.
                if (PeachtreeDictonary.CancelReadOp)
                {
                    break;
                }
                // A failure in one row is logged and only that row is skipped; the following rows
                // still load.
                try
                {
                    GeneralStruct gsRec = null;
                    short rowNum = purLineReader.GetInt16(purLineReader.GetOrdinal("RowNumber"));
                    // Row 0 carries the vendor record number rather than a distribution, so it
                    // sets the vendor and adds no line; an unknown vendor leaves vendorId and
                    // vendorName unset.
                    if (rowNum == 0)
                    {
                        gsRec = PeachtreeDictonary.GetVendorInfo((int)GetValueFromTable(purLineReader, "VendorRecordNumber"));
                        if (gsRec != null)
                        {
                            purchase.vendorId = new VendorID();
                            purchase.vendorId.VendorId = gsRec.Id;
                            purchase.vendorName = gsRec.Name;
                        }
                        continue;
                    }
                    
                    PurchaseJournalLine purJrnlLine = new PurchaseJournalLine();
                    purJrnlLine.postorder = (long)GetValueFromTable(purLineReader, "PostOrder");
                    // Quantity and unit price keep five decimal places and amount keeps two;
                    // decimal.Round uses banker's rounding, so 12.345 becomes 12.34 at two places.
                    purJrnlLine.quantity = decimal.Round((decimal)GetValueFromTable(purLineReader, "StockingQuantity"), 5);
                    purJrnlLine.Description = (string)GetValueFromTable(purLineReader, "RowDescription");
                    
                    // Record numbers are mapped to display IDs through PeachtreeDictonary; a null
                    // lookup leaves Item_ID or GL_Account out of the XML.
                    string itemId = PeachtreeDictonary.GetItemId((int)GetValueFromTable(purLineReader, "ItemRecordNumber"));
                    if (itemId != null)
                    {
                        purJrnlLine.itemId = new ID();
                        purJrnlLine.itemId.IDName = itemId;
                    }
                                     
                    string accountID = PeachtreeDictonary.GetAccountId((int)GetValueFromTable(purLineReader, "GLAcntNumber"));
                    if (accountID != null )
                    {
                        purJrnlLine.glAccount = new BankAccount();
                        purJrnlLine.glAccount.AccountNo = accountID;
                    }

                    purJrnlLine.unitPrice = decimal.Round((decimal)GetValueFromTable(purLineReader, "StockingUnitCost"), 5);
                    purJrnlLine.amount = decimal.Round((decimal)GetValueFromTable(purLineReader, "Amount"), 2);
                    purJrnlLine.taxAuthorityCode = (string)GetValueFromTable(purLineReader, "TaxAuthorityCode");
                    purJrnlLine.linkToAnotherInv = (long)GetValueFromTable2("LinkToAnotherTrx", purLineReader);
                    if (purJrnlLine.amount < new decimal(0.0))
                        plusSum = plusSum + purJrnlLine.amount;
                    else
                        minusSum = minusSum + purJrnlLine.amount;
                    
                    // decimal(100000, 0, 0, false, 5) is 100000 scaled by 10^-5, that is 1.00000,
                    // so every line reports one stocking unit.
                    decimal tempVal = new decimal(100000, 0, 0, false, 5);
                    purJrnlLine.umStUnits = decimal.Round(tempVal, 5);

                    purJrnlLine.applyToInvDistNum = 0;
                    purLineList.Add(purJrnlLine);
                }
                catch (Exception ex)
                {
                    Utilities.Logger.LoggerInstance.LogMessage(string.Format("*ErrorPeachtree data base read, Exceptions occurs while reading JrnlRow table {0}", ex.Message), MsgType.ERROR);
                }

            }//while(purLineReader.Read())
            if (purLineReader != null)
            {
                purLineReader.Close();
            }

            // Runs only when there are negative lines and their total outweighs the rest. Example:
            // amounts -100 and 30 give plusSum -100 and minusSum 30; 30 < 100, so -100 becomes 100
            // and, since minusSum is above 0, 30 becomes -30. Each flipped line keeps its read
            // value in ptAmout and gets the 'Peachtree amount : ' description. If minusSum is 0,
            // only the negative lines flip.
            if ((plusSum != new decimal(0.0)) && ((minusSum) < (plusSum * -1.0m)))
            {
                for (int j = 0; j < purLineList.Count; j++)
                {
                    if (purLineList[j].amount < new decimal(0.0))
                    {
                        PurchaseJournalLine line = purLineList[j];
                        line.ptAmout = line.amount;
                        line.Description = "Peachtree amount : " + line.amount;
                        line.amount = line.amount * -1.0m;
                    }
                    else if ((minusSum) > new decimal(0.0))
                    {
                        // Zero-amount lines also land here when minusSum is above 0; negating
                        // leaves them at 0, but their description is still replaced.
                        PurchaseJournalLine line = purLineList[j];
                        line.ptAmout = line.amount;
                        line.Description = "Peachtree amount : " + line.amount;
                        line.amount = line.amount * -1.0m;
                    }
                }
            }
            return purLineList;
        }//private List<PurchaseJournalLine> BuildPuchaseLineList()



        /// <summary>
        /// Writes purJournal to PurchaseJournal.xml inside XMLPath, indented with two spaces and
        /// CRLF line breaks, overwriting any file already there. When no purchase was added, the
        /// file holds only the root element.
        /// </summary>
        public void SaveToFile(string XMLPath)
        {
            XmlSerializer ser = new XmlSerializer(typeof(Purchases));
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = ("  ");
            settings.NewLineChars = ("\r\n");
            settings.NewLineHandling = NewLineHandling.Replace;

           
                XmlWriter writer = XmlWriter.Create(XMLPath + "\\PurchaseJournal.xml", settings);
           
            ser.Serialize(writer, purJournal);
            writer.Close();
        }

        /// <summary>
        /// Counts purchase journal headers dated on or after ChartReader.finStartYear and stores
        /// the result in numOfEntries as well as returning it.
        /// </summary>
        public uint GetNumberOfEtries(string DSNName, string UID, string password)
        {
            // The braces are passed as format arguments to build the ODBC date literal {d '...'}
            // without string.Format reading them as placeholders.
            string strCountQuery = string.Format("SELECT COUNT(*) AS numOfEntries FROM JrnlHdr WHERE (TransactionDate >= {0} d '{1}' {2}) AND (JrnlKey_Journal = '4'  AND Module = 'P')", "{", ChartReader.finStartYear, "}");

            // This existence check has no date filter, so headers that all fall before the start
            // year still pass it and lead into the retry loop.
            bool rows = hasRows(DSNName, UID, password, "SELECT * FROM JrnlHdr WHERE (JrnlKey_Journal = '4'  AND Module = 'P')");
            if (rows)
            {
                Utilities.Logger.LoggerInstance.LogMessage(string.Format("puchase journal table contains row..."), MsgType.INFORMATION);
                int retryCount = 0;
                numOfEntries = 0;
                // Retries up to 20 times, 100 ms apart, while the count is 0, so a zero count
                // costs about two seconds; the sleep also follows a successful first read.
                do
                {
                    numOfEntries = GetCount(DSNName, UID, password, strCountQuery);
                    retryCount++;
                    System.Threading.Thread.Sleep(100);
                } while (numOfEntries == 0 && retryCount < 20);

                // A zero after all retries becomes 99999, whether it came from a failed query or
                // from having no headers on or after the start date.
                if (numOfEntries == 0)
                {
                    Utilities.Logger.LoggerInstance.LogMessage(string.Format("failed get count so assiging defalut count..."), MsgType.INFORMATION);
                    numOfEntries = 99999;
                }
            }
            else
            {
                // With no matching headers, numOfEntries is returned unchanged, which is 0 on a
                // fresh instance.
                Utilities.Logger.LoggerInstance.LogMessage(string.Format("puchasejournal doesnot contain row..."), MsgType.ERROR);
            }

            return numOfEntries;
        }

        #endregion //IExtractData Members
        /// <summary>
        /// Turns the header row the caller's reader is on into one Purchase without advancing the
        /// reader, so the caller calls it once per row. Assigning odbcDataReader makes the
        /// single-argument GetValueFromTable calls read this row.
        /// </summary>
        public void ReadPurchaseData(OdbcConnection odbcConnObj, OdbcDataReader odbcReceiptDataReader)
        {
            OdbcConn = odbcConnObj;
            odbcDataReader = odbcReceiptDataReader;
            try
            {
                if (PeachtreeDictonary.CancelReadOp)
                {
                    return;
                }
              
                try
                {
                    Purchase purchase = new Purchase();
                    purchase.invNumber = (string)GetValueFromTable("Reference");
                    purchase.date = new Date();
                    purchase.date.ShortDateTime = (string)GetValueFromTable("TransactionDate");
					purchase.salesTaxCode = (string)GetValueFromTable("SalesTaxCode");

					// A null DateDue leaves dueDate null, so Date_Due is left out.
					string strDueDate = (string)GetValueFromTable("DateDue");
					if (strDueDate != null)
					{
						purchase.dueDate = new Date();
						purchase.dueDate.ShortDateTime = strDueDate;
					}
					// A null lookup leaves apAccountNo null and AP_Account out of the XML.
					string accountID = PeachtreeDictonary.GetAccountId((int)GetValueFromTable("GLAcntNumber"));
                    if (accountID != null)
                    {
                        purchase.apAccountNo = new BankAccount();
                        purchase.apAccountNo.AccountNo = accountID;
                    }

                    purchase.cashAmount = decimal.Round((decimal)GetValueFromTable("MainAmount"), 5);

                    string strShipVia = (string)GetValueFromTable("ShipVia");
                    if (strShipVia != null && !string.IsNullOrEmpty(strShipVia))
                    {
                        purchase.shipVia = new ShipVia();
                        purchase.shipVia.ShipAdd = strShipVia;
                    }
                    
                    string strIsBegBal = (string)GetValueFromTable("IsBegBal");
                    if (strIsBegBal != null && strIsBegBal.Equals("1"))
                        purchase.begBalTra = "TRUE";
                    else
                        purchase.begBalTra = "FALSE";

                    string tmpCMValue = GetValueFromTable("JrnlTypeEx").ToString();
                    purchase.creMemoType = (tmpCMValue == "3") ? true : false;
                    // PostOrder has to be read before BuildPuchaseLineList, which uses it as the
                    // JrnlRow key.
                    purchase.postorder = (int)GetValueFromTable("PostOrder");

                    // A missing or unparsable TrxVoidedBy leaves the value at 0.
                    int trxVoidBy = 0;
                    try
                    {
                        int.TryParse(GetValueFromTable("TrxVoidedBy").ToString(), out trxVoidBy);
                    }
                    catch (Exception) {}
                    
                    purchase.trxVoidedBy = trxVoidBy;
                    

                    purchase.INV_POSOOrderNumber = (string)GetValueFromTable2("INV_POSOOrderNumber");
                    purchase.purLineList = BuildPuchaseLineList(OdbcConn, purchase.postorder, purchase);
                    // AmountPaid is compared with MainAmount by absolute value. If more was paid
                    // than the main amount, a negated balancing line for the difference is added
                    // on the first line's GL account. Example: MainAmount -200 and AmountPaid 250
                    // give x = 200, a difference of 50, and a line of -50. Equal or smaller
                    // payments, or either value being 0, add nothing.
                    decimal tmpAmt = decimal.Round((decimal)GetValueFromTable2("AmountPaid"), 5);

                    if (purchase.purLineList != null && purchase.purLineList.Count > 0 &&
                        !(tmpAmt == new decimal(0.0)) && !(purchase.cashAmount == new decimal(0.0)))
                    {
                        decimal x = (purchase.cashAmount > 0) ? purchase.cashAmount : (purchase.cashAmount * -1);
                        if (tmpAmt < new decimal(0.0))
                            tmpAmt = tmpAmt * -1;
                        decimal differeceAmt = tmpAmt - (x);
                        if (differeceAmt > new decimal(0.0))
                        {
                            PurchaseJournalLine line = new PurchaseJournalLine();
                            
                            line.amount = (tmpAmt - x) * -1;
                            line.Description = "Other payments and credits";
                            line.glAccount = purchase.purLineList[0].glAccount;
                            // This line keeps linkToAnotherInv at 0, so CreatePaymentForVendorCM
                            // leaves it out of the payment.
                            purchase.purLineList.Add(line);
                        }
                    }
                    // Counted after the balancing line, so numOfDist includes it.
                    purchase.numOfDist = purchase.purLineList.Count;
                    purchase.totalCount = numOfEntries;
                    
                    // The payment is built before the purchase is stored or queued, so an
                    // exception while building it drops the purchase too.
                    if (purchase.creMemoType == true)
                    {
                        CreatePaymentForVendorCM(purchase);
                    }
                    // _writeToFile and _addToQueue are checked separately, so a purchase can be
                    // kept for the XML file, queued, both or neither.
                    if (PeachtreeDataManager._writeToFile)
					{
						if (purJournal.purchaseList == null)
						{
							purJournal.purchaseList = new List<Purchase>();
						}
						purJournal.purchaseList.Add(purchase);
					}
					if (PeachtreeDataManager._addToQueue)
					{
						new PeachtreeDataQueue().push(purchase);
					}

				}
                catch (Exception ex)
                {
                    // Any failure above discards this purchase; nothing is stored or queued for
                    // it.
                    Utilities.Logger.LoggerInstance.LogMessage(string.Format("*ErrorPeachtree data base read, Exceptions occurs while reading JrnlHdr table fields {0}", ex.Message), MsgType.ERROR);
                }
            }//try
            catch (Exception ex1)
            {
                Utilities.Logger.LoggerInstance.LogMessage(string.Format("*ErrorPeachtree data base read, Exceptions occurs while reading JrnlHdr table {0}", ex1.Message), MsgType.ERROR);
            }


        }//void ReadPurchaseData()


        /// <summary>
        /// Turns a credit memo into a vendor payment. Header fields are copied over, and lines with
        /// a positive LinkToAnotherTrx are merged into one PaymentLine per linked value. Amounts
        /// are summed, while the first line of each group supplies description, account, item and
        /// tax code. Example: lines linked 7 (-40), 7 (-10), 9 (-25) and 0 (-5) give lines for 7 at
        /// -50 and 9 at -25. The payment is only queued, never written to PurchaseJournal.xml.
        /// </summary>
        private void CreatePaymentForVendorCM(Purchase pur)
        {
            if (pur.creMemoType == true && pur.purLineList != null && pur.purLineList.Count > 0)
            {
                PAW_Payment paymentData = new PAW_Payment();

                // MainAmount serves as both the payment amount and totalPaidOnInvoice, and
                // totalCount is fixed at 1.
                paymentData.cashAmount = pur.cashAmount;
                paymentData.dateTime = pur.date;
                paymentData.totalCount = 1;

                paymentData.accountNo = pur.apAccountNo;
                // The invoice number is used as the check number.
                paymentData.checkNumber = pur.invNumber;
                paymentData.memo = pur.INV_POSOOrderNumber;
                paymentData.totalPaidOnInvoice = paymentData.cashAmount;
                paymentData.vendorId = pur.vendorId;
                paymentData.vendorName = pur.vendorName;

                

                paymentData.postOrder = pur.postorder;

                paymentData.paymentLines = new List<PaymentLine>();
                Dictionary<long, PaymentLine> paLineList = new Dictionary<long, PaymentLine>();
                foreach (PurchaseJournalLine cdLine in pur.purLineList)
                {
                    // Lines with a link of 0 or less are skipped, including the balancing line
                    // from ReadPurchaseData.
                    if (cdLine.linkToAnotherInv > 0)
                    {
                        if (paLineList.ContainsKey(cdLine.linkToAnotherInv) == true)
                        {
                            PaymentLine t = paLineList[cdLine.linkToAnotherInv];
                            t.amount += cdLine.amount;
                        }
                        else
                        {
                            PaymentLine paLine = new PaymentLine();

                            paLine.invoicePaid = pur.INV_POSOOrderNumber;
                            paLine.quantity = new decimal(0.0);

                            paLine.taxAuthorityCode = cdLine.taxAuthorityCode;
                            paLine.Description = cdLine.Description;
                            paLine.accountNo = cdLine.glAccount;
                            paLine.itemId = cdLine.itemId;
                            paLine.amount = cdLine.amount;
                            paLine.unitPrice = 0.0m;
                            paLine.LinkToAnotherTrx = cdLine.linkToAnotherInv;
                            paLine.vcmPostorder = cdLine.postorder;
                            paLineList.Add(cdLine.linkToAnotherInv, paLine);
                        } //else
                    }//if (cdLine.linkToAnotherInv > 0)
                }//foreach (PurchaseJournalLine cdLine in pur.purLineList)

                if (paLineList.Count > 0)
                {
                    foreach (KeyValuePair<long, PaymentLine> kp in paLineList)
                    {
                        paymentData.paymentLines.Add(kp.Value);
                    }
                }
                paLineList.Clear();
                paLineList = null;
                paymentData.numOfDist = paymentData.paymentLines.Count;
                // A memo with no linked lines produces no payment.
                if (paymentData.paymentLines.Count > 0)
				{
					if (PeachtreeDataManager._addToQueue)
					{
						new PeachtreeDataQueue().push(paymentData);
					}
				}
            }
        }

    }//Enf of class Purchase Journal
#endregion
}
