/*
 * Routes each Peachtree purchase journal to either a QuickBooks vendor credit or a bill, and
 * builds the expense and item lines those requests carry. ProcessPurchaseJournal picks the request
 * type from the credit-memo flag. GetExpAndItemLines is a static helper that turns each purchase
 * line into an item line when it names an item and into an expense line otherwise. It resolves the
 * line's account the same way in both cases.
 */
using System;
using QBDTNextGen.schema ;
using System.Collections.Generic;
using PeachTreeNextGen;
using Utilities;

namespace QBDTNextGen.Peachtree
{
    /// <summary>
    /// Summary description for PurchaseJournalRq.
    /// </summary>
    /// 
    class PurchaseJournalRq
    {
        static uint reqID = 0;
        /// <summary>
        /// Static, so each new instance overwrites the version used by every instance.
        /// </summary>
        private static string qbXMLver = "";
        #region Constructor

        public PurchaseJournalRq(string xmlver)
        {
            qbXMLver = xmlver;
        }


        #endregion // Constructor
        #region Add PurchaseJournal

        public static void GetExpAndItemLines(Purchase pPur, List<ExpenseLineAdd> expLineAdd, List<ItemLineAdd> itemLineAdd)
        {
            // The caller must supply both output lists. If either is null, the method only logs
            // and returns, and neither list is changed.
            if (null == itemLineAdd || null == expLineAdd)
            {
                Logger.LoggerInstance.LogMessage(String.Format("### input expence line or item line add is empty "),Logger.MsgType.DebugMsg);
                return;
            }

            foreach (PurchaseJournalLine line in pPur.purLineList)
            {
                string accName = null;

                // get the account reference
                if (line.glAccount != null)
                {
                    string accType = PTUtility.GetAccountTypeInfo(line.glAccount.AccountNo);

                    //if it is AR or AP get the corresponding AR/AP from consolidated datafile
                    accName = line.glAccount.AccountNo;
                    // AR/AP accounts are replaced by the name GetARAPAccountNames returns for the
                    // expense type, which may create a sub-account. If no name is found, the
                    // default expense account is used. Without a GL account, accName stays null
                    // and no account reference is set.
                    if (accType == "AccountsReceivable" || accType == "AccountsPayable")
                    {
                        accName = PTUtility.GetARAPAccountNames(
                            line.glAccount.AccountNo, ACCOUNT_TYPE.ACCOUNT_TYPE_EXPENSE);

                        //if not found assign qb default expense.
                        if (QBDTUtility.isStrNullOrEmpty(accName))
                        {
                            accName = QBDTUtility.defaultExpense();
                        }
                    }
                    else
                    {
                        accName = AccountsRq.GetQBAccountName(line.glAccount.AccountNo);
                    }
                }

                if (null != line.itemId && !QBDTUtility.isStrNullOrEmpty(line.itemId.IDName))
                {
                    ItemLineAdd itLine = new ItemLineAdd();
                    itLine.desc = line.Description;
                    // Quantity is kept to five decimals and amount to two, both as positive
                    // values. The unit cost is passed through unchanged and keeps its sign.
                    itLine.quantity = decimal.Round(line.quantity, 5);
                    if (itLine.quantity < 0)
                        itLine.quantity *= -1;
                    itLine.cost = line.unitPrice;
                    itLine.amount = decimal.Round(line.amount, 2);
                    if (itLine.amount < 0)
                        itLine.amount *= -1;

                    // for bill only.
                    if (null != line.glAccount)
                    {
                        itLine.overItemAccRef = new TypeRef();
                        itLine.overItemAccRef.fname = accName;

                    }
                    

                    itemLineAdd.Add(itLine);
                }
                else
                {
                    ExpenseLineAdd expLine = new ExpenseLineAdd();
                    expLine.amount = line.amount;
                    // The sign is dropped before rounding to two decimals. For example, -12.345
                    // becomes 12.345 and then 12.34 under decimal.Round's round-half-to-even rule.
                    if (expLine.amount < 0)
                        expLine.amount *= -1;
                    expLine.amount = decimal.Round(expLine.amount, 2);

                    if (null != line.glAccount)
                    {
                        expLine.accRef = new TypeRef();
                        expLine.accRef.fname = accName;
                    }
                    expLine.memo = line.Description;

                    expLineAdd.Add(expLine);
                }
            }

        }

        public void ProcessPurchaseJournal(Purchase pPurchase)
        {
            // The counter is bumped before the status call, so the first purchase reports 1. The
            // credit-memo flag then chooses a vendor credit over a bill.
            PeachtreeConversion.SendStatus("PurchaseJournal", ++reqID, pPurchase.totalCount);
            if (pPurchase.creMemoType == true)
            {
                VendorCreditRq vendCredq = new VendorCreditRq(qbXMLver);
                vendCredq.ProcessVendorCreditAddRequest(pPurchase);
            }
            else
            {

                BillRq bilq = new BillRq(qbXMLver);
                bilq.ProcessBillAddRequest(pPurchase);
            }
        }
        #endregion // Add PurchaseJournal
    }
}
