/*
 * Holds static lookup data for the conversion, plus small helpers. ConversionMgr fills the contact
 * and address maps, the transaction-line storage and the payment/charge link storage. Request
 * builders such as QBOVendorCreditRq then read these back by id, and each lookup returns null when
 * its store is unset or the id is absent. Setting new data replaces the earlier store, so lookups
 * answer from the most recent data. The other helpers map account-type codes to names, shorten
 * strings around a tilde, and assemble a desktop address from a stored QBO address.
 */
using System;
using System.Collections.Generic;
using QBO.schema;
using QBDTNextGen.schema;

namespace QBDTNextGen.QBODst
{
    static class QBOUtility
    {
        private static Dictionary<int, Contacts> contactDict = null;
        private static Dictionary<int, Addresses> addresDict = null;
        public static TxDetailsStorageClass txDetails = null;
        public static ARAPCreditPmntChargeLinksStorage arapCreditPmntChLinkSt = null;
        
        public static void SetContactDictionary(Dictionary<int, QBO.schema.Contacts> cdict)
        {
            // The caller's dictionary object itself is kept, so later changes made to it show up
            // in lookups.
            contactDict = cdict;
        }

        public static Contacts GetContactDetail(int contactId)
        {
            Contacts cnt = null;
            // Ids of zero or below are never looked up, and any miss returns null.
            if (contactId > 0 && contactDict != null && contactDict.ContainsKey(contactId))
            {
                contactDict.TryGetValue(contactId, out cnt);
            }
            return cnt;
        }

        public static void SetAddressDistionary(Dictionary<int, Addresses> addDict)
        {
            addresDict = addDict;
        }

        public static Addresses GetQBOAddress(int addressId)
        {
            Addresses qboAdd = null;
            // Unlike GetContactDetail, this looks up any id; GetAddress is what adds the
            // positive-id check.
            if (addresDict != null && addresDict.ContainsKey(addressId))
            {
                addresDict.TryGetValue(addressId, out qboAdd);
            }
            return qboAdd;
        }

        public static void SaveTxDetails(TxDetailsTable txTable)
        {
            // A null or empty table keeps the previous storage, so GetTxList keeps answering from
            // the last non-empty table.
            if(txTable.txDetailsList != null && txTable.txDetailsList.Count > 0)
            {
                txDetails = new TxDetailsStorageClass();
                txDetails.saveTxDetails(txTable);
            }
        }

        public static List<TxDetails> GetTxList(int TxId)
        {
            // Stays null when no lines were ever saved.
            List<TxDetails> txList = null;
            if (txDetails != null)
            {
                txList = txDetails.GetTxLines(TxId);
            }

            return txList;
        }

        public static void SaveARAPCreditPmntChargeLinks(ARAPCreditPmntChargeLinksTable arapCPCTable)
        {
            // A non-null but empty list still replaces the earlier storage, unlike SaveTxDetails.
            if (arapCPCTable != null && arapCPCTable.arapCreditPmntChargeList != null)
            {
                arapCreditPmntChLinkSt = new ARAPCreditPmntChargeLinksStorage();
                arapCreditPmntChLinkSt.SaveARAPCreditPmntChargeLinks(arapCPCTable);
            }
        }

        public static List<ARAPCreditPmntChargeLinks> GetARAPCreditPmntChargeList(int paymentTxnId)
        {
            if (arapCreditPmntChLinkSt != null)
            {
                return arapCreditPmntChLinkSt.GetPmntChargeLinkList(paymentTxnId);
            }
            return null;
        }

        /// <summary>
        /// Maps an account-type code to a type name. Some names are spelled differently from their
        /// enum members: AccountReceivable becomes "AccountsReceivable" and LongtermLiability
        /// becomes "LongTermLiability".
        /// </summary>
        public static string GetQBOAccountType(int type)
        {
            string actquboTypeString = "";
            switch (type)
            {
                case (int)QBO.accountType.AccountReceivable:
                    {
                        actquboTypeString = "AccountsReceivable";
                        break;
                    }
                case (int)QBO.accountType.OtherCurrentAsset:
                    {
                        actquboTypeString = "OtherCurrentAsset";
                        break;
                    }
                case (int)QBO.accountType.FixedAsset:
                    {
                        actquboTypeString = "FixedAsset";
                        break;
                    }
                case (int)QBO.accountType.OtherAsset:
                    {
                        actquboTypeString = "OtherAsset";
                        break;
                    }
                case (int)QBO.accountType.AccountPayable:
                    {
                        actquboTypeString = "AccountsPayable";
                            break;
                    }
                case (int)QBO.accountType.CreditCard:
                    {
                        actquboTypeString = "CreditCard";
                        break;
                    }
                case (int)QBO.accountType.OtherCurrentLiability:
                    {
                        actquboTypeString = "OtherCurrentLiability";
                        break;
                    }
                case (int)QBO.accountType.LongtermLiability:
                    {
                        actquboTypeString = "LongTermLiability";
                        break;
                    }
                case (int)QBO.accountType.Equity:
                    {
                        actquboTypeString = "Equity";
                        break;
                    }
                case (int)QBO.accountType.Income:
                    {
                        actquboTypeString = "Income";
                        break;
                    }
                case (int)QBO.accountType.CostOfGoodsSold:
                    {
                        actquboTypeString = "CostOfGoodsSold";
                        break;
                    }
                case (int)QBO.accountType.Expense:
                    {
                        actquboTypeString = "Expense";
                        break;
                    }
                case (int)QBO.accountType.OtherIncome:
                    {
                        actquboTypeString = "OtherIncome";
                        break;
                    }
                case (int)QBO.accountType.OtherExpense:
                    {
                        actquboTypeString = "OtherExpense";
                        break;
                    }
                case (int)QBO.accountType.NonPosting:
                    {
                        actquboTypeString = "NonPosting";
                        break;
                    }
                // Any code without its own case also gives "Bank", so an unmapped code cannot be
                // told apart from a real bank account here.
                case (int)QBO.accountType.Bank:
                default:
                    {
                        actquboTypeString = "Bank";
                        break;
                    }
                 
            }//switch (type)

            return actquboTypeString;
        }//static string GetQBAccountType()

