/*
 * Converts a table of source accounts into account add requests and sends them as one batch. On
 * the first call, while the shared AccountsRq.reqID is still zero, GetDefaultCompanyAccounts runs
 * first. Each account then gets a request id and is registered both in qboDictAccount (AccountID
 * to request id) and in the shared dictAccount keyed by the id's text. The first payable and
 * receivable account ids seen are kept for ARAccountId and APAccountId, and GetQBDTAccountName
 * resolves an AccountID to the created account's full name, which is also how parent accounts are
 * referenced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QBO.schema;
using QBDTNextGen.schema;
using Utilities;
using static Utilities.Logger;
using QBDTNextGen.QBDTRequestCreator;
using QBDTNextGen.Peachtree;

namespace QBDTNextGen.QBODst
{
    class QBOAccountsRq : AccountsRq
    {
        /// <summary>
        /// Zero means no account of that type has been seen yet; only the first match is kept.
        /// </summary>
        private static int arAccountId = 0;
        private static int apAccountId = 0;
        private static Dictionary<int,uint> qboDictAccount = new Dictionary<int,uint>();

        public static int ARAccountId
        {
            get { return arAccountId; }
        }

        public static int APAccountId
        {
            get { return apAccountId; }
        }

        public QBOAccountsRq(string maxver): base(maxver)
        {
           
        }

        /// <summary>
        /// An account that throws is logged and skipped, and since reqID is incremented at the end
        /// of the try, the counter does not advance for it.
        /// </summary>
        private void CreateAccountAddRq(AccountsTable atable)
        {
            //get the first req id
            if (AccountsRq.reqID == 0)
            {
                GetDefaultCompanyAccounts();
            }

            foreach (Accounts acc in atable.accountslist)
            {
                try
                {
                    AccountAddRq accountAddRq = new AccountAddRq();
                    accountAddRq.accAdd = new AccountAdd();

                    accountAddRq.reqId = reqID;
                    accountAddRq.accAdd.name = GetAccountName(acc.Name);
                    accountAddRq.accAdd.isActive = true;
                    accountAddRq.accAdd.acctype = QBOUtility.GetQBOAccountType(acc.AccountTypeID);
                    if (accountAddRq.accAdd.acctype == "AccountsPayable" && apAccountId == 0)
                    {
                        apAccountId = acc.AccountID;
                    }
                    else if (accountAddRq.accAdd.acctype == "AccountsReceivable" && arAccountId == 0)
                    {
                        arAccountId = acc.AccountID;
                    }
                    if (!qboDictAccount.ContainsKey(acc.AccountID))
                    {
                        qboDictAccount.Add(acc.AccountID, reqID);
                    }
                    // dictAccount is keyed by the id as text; for a duplicate id the existing
                    // entry is kept and a message is logged, but the add request is still built.
                    if (!QBDTNextGen.Peachtree.AccountsRq.dictAccount.ContainsKey(acc.AccountID.ToString()))
                    {
                        AccountInfo accInfo = new AccountInfo();
                        accInfo.ReqId = reqID;
                        accInfo.accno = accountAddRq.accAdd.name;
                        accInfo.type = accountAddRq.accAdd.acctype;
                        accInfo.qbType = accInfo.type;
                        // The account is always added active; Hidden survives only in the
                        // AccountInfo's isActive.
                        accInfo.isActive = !acc.Hidden;
                        dictAccount.Add(acc.AccountID.ToString(), accInfo);


                    }
                    else
                    {
                        Logger.LoggerInstance.LogMessage(string.Format("###Error Major : Account already Exit {0}", acc.AccountID), MsgType.INFO);
                    }

                    // The parent name comes from GetQBDTAccountName, which needs the parent's add
                    // response recorded; if it yields null or empty, the reference is dropped and
                    // the account is added without a parent.
                    if (acc.ParentID > 0)
                    {
                       //validate for parent ref
                        accountAddRq.accAdd.parentRef = new TypeRef();
                        accountAddRq.accAdd.parentRef.fname = GetQBDTAccountName(acc.ParentID);
                        if (string.IsNullOrEmpty(accountAddRq.accAdd.parentRef.fname))
                        {
                            accountAddRq.accAdd.parentRef = null;
                        }
                    }
                    accountAddRq.accAdd.OpenBalance = 0.00m;
                    accountAddRq.accAdd.OpenBalance = Decimal.Round(0.00m, 2);
                    // When GetAccountName changed the name, the original name starts the
                    // description and AccountDescription is appended with no separator, so "A"
                    // plus "B" gives "AB".
                    if (acc.Name != accountAddRq.accAdd.name)
                    {
                        accountAddRq.accAdd.desc = acc.Name;
                    }
                    if (!string.IsNullOrEmpty(acc.AccountDescription))
                    {
                        accountAddRq.accAdd.desc = accountAddRq.accAdd.desc + acc.AccountDescription;
                    }

                    if (ConversionMgr.isAccNumRequired)
                    {
                        // The account id text passes through GetProperString with a limit of 7,
                        // only when account numbers are required.
                        accountAddRq.accAdd.AccountNumber = QBDTUtility.GetProperString(acc.AccountID.ToString(), 7);
                    }
                    if (accAddRqlist == null)
                    {
                        accAddRqlist = new List<AccountAddRq>();
                    }

                    accAddRqlist.Add(accountAddRq);
                    reqID++;
                }
                catch (Exception e)
                {
                    Logger.LoggerInstance.LogMessage(string.Format("exception occurs: {0}", e.Message), MsgType.INFO);
                }
            }
        }

        /// <summary>
        /// Sends every request built from this table in one batch, then discards the batch and
        /// clears the source table; reqID is reported as the done count.
        /// </summary>
        public void ProcessAccountAddRq(AccountsTable atable)
        {
            CreateAccountAddRq(atable);
            ConversionMgr.SendStatus("Accounts to QB Company File", reqID, atable.accountslist.Count);
            ConversionMgr.UpdateProgressBar(atable.accountslist.Count, reqID);

            if (accAddRqlist != null && accAddRqlist.Count > 0)
            {
                SdkRequestCreator sdkreqCreator = new SdkRequestCreator(maxversion);
                sdkreqCreator.AddDataToRequestQueue<AccountAddRq>(accAddRqlist);

                ConversionMgr.qbReqProcessor.ProcessRequest(sdkreqCreator, accAddRqlist.ToString());
                if (accAddRqlist != null)
                {
                    accAddRqlist.Clear();
                    accAddRqlist = null;
                }
            }
            atable.accountslist.Clear();
        }

        /// <summary>
        /// Gets the Qbdt account name for the specified  qbo account id.
        /// </summary>
        /// <param name="accountId">Account id of the QBO account</param>
        /// <returns>Fenrivex Desktop account name on success else null</returns>
        public static string GetQBDTAccountName(int accountId)
        {
            string qbdtAccountName = null;
            if (qboDictAccount.ContainsKey(accountId))
            {
                qbdtAccountName = QBResponseDictionary.GetAccountFullName(qboDictAccount[accountId]);
            }
            return qbdtAccountName;
        }
    }
}
