/*
 * Holds process-wide static lookups from Peachtree record numbers to account ids, item
 * descriptions and vendor, customer and employee id/name pairs, which extractors use to resolve
 * numbers found in journal rows. Each getter returns null for a record number of 0 (or, for items,
 * any non-positive number) and for a number not in its dictionary. CleanAll empties every
 * dictionary at the end of a completed extraction. CancelReadOp is the cancel signal read by every
 * reading loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace PeachTreeNextGen
{
    /// <summary>
    /// Id and name pair stored as the value of the vendor, customer and employee dictionaries.
    /// </summary>
    public class GeneralStruct
    {
        public string Id;
        public string Name;
        public GeneralStruct(string id, string name)
        {
            Id = id;
            Name = name;
        }
    }

    public static class PeachtreeDictonary
    {
        /// <summary>
        /// Volatile because the UI thread sets it through PeachtreeDataManager.Cancel while
        /// extractors may be reading it on worker threads.
        /// </summary>
        public static volatile bool CancelReadOp = false;

        //<Id of type GL Account, Name of GLAccount>
        public static Dictionary<int, string> AcountDict = new Dictionary<int, string>();

        //<Id of type Item ID,Description>
        public static Dictionary<int, string> ItemDict = new Dictionary<int, string>();

        //<vendorId,vendorName>
        public static Dictionary<int, GeneralStruct> VendorDict = new Dictionary<int, GeneralStruct>();

        //<customerId,customerName>
        public static Dictionary<int, GeneralStruct> CustomerDict = new Dictionary<int, GeneralStruct>();

        //<Employee id, employee name>
        public static Dictionary<int, GeneralStruct> EmpDict = new Dictionary<int, GeneralStruct>();

        /// <summary>
        /// Empties all five dictionaries but leaves CancelReadOp unchanged.
        /// </summary>
        public static void CleanAll()
        {
            AcountDict.Clear(); 
            ItemDict.Clear();
            VendorDict.Clear();
            CustomerDict.Clear();
            EmpDict.Clear();
        }

        /// <summary>
        /// Number 0 short-circuits to null. An unknown number also gives null, because TryGetValue
        /// leaves the out value at its default.
        /// </summary>
        public static string GetAccountId(int glAccNo)
        {
            string accountStr = null;
            try
            {
                if (glAccNo != 0)
                {
                    AcountDict.TryGetValue(glAccNo, out accountStr);
                }
            }
            catch (Exception ex)
            {
                Utilities.Logger.LoggerInstance.LogMessage(string.Format("*Exception occurs while geting account id from the dictonary exception {0} .",ex.Message), Utilities.Logger.MsgType.ERROR);
            }
            return accountStr;
        }

        /// <summary>
        /// Unlike the other getters, which test for 0, this one also returns null for negative
        /// record numbers.
        /// </summary>
        public static string GetItemId(int itemRecNo)
        {
            string accountStr = null;

            try
            {
                if (itemRecNo > 0)
                {
                    ItemDict.TryGetValue(itemRecNo, out accountStr);
                }
            }
            catch (Exception ex)
            {
                Utilities.Logger.LoggerInstance.LogMessage(string.Format("*Exception occurs while geting item id from the dictonary exception {0} ...",ex.Message), Utilities.Logger.MsgType.ERROR);
            }
            return accountStr;
        }

        public static GeneralStruct GetVendorInfo(int vendorRecNo)
        {
            GeneralStruct vendorInfo = null;
            try
            {
                if (vendorRecNo != 0)
                {
                    VendorDict.TryGetValue(vendorRecNo, out vendorInfo);
                }
            }
            catch (Exception ex)
            {
                Utilities.Logger.LoggerInstance.LogMessage(string.Format("*Exception occurs while geting vendor id from the dictonary exception {0} ...",ex.Message), Utilities.Logger.MsgType.ERROR);
            }
            return vendorInfo;
        }

        public static GeneralStruct GetCustomerInfo(int custRecNo)
        {
            GeneralStruct cust = null;
            try
            {
                if (custRecNo != 0)
                {
                    CustomerDict.TryGetValue(custRecNo, out cust);
                }
            }
            catch (Exception ex)
            {
                Utilities.Logger.LoggerInstance.LogMessage(string.Format("*Exception occurs while geting customer info from the customer dictonary exception {0} ...",ex.Message), Utilities.Logger.MsgType.ERROR);
            }
            return cust;
        }

        /// <summary>
        /// The payroll line pass relies on this returning null for record 0 or an unknown employee.
        /// </summary>
        public static GeneralStruct GetEmployeeInfo(int empRecnNo)
        {
            GeneralStruct empInfo = null;
            try
            {
                //0 used for general journal
                if (empRecnNo != 0)
                {
                    EmpDict.TryGetValue(empRecnNo, out empInfo);
                }
            }
            catch (Exception ex)
            {
                Utilities.Logger.LoggerInstance.LogMessage(string.Format("*Exception occurs while geting customer info from the customer dictonary exception {0} ...",ex.Message), Utilities.Logger.MsgType.ERROR);
            }
            return empInfo;
        }
    }

    /// <summary>
    /// Queue record carrying the transaction start date as a string, tagged
    /// PEACHTEE_TRANSACTION_START_DATE.
    /// </summary>
    public class TransactionStartDate : PechtreeBaseClass
    {
        public TransactionStartDate()
        {
            pType = PeachtreeType.PEACHTEE_TRANSACTION_START_DATE;
        }

        public string startDate { get; set; }
    }
}
