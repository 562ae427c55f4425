/*
 * Declares TxnVoidType, an internal enum of eight transaction kinds, and the public ItemType enum;
 * neither sets values, so members number from zero in order.
 */
using System.Collections.Concurrent;

namespace QBDTNextGen.Peachtree
{
    internal enum TxnVoidType
    {
        Invoice,
        SalesReceipt,
        Bill,
        BillPaymentCheck,
        Deposit,
        CreditMemo,
        Check,
        JournalEntry
    }

    public enum ItemType
    {
        InventoryItem,
        OtherChargeItem,
        ServiceItem,
        NonInventoryItem,
        InventoryAssemblyItem,
        GroupItem,
        SalesTaxItem,
        SalesTaxGroup,
        NonItem
    }
}
