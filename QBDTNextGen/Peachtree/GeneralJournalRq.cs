/*
 * Turns general journal entries into journal entry add requests. Each source transaction becomes a
 * debit line when its amount is positive and a credit line when it is negative, with every line
 * amount made positive. When the two totals differ, an extra line against the default income
 * account balances the entry. ProcessGeneralJournalAddRequestMsg handles one entry at a time: it
 * queues the request in the shared PeachtreeConversion.sdkRq and reports progress.
 * GenrateGeneralJournalEntry builds one balanced two-line entry and sends it at once through
 * ProcessGeneralJournalAddRequest. The request id counter and the XML version are static, so all
 * instances share them.
 */
using System;
using System.Collections.Generic;
using QBDTNextGen.schema;
using PeachTreeNextGen;
using QBDTNextGen.QBDTRequestCreator;

namespace QBDTNextGen.Peachtree
{
    class GeneralJournalRq
    {
        /// <summary>
        /// Static counter shared by every instance. The post-increment in
        /// CreateJournalEntryAddRequest gives the first request id 0, and the progress report reads
        /// the counter only after it has been incremented.
        /// </summary>
        private static uint reqID = 0;
        /// <summary>
        /// Static, so each new instance overwrites it for all instances. GenrateGeneralJournalEntry
        /// passes the current value on when it builds its sending instance.
        /// </summary>
        private static string qbXMLver = "";
        private const int dummyAccount = 601730;

        public GeneralJournalRq(string xmlver)
        {
            qbXMLver = xmlver;
        }

        /// <summary>
        /// Builds the line for both the debit and the credit list. The caller picks the list by
        /// sign, so this method only resolves the account and stores the absolute rounded amount.
        /// When glAccount is null, accRef stays null and only the amount is set.
        /// </summary>
        private JournalDebitLine GetJournalDebitLine(Transaction tr)
        {
            JournalDebitLine jourDebit = new JournalDebitLine();
            if (tr.glAccount != null)
            {
                jourDebit.accRef = new TypeRef();
                string acctType = AccountsRq.GetAccountType( tr.glAccount.AccountNo);
                // Accounts receivable and payable accounts are looked up by name through
                // PTUtility, with the matching ACCOUNT_TYPE. Every other type goes through
                // AccountsRq.GetQBAccountName.
                if (acctType == "AccountsPayable" || acctType=="AccountsReceivable")
                {
                    jourDebit.accRef.fname = PTUtility.GetARAPAccountNames(tr.glAccount.AccountNo, (acctType == "AccountsPayable") ? ACCOUNT_TYPE.ACCOUNT_TYPE_PAYABLE : ACCOUNT_TYPE.ACCOUNT_TYPE_RECEIVABLE);
                }
                else
                {
                    jourDebit.accRef.fname = AccountsRq.GetQBAccountName(tr.glAccount.AccountNo);
                    // The transaction description becomes the memo only in this branch, so
                    // receivable and payable lines carry no memo.
                    jourDebit.memo = tr.desc;
                }
               
                // An empty lookup result from either branch falls back to the default other
                // current liability account, so a line never keeps an empty account name.
                if (QBDTUtility.isStrNullOrEmpty(jourDebit.accRef.fname))
                {
                    jourDebit.accRef.fname = QBDTUtility.defaultOtherCurrentLiability();
                }
            }
            // Rounds before taking the absolute value. For example, -12.345 rounds to -12.34 under
            // decimal.Round's default to-even rounding and is then stored as 12.34.
            jourDebit.amount = decimal.Round(tr.amount, 2);
            if (jourDebit.amount < decimal.Zero)
            {
                jourDebit.amount = jourDebit.amount * ((decimal)(-1));
            }
            return jourDebit;
        }
        private static void CreateGJDumyAccount()
        {
            int dmyAccount = dummyAccount;
            if (AccountsRq.isAccountExist(dmyAccount.ToString()) == false)
            {
                AccountsRq dummyAcctAdd = new AccountsRq(PeachtreeConversion.qbXMLMaxVer);
                dummyAcctAdd.PushImediatly = true;
                PeachTreeNextGen.AccountInfo acctAdd = new PeachTreeNextGen.AccountInfo();
                acctAdd.id = new ID();
                acctAdd.id.IDName =  dummyAccount .ToString();
                acctAdd.isInactive = "FALSE";
                acctAdd.Desc = "Dummy other expance account, Generated for adjusting General journal amount";
                acctAdd.type = "OtherExpense";
                dummyAcctAdd.ProcessAccountAddRq(acctAdd);
            }
        }

