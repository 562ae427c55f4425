/*
 * Reads the chart of accounts and the General_GL period setup over ODBC. ExtractDataFromODBC
 * counts Chart rows, opens a connection and runs AccountThread synchronously. AccountThread maps
 * each account, records its GL number to account ID in PeachtreeDictonary.AcountDict, queues it or
 * collects it for accounts.xml, and then calls ReadGeneral_GL on the same connection.
 * ReadGeneral_GL may overwrite the static finStartYear, which the check count query filters on.
 * Because of that, running this reader first changes which checks are counted.
 */
using System;
using System.Data.Odbc;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using Utilities;
using static Utilities.Logger;

namespace PeachTreeNextGen
{
    internal class CommonClass
    {
    }
    /// <summary>
    /// Holds one Chart container per instance, which AccountThread fills and SaveToFile serializes.
    /// </summary>
    public class ChartReader : ODBCDataReaderFunc, IExtractData
    {
        private OdbcConnection OdbcConn;
        private uint numOfEntries;
        private Chart chart;

        /// <summary>
        /// The default start date stays in effect unless ReadGeneral_GL overwrites it. Being public
        /// and static, the value is shared by every instance and read by Checks.
        /// </summary>
        public static string finStartYear = "2000-01-01";
        public ChartReader()
        {
             chart = new Chart();
        }

        /// <summary>
        /// Returns true only when the count is positive and ConnectToODBC returns a connection.
        /// AccountThread then runs on the calling thread. xmlPath is stored for SaveToFile.
        /// </summary>
        public bool ExtractDataFromODBC(string DSNName, string UID, string password, string xmlPath)
        {
            bool retVal = false;
         
           
            if (GetNumberOfEtries(DSNName, UID, password) > 0)
            {
                OdbcConn = ConnectToODBC(DSNName, UID, password);
                if (OdbcConn != null)
                {
                    XMLPath = xmlPath;
                    AccountThread();
                    retVal = true;
                }
            }
            else if (PeachtreeDataManager._addToQueue)
            {
                AccountInfo accountInfo = new AccountInfo();
                accountInfo.totalCount = 0;
                new PeachtreeDataQueue().push(accountInfo);
            }
            return retVal;
        }
        /// <summary>
        /// Retries up to 20 times with no delay between attempts and no fallback, so a count that
        /// stays 0 is returned as 0.
        /// </summary>
        public uint GetNumberOfEtries(string DSNName, string UID, string password)
        {
            int retryCnt = 0;
            numOfEntries = 0;
            do
            {
                numOfEntries = GetCount(DSNName, UID, password, "SELECT COUNT(*) AS numOfEntries FROM Chart");
                retryCnt++;
            }
            while (numOfEntries == 0 && retryCnt < 20);

            return numOfEntries;
        }

        /// <summary>
        /// Writes accounts.xml into the stored XMLPath folder, and only when at least one account
        /// was collected.
        /// </summary>
        public void SaveToFile(string xmlpath)
        {
            if (chart.accountsInfoList.Count > 0)
            {
                XmlSerializer xmlSer = new XmlSerializer(typeof(Chart));
                XmlWriterSettings settings = new XmlWriterSettings();

                settings.Indent = true;
                settings.IndentChars = "  ";
                settings.NewLineChars = "\r\n";
                settings.NewLineHandling = NewLineHandling.Replace;
                System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(XMLPath + "\\accounts.xml", settings);
                xmlSer.Serialize(xmlWriter, chart);
                xmlWriter.Close();
            }
        }

