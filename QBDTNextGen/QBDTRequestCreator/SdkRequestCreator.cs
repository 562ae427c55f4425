/*
 * Collects typed request objects into one qbXML message and renders that message as an XML string.
 * A caller passes a list or a single object of a request type. AddDataToRequestQueue picks a
 * handler by the element type's simple name, trying ListElements first and then Transactions, and
 * throws InvalidCastException when neither recognises the name. Each handler gets the message
 * object from the wrapped QBDTXMLRequest, creates the matching qbMsgRq list if it is still null,
 * and appends the items. Items build up across calls on one instance until GetRquestAsString asks
 * the wrapped request for its XML. The static GetXMLRequest overloads run that whole sequence on a
 * fresh instance.
 */
using System;
using System.Collections.Generic;
using QBDTNextGen.schema;

namespace QBDTNextGen.QBDTRequestCreator
{
    /// <summary>
    /// Instances keep state between calls. Each AddDataToRequestQueue call appends to what earlier
    /// calls added and never replaces it, so one instance builds one growing message.
    /// </summary>
    public class SdkRequestCreator
    {
        /// <summary>
        /// The wrapped request is created once per constructor call with the chosen qbxml version.
        /// Every handler below reads and extends the message object it hands out, and
        /// GetRquestAsString and GetQBXMLRequestObj read from it.
        /// </summary>
        private QBDTXMLRequest dtRequest;

        /// <summary>
        /// Chains to the version constructor with the fixed string "2.0". Use the string overload
        /// to target any other version.
        /// </summary>
        public SdkRequestCreator() : this("2.0")
        {
        }

        /// <summary>
        /// will take qbxml version and convert in qbxml of that version
        /// </summary>
        public SdkRequestCreator(string xmlversion)
        {
            // The version string is passed on unchecked, so no validation of a null or unknown
            // version happens in this class.
            dtRequest = new QBDTXMLRequest(xmlversion);
        }

        /// <summary>
        /// Renders through the wrapped request. Call it after all AddDataToRequestQueue calls,
        /// because items added later are not part of a string already returned.
        /// </summary>
        public string GetRquestAsString()
        {
            return dtRequest.GetQBDTXML();
        }

        /// <summary>
        /// Returns the message object from the wrapped request. Each handler below makes this same
        /// call before it appends its items.
        /// </summary>
        public schema.QBXML GetQBXMLRequestObj()
        {
            return dtRequest.GetqbxmlObj();
        }

        /// <summary>
        /// Delegates to the wrapped request. The field dtRequest is not replaced, so handlers keep
        /// writing through the same wrapper afterwards.
        /// </summary>
        public void NewRquest()
        {
            dtRequest.CreateNewRequest();
        }

        /// <summary>
        /// Adds any type of data to SDK request for processing. It commits data as a list.
        /// </summary>
        /// <param name="pRequestList">List of objects of any type</param>
        public void AddDataToRequestQueue<T>(List<T> pRequestList)
        {
            // A null list is ignored without any error, unlike a list whose element type is
            // unrecognised, which throws below.
            if (pRequestList == null) return;
            // ListElements returns false only when the type name matches none of its cases. The
            // two switches share no type names, so the order of these two calls never changes
            // which handler runs.
            if (ListElements(pRequestList)) return;
            if (Transactions(pRequestList)) return;
            // Reached only when both switches fell through to default. ToString on a List<T> gives
            // the list's type name. For example, a List<string> has the simple name String, which
            // matches no case, so the message names
            // System.Collections.Generic.List`1[System.String].
            throw new InvalidCastException(string.Format("InvalidCastException error : Failed add {0} request to SDK Request\n",
                                                   pRequestList.ToString()));
        }

        /// <summary>
        /// Converts list of pRequestList to XML as string for processing
        /// </summary>
        /// <typeparam name="T">Takes any type</typeparam>
        /// <param name="sdkXmlVersion">Target qbxml version</param>
        /// <param name="pRequestList">list type of any type(all supported types)</param>
        /// <returns>XML as string</returns>
        public static string GetXMLRequest<T>(string sdkXmlVersion, List<T> pRequestList)
        {
            // Null stays the result unless the list has at least one item.
            string mXmlString = null;
            // Null or empty input returns null rather than an empty message, and no creator is
            // built, so callers must handle a null result.
            if (pRequestList != null && pRequestList.Count > 0)
            {
                // A new instance per call keeps items held by other creators out of this XML.
                SdkRequestCreator request = new SdkRequestCreator(sdkXmlVersion);
                request.AddDataToRequestQueue(pRequestList);
                mXmlString = request.GetRquestAsString();
            }
            return mXmlString;
        }

