/*
 * Drives one conversion pass into a QuickBooks Desktop company file. The constructor puts a shared
 * request processor, the maximum qbXML version and the account-number flag into static fields, so
 * it must run before any Add or push method, since each of those builds its request object with
 * that version. Each master-data method hands a non-empty table to its request class. When the
 * table is empty, it still advances the progress bar by one of 18 equal shares. Contacts,
 * addresses, transaction lines and payment/charge links are stored in QBOUtility for later
 * lookups, and Transactions then routes each header by type and flushes pending payments last.
 */
using System;
using System.Linq;
using CommonInterfacelib.ProgressbarMesgEventLib;
using QBDTNextGen.schema;
using Utilities;

namespace QBDTNextGen.QBODst
{
    // This class is used for creating the Qbo request objects and
    // send it to FenriVex Company File.
    public class ConversionMgr
    {
        /// <summary>
        /// This is the progress share for each conversion step: 100 / 18 ≈ 5.56. It is static and
        /// set only by the constructor, so it is 0 until a ConversionMgr has been created.
        /// </summary>
        private static Double prostrepsPerTans = 0; 
        /// <summary>
        /// Copied from the connection in the constructor. Because the field is static, the value
        /// from the most recently constructed instance holds for every reader.
        /// </summary>
        public static bool isAccNumRequired = false;
        /// <summary>
        /// Every request object built in this file receives this version string.
        /// </summary>
        public static string qbXMLMaxVer = "";
        /// <summary>
        /// SendStatus treats a total equal to this value like no total, so the message then shows
        /// only the completed count.
        /// </summary>
        private const int magicnum = 99999;
        /// <summary>
        /// The progress bar is split into this many equal shares, which gives prostrepsPerTans.
        /// </summary>
        private const Double numTypeTrans = 18;
        private const Double progress = 100;
        private int transCount;
        /// <summary>
        /// Transactions only tests this against zero: while it is 0, no per-header progress is
        /// published.
        /// </summary>
        private int totalnumTransaction;

        public int TotalTransaction
        {
            set { totalnumTransaction = value; }
        }

        /// <summary>
        /// One processor is shared by every request class and is also stored in
        /// PeachtreeConversion.qbReqProcessor. Creating a new ConversionMgr replaces it for both.
        /// </summary>
        public static QBRequestProcessor qbReqProcessor;

        // Creates the request processor used to send the requests to QB Desktop
        // and reads the connection settings.

        public ConversionMgr(ConnectionManager cmanger)
        {
            // The same instance goes into both static fields, so requests from either side go
            // through one processor.
            qbReqProcessor = PeachtreeConversion.qbReqProcessor = new QBRequestProcessor(cmanger);
            qbXMLMaxVer = cmanger.GetMaxXMLVersion();
            isAccNumRequired = cmanger.GetAccountNumberFlag();
            // Example: 100 / 18 = 5.555…. Empty tables add exactly one such share, and a full
            // transaction table adds four.
            prostrepsPerTans = Convert.ToDouble(100) / Convert.ToDouble(QBODst.ConversionMgr.numTypeTrans);
        }

        public static void SendStatus(string m, UInt32 completedCount, int totalCount)
        {
            string message = "";
            // Example: m = "Vendors", completedCount 3, totalCount 10 gives "Adding 3/10
            // Vendors". A totalCount of 0, a negative value or 99999 gives "Adding 3  Vendors"
            // instead.
            if(totalCount > 0 && totalCount != ConversionMgr.magicnum)
            {
                message = string.Format("Adding {0}/{1}  {2}", completedCount, totalCount, m);
            }
            else
            {
                message = string.Format("Adding {0}  {1}", completedCount, m);
            }

            PublichNotification.PublishProgressBarMesg(-1, message, JOB_STATUS.INPROGRESS, "Conversion is in progress...");
        }

        public static void UpdateProgressBar(int totalnumber, UInt32 step)
        {   
            // Spreads one share over totalnumber items; for example, 10 items add 5.56 / 10 ≈ 0.56
            // each. A zero or negative total publishes nothing, so the increment is never
            // infinite.
            if (totalnumber > 0)
            {
                PublichNotification.PublishProgressBarMesg(prostrepsPerTans / totalnumber);
            }
        }

