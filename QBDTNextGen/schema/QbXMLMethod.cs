/*
 * Forms the root of a qbXML request document: QBXML holds one QBXMLMsgsRq, which carries an
 * onError attribute and one list per request type. XmlSerializer writes each list as a run of bare
 * elements named for the request and skips null lists. As a result, all requests of one type are
 * emitted together, and the types appear in property declaration order, not the order they were
 * built. For example, an InvoiceAddRq added before a CustomerAddRq is still written after it,
 * because custAddRq is declared first.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using QBDTNextGen.schema;

namespace QBDTNextGen.schema
{
    /// <summary>
    /// Class for Xml Conversion
    /// </summary>
    [XmlRoot("QBXML", IsNullable = false)]
    public class QBXML
    {
        /// <summary>
        /// This is the single QBXMLMsgsRq child; if it is left null, the root is serialized with no
        /// children.
        /// </summary>
        [XmlElement(ElementName = "QBXMLMsgsRq")]
        public QBXMLMsgsRq qbMsgRq { get; set; }
    }

    public class QBXMLMsgsRq
    {
        /// <summary>
        /// Every new message set starts with onError set to continueOnError, which asks for
        /// processing to go on past a failed request. Assign another value after construction to
        /// change it.
        /// </summary>
        public QBXMLMsgsRq()
        {//by default will be continueOnError
            onError = @"continueOnError";
        }

        /// <summary>
        /// Written as an attribute on QBXMLMsgsRq rather than as a child element; a null value
        /// drops the attribute.
        /// </summary>
        [XmlAttribute(AttributeName = "onError")]
        public string onError { get; set; }

        /// <summary>
        /// Each List property uses XmlElement with no wrapper, so a list of three AccountAddRq
        /// objects becomes three sibling AccountAddRq elements. An empty list writes nothing, the
        /// same as null.
        /// </summary>
        [XmlElement("AccountAddRq", IsNullable = false)]
        public List<AccountAddRq> accreq { get; set; }

        [XmlElement("AccountQueryRq", IsNullable = false)]
        public List<AccountQueryRq> accQuery { get; set; }

        [XmlElement("StandardTermsAddRq", IsNullable = false)]
        public List<StandardTermsAddRq> stTermrq { get; set; }

        [XmlElement("JobTypeAddRq", IsNullable = false)]
        public List<JobTypeAddRq> jobTyperq { get; set; }

        [XmlElement("DataExtDefAddRq", IsNullable = false)]
        public List<DataExtDefAddRq> dExtDefAddrq { get; set; }

        #region "Customer"
        /// <summary>
        /// Customer types are declared before customers, so any customer type in the same document
        /// is written ahead of every customer add.
        /// </summary>
        [XmlElement("CustomerTypeAddRq", IsNullable = false)]
        public List<CustomerTypeAddRq> custTypeAddRq { get; set; }
        [XmlElement("CustomerAddRq", IsNullable = false)]
        public List<CustomerAddRq> custAddRq { get; set; }
        #endregion

        #region "ShipPaymentMethod"
        [XmlElement("ShipMethodAddRq", IsNullable = false)]
        public List<ShipMethoAdddRq> shipMetAddRq { get; set; }

        [XmlElement("PaymentMethodAddRq", IsNullable = false)]
        public List<PaymentMethodAddRq> paymentMethodAddRq { get; set; }
        #endregion

        #region Vendor
        /// <summary>
        /// Vendor types are likewise written before vendor adds.
        /// </summary>
        [XmlElement("VendorTypeAddRq", IsNullable = false)]
        public List<VendorTypeAddRq> venTypeAddrq { get; set; }

        [XmlElement("VendorAddRq", IsNullable = false)]
        public List<VendorAddRq> venAddrq { get; set; }
        #endregion

        #region Employee
        [XmlElement("EmployeeAddRq", IsNullable = false)]
        public List<EmployeeAddRq> empAddrq { get; set; }
        #endregion

        #region SalesRep
        [XmlElement("SalesRepAddRq", IsNullable = false)]
        public List<SalesRepAddRq> salesRepAddrq { get; set; }
        #endregion

        #region Item
        /// <summary>
        /// Item requests follow the customer, vendor, employee and sales rep lists, and every item
        /// add is written before any transaction request declared further down.
        /// </summary>
        [XmlElement("ItemInventoryAddRq", IsNullable = false)]
        public List<ItemInventoryAddRq> itemInvAddrq { get; set; }

        [XmlElement("ItemNonInventoryAddRq", IsNullable = false)]
        public List<ItemNonInventoryAddRq> itemNonInvAddrq { get; set; }

        [XmlElement("ItemServiceAddRq", IsNullable = false)]
        public List<ItemServiceAddRq> itemSerAddrq { get; set; }

        [XmlElement("ItemOtherChargeAddRq", IsNullable = false)]
        public List<ItemOtherChargeAddRq> itemOtherChargeAddrq { get; set; }

        [XmlElement("ItemSalesTaxAddRq", IsNullable = false)]
        public List<ItemSalesTaxAddRq> itemSalesTaxAddrq { get; set; }

        [XmlElement("ItemSubtotalAddRq", IsNullable = false)]
        public List<ItemSubtotalAddRq> itemSubtotalddrq { get; set; }

        [XmlElement("SalesTaxCodeAddRq", IsNullable = false)]
        public List<SalesTaxCodeAddRq> salTaxCodeAddrq { get; set; }

        [XmlElement("ItemInventoryAssemblyAddRq", IsNullable = false)]
        public List<ItemInventoryAssemblyAddRq> itemInvAssAddrq { get; set; }

        /// <summary>
        /// Sales-tax groups are declared after the single sales-tax items, so groups are written
        /// after every ItemSalesTaxAddRq in the same document.
        /// </summary>
        [XmlElement("ItemSalesTaxGroupAddRq", IsNullable = false)]
        public List<ItemSalesTaxGroupAddRq> itemSalTaxGroupAddrq { get; set; }
        #endregion

        [XmlElement("InventoryAdjustmentAddRq", IsNullable = false)]
        public List<InventoryAdjustmentAddRq> invAdjAddrq { get; set; }

        [XmlElement("DataExtAddRq", IsNullable = false)]
        public List<DataExtAddRq> dataExtAddRq { get; set; }

        [XmlElement("JournalEntryAddRq", IsNullable = false)]
        public List<JournalEntryAddRq> jEntryAddrq { get; set; }


        #region "CreditMemo,Estimate and Invoice"
        [XmlElement("CreditMemoAddRq", IsNullable = false)]
        public List<CreditMemoAddRq> creditMemoAddrq { get; set; }

        [XmlElement("EstimateAddRq", IsNullable = false)]
        public List<EstimateAddRq> estimateAddrq { get; set; }

        [XmlElement("InvoiceAddRq", IsNullable = false)]
        public List<InvoiceAddRq> invAddrq { get; set; }

        /// <summary>
        /// InvoiceQueryRq sits among the add lists, so these queries are written between the
        /// invoice adds and the sales-order adds.
        /// </summary>
        [XmlElement("InvoiceQueryRq", IsNullable = false)]
        public List<InvoiceQueryRq> invoiceQueryRq { get; set; }
        #endregion

        #region "Sales Transactions"
        [XmlElement("SalesOrderAddRq", IsNullable = false)]
        public List<SalesOrderAddRq> salOrderAddrq { get; set; }

        [XmlElement("SalesReceiptAddRq", IsNullable = false)]
        public List<SalesReceiptAddRq> salReceiptAddrq { get; set; }
        #endregion

        [XmlElement("ReceivePaymentAddRq", IsNullable = false)]
        public List<ReceivePaymentAddRq> recePayAddrq { get; set; }

        [XmlElement("PurchaseOrderAddRq", IsNullable = false)]
        public List<PurchaseOrderAddRq> purOrderAddrq { get; set; }
        [XmlElement("VendorCreditAddRq", IsNullable = false)]
        public List<VendorCreditAddRq> venCreditAddrq { get; set; }
        [XmlElement("BillAddRq", IsNullable = false)]
        public List<BillAddRq> billAddrq { get; set; }
        [XmlElement("DepositAddRq", IsNullable = false)]
        public List<DepositAddRq> depAddrq { get; set; }
        [XmlElement("BillPaymentCheckAddRq", IsNullable = false)]
        public List<BillPaymentCheckAddRq> billPaymentCheckAddrq { get; set; }
        [XmlElement("CheckAddRq", IsNullable = false)]
        public List<CheckAddRq> checkAddrq { get; set; }




        #region "Modify Transactions"
        /// <summary>
        /// Mod requests come after every add list above, so in one document all adds are written
        /// before any mod.
        /// </summary>
        [XmlElement("AccountModRq", IsNullable = false)]
        public List<AccountModRq> accModReq { get; set; }

        [XmlElement("EmployeeModRq", IsNullable = false)]
        public List<EmployeeModRq> empModrq { get; set; }

        [XmlElement("CustomerModRq", IsNullable = false)]
        public List<CustomerModRq> custModrq { get; set; }

        [XmlElement("VendorModRq", IsNullable = false)]
        public List<VendorModRq> venModrq { get; set; }
        #endregion

        /// <summary>
        /// Void and delete requests follow the mod lists and precede the ReceivePaymentModRq and
        /// report query lists.
        /// </summary>
        [XmlElement("TxnVoidRq", IsNullable = false)]
        public List<TxnVoidRq> txnVoidRq { get; set; }

        [XmlElement("TxnDelRq", IsNullable = false)]
        public List<TxnDelRq> txnDelRq { get; set; }

        [XmlElement("ReceivePaymentModRq", IsNullable = false)]
        public List<ReceivePaymentModRq> rpaymentModRq { get; set; }

        /// <summary>
        /// The report query list is declared last, so report queries are the final elements in the
        /// message set.
        /// </summary>
        [XmlElement("GeneralDetailReportQueryRq", IsNullable = false)]
        public List<GeneralDetailReportQueryRq> genDetailReportQueryRq { get; set; }


    }
}
