/*
 * Turns one Peachtree payroll record into a single QuickBooks journal entry and queues it on the
 * shared SDK request queue. ProcessPayrollJournalRequest calls CreateJournalEntryAddRq, which puts
 * the cash payment on the credit side and sends each non-zero distribution to GetJournalDebitList
 * to build a line against the mapped QuickBooks account. Positive distributions become debits and
 * negative ones become credits. Any gap between the two totals is closed with a balancing line.
 * The static request counter is shared by every instance and is reported for status and progress
 * after each entry is queued.
 */
using System;
using System.Collections.Generic;
using QBDTNextGen.schema;
using PeachTreeNextGen;

namespace QBDTNextGen.Peachtree
{
    /// <summary>
    /// Summary description for PayRollJournal.
    /// </summary>
    class PayrollJournalRq
    {
        /// <summary>
        /// Shared by all instances. Each queued entry takes the current value and then bumps it, so
        /// after N entries it equals N and doubles as the count of entries processed.
        /// </summary>
        static uint reqID = 0;
        private string qbXMLver = "";

        #region Constructor

        public PayrollJournalRq(string xmlver)
        {
            qbXMLver = xmlver;
        }

        #endregion // Constructor

        #region JournalEntry
        
        /// <summary>
        /// Returns null when the pay field has no account ID, and callers then skip the field.
        /// AR/AP accounts are resolved through PTUtility.GetARAPAccountNames with the matching
        /// payable or receivable type, which can create a sub-account. If that yields nothing, the
        /// default other current liability account is used. Any other account maps straight to its
        /// QuickBooks name. The amount is made positive because the caller decides debit or credit
        /// from the sign of the source amount.
        /// </summary>
        private JournalDebitLine GetJournalDebitList(PayField pPayFiled, string empName)
        {
            JournalDebitLine jDebitList = null;

            if (pPayFiled.pfAccntID != null && !QBDTUtility.isStrNullOrEmpty(pPayFiled.pfAccntID.IDName))
            {
                jDebitList = new JournalDebitLine();
                jDebitList.accRef = new TypeRef();
                string accType = AccountsRq.GetAccountType(pPayFiled.pfAccntID.IDName);
                if (accType == "AccountsPayable" || accType == "AccountsReceivable")
                {
                    //get the corresponding AR/AP account from consolidate file.
                    jDebitList.accRef.fname = PTUtility.GetARAPAccountNames(
                        pPayFiled.pfAccntID.IDName, (accType == "AccountsPayable") ? ACCOUNT_TYPE.ACCOUNT_TYPE_ACCOUNTPAYABLE : ACCOUNT_TYPE.ACCOUNT_TYPE_RECEIVABLE);

                    //if not found then find the QB account
                    if (QBDTUtility.isStrNullOrEmpty(jDebitList.accRef.fname))
                    {
                        jDebitList.accRef.fname = QBDTUtility.defaultOtherCurrentLiability();
                    }
                }
                else
                {
                    jDebitList.accRef.fname = AccountsRq.GetQBAccountName(pPayFiled.pfAccntID.IDName);
                }

                jDebitList.amount = pPayFiled.pfAmount;
                jDebitList.memo = "Payroll Jornal(pay check)";

                if (jDebitList.amount < 0)
                    jDebitList.amount *= -1;

                // The employee name becomes the line's entity. It is null when the payroll record
                // has no employee ID.
                jDebitList.entityRef = new TypeRef();
                jDebitList.entityRef.fname = empName;
            }
            return jDebitList;
        }