        // To Add Account from QBO to QBDT
        public void AddAccounts(QBO.schema.AccountsTable atable)
        {
            // A non-empty table goes to QBOAccountsRq, while an empty one still adds a full share.
            // Any exception, including one raised by a null accountslist, is only logged. Later
            // steps therefore still run, but no share is published for this step.
            try
            {
                if (atable.accountslist.Count > 0)
                {
                    QBOAccountsRq aref = new QBOAccountsRq(ConversionMgr.qbXMLMaxVer);
                    aref.ProcessAccountAddRq(atable);
                }
                else
                {
                    PublichNotification.PublishProgressBarMesg(prostrepsPerTans);
                }
            }
            catch (Exception Ex)
            {
                Logger.LoggerInstance.LogMessage(string.Format("$$$Exception occurs while pushing account exception : {0}", Ex.Message), Logger.MsgType.Error);
            }
        }

#region QBO to QBDT Customer Addres Push

        /// <summary>
        /// Stores the caller's map in QBOUtility for GetContactDetail, replacing the earlier one; a
        /// null map leaves the earlier map in place. Contact lookups return null until this has
        /// run.
        /// </summary>
        public void AddContacts(QBO.schema.ContactsTable ctable)
        {
            if(ctable.contactDict != null)
            {
                QBOUtility.SetContactDictionary(ctable.contactDict);
            }
        }

        /// <summary>
        /// Stores the map in QBOUtility for GetQBOAddress and GetAddress; a null map keeps the
        /// earlier one. Address lookups return null until this has run.
        /// </summary>
        public void AddAddress(QBO.schema.AddressesTable addtable)
        {
            if(addtable.addresDict != null)
            {
                QBOUtility.SetAddressDistionary(addtable.addresDict);
            }
        }

#endregion

#region QBO to QBDT Terms Push

        public void AddTerms(QBO.schema.TermsTable tTable)
        {
            // Follows the same pattern as AddAccounts: terms go to QBOStandardTermsRq, an empty
            // list adds one share, and failures are only logged.
            try
            {
                if (tTable.termlist.Count > 0)
                {
                    QBOStandardTermsRq trq = new QBOStandardTermsRq(ConversionMgr.qbXMLMaxVer);
                    trq.ProcessStandardTerm(tTable);
                }
                else
                {
                    PublichNotification.PublishProgressBarMesg(prostrepsPerTans);
                }
            }
            catch (Exception Ex)
            {
                Logger.LoggerInstance.LogMessage(string.Format("$$$Exception occurs while pushing standard terms exception : {0}", Ex.Message),
                    Logger.MsgType.Error);
            }
        }

#endregion

#region QBO to QBDT Customer Push

        public void AddCustomer(QBO.schema.CustomersTable pCustomer)
        {
            // Follows the AddAccounts pattern, with customers going to QBOCustomerRq.
            try
            {
                if (pCustomer.customerlist.Count > 0)
                {
                    QBOCustomerRq custref = new QBOCustomerRq(ConversionMgr.qbXMLMaxVer);
                    custref.ProcessCustomer(pCustomer);
                }
                else
                {
                    PublichNotification.PublishProgressBarMesg(prostrepsPerTans);
                }
            }
            catch (Exception Ex)
            {
                Logger.LoggerInstance.LogMessage(string.Format("$$$Exception occurs while pushing customer exception : {0}", Ex.Message), Logger.MsgType.Error);
            }
        }

#endregion

#region QBO to QBDT Vendor Push
        public void AddVendors(QBO.schema.VendorsTable pVendor)
        {
            // Follows the AddAccounts pattern, with vendors going to QBOVendorRq.
            try
            {
                if (pVendor.vendorlist.Count > 0)
                {
                    QBOVendorRq venref = new QBOVendorRq(ConversionMgr.qbXMLMaxVer);
                    venref.ProcessVendorAddRequest(pVendor);
                }
                else
                {
                    PublichNotification.PublishProgressBarMesg(prostrepsPerTans);
                }
            }
            catch (Exception Ex)
            {
                Logger.LoggerInstance.LogMessage(string.Format("$$$Exception occurs while pushing vendors exception : {0}", Ex.Message), Logger.MsgType.Error);
            }
        }
#endregion

#region QBO to QBDT Employee Push
        
