using System.Collections.Generic;
using System.Globalization;
using QBO.schema;
using QBDTNextGen.schema;
using QBDTNextGen.QBDTRequestCreator;
using QBDTNextGen.Peachtree;
namespace QBDTNextGen.QBODst
{
    // <summary>
    //  This method handles the transaction records of Checks
    // </summary>
    class QBOCheckRq
    {
        /// <summary>
        /// Per-instance counter, so ids are unique only within this instance.
        /// </summary>
        uint reqID;
        List<CheckAddRq> checkAddRqList = null;
        string qbXMLver = "";

        /// <summary>
        /// Constructor for QBOCheckRq
        /// </summary>
        /// <param name="dtxmlver">MaxQBXMLVersion Support by Quickbook.QBXML Version will be   
        /// 500 for QB2008
        /// 700 for QB2009</param>
        public QBOCheckRq(string dtxmlver)
        {
            qbXMLver = dtxmlver;
        }
        /// <summary>
        /// This core method initializes the CheckAddRequest object spefic to Quickbook with the
        /// account reference, reference number and transaction date.
        /// </summary>
        /// <param name="txheader">Trasaction Header from where the records are fetched</param>
        /// <returns>Object for CheckAddRq</returns>
        CheckAddRq InitializeCheckAddRq(TxHeaders txheader)
        {
            CheckAddRq qbCheckAddRq = new CheckAddRq();
            qbCheckAddRq.reqId = reqID++;

            //Check Add Start
            qbCheckAddRq.checkAdd = new CheckAdd();
                        
            qbCheckAddRq.checkAdd.accRef = new TypeRef();
            qbCheckAddRq.checkAdd.accRef.fname = QBOAccountsRq.GetQBDTAccountName(txheader.AccountID);

            qbCheckAddRq.checkAdd.refNum = QBDTUtility.GetProperString(txheader.DocNum, 11);
            qbCheckAddRq.checkAdd.txnDate = txheader.TxDate;
            qbCheckAddRq.checkAdd.isTobePrinted = false;
            return qbCheckAddRq;

        }
        
