/*
 * Drives the conversion: each Add method receives one category of source records, hands it to the
 * matching request builder, and advances a shared progress bar. The constructor sets static state
 * that every builder reads: the request processor, the highest supported XML version, the
 * account-number flag and sdkRq, the request creator that builders queue into. It must therefore
 * run before any Add call. SendAllPendingRq sends whatever is queued and starts a fresh request,
 * and the isaccount flag makes the first customer-side call flush queued account requests first.
 * Progress is split into 18 equal shares of 100; most categories add one share in total and
 * per-transaction calls add four.
 */
using System;
using PeachTreeNextGen;
using QBDTNextGen.Peachtree;
using Utilities;
using CommonInterfacelib.ProgressbarMesgEventLib;


namespace QBDTNextGen {
    public class PeachtreeConversion 
    
    {
        /// <summary>
        /// A total equal to this is treated like zero by SendStatus, so the count is shown without
        /// a denominator.
        /// </summary>
        private const int magicnum = 99999;
        /// <summary>
        /// Size of one progress share, 100 / 18 ≈ 5.56, set in the constructor; it stays zero until
        /// then.
        /// </summary>
        private static double prostrepsPerTans = 0;
        /// <summary>
        /// These statics are set by the constructor and read by every builder created in this
        /// class. A second construction overwrites them for all callers.
        /// </summary>
        public static QBRequestProcessor qbReqProcessor;
        public static string qbXMLMaxVer = "";
        public static bool isAccNumRequired = false;
        /// <summary>
        /// Builders queue their requests here, as AdjustmentJournalRq does with
        /// AddDataToRequestQueue. SendAllPendingRq sends the contents and then resets it through
        /// NewRquest.
        /// </summary>
        public static QBDTNextGen.QBDTRequestCreator.SdkRequestCreator sdkRq;
        /// <summary>
        /// Instance property over a public static field, so every instance and any direct writer of
        /// _autoAccountAdj see the same value.
        /// </summary>
        public bool AutoAccountAdj
        {
            get { return _autoAccountAdj; }
            set { _autoAccountAdj = value; }
        }

        /// <summary>
        /// Static like its backing field, so the level applies to all instances.
        /// </summary>
        public static uint SetGetDataConversionLevel
        {
            get { return dataConversionLevel; }
            set { dataConversionLevel = value; }
        }

        private const double numTypeTrans = 18;
        private const double progress = 100;
        private int transCount;
        /// <summary>
        /// Denominator for per-transaction progress. It must be set through TotalTransaction before
        /// AddSalesReceipts and the other per-transaction calls, or they publish no progress.
        /// </summary>
        private uint totalnumTransaction;
        public static bool _autoAccountAdj = false;
        private static uint dataConversionLevel = 126;

        /// <summary>
        /// Set true by AddAccounts. The next call to AddCustomerDefault, AddJobType or AddCustomer
        /// flushes the queued requests and clears it, so queued account requests go out before
        /// those records. Because it starts true, the first such call also flushes when AddAccounts
        /// was never called.
        /// </summary>
        volatile bool isaccount = true;
        public uint TotalTransaction
        {
            set { totalnumTransaction = value; }
        }

        /// <summary>
        /// The XML version is read before sdkRq is created with it, and the share size fixed here
        /// is used by all later progress updates. DeleteRpFileName on the receive-payment helper
        /// runs on each construction.
        /// </summary>
        public PeachtreeConversion(ConnectionManager cmanger)
        {
            qbReqProcessor = new QBRequestProcessor(cmanger);
            qbXMLMaxVer = cmanger.GetMaxXMLVersion();
            isAccNumRequired = cmanger.GetAccountNumberFlag();
            prostrepsPerTans = progress/numTypeTrans;
            sdkRq = new QBDTRequestCreator.SdkRequestCreator(qbXMLMaxVer);
            QBDTNextGen.Peachtree.ReceivePaymentHelper helper = new ReceivePaymentHelper();
            helper.DeleteRpFileName();

        }
        public void InitializeRequestCreatorObject()
        {
            // Called by SendAllPendingRq after each send, so later builders queue into a new
            // request.
            sdkRq.NewRquest();
        }