        public void AddEmployee(QBO.schema.EmployeesTable pEmployee)
        {
            // Follows the AddAccounts pattern, with employees going to QBOEmployeeRq.
            try
            {
                if (pEmployee.emplist.Count > 0)
                {
                    QBOEmployeeRq pEmp = new QBOEmployeeRq(ConversionMgr.qbXMLMaxVer);
                    pEmp.ProcessEmployeeAddRequest(pEmployee);
                }
                else
                {
                    PublichNotification.PublishProgressBarMesg(prostrepsPerTans);
                }
            }
            catch (Exception Ex)
            {
                Logger.LoggerInstance.LogMessage(string.Format("$$$Exception occurs while pushing employee exception : {0}", Ex.Message), Logger.MsgType.Error);
            }
        }

#endregion

#region QBO to QBDT Item Push

        public void AddItems(QBO.schema.ItemsTable pItemTable)
        {
            // Follows the AddAccounts pattern, with items going to QBOItemsRq.
            try
            {
                if (pItemTable.itemlist.Count > 0)
                {
                    QBOItemsRq itemRq = new QBOItemsRq(ConversionMgr.qbXMLMaxVer);
                    itemRq.ProcessItems(pItemTable);
                }
                else
                {
                    PublichNotification.PublishProgressBarMesg(prostrepsPerTans);
                }
            }
            catch (Exception Ex)
            {
                Logger.LoggerInstance.LogMessage(string.Format("$$$Exception occurs while pushing Item, exception : {0}", Ex.Message), Logger.MsgType.Error);
            }
        }
#endregion

#region QBO to QBDT Inactive Entity Push

        /// <summary>
        /// Runs the inactive-entity pushes in a fixed order: accounts, vendors, customers, then
        /// employees. Each helper catches and logs its own exceptions, so one failure does not stop
        /// the rest.
        /// </summary>
        public void PushInavtiveAccounts()
        {
           PublichNotification.PublishProgressBarMesg(-1, "Please wait conversion is in progress...");
            
           PushInativeChartAccount();

           PushInativeVendor();

           PushInactiveCustomer();

           PushIactiveEmployee();
        }

        private void PushInativeChartAccount()
        {
            try
            {
                // Each push helper creates a fresh request object with the current qbXML version.
                // The helpers differ only in the request class and the log text.
                QBOAccountsRq accntRq = new QBOAccountsRq(ConversionMgr.qbXMLMaxVer);
                accntRq.ValidateAndProcessInactiveAccounts();
            }
            catch (Exception Ex)
            {
                Logger.LoggerInstance.LogMessage(string.Format("$$$Exception occurs while pushing Inactive Accounts exception : {0}", Ex.Message), Logger.MsgType.Error);
            }
        }

        private void PushInativeVendor()
        {
            try
            {
                QBOVendorRq vendorRq = new QBOVendorRq(ConversionMgr.qbXMLMaxVer);   
                vendorRq.ProcessInactiveVendors();
            }
            catch (Exception Ex)
            {
                Logger.LoggerInstance.LogMessage(string.Format("$$$Exception occurs while pushing Inactive vendords exception : {0}", Ex.Message), Logger.MsgType.Error);
            }
        }

        private void PushInactiveCustomer()
        {
            try
            {
                QBOCustomerRq customerRq = new QBOCustomerRq(ConversionMgr.qbXMLMaxVer);
                customerRq.ProcessInactiveAccounts();
            }
            catch (Exception Ex)
            {
                Logger.LoggerInstance.LogMessage(string.Format("$$$Exception occurs while pushing Inactive Customer exception : {0}", Ex.Message),
                    Logger.MsgType.Error);
            }
        }

        private void PushIactiveEmployee()
        {
            try
            {
                QBOEmployeeRq empRq = new QBOEmployeeRq(ConversionMgr.qbXMLMaxVer);
                empRq.ProcessInactiveAccounts();
            }
            catch (Exception Ex)
            {
                Logger.LoggerInstance.LogMessage(string.Format("$$$Exception occurs while pushing Inactive employee, exception : {0}", Ex.Message), Logger.MsgType.Error);
            }
        }

#endregion

#region QBO to QBDT PaymentMethod Push

