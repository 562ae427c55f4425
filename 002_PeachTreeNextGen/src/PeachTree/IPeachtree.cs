namespace PeachTreeNextGen
{
    public interface IExtractData
    {
        bool ExtractDataFromODBC(string DSNName, string UID, string password, string xmlPath);
        uint GetNumberOfEtries(string DSNName, string UID, string password);
        void SaveToFile(string path);
    }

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
        CUSTOMER = 1,
        VENDOR = 2,
        EMPLOYEE = 3,
        CUST_VEN_EMP_CUSTOMER = CUSTOMER,
        CUST_VEN_EMP_VENDOR = VENDOR,
        CUST_VEN_EMP_EMPLOYEE = EMPLOYEE
    }

    public enum PeachtreeType
    {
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
        PEACHTREE_UNKNOWN_ERROR
    }
}