        //Console Msg/status
        public static void SendStatus(string m, uint completedCount, uint totalCount)
        {
            string s = "";
            // The completed count is capped at the total only when a total is known; a zero total
            // leaves it as given.
            if ((totalCount > 0) && (completedCount > totalCount))
            {
                completedCount = totalCount;
            }
            // Example: ("InventoryAdjustment", 12, 10) gives "InventoryAdjustment's 10/10". With a
            // total of 0 or 99999 the text is "InventoryAdjustment  12", with no denominator.
            if (totalCount > 0 && totalCount != magicnum)
            {
                s = m + "'s " +completedCount +"/"+totalCount;
            }
            else
            {
                s = m + "  " + completedCount;
            }
            // Publishes only the text with a -1 step, the same form PushInavtiveAccounts uses for
            // its validation message.
            PublichNotification.PublishProgressBarMesg(-1, s, JOB_STATUS.OK, "Conversion is in progress...");//R13

        }
        //Pushbar 
        public static void UpdateProgressBar(uint totalnumber, uint step)
        {
           // Each call adds one share divided by the total, so totalnumber calls add one full
           // share. With 50 records each call adds 5.56 / 50 ≈ 0.111. A zero total publishes
           // nothing.
           if (totalnumber>0)
           {
               PublichNotification.PublishProgressBarMesg(prostrepsPerTans/totalnumber,null, JOB_STATUS.OK, null);

           }

            
        }
        public void AddAccounts(PeachTreeNextGen.AccountInfo pAcc) {
            try
            {
                    // Set before the count check, so the next customer-side call flushes the queue
                    // even when this category was empty.
                    isaccount = true;
                    if (pAcc.totalCount > 0)
                    {
                        AccountsRq rq = new AccountsRq(qbXMLMaxVer);
                        rq.ProcessAccountAddRq(pAcc);
                    }
                    else
                    {
                        // An empty category still gets its full share so the bar keeps its
                        // expected total. The other Add methods with an else branch follow the
                        // same rule.
                        PublichNotification.PublishProgressBarMesg(prostrepsPerTans, null, JOB_STATUS.OK, null);//R13
                    }
            }
            catch (Exception ex)
            {
                // Failures are logged at Information level and swallowed, so conversion continues
                // with the next category. Every Add method with a catch here behaves the same way.
                Logger.LoggerInstance.LogMessage(String.Format("$$$Exception occurs while pushing account exception : {0}", ex.Message), Logger.MsgType.Information);
            }
        }
        public void SendAllPendingRq()
        {
            // Sends the queued requests through the shared processor. The new request is started
            // whether or not anything was sent.
            if (sdkRq != null)
            {
                qbReqProcessor.ProcessRequest(sdkRq);
            }
            InitializeRequestCreatorObject();
        }
//Sub Process
        public void CleanUp()
        {
            // Subtotal accounts are processed first, then sales reps. The name dictionary is
            // cleared only after both steps have run.
            Subtotal subCategory = new Subtotal(qbXMLMaxVer);
            subCategory.ProcessSubtotalAccountRq();
            SalesRepRq rq = new SalesRepRq(qbXMLMaxVer);
            rq.ProcessSalesRepAddRq();
            QBDTUtility.ClearQBNameDictionary();
        }
        public void AddCustomerDefault(PeachTreeNextGen.PAW_Customer_Default custDefault) {
            try
            {
                // On the first customer-side call after accounts, everything queued so far is sent
                // before the terms requests are built.
                if (isaccount)
                {
                    this.SendAllPendingRq();
                    isaccount = false;
                }
                if (custDefault.totalCount > 0)
                {
                    StandardTermsRq rq = new StandardTermsRq(qbXMLMaxVer);
                    rq.ProcessStandardTerm(custDefault);
                }
            }
            catch (Exception ex)
            {
                Logger.LoggerInstance.LogMessage(String.Format("$$$Exception occurs while pushing customer default exception : {0}", ex.Message), Logger.MsgType.Information);
            }
        }
        public void AddVendorDefault(PeachTreeNextGen.VendorDefault venDefault) {
            try
            {
                // Unlike AddCustomerDefault, there is no flush check here, and an empty category
                // publishes no progress.
                if (venDefault.totalCount > 0)
                {
                    StandardTermsRq rq = new StandardTermsRq(qbXMLMaxVer);
                    rq.ProcessStandardTerm(venDefault);
                }
            }
            catch (Exception ex)
            {
                Logger.LoggerInstance.LogMessage(String.Format("$$$Exception occurs while pushing vendordefault exception : {0}", ex.Message), Logger.MsgType.Information);
            }
        }
        public void AddJobType(PeachTreeNextGen.Job job) {
            try
            {
                // Same flush rule as AddCustomerDefault, so job types are built only after queued
                // account requests have been sent.
                if (isaccount)
                {
                    this.SendAllPendingRq();
                    isaccount = false;
                }
                if (job.totalCount > 0)
                {
                    JobTypeRq rq = new JobTypeRq(qbXMLMaxVer);
                    rq.ProcessJopType(job);
                   
                }
                else
                {
                    PublichNotification.PublishProgressBarMesg(prostrepsPerTans, null, JOB_STATUS.OK, null);//R13
                }
            }
            catch (Exception ex)
            {
                Logger.LoggerInstance.LogMessage(String.Format("$$$Exception occurs while pushing jobtype exception : {0}", ex.Message), Logger.MsgType.Information);
            }
        }
        public void AddCustomer(PAW_Customer pCustomer) {
            try
            {
                 // Same flush rule again; whichever of the three customer-side calls comes first
                 // does the flush.
                 if (isaccount)
                 {
                    this.SendAllPendingRq();
                     isaccount = false;
                 }
                if (pCustomer.totalCount > 0)
                {
                    CustomersRq rq = new CustomersRq(qbXMLMaxVer);
                    rq.ProcessCustomer(pCustomer);
                }
                else
                {
                    PublichNotification.PublishProgressBarMesg(prostrepsPerTans, null, JOB_STATUS.OK, null);//R13
                }
            }
            catch (Exception ex)
            {
                Logger.LoggerInstance.LogMessage(String.Format("$$$Exception occurs while pushing customer exception : {0}", ex.Message), Logger.MsgType.Information);
            }
        }
        public void AddShipMethods(ShipMethod shmethod)
        {
            try
            {
                // An empty category publishes no progress here.
                if (shmethod.totalCount > 0)
                {
                    ShipMethodRq rq = new ShipMethodRq(qbXMLMaxVer);
                    rq.ProcessShipMethod(shmethod);
                }
                                    
            }
            catch (Exception ex)
            {
                Logger.LoggerInstance.LogMessage(String.Format("$$$Exception occurs while pushing shipmethod exception : {0}", ex.Message), Logger.MsgType.Information);
            }
        }
     