        public void AddPaymentMethod(QBO.schema.PaymentMethodsTable pmtable)
        {
            try
            {
                // Unlike the other master-data steps, a null or empty list publishes no progress
                // share here.
                if (pmtable.payMethodList != null && pmtable.payMethodList.Count > 0)
                {
                    PaymentMethodRq pmRq = new PaymentMethodRq(ConversionMgr.qbXMLMaxVer);
                    pmRq.ProcessPaymentMethod(pmtable);
                }
            }
            catch (Exception Ex)
            {
                Logger.LoggerInstance.LogMessage(string.Format("$$$Exception occurs while pushing Paymentmethod, exception : {0}", Ex.Message), Logger.MsgType.Error);
            }
        }
#endregion
        
#region SaveTxDetails
        /// <summary>
        /// Must run before Transactions, because the vendor credit builder reads its lines through
        /// QBOUtility.GetTxList. An empty table leaves any earlier stored lines in place.
        /// </summary>
        public void SaveTxDetails(QBO.schema.TxDetailsTable txtable)
        {
            QBOUtility.SaveTxDetails(txtable);
        }
#endregion
#region SaveARAPCreditPmntChargeLinks
        /// <summary>
        /// The links are served later by QBOUtility.GetARAPCreditPmntChargeList, keyed by payment
        /// transaction id.
        /// </summary>
        public void SaveARAPCreditPmntChargeLinks(QBO.schema.ARAPCreditPmntChargeLinksTable arapCPCTable)
        {
            QBOUtility.SaveARAPCreditPmntChargeLinks(arapCPCTable);
        }
#endregion
#region QBO to QBDT Transactions Push

