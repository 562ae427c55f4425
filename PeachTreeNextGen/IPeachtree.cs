/*
 * Declares the contract for the per-table ODBC readers and the numeric codes shared across the
 * Peachtree extraction: connection states, the conversion levels a caller can select, check payee
 * kinds, and one code per table or read event. Reader classes tag each node they build with a
 * PeachtreeType value through NodeType.pType. The aliases at the end of that enum let a second set
 * of names map onto the same numbers.
 */
namespace PeachTreeNextGen
{
    /// <summary>
    /// Implemented by VendorReader. Its ExtractDataFromODBC calls GetNumberOfEtries first and
    /// returns true only when the count is above zero and a connection object is obtained. Its
    /// SaveToFile does nothing.
    /// </summary>
    public interface IExtractData
    {
        bool ExtractDataFromODBC(string DSNName, string UID, string password, string xmlPath);
        uint GetNumberOfEtries(string DSNName, string UID, string password);
        void SaveToFile(string path);
    }

    /// <summary>
    /// Values run from SUCCESS at 0 to ERROR_UNKNOWN at 3. ODBC_INVALID is only an alias, so it
    /// compares equal to ERROR_FAILED_TO_CONNECT, and a switch cannot hold separate cases for both.
    /// </summary>
    public enum ODBC_STATE
    {
        SUCCESS,
        ERROR_FAILED_TO_CONNECT,
        ERROR_FAILED_TO_READ,
        ERROR_UNKNOWN,
        ODBC_INVALID = ERROR_FAILED_TO_CONNECT
    }

    // The lists and transactions to read, as the bits of Utilities.DataConversionLevel.List_Transactions
    public enum TRANSACTION : uint
    {
        CHARTACCOUNT = Utilities.DataConversionLevel.ACCOUNT,
        ITEM = Utilities.DataConversionLevel.ITEM,
        CUSTOMERS = Utilities.DataConversionLevel.CUSTOMER,
        VENDOR = Utilities.DataConversionLevel.VENDOR,
        EMPLYEE = Utilities.DataConversionLevel.EMPLOYEE,
        ADJUSTMENT = Utilities.DataConversionLevel.TRANSACTIONS
    }

    // Payee of a check (PAW_Payment.custVenEmp)
    public enum SRC_TYPE : ushort
    {
        /// <summary>
        /// The three CUST_VEN_EMP_ names below are aliases that carry these same values 1, 2 and 3.
        /// </summary>
        CUSTOMER = 1,
        VENDOR = 2,
        EMPLOYEE = 3,
        CUST_VEN_EMP_CUSTOMER = CUSTOMER,
        CUST_VEN_EMP_VENDOR = VENDOR,
        CUST_VEN_EMP_EMPLOYEE = EMPLOYEE
    }

    public enum PeachtreeType
    {
        /// <summary>
        /// Only PEACHTREE_NONE and PEACHTREE_ACCOUNT are numbered explicitly; the rest follow in
        /// declaration order, so PEACHTREE_VENDOR_DEFAULTS is 20, PEACHTREE_VENDORS is 21 and
        /// PEACHTREE_UNKNOWN_ERROR is 29. Inserting a member shifts every later value, and every
        /// alias bound to those members shifts with it.
        /// </summary>
        PEACHTREE_NONE = 0,
        PEACHTREE_ACCOUNT = 1,
        PEACHTREE_ADJUSTMENT_JOURNAL,
        PEACHTREE_CHECKS,
        PEACHTREE_CUSTOMER_DEFAULTS,
        PEACHTREE_CUSTOMERS,
        PEACHTREE_EMPLOYEES,
        PEACHTREE_GENERAL_JOURNAL,
        PEACHTREE_ITEM_DEFAULTS,
        PEACHTREE_ITEMS,
        PEACHTREE_ITEM_TAX_TYPES,
        PEACHTREE_JOB_TYPES,
        PEACHTREE_PAYROLL_JOURNAL,
        PEACHTREE_PURCHASE_JOURNAL,
        PEACHTREE_PURCHASE_ORDER,
        PEACHTREE_RECEIPTS,
        PEACHTREE_SALES_JOURNAL,
        PEACHTREE_SALES_ORDERS,
        PEACHTREE_SALES_TAX_CODES,
        PEACHTREE_SHIP_METHODS,
        PEACHTREE_VENDOR_DEFAULTS,
        PEACHTREE_VENDORS,
        PEACHTREE_TRANSACTION_COUNT,
        PEACHTEE_TRANSACTION_START_DATE,
        PEACHTREE_TRANSACTION_READ_COMPLETED,
        PEACHTREE_GENERAL_GL,
        PEACHTREE_SUCESS,
        PEACHTREE_SUCCESSFULL_READ_COMPLETED,
        PEACHTREE_DATA_READ_ERROR,
        PEACHTREE_UNKNOWN_ERROR,

        // The names the conversion manager (QBDTToolsLib) uses
        set_transactionStartDate = PEACHTEE_TRANSACTION_START_DATE, table_pAW_Accounts = PEACHTREE_ACCOUNT,
        table_pAW_AdjustmentJournal = PEACHTREE_ADJUSTMENT_JOURNAL, table_pAW_Checks = PEACHTREE_CHECKS,
        table_pAW_CustomerDefault = PEACHTREE_CUSTOMER_DEFAULTS, table_pAW_Customers = PEACHTREE_CUSTOMERS,
        table_pAW_Employee = PEACHTREE_EMPLOYEES, table_pAW_GeneralJournal = PEACHTREE_GENERAL_JOURNAL,
        table_pAW_InventoryItem_Default = PEACHTREE_ITEM_DEFAULTS, table_pAW_Items = PEACHTREE_ITEMS,
        table_pAW_ItemTaxRates = PEACHTREE_ITEM_TAX_TYPES, table_pAW_Job = PEACHTREE_JOB_TYPES,
        table_pAW_PayrollJournal = PEACHTREE_PAYROLL_JOURNAL, table_pAW_Purchases = PEACHTREE_PURCHASE_JOURNAL,
        table_pAW_PurchaseOrders = PEACHTREE_PURCHASE_ORDER, table_pAW_Receipts = PEACHTREE_RECEIPTS,
        table_pAW_Sales = PEACHTREE_SALES_JOURNAL, table_pAW_SalesOrders = PEACHTREE_SALES_ORDERS,
        table_pAW_SalesTaxCodes = PEACHTREE_SALES_TAX_CODES, table_pAW_ShipMethods = PEACHTREE_SHIP_METHODS,
        table_pAW_VendorDefault = PEACHTREE_VENDOR_DEFAULTS, table_pAW_Vendors = PEACHTREE_VENDORS,
        table_pAW_Transaction = PEACHTREE_TRANSACTION_COUNT, convert_pending_transactions = PEACHTREE_TRANSACTION_READ_COMPLETED,
        table_pAW_GeneralGL = PEACHTREE_GENERAL_GL, peachtree_read_sucess = PEACHTREE_SUCESS,
        peachtree_completed = PEACHTREE_SUCCESSFULL_READ_COMPLETED, peachtree_read_error = PEACHTREE_DATA_READ_ERROR,
        peachtree_read_unknown_error = PEACHTREE_UNKNOWN_ERROR
    }
}