        public void AddVendors(Vendor pVendor) {
            try
            {
                if (pVendor.totalCount>0)
                {
                    VendorsRq rq = new VendorsRq(qbXMLMaxVer);
                    rq.ProcessVendorAddRequest(pVendor);
                }
                else
                {
                    PublichNotification.PublishProgressBarMesg(prostrepsPerTans, null, JOB_STATUS.OK, null);//R13
                }
            }
            catch (Exception ex)
            {
                Logger.LoggerInstance.LogMessage(String.Format("$$$Exception occurs while pushing vendors exception : {0}", ex.Message), Logger.MsgType.Information);
            }
        }
        public void AddEmployee(PAW_Employee pEmployee) {
            try
            {
                if (pEmployee.totalCount > 0)
                {
                    EmployeeRq rq = new EmployeeRq(qbXMLMaxVer);
                    rq.ProcessEmployeeAddRequest(pEmployee);
                }
                else
                {
                    PublichNotification.PublishProgressBarMesg(prostrepsPerTans, null, JOB_STATUS.OK, null);//R13
                }
            }
            catch (Exception ex)
            {
                Logger.LoggerInstance.LogMessage(String.Format("$$$Exception occurs while pushing employee exception : {0}", ex.Message), Logger.MsgType.Information);
            }
        }
        public void AddItemDefault(PAW_InventoryItem_Default itemDefault)
        {
            //NOTE:WE ARE NOT EXPORTING ITEMDEFAULT BECAUSE AT THE TIME OF IMPORTING PACKAGE WE ARE GIVING ALL THE SETTINGS FOR DEFAULTITEMNULLMODEL FILE
        }
        public void AddItems(PAW_Item pItem) {
            try
            {
                if (pItem.totalCount > 0)
                {
                    ItemsRq rq = new ItemsRq(qbXMLMaxVer);
                    rq.ProcessItems(pItem);
                }
                else
                {
                    PublichNotification.PublishProgressBarMesg(prostrepsPerTans, null, JOB_STATUS.OK, null);//R13
                }
            }
            catch (Exception ex)
            {
                Logger.LoggerInstance.LogMessage(String.Format("$$$Exception occurs while pushing Item, exception : {0}", ex.Message), Logger.MsgType.Information);
            }
        }
        public void AddItemTaxTypes(ItemTaxInfo pItemtaxInfo) {
            try
            {
                if (pItemtaxInfo.totalCount>0)
                {
                    ItemTaxTypesRq rq = new ItemTaxTypesRq(qbXMLMaxVer);
                    rq.ProcessSalesTaxCodeAddRequest(pItemtaxInfo);
                }
                else
                {
                    PublichNotification.PublishProgressBarMesg(prostrepsPerTans, null, JOB_STATUS.OK, null);//R13
                }
                
            }
            catch (Exception ex)
            {
                Logger.LoggerInstance.LogMessage(String.Format("$$$Exception occurs while pushing ItemtaxIno exception : {0}", ex.Message), Logger.MsgType.Information);
            }
        }