        /// <summary>
        /// Builds the balancing line against the default income account. The caller chooses the
        /// debit or credit list, and the difference passed in is always positive.
        /// </summary>
        public static JournalDebitLine CreateDumyJouranlLineEntries(decimal amount)
        {
            JournalDebitLine jourDebit = new JournalDebitLine();
            jourDebit.accRef = new TypeRef();

            jourDebit.accRef.fname =QBDTUtility.defaultIncome();
            jourDebit.amount = decimal.Round(amount,2);
            jourDebit.memo = "adjustment amount";
            return jourDebit;
        }

        /// <summary>
        /// Assembles one journal entry add request and places it in the shared queue instead of
        /// sending it. Lines are split by sign, and an adjustment line is added when the debit and
        /// credit totals differ.
        /// </summary>
        private void CreateJournalEntryAddRequest(GLJournalEntry pglj)
        {
            JournalEntryAddRq jEntryAddRq = new JournalEntryAddRq();
            jEntryAddRq.reqId = reqID++;
            jEntryAddRq.jEntryAdd = new JournalEntryAdd();
            if (pglj.dateTime != null && !QBDTUtility.isStrNullOrEmpty(pglj.dateTime.ShortDateTime))
            {
                // DateTime.Parse uses the current culture. The result is reformatted as
                // yyyy-MM-dd, and a string that does not parse throws FormatException.
                jEntryAddRq.jEntryAdd.txnDate = DateTime.Parse(pglj.dateTime.ShortDateTime).ToString("yyyy-MM-dd");
            }
            jEntryAddRq.jEntryAdd.refNum = QBDTUtility.GetProperString(pglj.reference, 11);
            decimal debitAmouunt = decimal.Zero;
            decimal creditAmount = decimal.Zero;
            foreach (Transaction tr in pglj.transaction)
            {
                // Zero amounts are skipped, so they add no line and do not change either total.
                if (tr.amount == decimal.Zero)
                {
                    continue;
                }
                if (tr.amount >=  0)
                {
                    if (jEntryAddRq.jEntryAdd.jDebitLine == null)
                        jEntryAddRq.jEntryAdd.jDebitLine = new List<JournalDebitLine>();
                    jEntryAddRq.jEntryAdd.jDebitLine.Add(GetJournalDebitLine(tr));
                    // The totals add the unrounded transaction amounts, while each line holds a
                    // rounded amount. The balance check therefore compares unrounded sums.
                    debitAmouunt += tr.amount;
                }
                else
                {
                    if (jEntryAddRq.jEntryAdd.jCreditLine == null)
                        jEntryAddRq.jEntryAdd.jCreditLine = new List<JournalDebitLine>();
                    jEntryAddRq.jEntryAdd.jCreditLine.Add(GetJournalDebitLine(tr));
                    // Credit amounts are negative, so negating them keeps creditAmount positive
                    // and comparable with debitAmouunt.
                    creditAmount += (tr.amount * (-1));
                }
            }

            // Example: debits of 100 and 50 against a credit of -120 give debit 150 and credit
            // 120. A 30 credit adjustment line is appended so that both sides total 150.
            if (creditAmount != debitAmouunt)
            {
                decimal difference;
                if (debitAmouunt > creditAmount)
                {
                    //need to add adjustment cretit line item
                    difference = debitAmouunt - creditAmount;
                    if (jEntryAddRq.jEntryAdd.jCreditLine == null)
                        jEntryAddRq.jEntryAdd.jCreditLine = new List<JournalDebitLine>();
                    jEntryAddRq.jEntryAdd.jCreditLine.Add(CreateDumyJouranlLineEntries(difference));
                    
                }
                else
                {
                    //need to add adjustment debit line item
                    difference = creditAmount - debitAmouunt;
                    if (difference > 0)
                    {
                        if (jEntryAddRq.jEntryAdd.jDebitLine == null)
                            jEntryAddRq.jEntryAdd.jDebitLine = new List<JournalDebitLine>();
                        jEntryAddRq.jEntryAdd.jDebitLine.Add(CreateDumyJouranlLineEntries( difference));
                    }
                }
            }
             PeachtreeConversion.sdkRq.AddDataToRequestQueue<JournalEntryAddRq>(jEntryAddRq);
        }
        //This gets called indivdually for each general journal entry.
        public void ProcessGeneralJournalAddRequestMsg(GLJournalEntry pGJEntry)
        {
            CreateJournalEntryAddRequest(pGJEntry);
            // reqID was already incremented during the request build, so the count reported is one
            // above the next id to be used.
            PeachtreeConversion.SendStatus("GeneralJournal", (reqID+1), pGJEntry.totalCount);
            PeachtreeConversion.UpdateProgressBar(pGJEntry.totalCount, reqID);
        }
        /// <summary>
        /// Holds at most one request at a time. Each call adds one request, sends it and resets the
        /// list to null.
        /// </summary>
        List<JournalEntryAddRq> jouralEntryAddRqList = null;
        bool isARAPAccount = false;
        public void ProcessGeneralJournalAddRequest(JournalEntryAddRq je)
        {
            // Returns early when neither line list has any entries, so empty entries are never
            // sent.
            if (je.jEntryAdd.jCreditLine.Count == 0 && je.jEntryAdd.jDebitLine.Count == 0)
            {
                return;
            }
            if (jouralEntryAddRqList == null)
            {
                jouralEntryAddRqList = new List<JournalEntryAddRq>();
            }
            jouralEntryAddRqList.Add(je);

            if (jouralEntryAddRqList != null)
            {
                // Sends right away with a new request creator instead of the shared queue, and
                // waits for a JournalEntryAddRs response through qbReqProcessor.
                SdkRequestCreator sdkrq = new SdkRequestCreator(qbXMLver);
                sdkrq.AddDataToRequestQueue<JournalEntryAddRq>(jouralEntryAddRqList);
                PeachtreeConversion.qbReqProcessor.ProcessRequest(sdkrq, "JournalEntryAddRs");
                jouralEntryAddRqList.Clear();
                jouralEntryAddRqList = null;
            }
        }