        /// <summary>
        /// This is the single-object overload. When the argument is a List&lt;X&gt;, C# overload
        /// resolution prefers the List&lt;T&gt; overload above as more specific, so this one
        /// receives plain request objects.
        /// </summary>
        public static string GetXMLRequest<T>(string sdkXmlVersion, T pRequestList)
        {
            string mXmlString = null;
            // For a value-type T this check is always true. For a reference type, a null argument
            // returns null without building anything.
            if (pRequestList != null)
            {
                SdkRequestCreator request = new SdkRequestCreator(sdkXmlVersion);
                // Resolves to the single-item AddDataToRequestQueue, which wraps the object in a
                // one-element list before dispatch.
                request.AddDataToRequestQueue(pRequestList);
                mXmlString = request.GetRquestAsString();
            }
            return mXmlString;
        }

        /// <summary>
        /// Wraps one object so it takes the same dispatch path as a list. The dispatch uses
        /// typeof(T), the compile-time type, not the runtime type. An InvoiceAddRq passed through a
        /// variable typed object therefore has T = Object, which matches no case and throws. A null
        /// reference-type argument becomes a one-element list containing null, which passes the
        /// list overload's null check.
        /// </summary>
        public void AddDataToRequestQueue<T>(T pRequest)
        {
            List<T> typedList = new List<T>();
            typedList.Add(pRequest);
            AddDataToRequestQueue(typedList);
        }

        /// <summary>
        /// Dispatches transaction, query, void and delete requests. It returns whether the element
        /// type name matched one of its cases.
        /// </summary>
        private bool Transactions<T>(List<T> pRequestList)
        {
            // The flag starts true, and only the default branch sets it to false.
            bool pOrSoIsInvoked = true;
            
            try
            {
                // Switching on Name compares the simple type name only, without the namespace or
                // any generic arguments.
                switch (typeof(T).Name)
                {
                    case ("GeneralDetailReportQueryRq"):
                        // Convert.ChangeType returns its argument unchanged when the argument
                        // already is an instance of the target type. That holds here because T is
                        // the matched type, so the cast yields the caller's own list object, not a
                        // copy.
                        List<GeneralDetailReportQueryRq> glist = (List<GeneralDetailReportQueryRq>)Convert.ChangeType(pRequestList, typeof(List<GeneralDetailReportQueryRq>));
                        GeneralDetailReportQueryRequest(glist);
                        break;
                    case ("JournalEntryAddRq"):
                        List<JournalEntryAddRq> jlist = (List<JournalEntryAddRq>)Convert.ChangeType(pRequestList, typeof(List<JournalEntryAddRq>));
                        JournalEntryAddRequest(jlist);
                        break;
                    case ("CreditMemoAddRq"):
                        List<CreditMemoAddRq> clist = (List<CreditMemoAddRq>)Convert.ChangeType(pRequestList, typeof(List<CreditMemoAddRq>));
                        CreditMemoAddRequest(clist);
                        break;
                    case ("EstimateAddRq"):
                        List<EstimateAddRq> elist = (List<EstimateAddRq>)Convert.ChangeType(pRequestList, typeof(List<EstimateAddRq>));
                        EstimateAddRequest(elist);
                        break;
                    case ("InvoiceAddRq"):
                        List<InvoiceAddRq> tlist = (List<InvoiceAddRq>)Convert.ChangeType(pRequestList, typeof(List<InvoiceAddRq>));
                        InvoiceAddRequest(tlist);
                        break;
                    case ("InvoiceQueryRq"):
                        List<InvoiceQueryRq> inList = (List<InvoiceQueryRq>)Convert.ChangeType(pRequestList, typeof(List<InvoiceQueryRq>));
                        // InvoiceQueryRq has no private handler. The same lazy-create-then-append
                        // steps run inline and write into invoiceQueryRq.
                        var objQbxml = dtRequest.GetqbxmlObj();
                        if (objQbxml.qbMsgRq.invoiceQueryRq == null)
                            objQbxml.qbMsgRq.invoiceQueryRq = new List<InvoiceQueryRq>();
                        objQbxml.qbMsgRq.invoiceQueryRq.AddRange(inList);
                        break;
                    case ("SalesOrderAddRq"):
                        List<SalesOrderAddRq> solist = (List<SalesOrderAddRq>)Convert.ChangeType(pRequestList, typeof(List<SalesOrderAddRq>));
                        SalesOrderAddRequest(solist);
                        break;
                    case ("SalesReceiptAddRq"):
                        List<SalesReceiptAddRq> slist = (List<SalesReceiptAddRq>)Convert.ChangeType(pRequestList, typeof(List<SalesReceiptAddRq>));
                        SalesReceiptAddRequest(slist);
                        break;
                    case ("ReceivePaymentAddRq"):
                        List<ReceivePaymentAddRq> rplist = (List<ReceivePaymentAddRq>)Convert.ChangeType(pRequestList, typeof(List<ReceivePaymentAddRq>));
                        ReceivePaymentAddRequest(rplist);
                        break;
                    case ("ReceivePaymentModRq"):
                        List<ReceivePaymentModRq> rpmodlist = (List<ReceivePaymentModRq>)Convert.ChangeType(pRequestList, typeof(List<ReceivePaymentModRq>));
                        ReceivePaymentModRequest(rpmodlist);
                        break;
                    case ("PurchaseOrderAddRq"):
                        List<PurchaseOrderAddRq> polist = (List<PurchaseOrderAddRq>)Convert.ChangeType(pRequestList, typeof(List<PurchaseOrderAddRq>));
                        PurchaseOrderAddRequest(polist);
                        break;
                    case ("VendorCreditAddRq"):
                        List<VendorCreditAddRq> vclist = (List<VendorCreditAddRq>)Convert.ChangeType(pRequestList, typeof(List<VendorCreditAddRq>));
                        VendorCreditAddRequest(vclist);
                        break;
                    case ("BillAddRq"):
                        List<BillAddRq> balist = (List<BillAddRq>)Convert.ChangeType(pRequestList, typeof(List<BillAddRq>));
                        BillAddRequest(balist);
                        break;
                    case ("DepositAddRq"):
                        List<DepositAddRq> dalist = (List<DepositAddRq>)Convert.ChangeType(pRequestList, typeof(List<DepositAddRq>));
                        DepositAddRequest(dalist);
                        break;
                    case ("CheckAddRq"):
                        List<CheckAddRq> chklist = (List<CheckAddRq>)Convert.ChangeType(pRequestList, typeof(List<CheckAddRq>));
                        CheckAddRequest(chklist);
                        break;
                    case ("BillPaymentCheckAddRq"):
                        List<BillPaymentCheckAddRq> bilPaychklist = (List<BillPaymentCheckAddRq>)Convert.ChangeType(pRequestList, typeof(List<BillPaymentCheckAddRq>));
                        BillPaymentCheckAddRequest(bilPaychklist);
                        break;
                    // Void requests go to the handler named TxnVoidAddRq, and delete requests in
                    // the next case go to TxnDelAddRq.
                    case ("TxnVoidRq"):
                        List<TxnVoidRq> txnVoidlist = (List<TxnVoidRq>)Convert.ChangeType((pRequestList), typeof(List<TxnVoidRq>));
                        TxnVoidAddRq(txnVoidlist);
                        break;
                    case ("TxnDelRq"):
                        List<TxnDelRq> txnDellist = (List<TxnDelRq>)Convert.ChangeType((pRequestList), typeof(List<TxnDelRq>));
                        TxnDelAddRq(txnDellist);
                        break;
                    default:
                        // An unrecognised name returns false. ListElements has already declined by
                        // this point, so AddDataToRequestQueue then throws.
                        pOrSoIsInvoked = false;
                        break;
                }
            }
            catch (InvalidCastException)
            { }
            return pOrSoIsInvoked;
        }