        private void CreateJournalEntryAddRq(PayrollInfo pPayroll)
        {
            JournalEntryAddRq Rq = new JournalEntryAddRq();
            Rq.reqId = reqID++;
            Rq.jEntryAdd = new JournalEntryAdd();
            if (pPayroll.dateTime != null && !QBDTUtility.isStrNullOrEmpty(pPayroll.dateTime.ShortDateTime))
            {
                // The Peachtree short date is reparsed and written in yyyy-MM-dd form.
                // DateTime.Parse throws on a value it cannot read.
                Rq.jEntryAdd.txnDate = DateTime.Parse(pPayroll.dateTime.ShortDateTime).ToString("yyyy-MM-dd");
            }
            if (!QBDTUtility.isStrNullOrEmpty(pPayroll.chkNum))
            {
                Rq.jEntryAdd.refNum = QBDTUtility.GetProperString(pPayroll.chkNum, 11);
            }
           
            Rq.jEntryAdd.jCreditLine = new List<JournalDebitLine>();
            JournalDebitLine creditLine = new JournalDebitLine();
            if (pPayroll.cashAccount != null)
            {
                creditLine.accRef = new TypeRef();
                creditLine.accRef.fname = AccountsRq.GetQBAccountName(pPayroll.cashAccount.IDName);
            }
            creditLine.amount = pPayroll.cashAmount;
            creditLine.entityRef = new TypeRef();
            if (creditLine.amount < 0)
                creditLine.amount *= -1;

            if (pPayroll.emplID != null && !QBDTUtility.isStrNullOrEmpty(pPayroll.emplID.IDName))
            {
                creditLine.entityRef.fname = EmployeeRq.GetEmployeeQBName(pPayroll.emplID.IDName);
            }

            Rq.jEntryAdd.jCreditLine.Add(creditLine);
           
            decimal jdebitAmount = 0;
            // Both running totals hold positive amounts only. The credit side starts with the cash
            // amount.
            decimal jcreditAmount = creditLine.amount;

            if (pPayroll.numOfDistributions > 0)
            {
                foreach (PayField className in pPayroll.distributionList)
                {
                    // Zero amounts add nothing and are dropped, so the >= 0 branch below only ever
                    // sees positive amounts.
                    if (className.pfAmount == 0)
                        continue;
                    JournalDebitLine jDebitLine = GetJournalDebitList(className, creditLine.entityRef.fname);
                    if (jDebitLine != null)
                    {
                        if (className.pfAmount >= 0)
                        {
                            if (Rq.jEntryAdd.jDebitLine == null)
                            {
                                Rq.jEntryAdd.jDebitLine = new List<JournalDebitLine>();
                            }
                            Rq.jEntryAdd.jDebitLine.Add(jDebitLine);
                            jdebitAmount += jDebitLine.amount;
                           
                        }
                        else
                        {
                            // A negative distribution is credited to its own account at its
                            // absolute amount.
                            Rq.jEntryAdd.jCreditLine.Add(jDebitLine);
                            jcreditAmount += jDebitLine.amount;
                            // When the field also names an expense account, a second line with the
                            // same amount is debited to that account. This offsets the credit just
                            // added, so the totals stay equal. The line cannot be null here,
                            // because it is built from the same pay field that just produced a
                            // non-null line.
                            if (className.pfExpenseAccntID != null && !QBDTUtility.isStrNullOrEmpty(className.pfExpenseAccntID.IDName))
                            {
                                JournalDebitLine expenseLine = GetJournalDebitList(className, creditLine.entityRef.fname);
                                expenseLine.accRef.fname = AccountsRq.GetQBAccountName(className.pfExpenseAccntID.IDName);
                                if (Rq.jEntryAdd.jDebitLine == null)
                                {
                                    Rq.jEntryAdd.jDebitLine = new List<JournalDebitLine>();
                                }
                                Rq.jEntryAdd.jDebitLine.Add(expenseLine);
                                jdebitAmount += expenseLine.amount;
                            }
                        }
                    }
                }

                // sometimes credit line and debit line bal is not matching in undefined accounts
                if (jcreditAmount != jdebitAmount)
                {
                    // Example: cash is 800, a wages field of +1000 is debited, and a -200 field
                    // with no account returns null and is skipped. Credits are then 800 and debits
                    // 1000, so a 200 dummy credit line is added. A gap the other way gets a dummy
                    // debit line instead, and the debit list is created if nothing was debited
                    // yet.
                    if (jdebitAmount > jcreditAmount)
                    {
                        decimal diff = jdebitAmount - jcreditAmount;
                        Rq.jEntryAdd.jCreditLine.Add(GeneralJournalRq.CreateDumyJouranlLineEntries(diff));
                    }
                    else
                    {
                        decimal diff = jcreditAmount - jdebitAmount;
                        if (diff > 0)
                        {
                            if (Rq.jEntryAdd.jDebitLine == null)
                            {
                                Rq.jEntryAdd.jDebitLine = new List<JournalDebitLine>();
                            }
                            Rq.jEntryAdd.jDebitLine.Add(GeneralJournalRq.CreateDumyJouranlLineEntries(diff));
                        }
                    }
                }
            }
            
            // The entry is queued even with no distributions. In that case it holds only the cash
            // credit line and no balancing is done.
            PeachtreeConversion.sdkRq.AddDataToRequestQueue<JournalEntryAddRq>(Rq);
        }
        #endregion // JournalEntry

        #region Process Entry Request

        public void ProcessPayrollJournalRequest(PayrollInfo pPayroll)
        {
            // Status and progress are reported after queuing, using the shared counter as the
            // number of payroll entries sent so far.
            CreateJournalEntryAddRq(pPayroll);
            PeachtreeConversion.SendStatus("PayrollJournal", reqID, pPayroll.totalCount);
            PeachtreeConversion.UpdateProgressBar(pPayroll.totalCount, reqID); 
        }

        #endregion // Process Entry Request
    }
}
