/*
 * Defines one-bit uint flags from 0x2 to 0x80 for OR-ing into List_Transactions. LIST combines the
 * five list flags: 0x2|0x4|0x8|0x10|0x20 = 0x3E.
 */
namespace Utilities
{
    public class DataConversionLevel
    {
        public const uint ACCOUNT = 0x2;
        public const uint ITEM = 0x4;
        public const uint CUSTOMER = 0x8;
        public const uint VENDOR = 0x10;
        public const uint EMPLOYEE = 0x20;
        public const uint TRANSACTIONS = 0x40;
        public const uint MonthEndBalanceAdjustment = 0x80;
        public const uint LIST = ACCOUNT | ITEM | CUSTOMER | VENDOR | EMPLOYEE;

        public uint List_Transactions;
        public bool ImportAllHistoricalTr;
    }
}