        /// <summary>
        /// Handles headers in list order. One request object per type is created before the loop
        /// and reused, so each keeps its request counter across all headers. A null or empty list
        /// does nothing.
        /// </summary>
        public void Transactions(QBO.schema.TxHeadersTable txHeaderTable)
        {
            if (txHeaderTable.txHeaderList != null && txHeaderTable.txHeaderList.Count > 0)
            {
                QBOInvoiceRq qboInvRq = new QBOInvoiceRq(ConversionMgr.qbXMLMaxVer);
                InvoicePayment qboRecvPmtRq = new InvoicePayment(ConversionMgr.qbXMLMaxVer);
                QBOCreditMemoRq qboCmRq = new QBOCreditMemoRq(ConversionMgr.qbXMLMaxVer);
                QBOBillRq qboBillRq = new QBOBillRq(ConversionMgr.qbXMLMaxVer);
                QBOBillPayment qboBpcRq = new QBOBillPayment(ConversionMgr.qbXMLMaxVer);
                QBOEstimateRq qboEstimateRq = new QBOEstimateRq(ConversionMgr.qbXMLMaxVer);
                QBOSalesReceiptRq qboSrRq = new QBOSalesReceiptRq(ConversionMgr.qbXMLMaxVer);
                QBOCheckRq qboCheckRq = new QBOCheckRq(ConversionMgr.qbXMLMaxVer);
                QBOPurchaseOrderRq qboPORq = new QBOPurchaseOrderRq(ConversionMgr.qbXMLMaxVer);
                QBOVendorCreditRq quoVendorCrRq = new QBOVendorCreditRq(ConversionMgr.qbXMLMaxVer);
                foreach (QBO.schema.TxHeaders curHeader in txHeaderTable.txHeaderList)
                {
                    try
                    {
                        // A TxTypeID with no matching case passes through the switch without
                        // sending anything.
                        switch ((QBO.TxTypes)curHeader.TxTypeID)
                        {
                            case QBO.TxTypes.Invoice:
                            {
                                qboInvRq.ProcessInvoice(curHeader);
                                // Each invoice is sent straight after it is built, so every header
                                // goes out in its own send.
                                qboInvRq.SendInvoicesToQB();
                                break;
                            }

                            case QBO.TxTypes.ReceivePayment:
                            {
                                // Receive payments are not sent per header; the object sends what
                                // it holds in ProcessPendingPayments after the loop.
                                qboRecvPmtRq.ProcessReceivePayment(curHeader);
                                break;
                            }
                            case QBO.TxTypes.CreditMemo:
                            {
                                qboCmRq.ProcessCreditMemoAddRequest(curHeader);
                                qboCmRq.SendCreditMemoToQB();
                                break;
                            }
                            case QBO.TxTypes.Bill:
                            {
                                qboBillRq.ProcessBillAddRequest(curHeader);
                                qboBillRq.SendBillToQB();
                                break;
                            }
                            case QBO.TxTypes.BillPayment:
                            {
                                qboBpcRq.ProcessBillPaymentCheckAddRequest(curHeader);
                                break;
                            }
                            case QBO.TxTypes.Deposit:
                            {
                                break;
                            }
                            case QBO.TxTypes.Estimate:
                            {
                                qboEstimateRq.ProcessEstimate(curHeader);
                                qboEstimateRq.SendEstimateAddRqToQB();
                                break;
                            }
                            case QBO.TxTypes.JournalEntry:
                            {
                                break;
                            }
                            case QBO.TxTypes.SalesReceipt:
                                {
                                    qboSrRq.ProcessSalesReceipt(curHeader);
                                    qboSrRq.SendSalesReceiptToQB();
                                break;
                            }
                            case QBO.TxTypes.Transfer:
                            {
                                break;
                            }
                            case QBO.TxTypes.Check:
                            {
                                // A check is sent only when its account's type lookup returns
                                // exactly "Bank". A zero or negative AccountID, or any other
                                // account type, skips the header without logging.
                                if (curHeader.AccountID > 0)
                                {
                                    string acctype = QBDTNextGen.Peachtree.AccountsRq.GetAccountType(curHeader.AccountID.ToString());

                                    if (acctype == "Bank")
                                    {
                                        qboCheckRq.ConstructCheckAddRequest(curHeader);
                                        qboCheckRq.SendCheckToQB();
                                    }
                                }
                                break;
                            }
                            case QBO.TxTypes.Refund:
                            {
                                // A new QBORefund is created for every refund header, unlike the
                                // types that share one object for the whole loop.
                                QBORefund qboRefund = new QBORefund(ConversionMgr.qbXMLMaxVer);
                                qboRefund.ProcessRefundRequest(curHeader);
                                break;
                            }
                            case QBO.TxTypes.PurchaseOrder:
                            {
                                qboPORq.ProcessPurchaseOrderAddRq(curHeader);
                                qboPORq.SendInvoicesToQB();
                                break;
                            }
                            case QBO.TxTypes.CreditCardCharge:
                            {
                                break;
                            }
                            case QBO.TxTypes.CreditCardCredit:
                            {
                                break;
                            }
                            case QBO.TxTypes.VendorCredit:
                            {
                                quoVendorCrRq.ProcessVendorCreditAddRequest(curHeader);
                                quoVendorCrRq.SendVendorCreditToQB();
                                break;
                            }
                        }//switch ((QBO.TxTypes)curHeader.TxTypeID)
                        if(this.totalnumTransaction > 0)
                        {
                             // Each header adds prostrepsPerTans * 4 / count, so the full list
                             // adds four shares. For example, 20 headers each add 5.56 * 4 / 20 ≈
                             // 1.11, about 22.2 in total. A header that throws skips this step.
                             PublichNotification.PublishProgressBarMesg(prostrepsPerTans*4
                                 /txHeaderTable.txHeaderList.Count);
                        }
                    }//try
                    catch (Exception Ex)
                    {
                        // Logging per header lets the loop continue with the next header.
                        Logger.LoggerInstance.LogMessage(string.Format("$$$Exception occurs while pushing transactions, exception : {0}", Ex.Message), Logger.MsgType.Error);
                    }
                }//foreach (QBO.schema.TxHeaders curHeader in txHeaderTable.txHeaderList)

                //After all receive payment process is over we can start pushing pending receive payment to qb.
                qboRecvPmtRq.ProcessPendingPayments();
                //After all bill payment process is over we can start pushing pending bill payment to qb.
                qboBpcRq.ProcessPendingBillPayment();
            }//  if (txHeaderTable.txHeaderList != null && txHeaderTable.txHeaderList.Count > 0)
        }

    #endregion
    }
}
