using System;
using System.Collections.Generic;
using QBDTNextGen.schema;
using PeachTreeNextGen;

namespace QBDTNextGen.Peachtree
{
    /// <summary>
    /// subAccountInfo maps a source GL account number to the sub account ID last created for it. A
    /// later creation for the same number overwrites the entry.
    /// </summary>
    public class PTUtility : QBDTUtility
    {
        public static Dictionary<string, string> subAccountInfo = new Dictionary<string, string>();

        /// <summary>
        /// It will check the arraylist has the next index value if true return value else null
        /// 
        /// </summary>
        /// <param name="ph"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static string GetPhNumber(PhoneNumbers ph, int index)
        {
            string phno = null;
            if (ph != null && ph.phoneNumberList != null && ph.phoneNumberList.Count - 1 >= index)
            {
                 phno = ph.phoneNumberList[index].phoneNumber;
                 if (!isStrNullOrEmpty(phno))
                 {
                     if (phno.Length > 21)
                         phno = phno.Substring(0, 21);

                 }
            }

            return phno;
        }

        #region Account methods
        /// <summary>
        /// Get the given peachtree account type as QB account type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        /// 
        public static string GetAccountType(int type)
        {
            string str = "";
            switch (type)
            {
                case (int)ACCOUNT_TYPE.ACCOUNT_TYPE_CASH:
                    str = accountBank;
                    break;
                case (int)ACCOUNT_TYPE.ACCOUNT_TYPE_RECEIVABLE:
                    str = accountReceivable;
                    break;
                case (int)ACCOUNT_TYPE.ACCOUNT_TYPE_INVENTORY:
                case (int)ACCOUNT_TYPE.ACCOUNT_TYPE_UNDEPOSITEDFUND:
                    str = accountTypeOtherCurrentAsset;
                    break;
                case (int)ACCOUNT_TYPE.ACCOUNT_TYPE_CIF:
                case (int)ACCOUNT_TYPE.ACCOUNT_TYPE_OTHERASSET:
                    str = account_OtherAsset;
                    break;
                case (int)ACCOUNT_TYPE.ACCOUNT_TYPE_FIXEDASSESET:
                case (int)ACCOUNT_TYPE.ACCOUNT_TYPE_DEPRECIATION:
                    str = account_FixedAsset;
                    break;
                case (int)ACCOUNT_TYPE.ACCOUNT_TYPE_PAYABLE:
                    str = accountPayable ;
                    break ;
                case (int)ACCOUNT_TYPE.ACCOUNT_TYPE_CREDITCARD:
                case (int)ACCOUNT_TYPE.ACCOUNT_TYPE_LOANS:
                    str = "CreditCard";
                    break;
                case (int)ACCOUNT_TYPE.ACCOUNT_TYPE_01099:
                    str = "OtherCurrentLiability";
                    break;
                case (int)ACCOUNT_TYPE.ACCOUNT_TYPE_LONGTERMLIABILITY:
                    str = "LongTermLiability";
                    break;
                case (int)ACCOUNT_TYPE.ACCOUNT_TYPE_CAPITAL:
                case (int)ACCOUNT_TYPE.ACCOUNT_TYPE_ADDITIONALINITIALCAP:
                case (int)ACCOUNT_TYPE.ACCOUNT_TYPE_NETSALES:
                    str = "Equity";
                    break;
                case (int)ACCOUNT_TYPE.ACCOUNT_TYPE_OTHERINCOME:
                case (int)ACCOUNT_TYPE.ACCOUNT_TYPE_OTHERDIRECT:
                    str = account_OtherExpense;
                    break;
                case (int)ACCOUNT_TYPE.ACCOUNT_TYPE_INCOME:
                    str = "Income";
                    break;
                case (int)ACCOUNT_TYPE.ACCOUNT_TYPE_COST:
                    str = account_CostOfGoodsSold;
                    break;
                case (int)ACCOUNT_TYPE.ACCOUNT_TYPE_EXPENSE:
                    str = "Expense";
                    break;
                case (int)ACCOUNT_TYPE.ACCOUNT_TYPE_INTEREST:
                    str = account_OtherIncome;
                    break;
                default:
                    str = accountBank;
                    break;                

            }
            return str;
        }

        /// <summary>
        /// Get given GLaccNo's AccountType from SDK(given by peachtree)
        /// </summary>
        /// <param name="accno"></param>
        /// <returns></returns>
        /// 

        public static string GetAccountTypeInfo(string accno)
        {
            return AccountsRq.GetAccountType(accno);
        }

        /// <summary>
        /// Create a new account, and in case it already exists with 
        /// a different type, create it again with the given type.
        /// </summary>
        /// <param name="accno"></param>
        /// <param name="accname"></param>
        /// <param name="type"></param>
        /// 

