using System;
using System.Collections.Generic;
using QBO.schema;
using QBDTNextGen.schema;
using QBDTNextGen.QBDTRequestCreator;
using QBDTNextGen.QBODst;
using QBDTNextGen.Peachtree;
using static Utilities.Logger;

namespace QBDTNextGen.QBODst
{
    // <summary>
    //  This method handles the CreditMemo
    // </summary>
    class QBOCreditMemoRq
    {
        /// <summary>
        /// Static, so request ids and the TxID map are shared by every instance in the process.
        /// </summary>
        static uint reqID = 0;
        private static Dictionary<int, uint> creditMemoDictionary = new Dictionary<int, uint>();
        private List<CreditMemoAddRq> creditMemoList = null;
        private string qbXMLver = "";

        /// <summary>
        /// Constructor for QBOCreditMemoRq
        /// </summary>
        /// <param name="xmlver">MaxQBXMLVersion Support by Quickbook.QBXML Version will be   
        /// 500 for QB2008
        /// 700 for QB2009</param>
        public QBOCreditMemoRq(string xmlver)
        {
            qbXMLver = xmlver;
        }

        /// <summary>
        /// Create CreditMemoRequest .
        /// List of lines  for each
        /// are read ,based on billingId for each item and added in
        /// CreditMemoInvoiceLineAdd
        ///  
        /// </summary>
        /// <param name="txheader">Trasaction Header from where the records are fetched</param>
        void CreateCreditMemoRequest(TxHeaders txheader)
        {
            CreditMemoAddRq qbCreditMemoAddRq = new CreditMemoAddRq();
            qbCreditMemoAddRq.reqId = reqID++; 

            // CreaitMemo Start
            qbCreditMemoAddRq.cMemoAdd = new CreditMemoAdd();

            qbCreditMemoAddRq.cMemoAdd.custRef = new TypeRef();
            qbCreditMemoAddRq.cMemoAdd.custRef.fname = QBOCustomerRq.GetQBDTCustomerName(txheader.NameID);

            qbCreditMemoAddRq.cMemoAdd.araAccRef = new TypeRef();
            string tempAccType = AccountsRq.GetAccountType(txheader.AccountID.ToString());

            // The header account is used only when it is AR; otherwise the default AR account is
            // used.
            if (tempAccType == "AccountsReceivable")
            {
                qbCreditMemoAddRq.cMemoAdd.araAccRef.fname =QBOAccountsRq.GetQBDTAccountName(txheader.AccountID);
            }
            else
            {
                qbCreditMemoAddRq.cMemoAdd.araAccRef.fname =QBOAccountsRq.GetQBDTAccountName(QBOAccountsRq.ARAccountId);
            }

            qbCreditMemoAddRq.cMemoAdd.txnDate = txheader.TxDate;
            qbCreditMemoAddRq.cMemoAdd.refNum = QBDTUtility.GetProperString(txheader.DocNum,11);
            if(QBDTUtility.isStrNullOrEmpty(qbCreditMemoAddRq.cMemoAdd.refNum))
            {
                // reqID has already been incremented, so the fallback is one above this request's
                // id. Example: reqId 4 gives refNum "5".
                qbCreditMemoAddRq.cMemoAdd.refNum = reqID.ToString();
            }
            qbCreditMemoAddRq.cMemoAdd.memo = txheader.CustomStmtFooter;
            qbCreditMemoAddRq.cMemoAdd.shipAdd=QBOUtility.GetAddress(txheader.ShippingAddressID);
            qbCreditMemoAddRq.cMemoAdd.dueDate = txheader.DueDate;
            qbCreditMemoAddRq.cMemoAdd.shipDate = txheader.ShipDate;
           
            if (!QBDTUtility.isStrNullOrEmpty(txheader.ShipVia))
            {
                qbCreditMemoAddRq.cMemoAdd.shipMethodRef = new TypeRef();
                qbCreditMemoAddRq.cMemoAdd.shipMethodRef.fname = txheader.ShipVia;
            }
            
            //This is needed for stand along process
            //when credit memo is applied to Invoice,we need to send
            // appliedToTxAdd along with ReceivePayment Object.
            //this could happen even before credit memo response is obtained. we need send
            // the credit memo Id along with ApplyToTxdNdReceivePayment,refNum will be the
            //one which was generated while processing credit memo
            if (!creditMemoDictionary.ContainsKey(txheader.TxID))
            {
                // Only the first request id for a TxID is kept.
                creditMemoDictionary.Add(txheader.TxID, qbCreditMemoAddRq.reqId);
            }
            // CreaitMemo > CreditMemoInvoicelineAdd Initialization
            if (txheader.NumberDetailLines > 0)
            {
                qbCreditMemoAddRq.cMemoAdd.creditMemoLineAdd = QBOInvoiceRq.GetInvoiceLines(txheader.TxID);
            }

            // Requires creditMemoList to be non-null, which ProcessCreditMemoAddRequest ensures.
            creditMemoList.Add(qbCreditMemoAddRq);

        }

        /// <summary>
        /// Builds the XML request for the pending credit memos and clears the list.
        /// </summary>
        /// <returns>Credit Memo Request in XML format</returns>
        string GetCreditMemoAddRequestMsg()
        {
            string reqXML = null;

            if ((creditMemoList != null) && (creditMemoList.Count > 0))
            {
                reqXML = SdkRequestCreator.GetXMLRequest(qbXMLver, creditMemoList);
                creditMemoList.Clear();
                creditMemoList = null;
            }
            
            return reqXML;
        }

        /// <summary>
        /// This core method processes on the Credit Memo  Add Request by creating the
        /// credit memo request for the transaction and adding it to the pending list.
        /// </summary>
        /// <param name="txHeader">Trasaction Header from where the records are fetched</param>
        public void ProcessCreditMemoAddRequest(TxHeaders txHeader)
        {
            // The list is nulled after each message build, so it is recreated here.
            if (creditMemoList == null)
            {
                creditMemoList = new List<CreditMemoAddRq>();
            }

            CreateCreditMemoRequest(txHeader);
        }

        public void SendCreditMemoToQB()
        {
            ConversionMgr.SendStatus("CreditMemo to QB Company File",reqID,0);

            if (creditMemoList != null &&
                creditMemoList.Count > 0)
            {
                SdkRequestCreator sdkRequestCreator = new SdkRequestCreator(qbXMLver);
                sdkRequestCreator.AddDataToRequestQueue(creditMemoList);
                ConversionMgr.qbReqProcessor.ProcessRequest(sdkRequestCreator, creditMemoList.ToString());
            }
            
            
        }
        
        /// <summary>
        /// This method gets the creditMemo Tx Id for valid request ID,
        /// This is used to set the creditMemo tx id when a creditmemo is applied 
        /// to Invoices.
        /// </summary>
        /// <param name="txId">transaction Id</param>
        /// <param name="custname">Customer name</param>
        /// <returns></returns>
        public static string GetCreditMemoTxnId(int txId, string custname)
        {
            string creditTxnId = null;
            if (creditMemoDictionary.ContainsKey(txId))
            { 
                //if Invoice already created,which will be the case for stand-along process
                uint creditMemoId = creditMemoDictionary[txId];
                InvoiceAndBill invRs=QBResponseDictionary.GetCreditMemoInfo(creditMemoId);
                if (invRs != null)
                {
                    creditTxnId = invRs.TxnId;
                }
            }

            return creditTxnId;
        }
    }
}   