        private void AccountThread()
        {
            
            if (OdbcConn == null)
                return;

            // Open and ExecuteReader precede the try block, so their exceptions reach
            // ExtractDataFromODBC's caller.
            OdbcConn.Open();




            string select_query = "SELECT * FROM Chart";
            OdbcCommand AccountCmd = new OdbcCommand(select_query, OdbcConn);
            if (AccountCmd == null)
                return;

            odbcDataReader = AccountCmd.ExecuteReader();

            List<AccountInfo> accountsInfoList = new List<AccountInfo>();

            try
            {
                while (odbcDataReader.Read())
                {
                    if (PeachtreeDictonary.CancelReadOp)
                        break;

                    try
                    {
                        AccountInfo accountInfo = new AccountInfo();
                        accountInfo.id = new ID();
                        accountInfo.id.IDName = (string)GetValueFromTable("AccountID");
                        accountInfo.Desc = (string)GetValueFromTable("AccountDescription");
                        accountInfo.accountType = (int)GetValueFromTable("AccountType");

                        // Only accounts with a non-null ID are mapped. If Add throws, for example
                        // on a GL number already present, a warning is logged and the account is
                        // still emitted.
                        if (accountInfo.id.IDName != null)
                        {
                            try
                            {
                                PeachtreeDictonary.AcountDict.Add((int)GetValueFromTable("GLAcntNumber"), accountInfo.id.IDName);
                            }
                            catch (Exception ex)
                            {
                                Logger.LoggerInstance.LogMessage(string.Format("*Error in storing account info in to dictionary {0}..", accountInfo.id.IDName), MsgType.WRN);
                            }
                        }
                        string isInactive = (string)GetValueFromTable("AccountIsInactive");
                        // Only the exact string "0" gives "FALSE"; null, "1" or any other value
                        // gives "TRUE".
                        accountInfo.isInactive = (isInactive != null && isInactive == "0") ? "FALSE" : "TRUE";


                        accountInfo.netBalanceList = new List<PTAccountBalance>();
                        decimal totalnetBalance = new decimal(0.0);
                        // Reads the columns Balance0 to Balance41 as Cr, Dr and Net. A column that
                        // fails leaves that member at its initial value, so each account always
                        // gets 42 entries. totalBalance is the sum of the Net values rounded to 2
                        // places: nets of 100.005 and 50 give 150.005, which banker's rounding
                        // turns into 150.00.
                        for (int i = 0; i < 42; i++)
                        {
                            try
                            {
                                PTAccountBalance accountbalance = new PTAccountBalance();

                                try
                                {
                                    accountbalance.balCr = (decimal)GetValueFromTable(string.Format("Balance{0}Cr", i));
                                }
                                catch (Exception ex) { }

                                try
                                {
                                    accountbalance.balDr = (decimal)GetValueFromTable(string.Format("Balance{0}Dr", i));
                                }
                                catch (Exception ex) { }
                                try
                                {
                                    accountbalance.balNet = (decimal)GetValueFromTable(string.Format("Balance{0}Net", i));
                                }
                                catch (Exception ex) { }

                                accountInfo.netBalanceList.Add(accountbalance);
                                totalnetBalance += accountbalance.balNet;
                            }
                            catch (Exception ex)
                            {
                                PTAccountBalance accountbalance = new PTAccountBalance();
                                accountInfo.netBalanceList.Add(accountbalance);
                            }
                        }

                        decimal netBalance = (decimal)GetValueFromTable("Balance0Net");
                        accountInfo.totalBalance = Decimal.Round(totalnetBalance, 2);
                        accountInfo.totalCount = numOfEntries;

                        // Accounts are queued one by one as they are read. The file list is
                        // attached to chart only after the loop ends.
                        if (PeachtreeDataManager._addToQueue)
                        {
                            new PeachtreeDataQueue().push(accountInfo);
                        }

                        if (PeachtreeDataManager._writeToFile)
                        {
                            accountsInfoList.Add(accountInfo);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LoggerInstance.LogMessage(string.Format("*Error reading JRLHDR {0}..", ex.Message), MsgType.WRN);
                    }
                }

                odbcDataReader.Close();

                // Read the General_GL values..
                ReadGeneral_GL();
                // ReadGeneral_GL must run before the connection closes, because it reuses both
                // OdbcConn and the shared reader field.
                OdbcConn.Close();

            }
            catch (Exception ex)
            {
                Logger.LoggerInstance.LogMessage(string.Format("*Error creading checks JRLHDR {0}..", ex.Message), MsgType.WRN);
            }

            // Even after an error, whatever was collected is saved. The written path comes from
            // the XMLPath stored by ExtractDataFromODBC.
            if (PeachtreeDataManager._writeToFile)
            {
                chart.accountsInfoList = accountsInfoList;
                SaveToFile("");
            }



        }

        /// <summary>
        /// Only General_GL rows with a non-empty Version are kept. Each kept row always gets 42
        /// from-dates and 42 to-dates, with "N/A" standing in for blank or failed columns.
        /// firstTime resets for every row. So the first non-empty from-date of each row sets
        /// finStartYear, and the last such row wins, unless ImportAllHistTrData is set.
        /// </summary>
        private void ReadGeneral_GL()
        {
            string select_query = "SELECT * from General_GL";
            OdbcCommand AccountCmd = new OdbcCommand(select_query, OdbcConn);
            if (AccountCmd == null)
                return;

            odbcDataReader = AccountCmd.ExecuteReader();
            
            if (odbcDataReader == null)
                return;

            GeneralGL generalGLObj = new GeneralGL();
            try
            {
                generalGLObj.generalGlList = new List<General_GL>();
                while (odbcDataReader.Read())
                {

                    // as most of the time the frmDate, toDate are not fully filled.. 
                    // taking Version as validation criteria for reading.
                    string version = (string)GetValueFromTable("Version");
                    if (!string.IsNullOrEmpty(version))
                    {
                        General_GL generalGL = new General_GL();
                        generalGL.version = version;
                        generalGL.PeriodsFrmDate = new List<string>();
                        generalGL.PeriodsToDate = new List<string>();

                        string fieldName = null;
                        bool firstTime = false;
                        for (int cnt = 0; cnt < 42; cnt++)
                        {
                            string PeriodsFrmDate = null;
                            try
                            {
                                fieldName = string.Format("Periods{0}FrmDate", cnt);
                                // A null value makes ToString throw, and the catch adds "N/A".
                                PeriodsFrmDate = GetValueFromTable(fieldName).ToString();
                                if (string.IsNullOrEmpty(PeriodsFrmDate))
                                {
                                    generalGL.PeriodsFrmDate.Add("N/A");
                                }
                                else
                                {
                                    if (!PeachtreeDataManager.ImportAllHistTrData && !firstTime)
                                    {
                                        // DateTime.Parse uses the current culture, and the result
                                        // is reformatted as yyyy-MM-dd for the ODBC date escape.
                                        // If parsing throws, the catch adds "N/A" even though the
                                        // column had a value.
                                        finStartYear = DateTime.Parse(PeriodsFrmDate).ToString("yyyy-MM-dd");
                                        firstTime = true;
                                    }

                                    generalGL.PeriodsFrmDate.Add(PeriodsFrmDate);
                                }
                            }
                            catch (Exception ex)
                            {
                                generalGL.PeriodsFrmDate.Add("N/A");
                            }
                            try
                            {
                                fieldName = string.Format("Periods{0}ToDate", cnt);
                                string PeriodsToDate = (string)GetValueFromTable(fieldName).ToString();
                                if (string.IsNullOrEmpty(PeriodsToDate))
                                {
                                    generalGL.PeriodsToDate.Add("N/A");
                                }
                                else
                                {
                                    generalGL.PeriodsToDate.Add(PeriodsToDate);
                                }
                                
                            }
                            catch (Exception ex)
                            {
                                generalGL.PeriodsToDate.Add("N/A");
                            }

                        }
                        generalGLObj.generalGlList.Add(generalGL);
                    }
                }
                odbcDataReader.Close();
                
            }
            catch (Exception ex)
            {
            }

            // The count covers only the rows that had a non-empty Version.
            generalGLObj.totalCount = (uint)generalGLObj.generalGlList.Count;

            if (PeachtreeDataManager._addToQueue)
            {
                // The period setup is only queued; nothing here writes it to a file.
                new PeachtreeDataQueue().push(generalGLObj);

            }
        }
    }
}