        public static string CreateSubAccount(string qbxmlver, string ptGlAccountNumber, string accno, string accname, ACCOUNT_TYPE type)
        {
            AccountsRq acc = new AccountsRq(qbxmlver);
            PeachTreeNextGen.AccountInfo pAccInfo = new PeachTreeNextGen.AccountInfo();
            pAccInfo.id = new ID();
            pAccInfo.id.IDName = accno;
            pAccInfo.Desc = accname;
            bool isAccountTypeChanged = false;

            if (AccountsRq.isAccountExist(pAccInfo.id.IDName))
            {
                // A type mismatch marks the account for re-adding under the requested type.
                if (PTUtility.GetAccountType((int)type) != AccountsRq.GetAccountType(pAccInfo.id.IDName))
                    isAccountTypeChanged = true;
            }

            if (!AccountsRq.isAccountExist(pAccInfo.id.IDName) || isAccountTypeChanged)
            {
                //This is necessary for AR/AP accounts. When we calling CreateSubAccount we need to have a dictionary
                //so later the Bill/Invoice/etc can use it for proper Sub AccountRef in the case of AR/AP the Credit account will be a sub
                //account so it cannot be chosen from the list it has to be set as AccountRef
                if (!subAccountInfo.ContainsKey(ptGlAccountNumber))
                {
                    subAccountInfo.Add(ptGlAccountNumber, pAccInfo.id.IDName);
                }
                else
                {
                    subAccountInfo[ptGlAccountNumber] = pAccInfo.id.IDName;
                }
                // The sub account is always added as inactive, with a note naming the GL account
                // it belongs to.
                pAccInfo.isInactive = "TRUE";
                pAccInfo.note = String.Format("This account belongs to {0}, this account created by CCT tool", ptGlAccountNumber);
                pAccInfo.accountType = (int)type;

                // The account is pushed at once, before GetQBAccountName resolves its name below.
                acc.PushImediatly = true;
                acc.ProcessAccountAddRq(pAccInfo);

                //Set AccountRef to same as the sub account so we can use it somewhere else 
                //like Bill, Invoice, etc.
                pAccInfo.id.IDName = AccountsRq.GetQBAccountName(pAccInfo.id.IDName);
            }
            else
            {
                //Set AccountRef to same as the sub account so we can use it somewhere else
                //like Bill, Invoice, etc.
                pAccInfo.id.IDName = AccountsRq.GetQBAccountName(pAccInfo.id.IDName);
            }

            return pAccInfo.id.IDName;
        }

        /// <summary>
        /// Appends AccNumberPrefix to the account number and keeps the result at 31 characters or
        /// fewer. A 40-character number becomes its first (31 minus suffix length) characters plus
        /// the suffix.
        /// </summary>
        public static string CreateAccount(string accnum, ACCOUNT_TYPE type)
        {
            string accNumber = accnum + AccNumberPrefix;
            if (accNumber.Length >= 31)
            {
                accNumber = accNumber.Substring(0, 31 - AccNumberPrefix.Length) + AccNumberPrefix;
            }
            return CreateSubAccount(PeachtreeConversion.qbXMLMaxVer, accnum, accNumber, AccountsRq.GetPTAccountDesc(accnum) + "_Sub", type);
        }

        /// <summary>
        /// Only AR or AP source accounts get a name; any other type returns null. It also returns
        /// null when the account's type conflicts with atype. The lookup order is the consolidated
        /// account file, then an existing suffixed sub account, then a newly created one.
        /// </summary>
        public static string GetARAPAccountNames(string glAccount, ACCOUNT_TYPE atype)
        {
            // This is the untouched GL number, used as the subAccountInfo key when a sub account
            // is created.
            string QBAccountName = glAccount;
            string acc = null;
            string type = GetAccountTypeInfo(glAccount);

            if (type == accountReceivable || type == accountPayable)
            {
                string DefinedAccountType = GetAccountType((int)atype);
                if ((type == accountReceivable && atype == ACCOUNT_TYPE.ACCOUNT_TYPE_ACCOUNTPAYABLE) ||
                    (type == accountPayable && atype == ACCOUNT_TYPE.ACCOUNT_TYPE_RECEIVABLE))
                    return null;    
                //get Account from consolidated account file
                AccountsRq acq = new AccountsRq(PeachtreeConversion.qbXMLMaxVer);
                acc = acq.GetARAPAccountName(glAccount, DefinedAccountType);

                //if not found then look for QB account with AccNumber_SUB 
                if (isStrNullOrEmpty(acc))
                {
                    string SubAccountNumber = glAccount + AccNumberPrefix;
                    // The same 31-character cap as in CreateAccount, so both produce the same sub
                    // account number.
                    if (SubAccountNumber.Length >= 31)
                    {
                        SubAccountNumber = SubAccountNumber.Substring(0, 31 - AccNumberPrefix.Length) + AccNumberPrefix;
                    }
                    if (AccountsRq.isAccountExist(SubAccountNumber))
                    {
                        acc = AccountsRq.GetQBAccountName(SubAccountNumber);
                    }
                    else
                    {
                        acc = CreateSubAccount(PeachtreeConversion.qbXMLMaxVer, QBAccountName, SubAccountNumber, AccountsRq.GetPTAccountDesc(glAccount) + "_Sub", atype);
                    }
                }
            }
            return acc;
        }
        #endregion Account methods
    }
}