        public void AddSalesTaxCodes(SalesTaxCode pSalesTaxCode)
        {
            try
            {
                // No progress share is published when the category is empty.
                if (pSalesTaxCode.totalCount > 0)
                {
                    SalestaxcodesRq rq = new SalestaxcodesRq(qbXMLMaxVer);
                    rq.ProcessSalesTaxCodes(pSalesTaxCode);
                }
            }
            catch (System.Exception ex)
            {
                Logger.LoggerInstance.LogMessage(String.Format("$$$Exception occurs while pushing SalesTaxCode exception : {0}", ex.Message), Logger.MsgType.Information);
            }
        }
        //GP-1095
        public void AddDataExtAddRq()
        {
            // Nothing is caught here, so exceptions from PushDataExt reach the caller.
            DataExtRq dataExtRq = new DataExtRq(qbXMLMaxVer);
            dataExtRq.PushDataExt();
        }//GP-1095
        public void AddAdjustmentJournal(InvAdj_PAW_Item pInvAdj)
        {
            try
            {
                // The builder runs only for a positive count. AdjustmentJournalRq then reports its
                // own status and progress step.
                if (pInvAdj.totalCount > 0)
                {
                    // A new builder is created for each call, but its request numbering is static,
                    // so the ids continue across these instances.
                    AdjustmentJournalRq rq = new AdjustmentJournalRq(qbXMLMaxVer);
                    rq.ProcessAdjustmentJournalAddRequest(pInvAdj);
                }
                else
                {
                    PublichNotification.PublishProgressBarMesg(prostrepsPerTans, null, JOB_STATUS.OK, null);//R13
                }
            }
            catch (System.Exception ex)
            {
                Logger.LoggerInstance.LogMessage(String.Format("$$$Exception occurs while pushing AdjustmentJournal, exception : {0}", ex.Message), Logger.MsgType.Information);
            }
        }
        public void AddAssembliesJournal() {
        // not supporting no task need
        }
        public void AddPayrollJournal(PayrollInfo pPayroll) {
            try
            {
                if (pPayroll.totalCount > 0)
                {
                    PayrollJournalRq rq = new PayrollJournalRq(qbXMLMaxVer);
                    rq.ProcessPayrollJournalRequest(pPayroll);
                }
                else
                {
                    PublichNotification.PublishProgressBarMesg(prostrepsPerTans, null, JOB_STATUS.OK, null);//R13
                }
            }
            catch (Exception ex)
            {
                Logger.LoggerInstance.LogMessage(String.Format("$$$Exception occurs while pushing PayrollJournal, exception : {0}", ex.Message), Logger.MsgType.Information);
            }
        }