        /// <summary>
        /// Builds a two-line entry with one debit and one credit of the same amount, so it is
        /// balanced by construction. drAccountNum is used directly as the debit account's name
        /// reference.
        /// </summary>
        public void GenrateGeneralJournalEntry(string drAccountNum, string pCustName, string crAccountName, string date, string refnum, decimal amount)
        {
            JournalEntryAddRq jEntryAddRq = new JournalEntryAddRq();
            jEntryAddRq.jEntryAdd = new JournalEntryAdd();
            jEntryAddRq.jEntryAdd.refNum = QBDTUtility.GetProperString(refnum, 11);
            jEntryAddRq.jEntryAdd.txnDate = date;
            jEntryAddRq.jEntryAdd.jCreditLine = new List<JournalDebitLine>();
            jEntryAddRq.jEntryAdd.jDebitLine = new List<JournalDebitLine>();
            JournalDebitLine creditLine = new JournalDebitLine();
            creditLine.accRef = new TypeRef();
            creditLine.accRef.fname = crAccountName;
            JournalDebitLine debitLine = new JournalDebitLine();
            debitLine.accRef = new TypeRef();
            debitLine.accRef.fname = drAccountNum;
            // The absolute value is rounded, and the credit line copies it. Example: an amount of
            // -25.456 gives 25.46 on both lines.
            debitLine.amount = decimal.Round(amount < 0 ? amount * -1 : amount, 2);
            creditLine.amount = decimal.Round(debitLine.amount, 2);
            // When a customer name is given, it is set as the entity on both lines. A null name
            // leaves the entity refs unset.
            if (pCustName != null)
            {
                debitLine.entityRef = new TypeRef();
                debitLine.entityRef.fname = pCustName;
                creditLine.entityRef = new TypeRef();
                creditLine.entityRef.fname = pCustName;
            }
            jEntryAddRq.jEntryAdd.jCreditLine.Add(creditLine);
            jEntryAddRq.jEntryAdd.jDebitLine.Add(debitLine);

            // A fresh instance receives the static XML version. The request carries no reqId, so
            // the field keeps its default.
            GeneralJournalRq gjnl = new GeneralJournalRq(qbXMLver);
            gjnl.ProcessGeneralJournalAddRequest(jEntryAddRq);
        }
    }
}