        /// <summary>
        /// A string longer than maxlength is reduced to its first and last words, split on spaces
        /// and commas and joined by "~". Strings of maxlength or less come back unchanged.
        /// </summary>
        public static string GetShortString(string str, int maxlength)
        { 
            string suffixstr = "~";

            string inputstr = str;

            if (inputstr.Length > maxlength)
            {
                char[] delimiterChars = { ' ', ',' };
                string[] words = inputstr.Split(delimiterChars);

                inputstr = words[0] + suffixstr;

                // If the first word is too long on its own, it is cut to maxlength - 1 letters
                // plus "~"; for example, "Abcdefghijkl mn" with maxlength 8 gives "Abcdefg~".
                // Example with "Alpha Beta Gamma" (16 chars): maxlength 12 gives "Alpha~Gamma"
                // (11), and maxlength 10 trims the last word to 10 - (6 + 1) = 3 letters, giving
                // "Alpha~Gam~".
                if ((inputstr.Length + suffixstr.Length) > maxlength)
                    inputstr = words[0].Substring(0, Math.Max(0, maxlength - suffixstr.Length)) + suffixstr;
                else if ((words[words.Length - 1].Length + inputstr.Length) > maxlength)
                    inputstr += words[words.Length - 1].Substring(0, maxlength - (inputstr.Length + suffixstr.Length)) + suffixstr;
                else
                    inputstr += words[words.Length - 1];
            }

            return inputstr;
        }

        /// <summary>
        /// The address object is created only once some field has text. So an id of 0 or below, an
        /// unknown id, or a stored address with all five fields empty yields null rather than an
        /// empty Address. All address lines go into addr1 as one string.
        /// </summary>
        public static QBDTNextGen.schema.Address GetAddress(int addId)
        {
             QBDTNextGen.schema.Address address = null;
             if (addId > 0)
             {
                 QBO.schema.Addresses qboAddress = QBOUtility.GetQBOAddress(addId);

                 if (qboAddress != null)
                 {
                     if (!QBDTUtility.isStrNullOrEmpty(qboAddress.AddressLines))
                     {
                         if (address == null)
                         {
                             address = new QBDTNextGen.schema.Address();
                         }
                         address.addr1 = qboAddress.AddressLines;
                     }

                     if (!QBDTUtility.isStrNullOrEmpty(qboAddress.City))
                     {
                         if (address == null)
                         {
                             address = new QBDTNextGen.schema.Address();
                         }
                         address.city = qboAddress.City;
                     }

                     if (!QBDTUtility.isStrNullOrEmpty(qboAddress.Country))
                     {
                         if (address == null)
                         {
                             address = new QBDTNextGen.schema.Address();
                         }
                         address.country = qboAddress.Country;
                     }

                     if (!QBDTUtility.isStrNullOrEmpty(qboAddress.State))
                     {
                         if (address == null)
                         {
                             address = new QBDTNextGen.schema.Address();
                         }
                         address.state = qboAddress.State;
                     }

                     if (!QBDTUtility.isStrNullOrEmpty(qboAddress.PostalCode))
                     {
                         if (address == null)
                         {
                             address = new QBDTNextGen.schema.Address();
                         }
                         address.pcode = qboAddress.PostalCode;
                     }
                 }
             }
             return address;
        }

        public static QBDTNextGen.schema.Address GetAddress(Contacts contacts)
        {
            QBDTNextGen.schema.Address address = null;
            if (contacts != null)
            {
                // A null contact yields null; otherwise the contact's AddressID goes through the
                // same id checks.
                address = GetAddress(contacts.AddressID);
            }
            return address;
        }
    }
}