        public void AddSalesJournal(PeachTreeNextGen.SalesJournal pSalesJournal) {
            try
            {
                if (pSalesJournal.totalCount > 0)
                {
                    SalesJournalRq rq = new SalesJournalRq(qbXMLMaxVer);
                    rq.ProcessSalesJournalRquest(pSalesJournal);
                    
                }
                else
                {
                    PublichNotification.PublishProgressBarMesg(prostrepsPerTans, null, JOB_STATUS.OK, null);//R13
                }
                
            }
            catch (System.Exception ex)
            {
                Logger.LoggerInstance.LogMessage(String.Format("$$$Exception occurs while pushing SalesJournal exception : {0}", ex.Message), Logger.MsgType.Information);
            }
        }
        public void AddSalesOrders(PeachTreeNextGen.SalesOrder pSalesOrder) {
            try
            {
                if (pSalesOrder.totalCount > 0)
                {
                    SalesOrderRq rq = new SalesOrderRq(qbXMLMaxVer);
                    rq.ProcessSalesOrderAddRequest(pSalesOrder);
                }
                else
                {
                    PublichNotification.PublishProgressBarMesg(prostrepsPerTans, null, JOB_STATUS.OK, null);//R13
                }
            }
            catch (Exception ex)
            {
                Logger.LoggerInstance.LogMessage(String.Format("$$$Exception occurs while pushing SalesOrder exception : {0}", ex.Message), Logger.MsgType.Information);
            }
        }
        public void AddSalesReceipts(ReceiptInfo pReceipt) {
            try
            {
                // Called once per receipt, with no count check. Each call adds four shares divided
                // by the total transaction count. After totalnumTransaction calls spread over
                // receipts, purchase orders, purchases and checks, the bar has moved 4 × 5.56 ≈
                // 22.2. With 200 transactions each call adds about 0.111.
                ReceiptsRq rq = new ReceiptsRq(qbXMLMaxVer);
                rq.ProcessReceipts(pReceipt);
                transCount++;
                if (totalnumTransaction > 0)
                {
                    PublichNotification.PublishProgressBarMesg((((prostrepsPerTans * 4)) / totalnumTransaction), null, JOB_STATUS.OK, null);

                }

            }
            catch (Exception ex)
            {
                Logger.LoggerInstance.LogMessage(String.Format("$$$Exception occurs while pushing Receipts, exception : {0}", ex.Message), Logger.MsgType.Information);
            }
        }
        public void AddPurchaseOrders(PeachTreeNextGen.PurchaseOrder pPurorder) {
            try
            {
                // Same per-transaction progress rule as AddSalesReceipts; it shares the same
                // denominator and counter.
                PurchaseOrderRq rq = new PurchaseOrderRq(qbXMLMaxVer);
                rq.ProcessPurcahseOrderAddRequest(pPurorder);
                transCount++;
                if (totalnumTransaction > 0)
                {
                    PublichNotification.PublishProgressBarMesg((((prostrepsPerTans * 4)) / totalnumTransaction), null, JOB_STATUS.OK, null);

                }
                
            }
            catch (Exception ex)
            {
                Logger.LoggerInstance.LogMessage(String.Format("$$$Exception occurs while pushing PurchaseOrder, exception : {0}", ex.Message), Logger.MsgType.Information);
            }
        }
        public void AddPurchaseJournal(Purchase pPurchase) {
            try
            {
                // Same per-transaction progress rule as AddSalesReceipts.
                PurchaseJournalRq rq = new PurchaseJournalRq(qbXMLMaxVer);
                rq.ProcessPurchaseJournal(pPurchase);
                transCount++;
                if (totalnumTransaction > 0)
                {
                    PublichNotification.PublishProgressBarMesg((((prostrepsPerTans * 4)) / totalnumTransaction), null, JOB_STATUS.OK, null);

                }
               
            }
            catch (Exception ex)
            {
                Logger.LoggerInstance.LogMessage(String.Format("$$$Exception occurs while pushing PurchaseJournal exception : {0}", ex.Message), Logger.MsgType.Information);
            }
        }
        public void AddChecks(PAW_Payment pPayment) {
            try
            {
                // Same per-transaction progress rule as AddSalesReceipts; this is the last of the
                // four callers that share it.
                QBDTNextGen.Peachtree.Checks rq = new QBDTNextGen.Peachtree.Checks(qbXMLMaxVer);
                rq.ProcessChecks(pPayment);
                transCount++;
                if (totalnumTransaction > 0)
                {
                    PublichNotification.PublishProgressBarMesg((((prostrepsPerTans * 4)) / totalnumTransaction), null, JOB_STATUS.OK, null);

                }
            }
            catch (Exception ex)
            {
                Logger.LoggerInstance.LogMessage(String.Format("$$$Exception occurs while pushing checks, exception : {0}", ex.Message), Logger.MsgType.Information);
            }
        }
        public void AddGeneralJournal(GLJournalEntry pGJEntry) {
            try
            {
                // The builder runs only for a positive count; an empty category gets its full
                // share instead.
                if (pGJEntry.totalCount > 0)
                {
                    GeneralJournalRq rq = new GeneralJournalRq(qbXMLMaxVer);
                    rq.ProcessGeneralJournalAddRequestMsg(pGJEntry);
                }
                else
                {
                    PublichNotification.PublishProgressBarMesg(prostrepsPerTans, null, JOB_STATUS.OK, null);//R13
                }
            }
            catch (Exception ex)
            {
                Logger.LoggerInstance.LogMessage(String.Format("$$$Exception occurs while pushing jobtype exception : {0}", ex.Message), Logger.MsgType.Information);
            }
        }