        /// <summary>
        /// Dispatches account, terms, data extension, customer, job type, ship method, payment
        /// method, vendor, employee, sales rep, tax and item requests. It uses the same scheme as
        /// Transactions and returns false only from the default branch.
        /// </summary>
        private bool ListElements<T>(List<T> pRequestList)
        {
            bool pListElementsIsInvoked = true;

            try
            {
                // Matching uses exact strings, so ItemInventoryAssemblyAddRq and
                // ItemInventoryAddRq stay apart even though the names begin alike.
                switch (typeof(T).Name)
                {
                    case ("AccountAddRq"):
                        List<AccountAddRq> alist = (List<AccountAddRq>)Convert.ChangeType(pRequestList, typeof(List<AccountAddRq>));
                        AccountAddRequest(alist);
                        break;
                    case ("AccountQueryRq"):
                        List<AccountQueryRq> listAccQueryRq = (List<AccountQueryRq>)Convert.ChangeType(pRequestList, typeof(List<AccountQueryRq>));
                        AccountQueryRequest(listAccQueryRq);
                        break;
                    case ("AccountModRq"):
                        List<AccountModRq> listAccModRq = (List<AccountModRq>)Convert.ChangeType(pRequestList, typeof(List<AccountModRq>));
                        AccountModRequest(listAccModRq);
                        break;
                    case ("StandardTermsAddRq"):
                        List<StandardTermsAddRq> stlist = (List<StandardTermsAddRq>)Convert.ChangeType(pRequestList, typeof(List<StandardTermsAddRq>));
                        StandardTermsAddRequest(stlist);
                        break;
                    case ("DataExtDefAddRq"):
                        List<DataExtDefAddRq> dlist = (List<DataExtDefAddRq>)Convert.ChangeType(pRequestList, typeof(List<DataExtDefAddRq>));
                        DataExtDefAddRequest(dlist);
                        break;
                    case ("CustomerTypeAddRq"):
                        List<CustomerTypeAddRq> listCustAddRq = (List<CustomerTypeAddRq>)Convert.ChangeType(pRequestList, typeof(List<CustomerTypeAddRq>));
                        CustomerTypeAddRequest(listCustAddRq);
                        break;
                    case ("CustomerAddRq"):
                        List<CustomerAddRq> listCustAddRqa = (List<CustomerAddRq>)Convert.ChangeType(pRequestList, typeof(List<CustomerAddRq>));
                        CustomerAddRequest(listCustAddRqa);
                        break;
                    case ("CustomerModRq"):
                        List<CustomerModRq> listCustModRq = (List<CustomerModRq>)Convert.ChangeType(pRequestList, typeof(List<CustomerModRq>));
                        CustomerModRequest(listCustModRq);
                        break;
                    case ("DataExtAddRq"):
                        List<DataExtAddRq> dextlist = (List<DataExtAddRq>)Convert.ChangeType(pRequestList, typeof(List<DataExtAddRq>));
                        DataExtAddRequest(dextlist);
                        break;
                    case ("JobTypeAddRq"):
                        List<JobTypeAddRq> jobTypeList = (List<JobTypeAddRq>)Convert.ChangeType(pRequestList, typeof(List<JobTypeAddRq>));
                        JobTypeAddRequest(jobTypeList);
                        break;
                    // The case label, the cast and the handler all use the name ShipMethoAdddRq as
                    // it stands. The handler method shares that name with the type, and C#
                    // resolves this call to the method because the name is used in invocation
                    // position.
                    case ("ShipMethoAdddRq"):
                        List<ShipMethoAdddRq> shipMetList = (List<ShipMethoAdddRq>)Convert.ChangeType(pRequestList, typeof(List<ShipMethoAdddRq>));
                        ShipMethoAdddRq(shipMetList);
                        break;
                    case ("PaymentMethodAddRq"):
                        List<PaymentMethodAddRq> payMethodList = (List<PaymentMethodAddRq>)Convert.ChangeType(pRequestList, typeof(List<PaymentMethodAddRq>));
                        PaymentMethodAddRequest(payMethodList);
                        break;
                    case ("VendorTypeAddRq"):
                        List<VendorTypeAddRq> venTypeList = (List<VendorTypeAddRq>)Convert.ChangeType(pRequestList, typeof(List<VendorTypeAddRq>));
                        VendorTypeAddRequest(venTypeList);
                        break;
                    case ("VendorAddRq"):
                        List<VendorAddRq> venList = (List<VendorAddRq>)Convert.ChangeType(pRequestList, typeof(List<VendorAddRq>));
                        VendorAddRequest(venList);
                        break;
                    case ("VendorModRq"):
                        List<VendorModRq> venModList = (List<VendorModRq>)Convert.ChangeType(pRequestList, typeof(List<VendorModRq>));
                        VendorModRequest(venModList);
                        break;
                    case ("EmployeeAddRq"):
                        List<EmployeeAddRq> empAdd = (List<EmployeeAddRq>)Convert.ChangeType(pRequestList, typeof(List<EmployeeAddRq>));
                        EmployeeAddRequest(empAdd);
                        break;
                    case ("EmployeeModRq"):
                        List<EmployeeModRq> empMod = (List<EmployeeModRq>)Convert.ChangeType(pRequestList, typeof(List<EmployeeModRq>));
                        EmployeeModRequest(empMod);
                        break;
                    case ("SalesRepAddRq"):
                        List<SalesRepAddRq> SalesRepAdd = (List<SalesRepAddRq>)Convert.ChangeType(pRequestList, typeof(List<SalesRepAddRq>));
                        SalesRepAddRequest(SalesRepAdd);
                        break;
                    case ("SalesTaxCodeAddRq"):
                        List<SalesTaxCodeAddRq> salesTaxCode = (List<SalesTaxCodeAddRq>)Convert.ChangeType(pRequestList, typeof(List<SalesTaxCodeAddRq>));
                        SalesTaxCodeAddRequest(salesTaxCode);
                        break;
                    case ("ItemNonInventoryAddRq"):
                        List<ItemNonInventoryAddRq> nonInventoryItem = (List<ItemNonInventoryAddRq>)Convert.ChangeType(pRequestList, typeof(List<ItemNonInventoryAddRq>));
                        ItemNonInventoryAddRequest(nonInventoryItem);
                        break;
                    case ("ItemOtherChargeAddRq"):
                        List<ItemOtherChargeAddRq> otherCharge = (List<ItemOtherChargeAddRq>)Convert.ChangeType(pRequestList, typeof(List<ItemOtherChargeAddRq>));
                        ItemOtherChargeAddRequest(otherCharge);
                        break;
                    // This case must stay separate from ItemInventoryAddRq below. The two types
                    // fill different lists, itemInvAssAddrq and itemInvAddrq.
                    case ("ItemInventoryAssemblyAddRq"):
                        List<ItemInventoryAssemblyAddRq> inventoryAsmItemRq = (List<ItemInventoryAssemblyAddRq>)Convert.ChangeType(pRequestList, typeof(List<ItemInventoryAssemblyAddRq>));
                        ItemInventoryAssemblyAddRequest(inventoryAsmItemRq);
                        break;
                    case ("ItemInventoryAddRq"):
                        List<ItemInventoryAddRq> inventoryItem = (List<ItemInventoryAddRq>)Convert.ChangeType((pRequestList), typeof(List<ItemInventoryAddRq>));
                        ItemInventoryAddRequest(inventoryItem);
                        break;
                    case ("ItemServiceAddRq"):
                        List<ItemServiceAddRq> service = (List<ItemServiceAddRq>)Convert.ChangeType((pRequestList), typeof(List<ItemServiceAddRq>));
                        ItemServiceAddRequest(service);
                        break;
                    case ("ItemSalesTaxAddRq"):
                        List<ItemSalesTaxAddRq> salesTax = (List<ItemSalesTaxAddRq>)Convert.ChangeType((pRequestList), typeof(List<ItemSalesTaxAddRq>));
                        ItemSalesTaxAddRequest(salesTax);
                        break;
                    case ("ItemSalesTaxGroupAddRq"):
                        List<ItemSalesTaxGroupAddRq> SalesTaxGroup = (List<ItemSalesTaxGroupAddRq>)Convert.ChangeType((pRequestList), typeof(List<ItemSalesTaxGroupAddRq>));
                        ItemSalesTaxGroupAddRequest(SalesTaxGroup);
                        break;
                    case ("InventoryAdjustmentAddRq"):
                        List<InventoryAdjustmentAddRq> inventoryAdj = (List<InventoryAdjustmentAddRq>)Convert.ChangeType((pRequestList), typeof(List<InventoryAdjustmentAddRq>));
                        InventoryAdjustmentAddRequest(inventoryAdj);
                        break;
                    case ("ItemSubtotalAddRq"):
                        List<ItemSubtotalAddRq> itemSubtotalAdd = (List<ItemSubtotalAddRq>)Convert.ChangeType((pRequestList), typeof(List<ItemSubtotalAddRq>));
                        ItemSubtotalAddRequest(itemSubtotalAdd);
                        break;
                    default:
                        // Returning false hands the list on to Transactions.
                        pListElementsIsInvoked = false;
                        break;
                }
            }
            catch (InvalidCastException)
            {

            }
            return pListElementsIsInvoked;
        }

