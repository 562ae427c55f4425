/*
 * Plain data holders filled from parsed XML responses. QBResponse keeps one list entity's
 * identifiers, name and balance. InvoiceAndBill keeps one transaction's request id, TxnId, name,
 * reference number, amount and account.
 */
namespace QBDTNextGen
{
    public class QBResponse
    {
        private string fullName_ = "";

        public string FullName
        {
            get { return fullName_; }
            set { fullName_ = value; }
        }

        /// <summary>
        /// Unlike the other strings, this one starts as null, so callers test it with a
        /// null-or-empty check rather than comparing it to an empty string.
        /// </summary>
        private string accountNumber_;

        public string AccountNumber
        {
            get { return accountNumber_; }
            set { accountNumber_ = value; }
        }

        private string ListId_ = "";

        public string ListId
        {
            get { return ListId_; }
            set { ListId_ = value; }
        }

        private string EditSequence_ = "";

        public string EditSequence
        {
            get { return EditSequence_; }
            set { EditSequence_ = value; }
        }

        /// <summary>
        /// Starts at zero, so an account whose TotalBalance was never applied reads as 0.
        /// </summary>
        private decimal balance_ = 0.0m;

        public decimal BALANCE
        {
            get { return balance_; }
            set { balance_ = value; }
        }
    }

    public class InvoiceAndBill
    {
        public uint reqId;
        public string TxnId;
        public string name;
        public string refNumber;
        public decimal amount;
        public string account;

        public InvoiceAndBill()
        { }

        /// <summary>
        /// Copies all six fields, so later changes to the copy's amount or strings do not affect
        /// the source object.
        /// </summary>
        public InvoiceAndBill(InvoiceAndBill inb)
        {
            account = inb.account;
            amount = inb.amount;
            refNumber = inb.refNumber;
            name = inb.name;
            TxnId = inb.TxnId;
            reqId = inb.reqId;
        }
    }
}
