/*
 * Shared static helpers for converting records into the QB desktop target: length limits,
 * account-type strings, default account names, unique-name generation and string trimming. Each
 * creating default-account getter returns a fixed name when the account already exists. Otherwise,
 * only while stype is FenriVexDesktop, it asks AccountsRq to create the account and returns the
 * name that call gives back. GetUniqueName keeps per-name counters in the static QBNameDictionary.
 * Those counters persist across every call until ClearQBNameDictionary empties them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using QBDTNextGen.Peachtree;


namespace QBDTNextGen
{
    public class QBDTUtility
    {
        /// <summary>
        /// Read by every creating default-account getter. Only the FenriVexDesktop value lets a
        /// missing account be created; any other value makes the getter return the fixed name
        /// without creating anything.
        /// </summary>
        public static CommonInterfacelib.SourceTypes stype = CommonInterfacelib.SourceTypes.FenriVexDesktop; // default
        #region Constants

        public const int QB_ACCOUNT_NUMBER_MAX_LENGTH = 7;
        public const int QB_MAX_LENGTH_31 = 31;
        /// <summary>
        /// Used by GetUniqueName both to cut the input name and to fit the numeric suffix inside
        /// the same limit.
        /// </summary>
        public const int QB_MAX_NAME_LENGTH = 41;
        public const int QB_PHONE_NUMBER_MAX_LENGTH = 21;
        public const int QB_EMAIL_ADDRESS_MAX_LENGTH = 1023;
        
        public const int QB_STRING_LENGTH_159=19;
        /// <summary>
        /// Limit applied to bill payment reference numbers through GetProperString; bills use
        /// QB_BILL_REFRENCE_LENGTH (20) instead.
        /// </summary>
        public const int QB_REFRENCE_NUMBER_LENGTH = 11;

        public const int QB_BILL_REFRENCE_LENGTH = 20;
        public static string DiscountItem = "Discount";
        public static string AccNumberPrefix = "X";

        public const string subTotalItemName = "subtotal";

        #endregion
        #region Account Names
        /// <summary>
        /// Fixed names that the default-account getters look up first and fall back to. A getter
        /// returns one of these unless account creation supplies a different name.
        /// </summary>
        private const string _defaultAssetAccount = "Inventory Asset";
        private const string _defaultCOGSAccount = "Cost of Goods Sold";
        private const string _defaultExpense = "Uncategorized Expenses";
        private const string _defaultPayrolExpense = "Payroll Expenses";
        private const string _defaultIncome = "Uncategorized Income";
        private const string _defaultRetainedEarning = "Retained Earnings";
        private const string _defaultOpenBalEquity = "Opening Balance Equity";
        private const string _defaultOtherCurrentLiability = "Payroll Liabilities";

        /// <summary>
        ///  In Peachtree there is no name like Uncategeorized Asset
        ///  It is called Inventory Asset
        ///  In Peachtree there is no name like Uncategeorized Expenses
        ///  It is called Uncategorized Expenses
        ///  In Peachtree there is no name like Uncategeorized Income
        ///  It is called Uncategorized Income
        ///  In Peachtree there is no name like Retained Earning
        ///  It is called Retained Earnings
        ///  In Peachtree there is no name like Opening Balance Equity
        ///  It is called Opening Balance Equity
        /// </summary>
        public static string defaultAssetAccount()
        {
            string acc = null;
            if (Peachtree.AccountsRq.isAccountExist(_defaultAssetAccount))
                acc = _defaultAssetAccount;
            else
            {
                // The name is set before the creation branch so that, when stype does not allow
                // creation, the caller still gets the expected name even though no account with it
                // exists.
                acc = _defaultAssetAccount;
                if (stype == CommonInterfacelib.SourceTypes.FenriVexDesktop)
                {
                    // create accounts
                    AccountsRq rq = new AccountsRq("2.0");
                    // The returned name replaces the constant, so callers use whatever name the
                    // account creation reports; the code and number passed here are fixed per
                    // getter.
                    acc = rq.CreateDeafultAccounts(_defaultAssetAccount, "IA0001", 4);
                }
            }
            return acc;
        }
        public static string defaultCOGSAccount()
        {
            string acc = null;
            if (Peachtree.AccountsRq.isAccountExist(_defaultCOGSAccount))
                acc= _defaultCOGSAccount;
            else
            {
                 acc = _defaultCOGSAccount;
                 if (stype == CommonInterfacelib.SourceTypes.FenriVexDesktop)
                 {
                     // create account
                     AccountsRq rq = new AccountsRq("2.0");
                     acc = rq.CreateDeafultAccounts(_defaultCOGSAccount, "CGS001", 23);
                 }
            }
            return acc;
        }
        public static string defaultExpense()
        {
            string acc = null;
            if (Peachtree.AccountsRq.isAccountExist(_defaultExpense))
                acc= _defaultExpense;
            else
            {
                acc =_defaultExpense;
                if (stype == CommonInterfacelib.SourceTypes.FenriVexDesktop)
                {
                    // create account
                    AccountsRq rq = new AccountsRq("2.0");
                    acc = rq.CreateDeafultAccounts(_defaultExpense, "UE0001", 24);
                }
            }
            return acc;
        }
        public static string defaultPayrolExpense()
        {
            string acc = null;
            if (Peachtree.AccountsRq.isAccountExist(_defaultPayrolExpense))
                acc = _defaultPayrolExpense;
            else
            {
                acc= _defaultPayrolExpense;
                if (stype == CommonInterfacelib.SourceTypes.FenriVexDesktop)
                {
                    // create account
                    AccountsRq rq = new AccountsRq("2.0");
                    acc = rq.CreateDeafultAccounts(_defaultPayrolExpense, "PE001", 24);
                }
            }
            return acc;
        }
       
        public static string defaultIncome()
        {
            string acc = null;
            if (Peachtree.AccountsRq.isAccountExist(_defaultIncome))
                acc = _defaultIncome;
            else
            {
                acc= _defaultIncome;
                if (stype == CommonInterfacelib.SourceTypes.FenriVexDesktop)
                {
                    // create account
                    AccountsRq rq = new AccountsRq("2.0");
                    acc = rq.CreateDeafultAccounts(_defaultIncome, "UIN001", QB_PHONE_NUMBER_MAX_LENGTH);
                }
            }
            return acc;
        }
        

        /// <summary>
        /// Unlike the getters above, these three never check for or create an account.
        /// YearEndBalAdjustment returns the same retained-earnings name as defaultRetainedEarning.
        /// </summary>
        public static string defaultRetainedEarning()
        {
            return _defaultRetainedEarning;
        }

        public static string defaultOpenBalEquity()
        {
            return _defaultOpenBalEquity;
        }
        public static string YearEndBalAdjustment()
        {
            return _defaultRetainedEarning;
        }
        
        public static string defaultOtherCurrentLiability()
        {
            string acc = null;
            if (Peachtree.AccountsRq.isAccountExist(_defaultOtherCurrentLiability))
                acc = _defaultOtherCurrentLiability;
            else
            {
                acc = _defaultOtherCurrentLiability;
                if (stype == CommonInterfacelib.SourceTypes.FenriVexDesktop)
                {
                    // create account
                    AccountsRq rq = new AccountsRq(PeachtreeConversion.qbXMLMaxVer);
                    // Unlike the other getters, this request is built with the qbXMLMaxVer version
                    // constant instead of the fixed "2.0".
                    acc = rq.CreateDeafultAccounts(_defaultOtherCurrentLiability, "Pl0001", 12);
                }
            }
            return acc;
        }
        
        #endregion

        /// <summary>
        /// This fucntion will generate an unique name as per need
        /// </summary>
        /// <param name="strname">name. for which unique name is required</param>
        /// <returns></returns>
        public static KeyValuePair<string,int> GetUniqueName(string strname)
        {
            
            // Returns the name to use and the number of earlier duplicates its key had. The key is
            // the name upper-cased with everything but letters, digits and spaces stripped, so
            // "Acme, Inc." and "ACME INC" collide. The first sighting stores the key with 0 and
            // returns the name with 0. Each later sighting bumps the counter and returns "name
            // (n)". A null strname throws at the Replace call.
            KeyValuePair<string, int> uniquenamepair;
            string uniquename = null;
            // Colons become spaces before anything else, and the name is cut to 41 characters, so
            // both the returned name and the key are built from the shortened text; names that
            // differ only after character 41 share a key.
            strname=strname.Replace(":", " ");
            if (strname.Length > QB_MAX_NAME_LENGTH)
                strname = strname.Substring(0, QB_MAX_NAME_LENGTH);
            string cmprstring = strname.ToUpper();
            string pattern = @"[^a-zA-Z0-9 ]"; // remove special characters
            cmprstring = Regex.Replace(cmprstring, pattern, "");
            bool revDone = false;
            uniquename = strname;
            
            while (true)
            {
                if (QBNameDictionary.ContainsKey(cmprstring))
                {
                    // Example: with "Acme" stored at 2, this yields "Acme (3)" and the counter
                    // becomes 3.
                    uniquename = string.Format("{0} ({1})", strname, QBNameDictionary[cmprstring] + 1);
                    if (uniquename.Length > QB_MAX_NAME_LENGTH)
                    {
                        string bkuniquename = uniquename;
                        try
                        {
                            string num = string.Format("{0}", QBNameDictionary[cmprstring] + 1);
                            // When the suffixed name is too long, the parentheses are dropped and
                            // the base is cut to leave room for a space and the number. A
                            // 41-character name with number 1 is cut to 39 characters, giving a
                            // 41-character result. If this throws, the over-long parenthesized
                            // form is kept.
                            if (strname.Length > QB_MAX_NAME_LENGTH - num.Length - 1)
                                strname = strname.Substring(0, QB_MAX_NAME_LENGTH - num.Length - 1); // means considering the space ' '
                            uniquename = string.Format("{0} {1}", strname, num);
                        }
                        catch (Exception)
                        {
                            uniquename = bkuniquename;
                        }
                    }
                    // The counter is bumped on every duplicate, so the value returned is the
                    // suffix number just used.
                    QBNameDictionary[cmprstring] = QBNameDictionary[cmprstring] + 1;
                    uniquenamepair = new KeyValuePair<string, int>(uniquename, QBNameDictionary[cmprstring]);
                    break;
                }
                else
                {
                    // revresing the string and then checking is only require second time onwards
                    if (!revDone && QBNameDictionary.Count > 1)
                    {
                        // The word-reversed key is tried only once per call and only when the
                        // dictionary holds more than one entry, so "SMITH JOHN" can match a stored
                        // "JOHN SMITH". On a match the loop restarts with the reversed key. The
                        // returned name then keeps the caller's word order but takes its number
                        // from the reversed key's counter.
                        string reversedstring = cmprstring;
                        reversedstring = ReverseString(reversedstring);
                        revDone = true;
                        if (QBNameDictionary.ContainsKey(reversedstring))
                        {
                            cmprstring = reversedstring;
                            continue;
                        }
                    }
                    // New keys start at 0, meaning no suffix has been handed out yet; Add cannot
                    // collide here because ContainsKey just failed for this key.
                    QBNameDictionary.Add(cmprstring, 0);
                    uniquenamepair = new KeyValuePair<string, int>(uniquename,0);
                    break;
                }
            }
            return uniquenamepair;
        }

        public static string ReverseString(string str)
        {
            // Reverses the order of space-separated words, not characters: "BLUE SKY CO" becomes
            // "CO SKY BLUE". Splitting on single spaces keeps empty entries, so runs of spaces
            // survive between words; only the trailing space added by the loop is trimmed. On any
            // exception the input is returned unchanged.
            string revstr = str;
            try
            {
                char[] delimiterChars = { ' ' };
                string[] words = str.Split(delimiterChars);
                StringBuilder reverse = new StringBuilder();
                for (int i = words.Length - 1; i >= 0; i--)
                    reverse.Append(words[i] + " ");
                revstr = reverse.ToString().Trim();
            }
            catch (Exception)
            {
                return str;
            }
            return revstr;
        }

        public static void ClearQBNameDictionary()
        {
            // Empties all counters, after which every name is treated as first-seen and gets no
            // suffix.
            QBNameDictionary.Clear();
        }

        
        public static bool isStrNullOrEmpty(string str)
        {
            // True for null, empty and whitespace-only strings; the IsNullOrWhiteSpace test alone
            // already covers all three.
            return String.IsNullOrEmpty(str) || String.IsNullOrWhiteSpace(str);
        }
        
        public static string GetProperString(string str, int maxLength)
        {
            // Returns null for null or blank input. Truncation happens before trimming, so leading
            // spaces count against the limit and the result can be shorter than maxLength: "
            // INV-000123456" with 11 gives "  INV-00012", trimmed to "INV-00012".
            string properStr = null;
            if (!QBDTUtility.isStrNullOrEmpty(str))
            {
                properStr = str.Length > maxLength ? str.Substring(0, maxLength) : str;
                properStr = properStr.Trim();
            }
            return properStr;
        }


        #region Account Type
        /// <summary>
        /// Account type strings; several below repeat the same values under other names, such as
        /// accountCreditCard and account_CreditCard, or account_Income and ACC_TYPE_INCOME.
        /// </summary>
        public const string accountReceivable = "AccountsReceivable";
        public const string accountPayable = "AccountsPayable";
        public const string accountBank = "Bank";
        public const string accountCreditCard = "CreditCard";
        public const string accountTypeOtherCurrentAsset = "OtherCurrentAsset";

        public const string default_OtherChargeItem = "*UncategorizedItem";

        public const string account_CreditCard = "CreditCard";
        public const string account_OtherAsset = "OtherAsset";
        public const string account_FixedAsset = "FixedAsset";
        public const string account_OtherCurrentLiability = "OtherCurrentLiability";
        public const string account_LongTermLiability = "LongTermLiability";
        public const string account_Equity = "Equity";
        public const string account_OtherExpense = "OtherExpense";
        public const string account_Income = "Income";
        public const string account_CostOfGoodsSold = "CostOfGoodsSold";
        public const string account_Expense = "Expense";
        public const string account_OtherIncome = "OtherIncome";
        public const string ACC_TYPE_INCOME = "Income";
        public const string ACC_TYPE_EXPENSE = "Expense";
        public const string ACC_TYPE_LongTermLiability = "LongTermLiability";
        public const string ACC_TYPE_Equity = "Equity";
        public const string ACC_TYPE_OtherCurrentLiability = "OtherCurrentLiability";


        #endregion
        /// <summary>
        /// Shared by all callers. The key is the normalized comparison string from GetUniqueName,
        /// and the value is the highest suffix number handed out for it (0 before any duplicate).
        /// Being public, it can also be changed directly from outside GetUniqueName.
        /// </summary>
        public static Dictionary<string, int> QBNameDictionary = new Dictionary<string, int>();

        

        

       
    }
}