        /// <summary>
        /// This will generate request list for Types of Account
        /// </summary>
        /// <param name="alist"></param>
        private void AccountAddRequest(List<AccountAddRq> alist)
        {
            // Every handler below follows the same pattern: fetch the message object, create the
            // target list on first use, then AddRange. Without the null check, AddRange on a list
            // that was never created would throw NullReferenceException. An empty input list still
            // creates the target list, so that type ends up with an empty list rather than null.
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.accreq == null)
                objQbxml.qbMsgRq.accreq = new List<AccountAddRq>();
            // AddRange copies element references into the message list. Later changes to the
            // caller's request objects show through the message, but items the caller adds to its
            // own list afterwards do not.
            objQbxml.qbMsgRq.accreq.AddRange(alist);
        }

        private void AccountQueryRequest(List<AccountQueryRq> alist)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.accQuery == null)
                objQbxml.qbMsgRq.accQuery = new List<AccountQueryRq>();
            // Query requests for accounts go to accQuery, separate from add requests in accreq and
            // modify requests in accModReq.
            objQbxml.qbMsgRq.accQuery.AddRange(alist);
        }

        private void AccountModRequest(List<AccountModRq> alist)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.accModReq == null)
                objQbxml.qbMsgRq.accModReq = new List<AccountModRq>();
            // Repeated calls accumulate. For example, two calls with 2 and then 3 AccountModRq
            // items leave accModReq holding 5 items in call order.
            objQbxml.qbMsgRq.accModReq.AddRange(alist);
        }

        private void StandardTermsAddRequest(List<StandardTermsAddRq> stlist)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.stTermrq == null)
                objQbxml.qbMsgRq.stTermrq = new List<StandardTermsAddRq>();
            objQbxml.qbMsgRq.stTermrq.AddRange(stlist);
        }

        private void DataExtDefAddRequest(List<DataExtDefAddRq> dlist)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.dExtDefAddrq == null)
                objQbxml.qbMsgRq.dExtDefAddrq = new List<DataExtDefAddRq>();
            // Definition requests go to dExtDefAddrq, kept apart from DataExtAddRq items, which
            // DataExtAddRequest puts in dataExtAddRq.
            objQbxml.qbMsgRq.dExtDefAddrq.AddRange(dlist);
        }

        private void CustomerTypeAddRequest(List<CustomerTypeAddRq> clist)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.custTypeAddRq == null)
                objQbxml.qbMsgRq.custTypeAddRq = new List<CustomerTypeAddRq>();
            // CustomerTypeAddRq items fill custTypeAddRq, a different list from custAddRq, which
            // CustomerAddRequest fills.
            objQbxml.qbMsgRq.custTypeAddRq.AddRange(clist);
        }

        private void CustomerAddRequest(List<CustomerAddRq> clist)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.custAddRq == null)
                objQbxml.qbMsgRq.custAddRq = new List<CustomerAddRq>();
            objQbxml.qbMsgRq.custAddRq.AddRange(clist);
        }

        private void CustomerModRequest(List<CustomerModRq> clist)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.custModrq == null)
                objQbxml.qbMsgRq.custModrq = new List<CustomerModRq>();
            // Customer modify requests use custModrq, distinct from custAddRq for adds.
            objQbxml.qbMsgRq.custModrq.AddRange(clist);
        }

        private void DataExtAddRequest(List<DataExtAddRq> list)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.dataExtAddRq == null)
                objQbxml.qbMsgRq.dataExtAddRq = new List<DataExtAddRq>();
            objQbxml.qbMsgRq.dataExtAddRq.AddRange(list);
        }

        private void JobTypeAddRequest(List<JobTypeAddRq> list)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.jobTyperq == null)
                objQbxml.qbMsgRq.jobTyperq = new List<JobTypeAddRq>();
            objQbxml.qbMsgRq.jobTyperq.AddRange(list);
        }

        /// <summary>
        /// In the line that creates the list, ShipMethoAdddRq sits in a type argument position, so
        /// it names the request type, not this method.
        /// </summary>
        private void ShipMethoAdddRq(List<ShipMethoAdddRq> list)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.shipMetAddRq == null)
                objQbxml.qbMsgRq.shipMetAddRq = new List<ShipMethoAdddRq>();
            objQbxml.qbMsgRq.shipMetAddRq.AddRange(list);
        }

        private void PaymentMethodAddRequest(List<PaymentMethodAddRq> list)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.paymentMethodAddRq == null)
                objQbxml.qbMsgRq.paymentMethodAddRq = new List<PaymentMethodAddRq>();
            objQbxml.qbMsgRq.paymentMethodAddRq.AddRange(list);
        }

        private void VendorTypeAddRequest(List<VendorTypeAddRq> list)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            // Vendor type adds fill venTypeAddrq, while vendor adds and modifies use venAddrq and
            // venModrq below.
            if (objQbxml.qbMsgRq.venTypeAddrq == null)
                objQbxml.qbMsgRq.venTypeAddrq = new List<VendorTypeAddRq>();
            objQbxml.qbMsgRq.venTypeAddrq.AddRange(list);
        }

        private void VendorAddRequest(List<VendorAddRq> list)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.venAddrq == null)
                objQbxml.qbMsgRq.venAddrq = new List<VendorAddRq>();
            objQbxml.qbMsgRq.venAddrq.AddRange(list);
        }

        private void VendorModRequest(List<VendorModRq> list)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.venModrq == null)
                objQbxml.qbMsgRq.venModrq = new List<VendorModRq>();
            objQbxml.qbMsgRq.venModrq.AddRange(list);
        }

        private void EmployeeAddRequest(List<EmployeeAddRq> list)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.empAddrq == null)
                objQbxml.qbMsgRq.empAddrq = new List<EmployeeAddRq>();
            objQbxml.qbMsgRq.empAddrq.AddRange(list);
        }

        private void EmployeeModRequest(List<EmployeeModRq> list)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.empModrq == null)
                objQbxml.qbMsgRq.empModrq = new List<EmployeeModRq>();
            // Employee modify requests go to empModrq, separate from adds in empAddrq.
            objQbxml.qbMsgRq.empModrq.AddRange(list);
        }

        private void SalesRepAddRequest(List<SalesRepAddRq> list)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.salesRepAddrq == null)
                objQbxml.qbMsgRq.salesRepAddrq = new List<SalesRepAddRq>();
            objQbxml.qbMsgRq.salesRepAddrq.AddRange(list);
        }

        private void SalesTaxCodeAddRequest(List<SalesTaxCodeAddRq> list)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.salTaxCodeAddrq == null)
                objQbxml.qbMsgRq.salTaxCodeAddrq = new List<SalesTaxCodeAddRq>();
            // Tax codes go to salTaxCodeAddrq. Sales-tax items and tax groups use
            // itemSalesTaxAddrq and itemSalTaxGroupAddrq.
            objQbxml.qbMsgRq.salTaxCodeAddrq.AddRange(list);
        }

        private void ItemNonInventoryAddRequest(List<ItemNonInventoryAddRq> list)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.itemNonInvAddrq == null)
                objQbxml.qbMsgRq.itemNonInvAddrq = new List<ItemNonInventoryAddRq>();
            objQbxml.qbMsgRq.itemNonInvAddrq.AddRange(list);
        }

        private void ItemOtherChargeAddRequest(List<ItemOtherChargeAddRq> list)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.itemOtherChargeAddrq == null)
                objQbxml.qbMsgRq.itemOtherChargeAddrq = new List<ItemOtherChargeAddRq>();
            objQbxml.qbMsgRq.itemOtherChargeAddrq.AddRange(list);
        }

        private void ItemInventoryAssemblyAddRequest(List<ItemInventoryAssemblyAddRq> list)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.itemInvAssAddrq == null)
                objQbxml.qbMsgRq.itemInvAssAddrq = new List<ItemInventoryAssemblyAddRq>();
            objQbxml.qbMsgRq.itemInvAssAddrq.AddRange(list);
        }

        private void ItemInventoryAddRequest(List<ItemInventoryAddRq> list)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            // Plain inventory items land in itemInvAddrq. The similarly named invAdjAddrq in
            // InventoryAdjustmentAddRequest holds adjustments, not items.
            if (objQbxml.qbMsgRq.itemInvAddrq == null)
                objQbxml.qbMsgRq.itemInvAddrq = new List<ItemInventoryAddRq>();
            objQbxml.qbMsgRq.itemInvAddrq.AddRange(list);
        }

        private void ItemServiceAddRequest(List<ItemServiceAddRq> list)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.itemSerAddrq == null)
                objQbxml.qbMsgRq.itemSerAddrq = new List<ItemServiceAddRq>();
            objQbxml.qbMsgRq.itemSerAddrq.AddRange(list);
        }

        private void ItemSalesTaxAddRequest(List<ItemSalesTaxAddRq> list)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.itemSalesTaxAddrq == null)
                objQbxml.qbMsgRq.itemSalesTaxAddrq = new List<ItemSalesTaxAddRq>();
            objQbxml.qbMsgRq.itemSalesTaxAddrq.AddRange(list);
        }

        private void ItemSalesTaxGroupAddRequest(List<ItemSalesTaxGroupAddRq> list)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.itemSalTaxGroupAddrq == null)
                objQbxml.qbMsgRq.itemSalTaxGroupAddrq = new List<ItemSalesTaxGroupAddRq>();
            objQbxml.qbMsgRq.itemSalTaxGroupAddrq.AddRange(list);
        }

        private void InventoryAdjustmentAddRequest(List<InventoryAdjustmentAddRq> list)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.invAdjAddrq == null)
                objQbxml.qbMsgRq.invAdjAddrq = new List<InventoryAdjustmentAddRq>();
            // Adjustments go to invAdjAddrq, and invoices use invAddrq in InvoiceAddRequest. The
            // two names differ by only a few letters.
            objQbxml.qbMsgRq.invAdjAddrq.AddRange(list);
        }

        private void ItemSubtotalAddRequest(List<ItemSubtotalAddRq> list)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.itemSubtotalddrq == null)
                objQbxml.qbMsgRq.itemSubtotalddrq = new List<ItemSubtotalAddRq>();
            // The field name itemSubtotalddrq is used exactly as the message type declares it.
            objQbxml.qbMsgRq.itemSubtotalddrq.AddRange(list);
        }

        private void JournalEntryAddRequest(List<JournalEntryAddRq> tlist)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            // Journal entries get their own list, jEntryAddrq, created here on first use like the
            // rest.
            if (objQbxml.qbMsgRq.jEntryAddrq == null)
                objQbxml.qbMsgRq.jEntryAddrq = new List<JournalEntryAddRq>();
            objQbxml.qbMsgRq.jEntryAddrq.AddRange(tlist);
        }

        private void CreditMemoAddRequest(List<CreditMemoAddRq> tlist)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.creditMemoAddrq == null)
                objQbxml.qbMsgRq.creditMemoAddrq = new List<CreditMemoAddRq>();
            objQbxml.qbMsgRq.creditMemoAddrq.AddRange(tlist);
        }

        private void EstimateAddRequest(List<EstimateAddRq> tlist)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.estimateAddrq == null)
                objQbxml.qbMsgRq.estimateAddrq = new List<EstimateAddRq>();
            objQbxml.qbMsgRq.estimateAddrq.AddRange(tlist);
        }

        private void InvoiceAddRequest(List<InvoiceAddRq> tlist)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            // InvoiceAddRq items go to invAddrq. InvoiceQueryRq items never pass through here,
            // because Transactions appends them to invoiceQueryRq directly.
            if (objQbxml.qbMsgRq.invAddrq == null)
                objQbxml.qbMsgRq.invAddrq = new List<InvoiceAddRq>();
            objQbxml.qbMsgRq.invAddrq.AddRange(tlist);
        }

        private void SalesOrderAddRequest(List<SalesOrderAddRq> tlist)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.salOrderAddrq == null)
                objQbxml.qbMsgRq.salOrderAddrq = new List<SalesOrderAddRq>();
            objQbxml.qbMsgRq.salOrderAddrq.AddRange(tlist);
        }

        private void SalesReceiptAddRequest(List<SalesReceiptAddRq> tlist)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.salReceiptAddrq == null)
                objQbxml.qbMsgRq.salReceiptAddrq = new List<SalesReceiptAddRq>();
            objQbxml.qbMsgRq.salReceiptAddrq.AddRange(tlist);
        }

        private void ReceivePaymentAddRequest(List<ReceivePaymentAddRq> tlist)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.recePayAddrq == null)
                objQbxml.qbMsgRq.recePayAddrq = new List<ReceivePaymentAddRq>();
            // Payment adds fill recePayAddrq, and ReceivePaymentModRequest below fills
            // rpaymentModRq. Mixing the two types would not compile, because each list is typed.
            objQbxml.qbMsgRq.recePayAddrq.AddRange(tlist);
          
        }

        private void ReceivePaymentModRequest(List<ReceivePaymentModRq> tlist)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.rpaymentModRq == null)
                objQbxml.qbMsgRq.rpaymentModRq = new List<ReceivePaymentModRq>();
            objQbxml.qbMsgRq.rpaymentModRq.AddRange(tlist);
           
        }

        private void PurchaseOrderAddRequest(List<PurchaseOrderAddRq> tlist)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.purOrderAddrq == null)
                objQbxml.qbMsgRq.purOrderAddrq = new List<PurchaseOrderAddRq>();
            objQbxml.qbMsgRq.purOrderAddrq.AddRange(tlist);
        }

        private void VendorCreditAddRequest(List<VendorCreditAddRq> tlist)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.venCreditAddrq == null)
                objQbxml.qbMsgRq.venCreditAddrq = new List<VendorCreditAddRq>();
            // Vendor credits use venCreditAddrq, unrelated to the vendor lists filled by
            // VendorAddRequest and VendorModRequest.
            objQbxml.qbMsgRq.venCreditAddrq.AddRange(tlist);
        }

        private void BillAddRequest(List<BillAddRq> tlist)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.billAddrq == null)
                objQbxml.qbMsgRq.billAddrq = new List<BillAddRq>();
            objQbxml.qbMsgRq.billAddrq.AddRange(tlist);
        }

        private void DepositAddRequest(List<DepositAddRq> tlist)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.depAddrq == null)
                objQbxml.qbMsgRq.depAddrq = new List<DepositAddRq>();
            objQbxml.qbMsgRq.depAddrq.AddRange(tlist);
        }

        private void CheckAddRequest(List<CheckAddRq> tlist)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.checkAddrq == null)
                objQbxml.qbMsgRq.checkAddrq = new List<CheckAddRq>();
            // Checks fill checkAddrq, and bill payment checks use billPaymentCheckAddrq below. The
            // two lists hold different request types.
            objQbxml.qbMsgRq.checkAddrq.AddRange(tlist);
        }

        private void BillPaymentCheckAddRequest(List<BillPaymentCheckAddRq> tlist)
        {
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.billPaymentCheckAddrq == null)
                objQbxml.qbMsgRq.billPaymentCheckAddrq = new List<BillPaymentCheckAddRq>();
            objQbxml.qbMsgRq.billPaymentCheckAddrq.AddRange(tlist);
        }

        private void TxnVoidAddRq(List<TxnVoidRq> tlist)
        {
            // Despite the Add in its name, this handler collects TxnVoidRq items into txnVoidRq,
            // the same lazy pattern as the add handlers.
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.txnVoidRq == null)
                objQbxml.qbMsgRq.txnVoidRq = new List<TxnVoidRq>();
            objQbxml.qbMsgRq.txnVoidRq.AddRange(tlist);
        }

        private void GeneralDetailReportQueryRequest(List<GeneralDetailReportQueryRq> tlist)
        {
            // Report queries go to genDetailReportQueryRq. The dispatch for this type is the first
            // case in Transactions.
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.genDetailReportQueryRq == null)
                objQbxml.qbMsgRq.genDetailReportQueryRq = new List<GeneralDetailReportQueryRq>();
            objQbxml.qbMsgRq.genDetailReportQueryRq.AddRange(tlist);
        }

        private void TxnDelAddRq(List<TxnDelRq> tlist)
        {
            // Delete requests fill txnDelRq, separate from the void requests in txnVoidRq. An
            // empty input still creates the list, as in every handler here.
            var objQbxml = dtRequest.GetqbxmlObj();
            if (objQbxml.qbMsgRq.txnDelRq == null)
                objQbxml.qbMsgRq.txnDelRq = new List<TxnDelRq>();
            objQbxml.qbMsgRq.txnDelRq.AddRange(tlist);
        }

    }
}
