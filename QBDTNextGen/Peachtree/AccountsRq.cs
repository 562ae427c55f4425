/*
 * Converts chart-of-accounts records from the source ledger (PeachTreeNextGen types) into account
 * add requests for the target company file. It then reconciles each converted account's per-period
 * balances by posting adjusting journal entries against the opening balance equity and retained
 * earnings accounts. Accounts enter through ProcessAccountAddRq or CreateDeafultAccounts, which
 * run CreateAccountAddRq and ConstructAccountRequest; names and numbers are made unique against
 * static counters seeded from the company's existing accounts, and each request's ReqId lets
 * GetQBAccountName find the matching add response. All lookup tables and the request counter are
 * static, so every instance shares them. After the adds, ValidateAndProcessInactiveAccounts runs
 * ProcessInactiveAccount on a worker thread, which needs SaveGeneral_Gl called first, and finally
 * marks inactive accounts inactive with modify requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pt = PeachTreeNextGen;
using PTAccountBalance = PeachTreeNextGen.PTAccountBalance;
using System.Threading;
using Logger = Utilities.Logger;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using QBDTNextGen.schema;
using DataConversionLevel = Utilities.DataConversionLevel;
namespace QBDTNextGen.Peachtree
{
    enum PTExpType
    {
        /// <summary>
        /// AccountPTBalanceAdjustment compares ptType with this value only: matching accounts have
        /// their yearly ranges posted to retained earnings through SetYearBegBalToZero instead of
        /// being carried across the year boundaries by SetYearBeginningBal.
        /// </summary>
        Payroll_Liablities = 19,
        Credict_Card = 35
    };

    // Peachtree option flag values
    enum SysFields
    {
        /// <summary>
        /// CreateAccountAddRq maps an isInactive value of exactly "TRUE" to PTO_FALSE and anything
        /// else to PTO_TRUE, then treats PTO_TRUE as active.
        /// </summary>
        PTO_FALSE,
        PTO_TRUE
    };

    /// <summary>
    /// Instance state is only the push flag, the pending request lists, the version string and a
    /// temporary account id; everything the conversion builds up lives in static fields, so
    /// separate instances read and extend the same tables.
    /// </summary>
    class AccountsRq
    {
        #region Constants Declaration
        /// <summary>
        /// Besides limiting lengths, the value 14 is used as a period index (enndPeriod and the
        /// special cases in the period loops), so changing it shifts which balance entries those
        /// methods read.
        /// </summary>
        protected const int ACC_NUMBER_MAX_LENGTH = 14;
        /// <summary>
        /// Limit for account names including any "(n)" suffix; also passed to GetProperString for
        /// the cleaned account number before the number is cut down further.
        /// </summary>
        protected const int ACC_NAME_MAX_LENGTH = 31;
        #endregion

        /// <summary>
        /// First receivable and payable full names resolved by GetARAPAccountName; set once and
        /// returned by GetAnyARAccount and GetAnyAPAccount.
        /// </summary>
        private static String araccount = null;
        private static String apaccount = null;
        /// <summary>
        /// Source ids of the first accounts-receivable and accounts-payable accounts seen by
        /// CreateAccountAddRq; later accounts of the same type do not replace them.
        /// </summary>
        private static String arAccountId = null;
        private static String apAccountId = null;
        /// <summary>
        /// Source id of the first account whose mapped type is Bank.
        /// </summary>
        public static String bankAccount = null;

        /// <summary>
        /// Shared request counter: each new AccountInfo takes the current value as its ReqId and
        /// increments it; zero means the company's existing accounts have not been loaded, which
        /// CreateAccountAddRq uses to call GetDefaultCompanyAccounts before the first account.
        /// </summary>
        protected static uint reqID = 0;
        /// <summary>
        /// Source account id to AccountInfo; GetDefaultCompanyAccounts also adds the company's
        /// existing accounts here keyed by full name, so a source id equal to such a name is logged
        /// as a duplicate.
        /// </summary>
        protected static Dictionary<string, AccountInfo> dictAccount = new Dictionary<string, AccountInfo>();
        /// <summary>
        /// Source account number to the ReqId of its add request; GetQBAccountName goes through
        /// this to find the response, and only the first request per number is recorded.
        /// </summary>
        private static Dictionary<string, uint> ptDictAccount = new Dictionary<string, uint>();
        /// <summary>
        /// Upper-cased account names already taken, each mapped to the last numeric suffix handed
        /// out for that base name by GetAccountName.
        /// </summary>
        public static Dictionary<string, int> ptDictAccountNames = new Dictionary<string, int>();
        /// <summary>
        /// Upper-cased account numbers already taken, each mapped to the last suffix counter used
        /// by GetUniqueAccuntNumber.
        /// </summary>
        private static Dictionary<string, int> ptDictAccountNumber = new Dictionary<string, int>();
        /// <summary>
        /// When set by CreateDeafultAccounts, ConstructAccountRequest uses this id as the account
        /// number instead of one derived from the source number.
        /// </summary>
        private string accTempId = null;
        /// <summary>
        /// Ledger period data stored by SaveGeneral_Gl; every balance adjustment reads
        /// PeriodsFrmDate and PeriodsToDate of its first entry, so a null value or an empty list
        /// makes those steps throw and be dropped by the surrounding catch blocks.
        /// </summary>
        private static PeachTreeNextGen.GeneralGL generalGl = null;

        /// <summary>
        /// Earliest date of each account's opening window; ProcessInactiveAccount moves it back
        /// twenty years before the first period end when it falls after that date.
        /// </summary>
        public static DateTime transactionStartDate = DateTime.Now;

        /// <summary>
        /// When true, add requests are buffered in accAddRqlist and sent synchronously; when false
        /// they join the shared request queue. GetARAPAccountName and CreateDeafultAccounts set it
        /// and leave it set.
        /// </summary>
        protected bool pushim = false;
        /// <summary>
        /// Buffers for add requests waiting to be sent at once and for inactive-status modify
        /// requests; each is cleared and set back to null after sending.
        /// </summary>
        protected List<schema.AccountAddRq> accAddRqlist = null;
        protected List<schema.AccountModRq> accModRqlist = null;

        public bool PushImediatly
        {
            set { pushim = value; }
        }

        public static String ARAccountId
        {
            get { return arAccountId; }
        }
        public static String APAccountId
        {
            get { return apAccountId; }
        }
        /// <summary>
        /// Version string passed to every SdkRequestCreator and GeneralJournalRq this class builds.
        /// </summary>
        protected String maxversion = "";
        public AccountsRq(string maxVer)
        {
            maxversion = maxVer;
        }
        /// <summary>
        /// Replaces the shared ledger data for every instance, since the field is static.
        /// </summary>
        public static void SaveGeneral_Gl(PeachTreeNextGen.GeneralGL gl)
        {
            generalGl = gl;
        }
        //To pass the reqID to transaction classes.
        public uint GetReqId
        {
            get
            {
                return reqID;
            }
        }
        /// <summary>
        /// Returns the target name for a source id, creating an inactive placeholder account with
        /// the given description and type when no request exists for that id yet. The add is sent
        /// immediately so the name can be looked up right after; the result is whatever that second
        /// lookup yields, which can still be null or empty.
        /// </summary>
        public string CreateDeafultAccounts(string accname, string id, int type)
        {
            // An existing request for this id wins, so repeated calls create at most one
            // placeholder per id.
            string qbAccountName = GetQBAccountName(id);
            if (QBDTUtility.isStrNullOrEmpty(qbAccountName))
            {
                PeachTreeNextGen.AccountInfo ac = new PeachTreeNextGen.AccountInfo();
                ac.id = new PeachTreeNextGen.ID();
                // Makes ConstructAccountRequest use this id as the account number; the field keeps
                // the value for later requests built by this instance.
                this.accTempId = id;
                ac.id.IDName = id;
                ac.Desc = accname;
                ac.note = "Adjustment account";
                // Turns into isActive false in CreateAccountAddRq; the account is deactivated in
                // the target only later, by ProcessInactiveAccount.
                ac.isInactive = "TRUE";
                ac.accountType = type;
                // Forces CreateAccountAddRq to build and send the request even for receivable or
                // payable types, which are otherwise deferred as "N/A".
                PushImediatly = true;
                ProcessAccountAddRq(ac);
                qbAccountName = GetQBAccountName(id);
                if (QBDTUtility.isStrNullOrEmpty(qbAccountName))
                {
                    qbAccountName = GetQBAccountName(ac.id.IDName);
                }
            }
            return qbAccountName;
        }
        /// <summary>
        /// Cleans a description and returns a name within ACC_NAME_MAX_LENGTH that is not yet in
        /// ptDictAccountNames. For a taken name it bumps the base name's counter and appends "(n)":
        /// with "CASH" present at counter 0, "Cash" becomes "Cash(1)" and the counter becomes 1, so
        /// the next "Cash" tries "Cash(2)". A suffixed name that fits without truncation is not
        /// itself registered; only the base counter moves.
        /// </summary>
        protected string GetAccountName(string inAccName)
        {
            string accname = null;
            string accname1 = null;
            accname = QBDTUtility.GetProperString(inAccName, ACC_NAME_MAX_LENGTH);
            string novalid = @"[^a-zA-Z0-9!@#$&*;',./\[]() ]";
            accname = Regex.Replace(accname, novalid, "");
            // accname1 keeps the cleaned base name: counters are keyed on it and truncation splits
            // it, while accname holds the candidate being built.
            accname1 = accname;
            // Lookups use the upper-cased name, so names differing only in case collide.
            if (ptDictAccountNames.ContainsKey(accname1.ToUpper()))
            {
                string RStr = null;
                bool truncated = false;
                do
                {
                    ptDictAccountNames[accname1.ToUpper()] = ptDictAccountNames[accname1.ToUpper()] + 1;
                    RStr = string.Format("({0})", ptDictAccountNames[accname1.ToUpper()]);
                    truncated = false;
                    // When the suffix would push the name past the limit, the base name is
                    // shortened instead. Example: "Accumulated Depreciation Equip" (30 characters)
                    // plus "(1)" would be 33, so leading words other than the last are kept while
                    // they fit in 28 characters, giving "Accumulated Depreciation (1)" (28
                    // characters).
                    if (accname.Length + RStr.Length > ACC_NAME_MAX_LENGTH)
                    {
                        truncated = true;
                        try
                        {
                            char[] delimiters = new char[] { ' ' };
                            string[] sArray = accname1.Split(delimiters);
                            // A single word is cut to leave exact room for the suffix; a 30-letter
                            // word with "(1)" keeps its first 28 letters.
                            if (sArray.Length <= 1)
                            {
                                string nStr =
                                    accname1.Substring(0, ACC_NAME_MAX_LENGTH - RStr.Length).ToString() + RStr;
                                accname = nStr;
                            }
                            else
                            {
                                string Rstr = "";
                                for (int i = 0; i < sArray.Length - 1; ++i)
                                {
                                    string nstr = sArray[i] + " ";
                                    if (Rstr.Length + nstr.Length > ACC_NAME_MAX_LENGTH - RStr.Length)
                                    {
                                        break;
                                    }
                                    Rstr += nstr;
                                }
                                Rstr.Trim();
                                accname = Rstr + RStr;
                            }
                        }
                        catch (Exception)
                        {
                            if (accname.Length >= ACC_NAME_MAX_LENGTH)
                            {
                                string S2 =
                                   accname.Substring(0, ACC_NAME_MAX_LENGTH - RStr.Length).ToString() + RStr;
                                accname = S2;
                            }
                            else
                            {
                                string S3 =
                            accname.Substring(0, accname.Length - RStr.Length).ToString() + RStr;

                                accname = S3;
                            }
                        }
                    }
                    else
                    {


                        accname += RStr;
                    }
                } while ((accname.Length > ACC_NAME_MAX_LENGTH) || ptDictAccountNames.ContainsKey(accname.ToUpper()));
                // Only truncated results are registered as new names, with their own counter at
                // zero.
                if (truncated && !ptDictAccountNames.ContainsKey(accname.ToUpper()))
                {
                    ptDictAccountNames.Add(accname.ToUpper(), 0);
                }
            }
            else
            {
                // First use of a name: it is registered with counter zero and returned unchanged.
                ptDictAccountNames.Add(accname.ToUpper(), 0);
            }
            return accname;
        }

        /// <summary>
        ///  To verfiy for uniqueness of account number
        /// </summary>
        /// <param name="AccountNumber"></param>
        /// <returns></returns>
        private string GetUniqueAccuntNumber(string AccountNumber)
        {
            string accNumber = AccountNumber;
            // Taken numbers get "(n)" from the number's counter, and a result over seven
            // characters is shortened: "10200" with "(1)" gives "10200(1)" (8 characters), and
            // Remove(2, 3) drops "200" to leave "10(1)". A short number such as "1000" simply
            // becomes "1000(1)". Untruncated results are not registered; only the counter
            // advances.
            if (ptDictAccountNumber.ContainsKey(AccountNumber.ToUpper()))
            {
                string RStr = null;
                string strTemp = null;
                bool truncated = false;
                do
                {
                    ptDictAccountNumber[accNumber.ToUpper()] = ptDictAccountNumber[accNumber.ToUpper()] + 1;
                    RStr = string.Format("({0})", ptDictAccountNumber[accNumber.ToUpper()]);
                    strTemp = accNumber + RStr;
                    truncated = false;

                    try
                    {
                        // Seven is also the length passed to GetProperString for derived numbers
                        // in ConstructAccountRequest.
                        if (strTemp.Length > 7)
                        {
                            truncated = true;

                            try
                            {
                                strTemp = strTemp.Remove(2, 3);
                                if (strTemp.Length > 7)
                                {
                                    // If removing three characters was not enough, as many
                                    // characters as the suffix has are removed from the end.
                                    strTemp = strTemp.Remove(strTemp.Length - RStr.Length, RStr.Length);
                                }
                                accNumber = strTemp;
                            }
                            catch (Exception) 
                            {
                                accNumber = strTemp.Remove(1, (strTemp.Length - RStr.Length));
                            }
                        }
                        else
                        {
                            accNumber = strTemp;
                        }

                    }
                    catch (Exception) { }
                } while ((ptDictAccountNumber.ContainsKey(accNumber.ToUpper())));
                // As with names, only shortened results are added to the table.
                if (truncated && !ptDictAccountNumber.ContainsKey(accNumber.ToUpper()))
                {
                    ptDictAccountNumber.Add(accNumber.ToUpper(), 0);
                }
            }
            else
            {
                ptDictAccountNumber.Add(AccountNumber.ToUpper(), 0);
            }
            return accNumber;
        }

        /// <summary>
        /// Method is to create the accountRq for all the peachtree accounts
        /// </summary>
        /// <param name="accountDetails"> peachtree account information (number, description, type, inactive flag and opening balance)</param>
        private bool CreateAccountAddRq(PeachTreeNextGen.AccountInfo accountDetails)
        {
            // Accounts without an id are rejected, so ProcessAccountAddRq neither sends nor
            // reports progress for them.
            if (string.IsNullOrEmpty(accountDetails.id.IDName))
            {
                return false;
            }
            // Before the first account, the company's existing names and numbers are loaded so new
            // ones avoid them.
            if (reqID == 0)
            {
                GetDefaultCompanyAccounts();
            }
            AccountInfo acin = new AccountInfo();
            // reqID is incremented here, so the name fallback below sees the next value: an
            // account given ReqId 5 without a description is named "6".
            acin.ReqId = reqID++;
            acin.accno = accountDetails.id.IDName;
            acin.name = accountDetails.Desc;
            // totalBalance and the period list travel with the account for the later balance
            // adjustment; the add request itself is built with a zero opening balance.
            acin.begBal = accountDetails.totalBalance;
            acin.netBalanceList = accountDetails.netBalanceList;
            if (QBDTUtility.isStrNullOrEmpty(acin.name))
            {
                acin.name = (reqID.ToString());
            }
            acin.note = accountDetails.note;
            acin.ptType = accountDetails.accountType;
            acin.type = PTUtility.GetAccountType(accountDetails.accountType);
            // Only the exact string "TRUE" marks the account inactive; any other value, including
            // null or lower case, leaves it active.
            acin.isActive = (accountDetails.isInactive == "TRUE" ? (int)SysFields.PTO_FALSE : (int)SysFields.PTO_TRUE) == (int)SysFields.PTO_TRUE ? true : false;
            // Receivable and payable accounts get qbType "N/A" and are not requested here unless
            // pushim is set; GetARAPAccountName or ProcessInactiveAccount creates them later under
            // the type they are needed as.
            if (acin.type == "AccountsReceivable" || acin.type == "AccountsPayable")
            {
                if (apAccountId == null && acin.type == "AccountsPayable")
                {
                    apAccountId = accountDetails.id.IDName;
                }
                else if (arAccountId == null && acin.type == "AccountsReceivable")
                {
                    arAccountId = accountDetails.id.IDName;
                }
                acin.qbType = "N/A";
            }
            else
            {
                acin.qbType = acin.type;
            }

            if (bankAccount == null && acin.type == "Bank")
            {
                bankAccount = accountDetails.id.IDName;
            }

            //Some of the PT account type are not supported in QB, hence those accounts has to be created as 
            //it is called while creating the other accounts
            if (string.Compare(acin.qbType, "N/A") != 0 || pushim)
            {
                ConstructAccountRequest(acin);
                // Replacing "N/A" with the real type marks the account as requested, which
                // GetAccountType, GetARAPAccountName and ProcessInactiveAccount all test.
                acin.qbType = acin.type;
            }
            // A repeated id keeps the first AccountInfo; its add request may already have been
            // built above, and the method still returns true.
            if (dictAccount.ContainsKey(accountDetails.id.IDName) == false)
            {
                dictAccount.Add(accountDetails.id.IDName, acin);
            }
            else
            {
                Logger.LoggerInstance.LogMessage(string.Format("###Error Major : Account already Exit {0}", accountDetails.id.IDName), Logger.MsgType.Error);
                //PTDATA inactive and active account will repeat.So, we should stop creating it Eg: accountfoo,accountfoo
            }
            return true;
        }

        /// <summary>
        /// Construct the account Request with the peachtree account parameter.
        /// </summary>
        /// <param name="ac"> Account information </param>
        private void ConstructAccountRequest(AccountInfo ac)
        {
            AccountAddRq acRq = new AccountAddRq();
            acRq.accAdd = new AccountAdd();
            // The pattern removes every character outside letters, digits, space and the listed
            // punctuation, from both the number and the description.
            string novalid = @"[^a-zA-Z0-9!@#$%^&*()/;""',.\  ]";
            string accnumber = Regex.Replace(ac.accno,novalid, "");
            if (accnumber.Contains(":"))
            {
                accnumber = accnumber.Replace(":", " ");
            }
            accnumber = QBDTUtility.GetProperString(accnumber, AccountsRq.ACC_NAME_MAX_LENGTH);
            acRq.reqId = ac.ReqId;
            // The name is first set from the cleaned number and then replaced by the unique name
            // built from the description.
            acRq.accAdd.name = accnumber;
            acRq.accAdd.isActive = true;
            acRq.accAdd.acctype = ac.type;

            ac.name = Regex.Replace(ac.name, novalid, "");
            // GetAccountName registers its result, so building a request twice for the same
            // account reserves two names.
            acRq.accAdd.name = GetAccountName(ac.name);

            // Without a forced id, the number is the cleaned source number passed through
            // GetProperString with a length of seven; GetUniqueAccuntNumber then makes it unique.
            if (QBDTUtility.isStrNullOrEmpty(this.accTempId))
            {
                acRq.accAdd.AccountNumber = QBDTUtility.GetProperString(accnumber, 7);
            }
            else
            {
                acRq.accAdd.AccountNumber = this.accTempId;
            }
            //To validate whether the accountnumber is unique
            acRq.accAdd.AccountNumber = GetUniqueAccuntNumber(acRq.accAdd.AccountNumber);

            acRq.accAdd.OpenBalance = ac.begBal;
            if (acRq.accAdd.OpenBalance < 0)
                acRq.accAdd.OpenBalance = acRq.accAdd.OpenBalance * (-1);
            acRq.accAdd.OpenBalance = Math.Round(0.00M,2);
            // needs to be zero otherwise equity acciount is not getting created. 
            acRq.accAdd.desc = (ac.accno + " : " + "\n" + ac.name);
            if (!QBDTUtility.isStrNullOrEmpty(ac.note))
            {
                acRq.accAdd.desc += ("\n" + ac.note);
            }
            // Registers the number-to-ReqId link used by GetQBAccountName; a second request for
            // the same number keeps pointing at the first ReqId.
            if (ptDictAccount.ContainsKey(ac.accno) == false)
            {
                ptDictAccount.Add(ac.accno, ac.ReqId);
            }

            // Buffered requests wait for SendAccountAddRq or ProcessAccountAddRq to send them;
            // otherwise the request joins the shared queue.
            if (pushim)
            {
                if (accAddRqlist == null)
                {
                    accAddRqlist = new List<AccountAddRq>();
                }
                accAddRqlist.Add(acRq);
            }
            else
            {
                PeachtreeConversion.sdkRq.AddDataToRequestQueue<schema.AccountAddRq>(acRq);
            }
        }

        /// <summary>
        /// this method is to process the Peachtree pAcc information into qbAccount
        /// </summary>
        /// <param name="pAcc">This parameter carries the peachtree account information</param>
        public void ProcessAccountAddRq(PeachTreeNextGen.AccountInfo pAcc)
        {
            if (CreateAccountAddRq(pAcc))
            {
                // In push mode the buffer is sent through its own request creator and
                // ProcessRequest before this returns, which is what lets CreateDeafultAccounts
                // look the name up right after; otherwise progress is reported with reqID as the
                // count handled.
                if (pushim)
                {
                    if (accAddRqlist != null && accAddRqlist.Count > 0)
                    {
                        QBDTRequestCreator.SdkRequestCreator reqCreator = new QBDTRequestCreator.SdkRequestCreator(maxversion);
                        reqCreator.AddDataToRequestQueue<schema.AccountAddRq>(accAddRqlist);
                        PeachtreeConversion.qbReqProcessor.ProcessRequest(reqCreator);
                        accAddRqlist.Clear();
                        accAddRqlist = null;
                    }
                }
                else
                {

                    PeachtreeConversion.SendStatus("Account", reqID, pAcc.totalCount);
                    PeachtreeConversion.UpdateProgressBar(pAcc.totalCount, reqID);
                }
            }
        }

        /// <summary>
        /// This method is to send account add request
        /// </summary>
        private void SendAccountAddRq()
        {
            // Does nothing unless pushim is set; the buffer is emptied and dropped after sending
            // so the next push starts fresh.
            if (pushim)
            {
                if (accAddRqlist != null && accAddRqlist.Count > 0)
                {
                    QBDTRequestCreator.SdkRequestCreator reqCreator = new QBDTRequestCreator.SdkRequestCreator(maxversion);
                    reqCreator.AddDataToRequestQueue<schema.AccountAddRq>(accAddRqlist);
                    PeachtreeConversion.qbReqProcessor.ProcessRequest(reqCreator);
                    accAddRqlist.Clear();
                    accAddRqlist = null;
                }
            }
        }

        /// <summary>
        /// To return the corresponding Qb account from the peachtree coa
        /// </summary>
        /// <param name="accno">Peachtree account number </param>
        /// <returns>returns the qb account</returns>
        public static string GetAccountType(string accno)
        {
            String accType = "unknown";
            AccountInfo ac = null;
            // Unknown numbers give "unknown"; accounts still waiting as "N/A" report their mapped
            // type, others their qbType, which after GetARAPAccountName can differ from type.
            if (dictAccount.TryGetValue(accno, out ac))
            {
                if (ac.qbType == "N/A")
                {
                    accType = ac.type;
                }
                else
                {
                    accType = ac.qbType;
                }
            }
            return accType;
        } //End of GetAccountsType methods
        /// <summary>
        /// /To return account ARAccount for the customer creation automatically without any validation.
        /// </summary>
        /// <returns></returns>
        public static string GetAnyARAccount()
        {
            // Stays null until GetARAPAccountName first resolves an accounts-receivable name.
            return araccount;
        }
        /// <summary>
        /// To return account APAccount for the vendor creation automatically without any validation.
        /// </summary>
        /// <returns></returns>
        public static string GetAnyAPAccount()
        {
            // Stays null until GetARAPAccountName first resolves an accounts-payable name.
            return apaccount;
        }

        /// <summary>
        /// To return the corresponding peachtree description from the accno
        /// </summary>
        /// <param name="accno">Peachtree account number </param>
        /// <returns>returns the corresponding description of the account</returns>
        public static string GetPTAccountDesc(string accno)
        {
            // Unknown numbers give the fixed text "Generated"; known ones give the stored
            // description, which ConstructAccountRequest has already stripped of disallowed
            // characters if it ran.
            string accdesc = "Generated";
            AccountInfo ac = null;
            if (dictAccount.TryGetValue(accno, out ac))
            {
                accdesc = ac.name;
            }
            return accdesc;
        }

        /// <summary>
        /// To Identify whether the account exists or not
        /// </summary>
        /// <param name="accno"></param>
        /// <returns></returns>
        public static Boolean isAccountExist(string accno)
        {
            return dictAccount.ContainsKey(accno);
        }
        #region
        /// <summary>
        /// Maps a source account number to the target full name through ptDictAccount and the
        /// stored add responses; when isAccNumRequired is set it returns the target account number
        /// instead. Numbers that never got an add request give null.
        /// </summary>
        public static string GetQBAccountName(string inputAccount)
        {
            string accName = null;
            if (ptDictAccount.ContainsKey(inputAccount))
            {
                if (PeachtreeConversion.isAccNumRequired == false)
                {
                    accName = QBResponseDictionary.GetAccountFullName(ptDictAccount[inputAccount]);
                }
                else
                {
                    accName = QBResponseDictionary.GetAccountNumber(ptDictAccount[inputAccount]);
                }
            }
            return accName;
        }
        #endregion
        /// <summary>
        /// To get the account Name of AccountsReceivable or AccountsPayable account with a specific account Number.
        /// If account type is not present, then a Account add request is created to change the required type.
        /// </summary>
        /// <param name="accnum"> Input account number</param>
        /// <param name="Rqtype">Required type for the account</param>
        /// <returns></returns>
        public string GetARAPAccountName(string accnum, string Rqtype)
        {
            string accName = null;
            // Unknown numbers return null and leave pushim unchanged.
            if (dictAccount.ContainsKey(accnum))
            {
                // pushim stays true on this instance after the call.
                pushim = true;
                accName = accnum;
                // An account still waiting as "N/A" is created now under the requested type, with
                // the original type noted when they differ; type is restored afterwards but qbType
                // keeps Rqtype, so a later call with the same Rqtype takes the next branch and one
                // with another type gets null.
                if (dictAccount[accnum].qbType == "N/A")
                {
                    string orginalType = dictAccount[accnum].type;
                    dictAccount[accnum].qbType = Rqtype;
                    dictAccount[accnum].type = Rqtype;
                    if (orginalType != Rqtype)
                    {
                        dictAccount[accnum].note = string.Format("Orginal/PT account type is {0} ", orginalType);
                    }
                    ConstructAccountRequest(dictAccount[accnum]);
                    SendAccountAddRq();
                    dictAccount[accnum].type = orginalType;
                    // The name comes from the response to the request just sent.
                    accName = GetQBAccountName(dictAccount[accnum].accno);
                }
                else if (dictAccount[accnum].qbType == Rqtype)
                {
                    accName = GetQBAccountName(accnum);
                }
                else
                {
                    accName = null;
                }
                // The first successful receivable and payable results are remembered for
                // GetAnyARAccount and GetAnyAPAccount.
                if (accName != null)
                {
                    if (Rqtype == "AccountsReceivable" && araccount == null)
                    {
                        araccount = GetQBAccountName(accnum);
                    }
                    else if (apaccount == null && Rqtype == "AccountsPayable")
                    {
                        apaccount = GetQBAccountName(accnum);
                    }
                }
            }
            return accName;
        }
        /// <summary>
        /// Builds a modify that marks the account inactive, carrying the list id and edit sequence
        /// from its response.
        /// </summary>
        public static schema.Modify GetModifyRequest(QBResponse lres)
        {
            schema.Modify mod = new Modify();
            mod.edSeq = lres.EditSequence;
            mod.isActive = false;
            mod.listId = lres.ListId;
            return mod;
        }
        /// <summary>
        /// Sends all collected modify requests as one XML request and discards the list; nothing is
        /// sent when the list is null or empty.
        /// </summary>
        private void PushInactiveAccounts()
        {
            if (accModRqlist != null && accModRqlist.Count > 0)
            {
                PeachtreeConversion.SendStatus("Inactive Account", (uint)accModRqlist.Count, 0);
                // A null XML string skips the send, but the list is still cleared.
                string cstr = QBDTRequestCreator.SdkRequestCreator.GetXMLRequest<schema.AccountModRq>(maxversion, accModRqlist);
                if (cstr != null)
                {
                    PeachtreeConversion.qbReqProcessor.SendRequestToQB("AccountModRs ", cstr);
                }
                accModRqlist.Clear();
                accModRqlist = null;
            }
        }


        /// <summary>
        /// Runs ProcessInactiveAccount on a new thread and, on the calling thread, refreshes a
        /// progress message about once a second until it ends, so the call blocks for the whole
        /// reconciliation.
        /// </summary>
        public void ValidateAndProcessInactiveAccounts()
        {
            ThreadStart thProc = new ThreadStart(ProcessInactiveAccount);
            Thread procThred = new Thread(thProc);
            procThred.Start();
            //To set the progress bar status.
            CommonInterfacelib.ProgressbarMesgEventLib.PublichNotification.PublishProgressBarMesg(-1, "Validating FenriVex Desktop accounts...", CommonInterfacelib.ProgressbarMesgEventLib.JOB_STATUS.Job_Running, null);
            Thread.Sleep(1000);

            // i cycles 0, 1, 2: case 2 sets it to -1 and the increment brings it back to 0, so the
            // text shows two, four, then six dots and repeats.
            int i = 0;
            string jobMsg = ".";
            while (procThred.IsAlive)
            {
                switch (i)
                {
                    case 0:
                        jobMsg = "..";
                        break;
                    case 1:
                        jobMsg = "....";
                        break;
                    case 2:
                        jobMsg = "......";
                        i = -1;
                        break;
                }
                i++;
                // After cancellation the text stops updating, but the loop still waits for the
                // worker thread.
                if (!Utilities.ConversionData.CancelConversion)
                {
                    CommonInterfacelib.ProgressbarMesgEventLib.PublichNotification.PublishProgressBarMesg(-1, "Validating FenriVex accounts " + jobMsg, CommonInterfacelib.ProgressbarMesgEventLib.JOB_STATUS.Job_Running, null);
                }
                Thread.Sleep(1000);
            }

        }


        /// <summary>
        /// Reconciliation pass over dictAccount. It optionally moves sub-account amounts and sweeps
        /// opening equity, refreshes the add responses with a full account query, then for each
        /// converted account moves or adjusts its balances and queues a deactivation when the
        /// source marked it inactive. Opening equity is moved to retained earnings and the
        /// deactivations are sent at the end, which a cancellation skips.
        /// </summary>
        private void ProcessInactiveAccount()
        {
            // Modify request ids are numbered from 1, separately from reqID.
            uint lresID = 1;
            #region adjusting  amount during start date and end date (converison level is required for this process)

            // The month-end adjustment steps run only when that bit is set in the conversion
            // level.
            if ((PeachtreeConversion.SetGetDataConversionLevel & (uint)DataConversionLevel.MonthEndBalanceAdjustment) == (uint)DataConversionLevel.MonthEndBalanceAdjustment)
            {
                MoveCreatedSubAccountAmount_BeforeGLDate();
                //step :1 move starting opening balance to OBE

                MoveStartingOBEBal();
            }
            #endregion

            // The responses of the adds sent so far are used here only to size the query below.
            Dictionary<uint, QBResponse> accountDictionary = QBResponseDictionary.GetlistResponseDictionary(QBRequestType.QBDT_ACCOUNTAddRs);

            // The query's maximum is the number of add responses.
            QueryAllAccounts(accountDictionary.Count);
            //Get the response dictionary once again after reset.
            accountDictionary = QBResponseDictionary.GetlistResponseDictionary(QBRequestType.QBDT_ACCOUNTAddRs);

            QBResponse qrs = null;
            AccountModRq acmodRq = null;
            Dictionary<string, AccountInfo>.Enumerator iterAccInfo = dictAccount.GetEnumerator();

            try
            {
                // firstPeriodEnd is one month before the end of period 1; a start date after it is
                // moved twenty years before it, so the opening window is not inverted. Missing or
                // unparsable dates leave the start date unchanged.
                DateTime firstPeriodEnd = DateTime.Parse(generalGl.generalGlList[0].PeriodsToDate[1]).AddMonths(-1);
                //This is used to set Opening Balance Adjustment during End dates for all AccountTypes
                if (transactionStartDate > firstPeriodEnd)
                {
                    transactionStartDate = firstPeriodEnd.AddYears(-20);
                }
            }
            catch (Exception)
            {

            }

            while (iterAccInfo.MoveNext())
            {

                if (Utilities.ConversionData.CancelConversion == true)
                    return;

                // Entries loaded by GetDefaultCompanyAccounts have no type, qbType or name, so the
                // company's existing accounts are skipped here.
                if ((iterAccInfo.Current.Value.type == null) && (iterAccInfo.Current.Value.qbType == null) && (iterAccInfo.Current.Value.name == null))
                    continue;
                decimal balance = 0.0M;
                string acname = iterAccInfo.Current.Value.name;
                uint resId = iterAccInfo.Current.Value.ReqId;
                try
                {
                    if (accountDictionary.ContainsKey(iterAccInfo.Current.Value.ReqId))
                    {
                        // A response replaces the zero balance and source name with the target's
                        // current balance and full name, which the fixed-account check and the
                        // adjustment then use.
                        balance = accountDictionary[iterAccInfo.Current.Value.ReqId].BALANCE;
                        acname = accountDictionary[iterAccInfo.Current.Value.ReqId].FullName;
                    }

                    // These five fixed number and name pairs have their balances moved to opening
                    // equity and get no further adjustment or deactivation.
                    if ((iterAccInfo.Current.Value.accno == "UE0001" && acname == "Uncategorized Expenses") ||
                       (iterAccInfo.Current.Value.accno == "UIN001" && acname == "Uncategorized Income") ||
                       (iterAccInfo.Current.Value.accno == "Pl0001" && acname == "Payroll Liabilities") ||
                       (iterAccInfo.Current.Value.accno == "IA0001" && acname == "Inventory Asset") ||
                       (iterAccInfo.Current.Value.accno == "12000" && acname == "Undeposited Funds"))
                    {
                        MoveOtherAccountsBalToOBE(acname, resId, balance);
                        continue;
                    }
                    // The account created automatically due to inavlid information are created here, If the account has a valid information then
                    //the corresponding qb account is captured in the variable "acname" above
                    if (iterAccInfo.Current.Value.qbType == "N/A")
                    {
                        // Accounts still deferred as "N/A" are created now under their mapped type
                        // and sent immediately; pushim is reset so later steps of this pass do not
                        // buffer.
                        pushim = true;
                        ConstructAccountRequest(iterAccInfo.Current.Value);
                        SendAccountAddRq();
                        pushim = false;
                        if (accountDictionary.ContainsKey(iterAccInfo.Current.Value.ReqId))
                        {
                            balance = accountDictionary[iterAccInfo.Current.Value.ReqId].BALANCE;
                            acname = accountDictionary[iterAccInfo.Current.Value.ReqId].FullName;
                        }
                        // For these newly created accounts the adjustment is given zero as the
                        // target's beginning balance.
                        if ((PeachtreeConversion.SetGetDataConversionLevel & (uint)DataConversionLevel.MonthEndBalanceAdjustment) == (uint)DataConversionLevel.MonthEndBalanceAdjustment)
                        {
                            AccountPTBalanceAdjustment(iterAccInfo.Current.Value.accno, resId, iterAccInfo.Current.Value.type, iterAccInfo.Current.Value.ptType, iterAccInfo.Current.Value.netBalanceList, 0.00M);
                        }
                    }
                    else
                    {
                        if ((PeachtreeConversion.SetGetDataConversionLevel & (uint)DataConversionLevel.MonthEndBalanceAdjustment) == (uint)DataConversionLevel.MonthEndBalanceAdjustment)
                        {
                            AccountPTBalanceAdjustment(iterAccInfo.Current.Value.accno, resId, iterAccInfo.Current.Value.type, iterAccInfo.Current.Value.ptType, iterAccInfo.Current.Value.netBalanceList, balance);
                        }
                    }
                    // Inactive source accounts are deactivated only when an add response exists
                    // for them; the modify uses that response's list id and edit sequence.
                    if (!iterAccInfo.Current.Value.isActive)
                    {


                        qrs = null;
                        if (!accountDictionary.TryGetValue(iterAccInfo.Current.Value.ReqId, out qrs))
                        {
                            continue;
                        }
                        if (accModRqlist == null)
                        {
                            accModRqlist = new List<AccountModRq>();
                        }
                        acmodRq = new AccountModRq();
                        acmodRq.reqId = lresID++;
                        acmodRq.accmod = GetModifyRequest(qrs);
                        accModRqlist.Add(acmodRq);
                    }
                }
                catch (Exception) { }
            }

           
            //Move the account balance to RE and remove the OBE.
            MoveOBEToRE();
            PushInactiveAccounts();
        }

        public void Clean()
        {
        }

        /// <summary>
        /// Queries up to 100 existing accounts, read back from the add-response dictionary, and
        /// reserves their full names and numbers at counter zero so converted accounts avoid them;
        /// each also goes into dictAccount keyed by full name with a fresh ReqId. Any failure stops
        /// the loading silently. The name "Undeposited Funds" and number "12000" are then reserved
        /// as well.
        /// </summary>
        protected void GetDefaultCompanyAccounts()
        {
            try
            {
                QBDTNextGen.schema.AccountQueryRq acq = new QBDTNextGen.schema.AccountQueryRq();
                acq.max = new QBDTNextGen.schema.Max();
                acq.max.max = 100;
                QBDTRequestCreator.SdkRequestCreator reqCreator = new QBDTRequestCreator.SdkRequestCreator(maxversion);
                reqCreator.AddDataToRequestQueue<QBDTNextGen.schema.AccountQueryRq>(acq);
                PeachtreeConversion.qbReqProcessor.ProcessRequest(reqCreator, acq.ToString());

                Dictionary<uint, QBResponse> accountDictionary = QBResponseDictionary.GetlistResponseDictionary(QBRequestType.QBDT_ACCOUNTAddRs);
                if (accountDictionary != null && accountDictionary.Count > 0)
                {
                    Dictionary<uint, QBResponse>.Enumerator iterAccDict = accountDictionary.GetEnumerator();
                    while (iterAccDict.MoveNext())
                    {
                        // Names are stored upper-cased to match the lookups in GetAccountName.
                        ptDictAccountNames[iterAccDict.Current.Value.FullName.ToUpper()] = 0;
                        if (!string.IsNullOrEmpty(iterAccDict.Current.Value.AccountNumber))
                        {
                            ptDictAccountNumber[iterAccDict.Current.Value.AccountNumber.ToUpper()] = 0;
                        }
                        AccountInfo ac = new AccountInfo();
                        ac.accno = iterAccDict.Current.Value.AccountNumber;
                        ac.isActive = true;
                        ac.ReqId = reqID++;
                        dictAccount.Add(iterAccDict.Current.Value.FullName, ac);
                    }
                }
            }
            catch (Exception) { }
            ptDictAccountNames.Add("Undeposited Funds", 0);
            if (!ptDictAccountNumber.ContainsKey("12000"))
            {
                ptDictAccountNumber.Add("12000", 0);
            }
        }

        /// <summary>
        /// To query all the accounts from the QB
        /// </summary>
        /// <param name="accountCount"></param>
        private void QueryAllAccounts(int accountCount)
        {
            QBDTNextGen.schema.AccountQueryRq acq = new QBDTNextGen.schema.AccountQueryRq();
            acq.max = new QBDTNextGen.schema.Max();
            // The query is capped at the number of add responses seen so far and has no name
            // filter.
            acq.max.max = accountCount;
            acq.fullName = null;
            QBDTRequestCreator.SdkRequestCreator reqCreator = new QBDTRequestCreator.SdkRequestCreator(maxversion);
            reqCreator.AddDataToRequestQueue<QBDTNextGen.schema.AccountQueryRq>(acq);
            PeachtreeConversion.qbReqProcessor.ProcessRequest(reqCreator, acq.ToString());
        }
        /// <summary>
        /// Returns the first period start date in the first ledger entry that is not "N/A" and is
        /// longer than two characters, else the first such period end date, or null; later ledger
        /// entries are not examined because the loop breaks after the first.
        /// </summary>
        private String GetJournalDate()
        {
            string date = null;
            try
            {
                foreach (PeachTreeNextGen.General_GL gl in generalGl.generalGlList)
                {
                    date = gl.PeriodsFrmDate.Find(x => x != "N/A" && x.Length > 2);
                    if (!QBDTUtility.isStrNullOrEmpty(date)) { break; } else { date = gl.PeriodsToDate.Find(x => x != "N/A" && x.Length > 2); }
                    break;
                }

            }
            catch (Exception) { }
            return date;
        }

        /// <summary>
        /// Re-reads the opening balance equity account and, if it holds a balance, posts one entry
        /// on endDate moving all of it to the year-end adjustment account: a positive balance
        /// debits opening equity, a negative one credits it by the absolute amount. The cached
        /// balance is then set to zero.
        /// </summary>
        private void MoveOBEToRE(DateTime fromDate, DateTime endDate)
        {
            #region Get RE Account Details
            QBDTNextGen.schema.AccountQueryRq acq = new QBDTNextGen.schema.AccountQueryRq();
            acq.max = null;
            acq.fullName = QBDTUtility.defaultOpenBalEquity();

            QBDTRequestCreator.SdkRequestCreator reqCreator = new QBDTRequestCreator.SdkRequestCreator(maxversion);
            reqCreator.AddDataToRequestQueue<QBDTNextGen.schema.AccountQueryRq>(acq);
            PeachtreeConversion.qbReqProcessor.ProcessRequest(reqCreator, acq.ToString());

            #endregion Get RE Account Details
            if (QBResponseDictionary.OBEInfo != null && (QBResponseDictionary.OBEInfo.BALANCE != 0.00M))
            {
                GeneralJournalRq(QBDTUtility.defaultOpenBalEquity(), "Equity", endDate, QBDTUtility.YearEndBalAdjustment(), "Equity", QBResponseDictionary.OBEInfo.BALANCE, 0.00M, (QBResponseDictionary.OBEInfo.BALANCE < 0.00M) ? true : false, (QBResponseDictionary.OBEInfo.BALANCE > 0.00M) ? true : false);

                QBResponseDictionary.OBEInfo.BALANCE = (0.00M);
            }
        }

        /// <summary>
        /// Sweeps opening equity for the span from period 1 start to period 12 end, shifted back
        /// one year; a parse failure skips it.
        /// </summary>
        private void MoveStartingOBEBal()
        {
            DateTime fromDate = DateTime.Now;
            DateTime endDate = DateTime.Now;
            try
            {
                fromDate = DateTime.Parse(generalGl.generalGlList[0].PeriodsFrmDate[1]);
                endDate = DateTime.Parse(generalGl.generalGlList[0].PeriodsToDate[12]);
                MoveOBEToRE(fromDate.AddYears(-1), endDate.AddYears(-1));
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Sweeps opening equity for a sequence of spans: periods 1 to 12 shifted back a year, then
        /// 1 to 12, 15 to 26 and 29 to 40 when their dates are present, and finally 29 to 40
        /// shifted forward a year. A parse failure stops the rest of the sequence.
        /// </summary>
        private void MoveOBEToRE()
        {
            DateTime fromDate = DateTime.Now;
            DateTime endDate = DateTime.Now;
            try
            {
                fromDate = DateTime.Parse(generalGl.generalGlList[0].PeriodsFrmDate[1]);
                endDate = DateTime.Parse(generalGl.generalGlList[0].PeriodsToDate[12]);
                MoveOBEToRE(fromDate.AddYears(-1), endDate.AddYears(-1));
                //For each period move OBE to RE for month end adjustment.
                if ((generalGl.generalGlList[0].PeriodsFrmDate[1] != "N/A")
                    && generalGl.generalGlList[0].PeriodsToDate[12] != "N/A")
                {
                    fromDate = DateTime.Parse(generalGl.generalGlList[0].PeriodsFrmDate[1]);
                    endDate = DateTime.Parse(generalGl.generalGlList[0].PeriodsToDate[12]);
                    MoveOBEToRE(fromDate, endDate);
                }
                if ((generalGl.generalGlList[0].PeriodsFrmDate[15] != "N/A")
                    && generalGl.generalGlList[0].PeriodsToDate[26] != "N/A")
                {
                    fromDate = DateTime.Parse(generalGl.generalGlList[0].PeriodsFrmDate[15]);
                    endDate = DateTime.Parse(generalGl.generalGlList[0].PeriodsToDate[26]);
                    MoveOBEToRE(fromDate, endDate);
                }
                if ((generalGl.generalGlList[0].PeriodsFrmDate[29] != "N/A")
                    && generalGl.generalGlList[0].PeriodsToDate[40] != "N/A")
                {
                    fromDate = DateTime.Parse(generalGl.generalGlList[0].PeriodsFrmDate[29]);
                    endDate = DateTime.Parse(generalGl.generalGlList[0].PeriodsToDate[40]);
                    MoveOBEToRE(fromDate, endDate);
                }
                //Move the ending year adjustment amount to OBE.
                fromDate = DateTime.Parse(generalGl.generalGlList[0].PeriodsFrmDate[29]);
                endDate = DateTime.Parse(generalGl.generalGlList[0].PeriodsToDate[40]);
                MoveOBEToRE(fromDate.AddYears(1), endDate.AddYears(1));
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Zeroes the target balance built up before the first period when it disagrees with the
        /// source opening entry; it is left alone when it equals the source net or its negation, or
        /// when debit and credit totals both match. Example: Bank with target balance 500 and
        /// source net 300: isAmountTobeCreditAmount gives false, so the account is credited 500
        /// against opening equity, which is then swept.
        /// </summary>
        private void SetBegingingBalToZero(string pAccnum, string accType, uint resId, PTAccountBalance netBalance, DateTime from, DateTime end)
        {
            // An inverted window is widened to start twenty years before its end.
            if (from > end)
            {
                from = end.AddYears(-20);
            }
            GenReportQueryParser.DebitCreditBal bal = new GenReportQueryParser.DebitCreditBal();
            bal = GetAccountBalanceByPeriod(GetQBAccountName(pAccnum), from.ToString("yyyy-MM-dd"), end.ToString("yyyy-MM-dd"));
            if (bal != null && bal.balance != netBalance.balNet && (bal.balance + netBalance.balNet) != 0.00M)
            {
                if ((netBalance.balDr == bal.dr) && (netBalance.balCr == bal.cr))
                {
                    return;
                }
                Boolean isCreditAmount = isAmountTobeCreditAmount(accType, bal.balance);
                //Adjust that adjustment amount here
                GeneralJournalRq(GetQBAccountName(pAccnum), accType, end, QBDTUtility.defaultOpenBalEquity(), "Equity", bal.balance, 0.00M, !isCreditAmount, isCreditAmount);
                MoveOBEToRE(from, end);
            }
        }

        /// <summary>
        /// Compares absolute credit and debit totals of source periods startIndex to endIndex with
        /// the target report over the same dates and, if they differ, reconciles each period in its
        /// own month window. Period startIndex+k covers fromdate plus k months up to the day before
        /// fromdate plus k+1 months, so the windows count from the first start date, not from each
        /// period's own dates.
        /// </summary>
        private void SeteachMonthendAmount(string pAccnum, string accType, List<PTAccountBalance> netBalanceList, int startIndex, int endIndex)
        {
            GenReportQueryParser.DebitCreditBal bal = null;
            // Period dates come from the first ledger entry; an "N/A" date throws here.
            DateTime fromdate = DateTime.Parse(generalGl.generalGlList[0].PeriodsFrmDate[startIndex]);
            DateTime endDate = DateTime.Parse(generalGl.generalGlList[0].PeriodsToDate[endIndex]);
            decimal nCrTotal = 0.0M, nDrTotal = 0.0M;
            // Negative source amounts count by absolute value.
            for (int i = startIndex; i <= endIndex; i++)
            {
                nCrTotal += netBalanceList[i].balCr < 0 ? (-1 * netBalanceList[i].balCr) : netBalanceList[i].balCr;
                nDrTotal += netBalanceList[i].balDr < 0 ? (-1 * netBalanceList[i].balDr) : netBalanceList[i].balDr;
            }
            bal = GetAccountBalanceByPeriod(GetQBAccountName(pAccnum), fromdate.ToString("yyyy-MM-dd"), endDate.ToString("yyyy-MM-dd"));
            if (bal == null || ((bal.cr == nCrTotal) && (bal.dr == nDrTotal)))
            {
                //There is not much difference with respects to adjustment amount,so go with next adjustment amount.
                return;
            }
            int eachMonth = 0;
            for (int i = startIndex; i <= endIndex; i++)
            {
                eachMonth = i - startIndex + 1;
                SetMonthEndAccountBal(pAccnum, accType, fromdate.AddMonths(i - startIndex), fromdate.AddMonths(eachMonth).AddDays(-1), netBalanceList[i]);
            }
        }
        /// <summary>
        /// A quick check over the range before any per-month work: nothing is done when the source
        /// has no credits or debits there or the totals already match the report. Otherwise the
        /// range is handled as startIndex to startIndex+6 and startIndex+6 to endIndex; for 1 to 12
        /// that is 1 to 7 and 7 to 12.
        /// </summary>
        private void SetEachMonthEndDiffAmount(string pAccnum, string accType, List<PTAccountBalance> netBalanceList, int startIndex, int endIndex)
        {
            GenReportQueryParser.DebitCreditBal bal = null;
            DateTime beginDate = DateTime.Parse(generalGl.generalGlList[0].PeriodsFrmDate[startIndex]);
            DateTime endDate = DateTime.Parse(generalGl.generalGlList[0].PeriodsToDate[endIndex]);
            bal = GetAccountBalanceByPeriod(GetQBAccountName(pAccnum), beginDate.ToString("yyyy-MM-dd"), endDate.ToString("yyyy-MM-dd"));
            // A null parse result stops here; an empty report throws from
            // GetAccountBalanceByPeriod instead.
            if (bal == null)
            {
                return;
            }
            decimal nCrTotal = 0.0M, nDrTotal = 0.0M;
            for (int i = startIndex; i <= endIndex; i++)
            {
                nCrTotal += netBalanceList[i].balCr < 0 ? (-1 * netBalanceList[i].balCr) : netBalanceList[i].balCr;
                nDrTotal += netBalanceList[i].balDr < 0 ? (-1 * netBalanceList[i].balDr) : netBalanceList[i].balDr;
            }
            if (((nCrTotal == 0.0M) && (nDrTotal == 0.0M)) || ((bal.cr == nCrTotal) && (bal.dr == nDrTotal)))
            {
                //There is not much difference with respects to adjustment amount,so go with next adjustment amount.
                return;
            }
            SeteachMonthendAmount(pAccnum, accType, netBalanceList, startIndex, startIndex + 6);
            SeteachMonthendAmount(pAccnum, accType, netBalanceList, startIndex + 6, endIndex);
        }

        /// <summary>
        /// Inclusive sum of balNet over the index range; an index past the list throws.
        /// </summary>
        private decimal GetNetTotalBal(List<PTAccountBalance> netBalanceList, int startIndex, int endIndex)
        {
            decimal balTotal = 0.0M;
            for (int i = startIndex; i <= endIndex; i++)
            {
                balTotal += netBalanceList[i].balNet;
            }
            return balTotal;
        }

        /// <summary>
        /// Brings one account's target balances into line with its source balance list, which is
        /// read at indices 0 to 40: index 0 for the opening values, 1 to 12, 15 to 26 and 29 to 40
        /// per period, and 14 and 28 between the ranges. It clears the pre-start balance, fixes the
        /// opening entry, reconciles each range's months and handles the two boundaries, tracking
        /// the expected running balance in BeginningBal.
        /// </summary>
        private void AccountPTBalanceAdjustment(string pAccnum, uint resId, string accType, int ptAccType, List<PTAccountBalance> netBalanceList, decimal qbBegBal)
        {
            int beginPeriod = 0;//Peachtree account list index starting
            int enndPeriod = ACC_NUMBER_MAX_LENGTH;
            int EndAdjPeriod = 28;
            decimal BeginningBal = 0.00M;
            // The opening balance equity account is skipped; the corrections below all post
            // against it.
            if (GetQBAccountName(pAccnum) == QBDTUtility.defaultOpenBalEquity())
            {
                return;
            }
            // The window runs from transactionStartDate to one month before period 1 ends;
            // SetBegingingBalToZero widens it if inverted.
            SetBegingingBalToZero(pAccnum, accType, resId, netBalanceList[beginPeriod], transactionStartDate, DateTime.Parse(generalGl.generalGlList[0].PeriodsToDate[1]).AddMonths(-1));
            BeginningBal = netBalanceList[beginPeriod].balNet;

            #region To adjust start year opening balance.
            if ((generalGl.generalGlList[0].PeriodsFrmDate[beginPeriod + 1] != "N/A"))
            {
                if (netBalanceList[beginPeriod].balCr != 0.00M || netBalanceList[beginPeriod].balDr != 0.00M)
                {
                    if (netBalanceList[beginPeriod].balNet != 0.00M)
                    {
                        DateTime endDate = DateTime.Parse(generalGl.generalGlList[0].PeriodsToDate[beginPeriod + 1]).AddMonths(-1);
                        DateTime fromDate = DateTime.Parse(generalGl.generalGlList[0].PeriodsFrmDate[beginPeriod + 1]).AddYears(-1);
                        GenReportQueryParser.DebitCreditBal bal1 = GetAccountBalanceByPeriod(GetQBAccountName(pAccnum), transactionStartDate.ToString("yyyy-MM-dd"), endDate.ToString("yyyy-MM-dd"));
                        // When the target shows no beginning balance and no activity before period
                        // 1, the source opening credit and debit are posted as two entries dated
                        // at the end of that window.
                        if (qbBegBal == 0.00M && bal1.cr == 0.00M && bal1.dr == 0.00M)
                        {
                            AdjustBegAccountBal(pAccnum, resId, accType, fromDate, endDate, netBalanceList[beginPeriod]);
                        }
                        else
                        {
                            // Otherwise the year before period 1 is checked; if its balance is
                            // neither the source net nor its negation and the debit and credit
                            // totals differ, the opening credit and debit are posted and opening
                            // equity swept.
                            GenReportQueryParser.DebitCreditBal bal2 = GetAccountBalanceByPeriod(GetQBAccountName(pAccnum), fromDate.ToString("yyyy-MM-dd"), endDate.ToString("yyyy-MM-dd"));
                            if ((bal2.balance != netBalanceList[beginPeriod].balNet) && ((bal2.balance + netBalanceList[beginPeriod].balNet) != 0.00M))
                            {
                                if (!(netBalanceList[beginPeriod].balDr == bal2.dr && (netBalanceList[beginPeriod].balCr == bal2.cr)))
                                {
                                    GeneralJournalRq(GetQBAccountName(pAccnum), accType, endDate, QBDTUtility.defaultOpenBalEquity(), "Equity", netBalanceList[beginPeriod].balCr, 0.00M, true, false);
                                    GeneralJournalRq(GetQBAccountName(pAccnum), accType, endDate, QBDTUtility.defaultOpenBalEquity(), "Equity", netBalanceList[beginPeriod].balDr, 0.00M, false, true);
                                    //Adjust that adjustment amount here
                                    MoveOBEToRE(fromDate, endDate);
                                }
                            }
                        }

                    }
                }
            }
            //Ending year balance adjustment.
            decimal balTotal = 0.0M;
            #endregion
            #region To adjust each month

            SetEachMonthEndDiffAmount(pAccnum, accType, netBalanceList, beginPeriod + 1, beginPeriod + 12);
            // Sums balNet over periods 1 to 12, the range just reconciled.
            balTotal = GetNetTotalBal(netBalanceList, 1, 12);

            // Running expected balance: opening net plus periods 1 to 12 plus index 14, e.g. 100 +
            // 50 + (-20) = 130.
            BeginningBal = BeginningBal + balTotal + netBalanceList[enndPeriod].balNet;
            #endregion

            #region To adjust end of first year balances with the start of second year (It is not required for PT expense account)
            // The Payroll_Liablities type gets its first range cleared against retained earnings;
            // other types are compared with the running balance across the boundary, and only when
            // index 14 has a credit or debit.
            if (ptAccType != (int)PTExpType.Payroll_Liablities)
            {

                if (netBalanceList[enndPeriod].balCr != 0.00M || netBalanceList[enndPeriod].balDr != 0.00M)
                {
                    SetYearBeginningBal(pAccnum, accType, BeginningBal, netBalanceList[enndPeriod], DateTime.Parse(generalGl.generalGlList[0].PeriodsFrmDate[enndPeriod + 1]).AddYears(-1), DateTime.Parse(generalGl.generalGlList[0].PeriodsToDate[enndPeriod - 2]));//enndPeriod - 2 -because we need the previous end year to be used here
                }
            }
            else
            {
                if ((generalGl.generalGlList[0].PeriodsFrmDate[1] != "N/A") && generalGl.generalGlList[0].PeriodsToDate[12] != "N/A")
                {
                    SetYearBegBalToZero(pAccnum, accType, DateTime.Parse(generalGl.generalGlList[0].PeriodsFrmDate[1]), DateTime.Parse(generalGl.generalGlList[0].PeriodsToDate[12]));
                }
            }
            #endregion
            #region To adjust each month Difference
            SetEachMonthEndDiffAmount(pAccnum, accType, netBalanceList, enndPeriod + 1, enndPeriod + 12);
            #endregion
            #region To adjust end of second year balances with the start of Third year (It is not required for PT expense account)
            balTotal = GetNetTotalBal(netBalanceList, 15, 26);

            // The same running total carried through periods 15 to 26 and index 28 for the second
            // boundary.
            BeginningBal = BeginningBal + balTotal + netBalanceList[EndAdjPeriod].balNet;
            if (ptAccType != (int)PTExpType.Payroll_Liablities)
            {
                if (netBalanceList[EndAdjPeriod].balCr != 0.00M || netBalanceList[EndAdjPeriod].balDr != 0.00M)
                {
                    SetYearBeginningBal(pAccnum, accType, BeginningBal, netBalanceList[EndAdjPeriod], DateTime.Parse(generalGl.generalGlList[0].PeriodsFrmDate[EndAdjPeriod + 1]).AddYears(-1), DateTime.Parse(generalGl.generalGlList[0].PeriodsToDate[EndAdjPeriod - 2]));//enndPeriod - 2 -because we need the previous end year to be used here
                }
            }
            else
            {
                if ((generalGl.generalGlList[0].PeriodsFrmDate[15] != "N/A") && generalGl.generalGlList[0].PeriodsToDate[26] != "N/A")
                {
                    SetYearBegBalToZero(pAccnum, accType, DateTime.Parse(generalGl.generalGlList[0].PeriodsFrmDate[15]), DateTime.Parse(generalGl.generalGlList[0].PeriodsToDate[26]));
                }
            }
            #endregion
            #region To adjust each month Difference
            SetEachMonthEndDiffAmount(pAccnum, accType, netBalanceList, EndAdjPeriod + 1, EndAdjPeriod + 12);
            #endregion
            #region To adjust Ending year balance

            // Only that type gets a final clearing of periods 29 to 40; other types have no step
            // after the last monthly reconciliation.
            if (ptAccType == (int)PTExpType.Payroll_Liablities)
            {

                if ((generalGl.generalGlList[0].PeriodsFrmDate[29] != "N/A") && generalGl.generalGlList[0].PeriodsToDate[40] != "N/A")
                {
                    SetYearBegBalToZero(pAccnum, accType, DateTime.Parse(generalGl.generalGlList[0].PeriodsFrmDate[29]), DateTime.Parse(generalGl.generalGlList[0].PeriodsToDate[40]));
                }
            }
            //No need to do month end adjustment here because we dont have any month end adjustment amount for 
            //last year for all, so adjust the last year amount as end year adjustment.
            #endregion
        }

        /// <summary>
        /// For each sub-account pair, walks windows 0 to 41 (skipping 13, 27 and 41) and posts any
        /// nonzero balance on the Value account against retained earnings, dated at the window end,
        /// on the side chosen by isAmountTobeCreditAmount. Window 0 runs from transactionStartDate
        /// to the day before period 1 starts; 14 and 28 span the next twelve periods; the others
        /// are single periods.
        /// </summary>
        private void MoveCreatedSubAccountAmount_BeforeGLDate()
        {
            //When a start date was changed as a result of including subAccount ,then we should move that amount
            //as a transaction to the original account. 
            foreach (KeyValuePair<string, string> keyValuePair in PTUtility.subAccountInfo)
            {
                try
                {
                    //Key = src acc
                    //Value = dest acc
                    for (int i = 0; i < 42; i++)
                    {
                        // Here endDate holds the start of the report window and fromDate its end;
                        // the journal entry is dated fromDate.
                        DateTime fromDate = DateTime.Now;
                        DateTime endDate = fromDate;
                        if (i == 0)
                        {

                            fromDate = DateTime.Parse(generalGl.generalGlList[0].PeriodsFrmDate[1]).AddDays(-1);
                            endDate = transactionStartDate;

                        }
                        else if (i == 13 || i == 27 || i == 41)
                        {
                            continue;
                        }
                        else if ((i == ACC_NUMBER_MAX_LENGTH) || (i == 28))
                        {
                            if ((generalGl.generalGlList[0].PeriodsFrmDate[i + 1] != "N/A") && generalGl.generalGlList[0].PeriodsToDate[i + 12] != "N/A")
                            {

                                endDate = DateTime.Parse(generalGl.generalGlList[0].PeriodsFrmDate[i + 1]);
                                fromDate = DateTime.Parse(generalGl.generalGlList[0].PeriodsToDate[i + 12]);

                            }
                        }
                        else if (generalGl.generalGlList[0].PeriodsFrmDate[i] != "N/A" && generalGl.generalGlList[0].PeriodsToDate[i] != "N/A")
                        {

                            endDate = DateTime.Parse(generalGl.generalGlList[0].PeriodsFrmDate[i]);
                            fromDate = DateTime.Parse(generalGl.generalGlList[0].PeriodsToDate[i]);
                        }
                        GenReportQueryParser.DebitCreditBal bal = null;
                        bal = GetAccountBalanceByPeriod(GetQBAccountName(keyValuePair.Value), endDate.ToString("yyyy-MM-dd"), fromDate.ToString("yyyy-MM-dd"));
                        if (bal != null && bal.balance != 0.00M)
                        {
                            // The side is chosen from the Value account's type, looked up through
                            // GetAccountType.
                            Boolean isCreditAmount = isAmountTobeCreditAmount(GetAccountType(keyValuePair.Value), bal.balance);
                            //Adjust that adjustment amount here
                            GeneralJournalRq(GetQBAccountName(keyValuePair.Value), GetAccountType(keyValuePair.Value), fromDate, QBDTUtility.defaultRetainedEarning(), "Equity", bal.balance, 0.00M, !isCreditAmount, isCreditAmount);
                        }
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// For an account with a nonzero balance, walks windows 0 to 41 and posts each window's
        /// credit-minus-debit amount against opening equity so the window nets to zero, sweeping
        /// opening equity after each. Window 0 is transactionStartDate to one month before period 1
        /// ends; 13, 27 and 41 cover periods 1 to 12, 15 to 26 and 29 to 40; 14 and 28 cover 15 to
        /// 26 and 29 to 40; others are single periods. Windows with an "N/A" date are skipped.
        /// </summary>
        private void MoveOtherAccountsBalToOBE(string pAccName, uint reqId, decimal bal)
        {
            DateTime fromDateOBE = DateTime.Now;
            DateTime endDateOBE = DateTime.Now;
            if (bal != 0.00M)
            {
                try
                {

                    for (int i = 0; i < 42; i++)
                    {

                        if (i == 0)
                        {
                            endDateOBE = DateTime.Parse(generalGl.generalGlList[0].PeriodsToDate[1]).AddMonths(-1);
                            fromDateOBE = transactionStartDate;
                        }
                        else if (i == 13 || i == 27 || i == 41)
                        {
                            if ((generalGl.generalGlList[0].PeriodsFrmDate[i - 12] != "N/A") && generalGl.generalGlList[0].PeriodsToDate[i - 1] != "N/A")
                            {
                                fromDateOBE = DateTime.Parse(generalGl.generalGlList[0].PeriodsFrmDate[i - 12]);
                                endDateOBE = DateTime.Parse(generalGl.generalGlList[0].PeriodsToDate[i - 1]);
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else if ((i == ACC_NUMBER_MAX_LENGTH) || (i == 28))
                        {
                            if ((generalGl.generalGlList[0].PeriodsFrmDate[i + 1] != "N/A") && generalGl.generalGlList[0].PeriodsToDate[i + 12] != "N/A")
                            {
                                fromDateOBE = DateTime.Parse(generalGl.generalGlList[0].PeriodsFrmDate[i + 1]);
                                endDateOBE = DateTime.Parse(generalGl.generalGlList[0].PeriodsToDate[i + 12]);
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (generalGl.generalGlList[0].PeriodsFrmDate[i] != "N/A" && generalGl.generalGlList[0].PeriodsToDate[i] != "N/A")
                            {
                                fromDateOBE = DateTime.Parse(generalGl.generalGlList[0].PeriodsFrmDate[i]);
                                endDateOBE = DateTime.Parse(generalGl.generalGlList[0].PeriodsToDate[i]);
                            }
                            else
                            {
                                continue;
                            }
                        }
                        GenReportQueryParser.DebitCreditBal bal1 = null;
                        bal1 = GetAccountBalanceByPeriod(pAccName, fromDateOBE.ToString("yyyy-MM-dd"), endDateOBE.ToString("yyyy-MM-dd"));
                        if (bal1 != null)
                        {
                            // Example: credits 300 and debits 100 give 200, posted with isDebit,
                            // so the account is debited 200 and the window nets to zero.
                            Decimal amnt = bal1.cr - bal1.dr;
                            if (amnt != 0.00M)
                            {
                                // Passing "Expense" as the type means no customer or vendor is
                                // attached to the account line.
                                GeneralJournalRq(pAccName, "Expense", endDateOBE, QBDTUtility.defaultOpenBalEquity(), "Equity", amnt, 0.00M, (amnt < 0), (amnt > 0));
                                MoveOBEToRE(fromDateOBE, endDateOBE);
                            }
                        }
                    }
                }

                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Posts the source opening credit as a credit and its debit as a debit to the account,
        /// each against opening equity on toDate and each followed by a sweep; zero amounts are
        /// skipped.
        /// </summary>
        private void AdjustBegAccountBal(string pAccnum, uint resId, string accType, DateTime fromDate, DateTime toDate, PTAccountBalance netBalance)
        {
            if (netBalance.balCr != 0.00M)
            {
                GeneralJournalRq(GetQBAccountName(pAccnum), accType, toDate, QBDTUtility.defaultOpenBalEquity(), "Equity", netBalance.balCr, 0.00M, true, false);
                MoveOBEToRE(fromDate, toDate);
            }
            if (netBalance.balDr != 0.00M)
            {
                GeneralJournalRq(GetQBAccountName(pAccnum), accType, toDate, QBDTUtility.defaultOpenBalEquity(), "Equity", netBalance.balDr, 0.00M, false, true);
                MoveOBEToRE(fromDate, toDate);
            }
        }
        /// <summary>
        /// This set a month end account balance
        /// </summary>
        /// <param name="pAccnum">QB accout from the peachtree account number</param>
        /// <param name="accType">Account type</param>
        /// <param name="fromDate">Begining of the period</param>
        /// <param name="toDate">End of the period</param>
        /// <param name="netBalance">Net month end balance</param>
        private void SetMonthEndAccountBal(string pAccnum, string accType, DateTime fromDate, DateTime toDate, PTAccountBalance netBalance)
        {
            try
            {
                GenReportQueryParser.DebitCreditBal bal = null;
                bal = GetAccountBalanceByPeriod(GetQBAccountName(pAccnum), fromDate.ToString("yyyy-MM-dd"), toDate.ToString("yyyy-MM-dd"));

                // Source amounts are compared as absolute values against the report's credit and
                // debit totals.
                decimal ptcrAmnt = (netBalance.balCr < 0 ? (-1 * netBalance.balCr) : netBalance.balCr);
                decimal ptdrAmnt = (netBalance.balDr < 0 ? (-1 * netBalance.balDr) : netBalance.balDr);
                // Nothing to do when the report failed, the totals match, or the report amount
                // already equals the source net.
                if (bal == null || ((ptcrAmnt == bal.cr) && (ptdrAmnt == bal.dr)) || bal.amount == netBalance.balNet)
                {
                    //There is not much difference with respects to adjustment amount,so go with next adjustment amount.
                    return;
                }
                if (ptcrAmnt != 0.00M && ptdrAmnt != 0.00M)
                {
                    #region adjust when the FenriVex amounts exceed the Peachtree ones

                    // With both sides active and the target over on either, only the net
                    // difference is posted. Example: source credit 100 debit 40 gives 60, target
                    // credit 120 debit 40 gives 80; -20 is posted with isDebit, debiting the
                    // account 20 so its net becomes 60.
                    if (bal.cr > ptcrAmnt || bal.dr > ptdrAmnt)
                    {
                        decimal QBbal = bal.cr - bal.dr;
                        decimal PTbal = ptcrAmnt - ptdrAmnt;
                        if (PTbal == QBbal)//difference is zero
                            return;
                        GeneralJournalRq(GetQBAccountName(pAccnum), accType, toDate, QBDTUtility.defaultOpenBalEquity(), "Equity", PTbal - QBbal, 0.00M, PTbal > QBbal, PTbal < QBbal);
                        //Adjust that adjustment amount here
                        MoveOBEToRE(fromDate, toDate);
                        return;
                    }
                    #endregion
                }
                // Otherwise credits are corrected first: the gap is posted, e.g. source 100
                // against target 70 credits the account 30, and the report is re-read so the debit
                // check uses current totals.
                if (ptcrAmnt != bal.cr)
                {
                    GeneralJournalRq(GetQBAccountName(pAccnum), accType, toDate, QBDTUtility.defaultOpenBalEquity(), "Equity", ptcrAmnt, bal.cr, true, false);
                    bal = GetAccountBalanceByPeriod(GetQBAccountName(pAccnum), fromDate.ToString("yyyy-MM-dd"), toDate.ToString("yyyy-MM-dd"));
                    MoveOBEToRE(fromDate, toDate);
                    if (bal == null || ((ptcrAmnt == bal.cr) && (ptdrAmnt == bal.dr)) || bal.amount == netBalance.balNet || (bal.amount + netBalance.balNet) == 0.00M)
                    {
                        //There is not much difference with respects to adjustment amount,so go with next adjustment amount.
                        return;
                    }
                }
                // Debits are corrected the same way: a source debit above the target's debits the
                // account by the gap.
                if (ptdrAmnt != bal.dr)
                {
                    GeneralJournalRq(GetQBAccountName(pAccnum), accType, toDate, QBDTUtility.defaultOpenBalEquity(), "Equity", ptdrAmnt, bal.dr, false, true);
                    //Adjust that adjustment amount here
                    MoveOBEToRE(fromDate, toDate);
                }


            }
            catch (Exception)
            {

            }
        }


        /// <summary>
        /// Picks the side for clearing a balance: for asset, expense, receivable and bank types a
        /// negative amount is a credit, for payable, liability, income, equity and credit card
        /// types a positive one is; zero gives false in both groups and any other type gives true.
        /// E.g. Bank 500 gives false, Income 200 gives true. Callers pass the negation as isCredit
        /// to post the opposite side.
        /// </summary>
        private bool isAmountTobeCreditAmount(string accType, decimal amount)
        {
            bool isCreditAmount = true;
            switch (accType)
            {
                case "FixedAsset":
                case "OtherAsset":
                case "CostOfGoodsSold":
                case "Expense":
                case "OtherExpense":
                case "OtherCurrentAsset":
                case "AccountsReceivable":
                case "Bank":
                    if (amount < 0.00M)
                    {
                        isCreditAmount = true;
                    }
                    else
                    {
                        isCreditAmount = false;
                    }
                    break;
                case "AccountsPayable":
                case "LongTermLiability":
                case "OtherCurrentLiability":
                case "Income":
                case "OtherIncome":
                case "Equity":
                case "CreditCard":
                    if (amount > 0.00M)
                    {
                        isCreditAmount = true;
                    }
                    else
                    {
                        isCreditAmount = false;
                    }
                    break;
            }
            return isCreditAmount;
        }



        /// <summary>
        /// Handles a year boundary. When the expected running balance is zero, what the target
        /// holds over the window is posted against retained earnings: the balance if nonzero,
        /// otherwise the credit total as a debit and the debit total as a credit. Otherwise it
        /// returns if the target balance already equals the expected one and leaves the rest to
        /// SetYearEndAccountBal.
        /// </summary>
        private void SetYearBeginningBal(string pAccnum, string accType, decimal BeginningBal, PTAccountBalance netBalance, DateTime fromDate, DateTime toDate)
        {
            GenReportQueryParser.DebitCreditBal bal = null;
            bal = GetAccountBalanceByPeriod(GetQBAccountName(pAccnum), fromDate.ToString("yyyy-MM-dd"), toDate.ToString("yyyy-MM-dd"));
            if (BeginningBal == 0.00M)
            {
                if (bal.balance != 0.00M)
                {
                    Boolean isCreditAmount = isAmountTobeCreditAmount(accType, bal.balance);
                    GeneralJournalRq(GetQBAccountName(pAccnum), accType, toDate, QBDTUtility.defaultRetainedEarning(), "Equity", bal.balance, 0.00M, !isCreditAmount, isCreditAmount);
                }
                else
                {
                    if (bal.cr != 0.00M)
                    {
                        GeneralJournalRq(GetQBAccountName(pAccnum), accType, toDate, QBDTUtility.defaultRetainedEarning(), "Equity", bal.cr, 0.00M, false, true);

                    }
                    if (bal.dr != 0.00M)
                    {
                        GeneralJournalRq(GetQBAccountName(pAccnum), accType, toDate, QBDTUtility.defaultRetainedEarning(), "Equity", bal.dr, 0.00M, true, false);

                    }
                }
            }
            else
            {
                if (bal != null)
                {
                    if ((bal.balance == BeginningBal))
                    {
                        return;
                    }
                }
                SetYearEndAccountBal(pAccnum, accType, fromDate, toDate, BeginningBal, netBalance);
            }
        }
        /// <summary>
        /// To adjust the amount between the two general journal entries.
        /// </summary>
        /// <param name="pAccName">Account Name of the peachtree account</param>
        /// <param name="accType">Account type of the peachtree account</param>
        /// <param name="toDate">Timeperiod of the transaction</param>
        /// <param name="gjAdjAccount">General journal account informtion</param>
        /// <param name="gjAccType">General journal account type information</param>
        /// <param name="ptAmount1">Peachtree amount to be adjusted 1st</param>
        /// <param name="qbAmount2">QBD amount to be adjusted 2nd</param>
        /// <param name="isCredit">Adjustment amount is credit or debit</param>
        /// <param name="isDebit">Adjustment amount is credit or debit</param>
        private void GeneralJournalRq(string pAccName, string accType, DateTime toDate, string gjAdjAccount, string gjAccType, decimal ptAmount1, decimal qbAmount2, Boolean isCredit, Boolean isDebit)
        {
            // Both amounts zero means nothing to adjust.
            if (ptAmount1 == 0.00M && qbAmount2 == 0.00M)
            {
                return;
            }
            JournalEntryAddRq jeAddRq = new JournalEntryAddRq();
            jeAddRq.jEntryAdd = new JournalEntryAdd();
            // Every adjustment carries the same reference text, passed through GetProperString
            // with a length of 11.
            jeAddRq.jEntryAdd.refNum = QBDTUtility.GetProperString("Fiscal Adj amount", 11);
            jeAddRq.jEntryAdd.txnDate = toDate.ToString("yyyy-MM-dd");
            jeAddRq.jEntryAdd.jCreditLine = new List<JournalDebitLine>();
            jeAddRq.jEntryAdd.jDebitLine = new List<JournalDebitLine>();

            // jDebitLine always names the account being adjusted and jCreditLine the offset
            // account; the branches below decide which list each goes into.
            JournalDebitLine jDebitLine = new JournalDebitLine();
            jDebitLine.accRef = new TypeRef();
            jDebitLine.accRef.fname = pAccName;
            SetArApAccountInfo(jDebitLine, accType);

            JournalDebitLine jCreditLine = new JournalDebitLine();
            jCreditLine.accRef = new TypeRef();
            jCreditLine.accRef.fname = gjAdjAccount;
            // A customer or vendor is attached to the offset line only when it is neither opening
            // equity nor retained earnings.
            if (gjAdjAccount != QBDTUtility.defaultOpenBalEquity() && gjAdjAccount != QBDTUtility.defaultRetainedEarning())
            {
                SetArApAccountInfo(jCreditLine, gjAccType);
            }
            // Both lines carry the absolute difference of the two amounts rounded to two places;
            // e.g. 150 and 100 give 50.
            decimal amnt = ptAmount1 - qbAmount2;
            jCreditLine.amount = Math.Round(amnt < 0 ? (-1 * amnt) : amnt, 2);

            jDebitLine.amount = Math.Round(jCreditLine.amount, 2);
            // With isDebit the adjusted account is debited when ptAmount1 is larger or qbAmount2
            // is zero and credited when qbAmount2 is larger; isCredit mirrors this, and isDebit
            // wins when both are set. Equal nonzero amounts post nothing. Example: isCredit with
            // 150 and 100 credits the account 50.
            if (isDebit == true)
            {
                if (ptAmount1 > qbAmount2 || qbAmount2 == 0)
                {
                    jeAddRq.jEntryAdd.jCreditLine.Add(jCreditLine);
                    jeAddRq.jEntryAdd.jDebitLine.Add(jDebitLine);

                }
                else if (qbAmount2 > ptAmount1)
                {
                    jeAddRq.jEntryAdd.jCreditLine.Add(jDebitLine);
                    jeAddRq.jEntryAdd.jDebitLine.Add(jCreditLine);

                }
                else
                {
                    return;
                }
            }
            else if (isCredit == true)
            {
                if (ptAmount1 > qbAmount2 || qbAmount2 == 0)
                {
                    jeAddRq.jEntryAdd.jCreditLine.Add(jDebitLine);
                    jeAddRq.jEntryAdd.jDebitLine.Add(jCreditLine);

                }
                else if (qbAmount2 > ptAmount1)
                {
                    jeAddRq.jEntryAdd.jCreditLine.Add(jCreditLine);
                    jeAddRq.jEntryAdd.jDebitLine.Add(jDebitLine);

                }
                else
                {
                    return;
                }
            }

            // Each entry is sent as its own request; SetYearEndAccountBal reads
            // QBResponseDictionary.journalEntry after this call to find the entry just added.
            GeneralJournalRq generalJournalReq = new GeneralJournalRq(maxversion);
            generalJournalReq.ProcessGeneralJournalAddRequest(jeAddRq);
        }
        /// <summary>
        /// Lines on receivable or payable accounts get the temporary customer or vendor from
        /// CustomersRq or VendorsRq as their entity; other types get none.
        /// </summary>
        private void SetArApAccountInfo(JournalDebitLine jd, string qbType)
        {
            if (qbType == "AccountsReceivable")
            {
                CustomersRq custRq = new CustomersRq(maxversion);
                string cust = custRq.GetTempCustomer();
                jd.entityRef = new TypeRef();
                jd.entityRef.fname = cust;
            }
            else if (qbType == "AccountsPayable")
            {
                VendorsRq vendRq = new VendorsRq(maxversion);
                string vend = vendRq.GetTempVendor();
                jd.entityRef = new TypeRef();
                jd.entityRef.fname = vend;
            }
        }
        /// <summary>
        /// Returns false only when the target window balance is nonzero, differs from beginningBal
        /// and is not its negation after rounding to cents. Example: beginningBal 130 passes with a
        /// balance of 130, -130 or 0 and fails with 90.
        /// </summary>
        private bool ValidateAdjustmentAmount(string pAccnum, string accType, DateTime fromDate, DateTime toDate, decimal beginningBal)
        {
            bool executionStatus = true;
            GenReportQueryParser.DebitCreditBal bal = null;
            bal = GetAccountBalanceByPeriod(GetQBAccountName(pAccnum), fromDate.ToString("yyyy-MM-dd"), toDate.ToString("yyyy-MM-dd"));
            if (bal != null && bal.balance != 0.00M && (bal.balance != beginningBal) && ((Math.Round(bal.balance, 2) + Math.Round(beginningBal, 2)) != 0.00M))
            {
                executionStatus = false;
            }
            return executionStatus;
        }

        /// <summary>
        /// Voids the entry by its transaction id through the shared request processor; null does
        /// nothing.
        /// </summary>
        public void DeleteGeneralJournalEntry(InvoiceAndBill jen)
        {
            if (jen != null)
            {
                TxnVoidRqCreator txVoid = new TxnVoidRqCreator(PeachtreeConversion.qbXMLMaxVer);
                txVoid.SetTxnVoid(TxnVoidType.JournalEntry, jen.TxnId);
                txVoid.PushTxnVoid(ref PeachtreeConversion.qbReqProcessor);
            }
        }

        /// <summary>
        /// 1.The second year start date amount is adjusted as safe guard, even though we have move start date 
        /// to the second year.
        /// </summary>
        /// <param name="pAccnum"></param>
        /// <param name="accType"></param>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <param name="beginningBal"></param>
        /// <param name="netBalance"></param>
        private void SetYearEndAccountBal(string pAccnum, string accType, DateTime fromDate, DateTime toDate, decimal beginningBal, PTAccountBalance netBalance)
        {
            // Cleared first, so a post that records no entry leaves it null and the void below is
            // skipped.
            QBResponseDictionary.journalEntry = null;
            InvoiceAndBill ln = null;
            // Both source amounts zero means no boundary movement to post.
            if (netBalance.balCr == 0.00M && netBalance.balDr == 0.00M)
            {
                return;
            }
            GenReportQueryParser.DebitCreditBal bal = null;
            bal = GetAccountBalanceByPeriod(GetQBAccountName(pAccnum), fromDate.ToString("yyyy-MM-dd"), toDate.ToString("yyyy-MM-dd"));
            // The branch depends on whether the target window is empty and on the signs of the
            // source credit and debit; when both are positive and the window has activity, no
            // branch matches and nothing is posted.
            if (bal != null && bal.cr == 0.00M && bal.dr == 0.00M)
            {
                GeneralJournalRq(GetQBAccountName(pAccnum), accType, toDate, QBDTUtility.defaultOpenBalEquity(), "Equity", netBalance.balCr, 0.00M, true, false);

                // The first entry is copied into ln before the second post replaces journalEntry,
                // so both can be voided if ValidateAdjustmentAmount fails.
                if (QBResponseDictionary.journalEntry != null)
                {
                    ln = new InvoiceAndBill(QBResponseDictionary.journalEntry);
                }
                GeneralJournalRq(GetQBAccountName(pAccnum), accType, toDate, QBDTUtility.defaultOpenBalEquity(), "Equity", netBalance.balDr, 0.00M, false, true);
                // If the resulting window balance is not the expected one, the entries just posted
                // are voided; opening equity is swept either way.
                if (!ValidateAdjustmentAmount(pAccnum, accType, fromDate, toDate, beginningBal))
                {
                    DeleteGeneralJournalEntry(ln);
                    DeleteGeneralJournalEntry(QBResponseDictionary.journalEntry);
                }
                MoveOBEToRE(fromDate, toDate);
            }
            else if ((netBalance.balDr == 0.00M) && (netBalance.balCr != 0.00M))
            {
                GeneralJournalRq(GetQBAccountName(pAccnum), accType, toDate, QBDTUtility.defaultOpenBalEquity(), "Equity", netBalance.balCr, 0.00M, true, false);
                if (!ValidateAdjustmentAmount(pAccnum, accType, fromDate, toDate, beginningBal))
                {
                    DeleteGeneralJournalEntry(QBResponseDictionary.journalEntry);
                }
                MoveOBEToRE(fromDate, toDate);
            }
            else if ((netBalance.balCr == 0.00M) && (netBalance.balDr != 0.00M))
            {
                GeneralJournalRq(GetQBAccountName(pAccnum), accType, toDate, QBDTUtility.defaultOpenBalEquity(), "Equity", netBalance.balDr, 0.00M, false, true);
                if (!ValidateAdjustmentAmount(pAccnum, accType, fromDate, toDate, beginningBal))
                {
                    DeleteGeneralJournalEntry(QBResponseDictionary.journalEntry);
                }
                MoveOBEToRE(fromDate, toDate);
            }
            else if ((netBalance.balDr > 0.00M) && (netBalance.balCr < 0.00M))
            {
                if (bal != null && bal.cr == 0.00M)
                {
                    GeneralJournalRq(GetQBAccountName(pAccnum), accType, toDate, QBDTUtility.defaultOpenBalEquity(), "Equity", netBalance.balCr, 0.00M, true, false);
                    if (QBResponseDictionary.journalEntry != null)
                    {
                        ln = new InvoiceAndBill(QBResponseDictionary.journalEntry);
                    }
                    GeneralJournalRq(GetQBAccountName(pAccnum), accType, toDate, QBDTUtility.defaultOpenBalEquity(), "Equity", netBalance.balDr, 0.00M, true, false);
                    if (!ValidateAdjustmentAmount(pAccnum, accType, fromDate, toDate, beginningBal))
                    {
                        DeleteGeneralJournalEntry(ln);
                        DeleteGeneralJournalEntry(QBResponseDictionary.journalEntry);
                    }
                    MoveOBEToRE(fromDate, toDate);
                }
                else
                {
                    GeneralJournalRq(GetQBAccountName(pAccnum), accType, toDate, QBDTUtility.defaultOpenBalEquity(), "Equity", netBalance.balCr, 0.00M, true, false);
                    if (QBResponseDictionary.journalEntry != null)
                    {
                        ln = new InvoiceAndBill(QBResponseDictionary.journalEntry);
                    }
                    GeneralJournalRq(GetQBAccountName(pAccnum), accType, toDate, QBDTUtility.defaultOpenBalEquity(), "Equity", netBalance.balDr, 0.00M, false, true);
                    if (!ValidateAdjustmentAmount(pAccnum, accType, fromDate, toDate, beginningBal))
                    {
                        DeleteGeneralJournalEntry(ln);
                        DeleteGeneralJournalEntry(QBResponseDictionary.journalEntry);
                    }
                    MoveOBEToRE(fromDate, toDate);
                }
            }
            else if ((netBalance.balDr < 0.00M) && (netBalance.balCr > 0.00M))
            {
                GeneralJournalRq(GetQBAccountName(pAccnum), accType, toDate, QBDTUtility.defaultOpenBalEquity(), "Equity", netBalance.balCr, 0.00M, false, true);
                if (QBResponseDictionary.journalEntry != null)
                {
                    ln = new InvoiceAndBill(QBResponseDictionary.journalEntry);
                }
                GeneralJournalRq(GetQBAccountName(pAccnum), accType, toDate, QBDTUtility.defaultOpenBalEquity(), "Equity", netBalance.balDr, 0.00M, true, false);
                if (!ValidateAdjustmentAmount(pAccnum, accType, fromDate, toDate, beginningBal))
                {
                    DeleteGeneralJournalEntry(ln);
                    DeleteGeneralJournalEntry(QBResponseDictionary.journalEntry);
                }
                MoveOBEToRE(fromDate, toDate);
            }
            else if (netBalance.balCr < 0.00M && netBalance.balDr < 0.00M)
            {
                if (bal != null)
                {
                    // With both source amounts negative, their sum is posted as one credit when
                    // the target window has no credits, or as one debit when it has no debits.
                    if (bal.cr == 0)
                    {
                        GeneralJournalRq(GetQBAccountName(pAccnum), accType, toDate, QBDTUtility.defaultOpenBalEquity(), "Equity", netBalance.balCr + netBalance.balDr, 0.00M, true, false);
                        if (!ValidateAdjustmentAmount(pAccnum, accType, fromDate, toDate, beginningBal))
                        {
                            DeleteGeneralJournalEntry(QBResponseDictionary.journalEntry);
                        }
                        MoveOBEToRE(fromDate, toDate);
                        return;
                    }
                    if (bal.dr == 0)
                    {
                        GeneralJournalRq(GetQBAccountName(pAccnum), accType, toDate, QBDTUtility.defaultOpenBalEquity(), "Equity", netBalance.balCr + netBalance.balDr, 0.00M, false, true);
                        if (!ValidateAdjustmentAmount(pAccnum, accType, fromDate, toDate, beginningBal))
                        {
                            DeleteGeneralJournalEntry(QBResponseDictionary.journalEntry);
                        }
                        MoveOBEToRE(fromDate, toDate);
                        return;
                    }
                }

                // Otherwise the gap between the absolute target balance and the absolute expected
                // balance is posted: 130 against 100 posts 30 on the side from
                // isAmountTobeCreditAmount, and 100 against 130 posts 30 on the other side.
                decimal ptAmnt = bal.balance < 0 ? (-1 * bal.balance) : bal.balance;
                decimal adjAmnt = Math.Round((decimal)(beginningBal < 0 ? (-1 * beginningBal) : beginningBal), 2);
                decimal diff = 0.00M;
                Boolean isCreditAmount = isAmountTobeCreditAmount(accType, bal.balance);

                if (ptAmnt > adjAmnt)
                {
                    diff = ptAmnt - adjAmnt;
                    GeneralJournalRq(GetQBAccountName(pAccnum), accType, toDate, QBDTUtility.defaultOpenBalEquity(), "Equity", diff, 0.00M, !isCreditAmount, isCreditAmount);
                }
                else
                {
                    diff = adjAmnt - ptAmnt;
                    GeneralJournalRq(GetQBAccountName(pAccnum), accType, toDate, QBDTUtility.defaultOpenBalEquity(), "Equity", diff, 0.00M, isCreditAmount, !isCreditAmount);
                }
                if (!ValidateAdjustmentAmount(pAccnum, accType, fromDate, toDate, beginningBal))
                {
                    DeleteGeneralJournalEntry(QBResponseDictionary.journalEntry);
                }
                MoveOBEToRE(fromDate, toDate);
            }
        }
        /// <summary>
        /// Posts any nonzero window balance against retained earnings dated toDate, crediting the
        /// account when the balance is negative and debiting it when positive, then sweeps opening
        /// equity.
        /// </summary>
        private void SetYearBegBalToZero(string pAccnum, string accType, DateTime fromDate, DateTime toDate)
        {
            GenReportQueryParser.DebitCreditBal bal = null;
            bal = GetAccountBalanceByPeriod(GetQBAccountName(pAccnum), fromDate.ToString("yyyy-MM-dd"), toDate.ToString("yyyy-MM-dd"));
            if (bal != null && bal.balance != 0.00M)
            {
                GeneralJournalRq(GetQBAccountName(pAccnum), accType, toDate, QBDTUtility.defaultRetainedEarning(), "Equity", bal.balance, 0.00M, (bal.balance < 0), (bal.balance > 0));
                MoveOBEToRE(fromDate, toDate);
            }
        }
        /// <summary>
        /// Runs a general-ledger detail report for one account between two yyyy-MM-dd dates and
        /// parses its credit, debit and balance totals. An empty response or a parse failure throws
        /// a plain Exception, which rises to the nearest catch, usually the per-account one in
        /// ProcessInactiveAccount or a method's own try block.
        /// </summary>
        private GenReportQueryParser.DebitCreditBal GetAccountBalanceByPeriod(string pAccName, string pFromDate, string pToDate)
        {
            GenReportQueryParser.DebitCreditBal debitcreditbal = null;
            QBDTNextGen.schema.GeneralDetailReportQueryRq genReport = new GeneralDetailReportQueryRq();
            genReport.genDetReportType = "GeneralLedger";
            genReport.reportPeriod = new ReportPeriod();
            genReport.reportPeriod.fromReportDate = pFromDate;
            genReport.reportPeriod.toReportDate = pToDate;
            genReport.reportAccountFilter = new TypeRef();
            genReport.reportAccountFilter.fname = pAccName;
            genReport.reportDetailLevelFilter = "All";
            genReport.includeColumnlist = new List<string>();
            genReport.includeColumnlist.Add("Amount");
            genReport.includeColumnlist.Add("RunningBalance");
            genReport.includeColumnlist.Add("Credit");
            genReport.includeColumnlist.Add("Debit");

            QBDTRequestCreator.SdkRequestCreator reqCreator = new QBDTRequestCreator.SdkRequestCreator(maxversion);
            reqCreator.AddDataToRequestQueue<QBDTNextGen.schema.GeneralDetailReportQueryRq>(genReport);
            // The raw response string is parsed here rather than read from QBResponseDictionary.
            string generalReport = PeachtreeConversion.qbReqProcessor.SendRequestToQB(genReport.ToString(), reqCreator.GetRquestAsString());
            if (!QBDTUtility.isStrNullOrEmpty(generalReport))
            {
                try
                {
                    GenReportQueryParser genParser = new GenReportQueryParser();
                    debitcreditbal = genParser.GetBalanceTotalAmount(generalReport);
                }
                catch (Exception)
                {
                    throw new Exception("error");
                }
            }
            else
            {
                throw new Exception("error");
            }
            return debitcreditbal;
        }

        /// <summary>
        /// For each sub-account pair, reads every ledger line of the Value account over all dates
        /// and re-posts each as a journal entry debiting the Value account and crediting the Key
        /// account, keeping its reference number, memo and due date. Failures are logged per pair
        /// and the next pair continues.
        /// </summary>
        private void MoveSubAccountAmount()
        {
            foreach (KeyValuePair<string, string> keyValuePair in PTUtility.subAccountInfo)
            {
                QBDTNextGen.schema.GeneralDetailReportQueryRq genReport = new GeneralDetailReportQueryRq();
                genReport.genDetReportType = "GeneralLedger";
                genReport.reportPeriod = null;
                genReport.reportDateMacro = new ReportDateMacro();
                genReport.reportDateMacro.reportDateMacro = "All";
                genReport.reportAccountFilter = new TypeRef();
                genReport.reportAccountFilter.fname = GetQBAccountName(keyValuePair.Value);
                genReport.includeColumnlist = new List<string>();
                genReport.includeColumnlist.Add("Amount");
                genReport.includeColumnlist.Add("DueDate");
                genReport.includeColumnlist.Add("RefNumber");
                genReport.includeColumnlist.Add("Memo");
                QBDTRequestCreator.SdkRequestCreator reqCreator = new QBDTRequestCreator.SdkRequestCreator(maxversion);
                reqCreator.AddDataToRequestQueue<QBDTNextGen.schema.GeneralDetailReportQueryRq>(genReport);
                string generalReport = PeachtreeConversion.qbReqProcessor.SendRequestToQB(genReport.ToString(), reqCreator.GetRquestAsString());
                if (!QBDTUtility.isStrNullOrEmpty(generalReport))
                {
                    try
                    {
                        GenReportQueryParser genParser = new GenReportQueryParser();
                        List<subAccountInfo> subAccInfostr = genParser.GetSubTransactionList(generalReport, GetQBAccountName(keyValuePair.Value));
                        if (subAccInfostr != null && subAccInfostr.Count > 0)
                        {
                            foreach (subAccountInfo subAcc in subAccInfostr)
                            {
                                CreateGernalJournalEntry(GetQBAccountName(keyValuePair.Value), GetQBAccountName(keyValuePair.Key), subAcc.amount, subAcc.num, subAcc.memo, subAcc.duedate, GetAccountType(keyValuePair.Key));
                            }
                        }
                    }
                    catch (Exception ex) 
                    {
                        Logger.LoggerInstance.LogMessage(string.Format("###Error Major : exception occurs {0} , stack trace {1}", ex.Message, ex.StackTrace), Logger.MsgType.MajorError);
                    }
                }
            }
        }

        /// <summary>
        /// To create a GJE transaction when a date is adjused to start the year.
        /// so a temp adjust amount (difference between original start balance and adjusted year start balance amnt)
        /// is created as GJE.
        /// </summary>
        /// <param name="Srcaccname"></param>
        /// <param name="DstAccName"></param>
        /// <param name="amount"></param>
        /// <param name="num"></param>
        /// <param name="memo"></param>
        /// <param name="dueDate"></param>
        /// <param name="accType"></param>
        private void CreateGernalJournalEntry(string Srcaccname, string DstAccName, decimal amount, string num, string memo, string dueDate, string accType)
        {
            if (amount == 0.00M)
            {
                return;
            }
            // The sign is dropped, so Srcaccname is always debited and DstAccName credited; e.g.
            // -75 posts 75 each way.
            decimal amnt = amount;
            if (amnt < 0)
            {
                amnt = -1 * amnt;
            }
            JournalEntryAddRq jeAddRq = new JournalEntryAddRq();
            jeAddRq.jEntryAdd = new JournalEntryAdd();
            jeAddRq.jEntryAdd.refNum = QBDTUtility.GetProperString(num, 11);
            JournalDebitLine jDebitLine = new JournalDebitLine();
            jDebitLine.accRef = new TypeRef();
            jDebitLine.accRef.fname = Srcaccname;
            JournalDebitLine jCreditLine = new JournalDebitLine();
            jCreditLine.accRef = new TypeRef();
            jCreditLine.accRef.fname = DstAccName;

            jDebitLine.amount = Math.Round(amnt, 2);
            jCreditLine.amount = jDebitLine.amount;
            // The due date string from the report is used as the transaction date unchanged.
            jeAddRq.jEntryAdd.txnDate = dueDate;
            // The customer or vendor goes on the credit line, chosen by accType, which
            // MoveSubAccountAmount takes from the Key account.
            if (accType == "AccountsReceivable")
            {
                CustomersRq custRq = new CustomersRq(maxversion);
                string cust = custRq.GetTempCustomer();
                jCreditLine.entityRef = new TypeRef();
                jCreditLine.entityRef.fname = cust;
            }
            else if (accType == "AccountsPayable")
            {
                VendorsRq vendRq = new VendorsRq(maxversion);
                string vend = vendRq.GetTempVendor();
                jCreditLine.entityRef = new TypeRef();
                jCreditLine.entityRef.fname = vend;
            }
            jeAddRq.jEntryAdd.jCreditLine = new List<JournalDebitLine>();
            jeAddRq.jEntryAdd.jCreditLine.Add(jCreditLine);
            jeAddRq.jEntryAdd.jDebitLine = new List<JournalDebitLine>();
            jeAddRq.jEntryAdd.jDebitLine.Add(jDebitLine);
            GeneralJournalRq jeRq = new GeneralJournalRq(maxversion);
            jeRq.ProcessGeneralJournalAddRequest(jeAddRq);
        }
    }
}