        /// <summary>
        /// Create CheckAddRequest for the transaction. All detail lines of the transaction
        /// are read and added as item lines or expense lines.
        /// Also based on the Sequence for zero add PayeeEntityRef to CheckAddRq.
        /// </summary>
        /// <param name="txheader">Trasaction Header from where the records are fetched</param>       
        void CreateCheckAddRq(TxHeaders txheader)
        {
            List<TxDetails> txDetaillst = QBOUtility.GetTxList(txheader.TxID);
            if (txDetaillst == null ||
                (txDetaillst != null && txDetaillst.Count < 1))
            {
                return;
            }

            CheckAddRq qbCheckAddRq = InitializeCheckAddRq(txheader);

            foreach (TxDetails txDtl in txDetaillst)
            {
                // The header line sets only the payee. CustomerID is checked before VendorID, and
                // both look up the header's NameID. With neither set, no payee is sent.
                if (txDtl.Sequence == 0)  
                {
                    string fname=null;
                    if (txDtl.CustomerID > 0)
                    {
                        fname = QBOCustomerRq.GetQBDTCustomerName(txheader.NameID);
                    }
                    else if (txDtl.VendorID > 0)
                    {
                        fname = QBOVendorRq.GetQBDTVendorName(txheader.NameID);
                    }
                    if (!QBDTUtility.isStrNullOrEmpty(fname))
                    {
                        qbCheckAddRq.checkAdd.payeeEntityRef = new TypeRef();
                        qbCheckAddRq.checkAdd.payeeEntityRef.fname = fname;
                    }
                }
                else
                {
                    // check, we generate only ItemLineAdd or ExpenseLineAdd
                    // never both
                    if (txDtl.ItemID > 0)
                    {
                        ItemLineAdd itemLineAdd = new ItemLineAdd();

                        itemLineAdd.desc = txDtl.MemoText;
                        itemLineAdd.quantity = decimal.Round(txDtl.Quantity,5);

                        decimal rate = 0.0m;
                        // The "%" is stripped before parsing. A failed parse leaves rate at 0
                        // instead of throwing. Example: "12.5%" gives cost 12.50.
                        txDtl.Rate =txDtl.Rate.Replace("%","");
                        decimal.TryParse(txDtl.Rate, NumberStyles.Number, CultureInfo.InvariantCulture, out rate);
                        itemLineAdd.cost = decimal.Round(rate,2);
                        // Unlike bill lines, item amounts keep their sign here.
                        itemLineAdd.amount = decimal.Round(txDtl.Amount,2);

                        if (txDtl.AccountID > 0)
                        {
                            itemLineAdd.overItemAccRef = new TypeRef();
                            itemLineAdd.overItemAccRef.fname = QBOAccountsRq.GetQBDTAccountName(txDtl.AccountID);
                        }
                        if (qbCheckAddRq.checkAdd.itemLineAdd == null)
                        {
                            qbCheckAddRq.checkAdd.itemLineAdd = new List<ItemLineAdd>();
                        }

                        qbCheckAddRq.checkAdd.itemLineAdd.Add(itemLineAdd);
                    }
                    else                    
                    { 
                        ExpenseLineAdd expLine = new ExpenseLineAdd();
                        expLine.amount = decimal.Round(txDtl.Amount,2);
                        expLine.memo = txDtl.MemoText;

                        string acctype = null;

                        if (txDtl.AccountID > 0) 
                        {
                            acctype =AccountsRq.GetAccountType(txDtl.AccountID.ToString());
                        }
                        // AR and AP accounts are never used as an expense account. Such lines and
                        // lines without an account fall back to the default expense.
                        if((acctype!=null)&&(acctype != "AccountsReceivable" && acctype != "AccountsPayable"))
                        {
                            expLine.accRef = new TypeRef();
                            expLine.accRef.fname = QBOAccountsRq.GetQBDTAccountName(txDtl.AccountID);

                        }
                        if(expLine.accRef == null || (expLine.accRef != null &&
                            QBDTUtility.isStrNullOrEmpty(expLine.accRef.fname)))
                        {
                            // QB won't allow accRef to be empty
                            expLine.accRef = new TypeRef();
                            expLine.accRef.fname = QBDTUtility.defaultExpense();
                        }
                        

                        if (qbCheckAddRq.checkAdd.expLineAdd == null)
                        {
                            qbCheckAddRq.checkAdd.expLineAdd = new List<ExpenseLineAdd>();
                        }
                        qbCheckAddRq.checkAdd.expLineAdd.Add(expLine);
                    }

                    // Created only right before an add, so a non-null list always holds at least
                    // one request.
                    if (checkAddRqList == null)
                    {
                        checkAddRqList = new List<CheckAddRq>();
                    }

                    // Check Add End
                    if (!checkAddRqList.Contains(qbCheckAddRq))
                    {
                        // Every non-header line reaches the same request object; this keeps it in
                        // the list once.
                        checkAddRqList.Add(qbCheckAddRq);
                    }

                }
            }

        }

        #region public methods
        
        public void ConstructCheckAddRequest(TxHeaders txheader)
        {
            CreateCheckAddRq (txheader);
        }
        /// <summary>
        /// This method converts List<CheckAddRq> to the XML 
        /// request string to CheckAddRq.
        /// The request string is passed to send to QB Company File
        /// </summary>
        public void SendCheckToQB()
        {
            ConversionMgr.SendStatus("Check to QB Company File", reqID, 0);

            if (checkAddRqList != null)
            {
                SdkRequestCreator sdkReqCreator = new SdkRequestCreator(qbXMLver);
                sdkReqCreator.AddDataToRequestQueue(checkAddRqList);
                ConversionMgr.qbReqProcessor.ProcessRequest(sdkReqCreator, "CheckAddRs");

            } 

        }

        #endregion

    }
}