        public void AddPendingTransactios()
        {
            // Deferred work runs in a fixed order: receive payments, bill payment checks, sales
            // journals, then void invoices and void credit memos. Nothing is caught, so a failure
            // stops the remaining steps and reaches the caller.
            ReceivePaymentRq rq = new ReceivePaymentRq(qbXMLMaxVer);
            rq.ProcessPendingReceivePayment();
            BillPaymentCheckRq bcrq = new BillPaymentCheckRq(qbXMLMaxVer);
            bcrq.ProcessPendingBillPayment();
            SalesJournalRq sjrq = new SalesJournalRq(qbXMLMaxVer);
            sjrq.ProcessPendingSalesJournal();
            InvoiceRq.processPendingVoidInvoice();
            CreditMemoRq.ProcessPendingVoidCreditmemo();
        }
        public void PushInavtiveAccounts()
        {
            // Publishes the validation message with a -1 step before the four pushes.
            PublichNotification.PublishProgressBarMesg(-1, "Validating FenriVex Desktop accounts...", JOB_STATUS.OK, null);
            // Each push has its own try/catch, so a failure in one still lets the following pushes
            // run.
            this.PushInativeChartAccount();
            this.PushInativeVendor();
            this.PushInactiveCustomer();
            this.PushIactiveEmployee();
        }

        void PushInativeChartAccount()
        {
            try
            {
                // Each of these pushes creates its own builder with the version set by the
                // constructor and runs that builder's inactive-record pass.
                AccountsRq rq = new AccountsRq(qbXMLMaxVer);
                rq.ValidateAndProcessInactiveAccounts();
            }
            catch (Exception ex)
            {
                Logger.LoggerInstance.LogMessage(String.Format("$$$Exception occurs while pushing Inactive Accounts exception : {0}", ex.Message), Logger.MsgType.Information);
            }
        }
        void PushInativeVendor()
        {
            try
            {
                VendorsRq rq = new VendorsRq(qbXMLMaxVer);
                rq.ProcessInactiveVendors();
            }
            catch (Exception ex)
            {
                Logger.LoggerInstance.LogMessage(String.Format("$$$Exception occurs while pushing Inactive vendords exception : {0}", ex.Message), Logger.MsgType.Information);
            }
        }
        void PushInactiveCustomer()
        {
            try
            {
                CustomersRq rq = new CustomersRq(qbXMLMaxVer);
                rq.ProcessInactiveAccounts();
            }
            catch (System.Exception ex)
            {
                Logger.LoggerInstance.LogMessage(String.Format("$$$Exception occurs while pushing Inactive Customer exception : {0}", ex.Message), Logger.MsgType.Information);
            }
        }
        void PushIactiveEmployee()
        {
            try
            {
                EmployeeRq rq = new EmployeeRq(qbXMLMaxVer);
                rq.ProcessInactiveAccounts();
            }
            catch (System.Exception ex)
            {
                Logger.LoggerInstance.LogMessage(String.Format("$$$Exception occurs while pushing Inactive employee, exception : {0}", ex.Message), Logger.MsgType.Information);
            }
        }
        public void SaveGeneral_GL(GeneralGL gl)
        {
            // Delegates to the static AccountsRq store; nothing is caught here.
            AccountsRq.SaveGeneral_Gl(gl);
        }
        public void SetTransactionStartDate(TransactionStartDate tStartdate)
        {
            // DateTime.Parse uses the current culture and throws on text it cannot read. With no
            // catch here, the exception reaches the caller. The result is kept in a static field
            // of AccountsRq for later requests.
            AccountsRq.transactionStartDate = DateTime.Parse(tStartdate.startDate);
        }


        
    }
   
}
