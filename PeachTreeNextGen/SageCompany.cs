/*
 * Opens an ODBC connection from a DSN, user and password, then reads the company name and
 * cash-basis flag from the Company table and logs both as a header block. The name stays available
 * through CompanyName after the call.
 */
using System;
using System.Data.Odbc;
using Utilities;
using static Utilities.Logger;
using state = PeachTreeNextGen.ODBC_STATE;

namespace PeachTreeNextGen
{
    public class SageCompany : ODBCDataReaderFunc
    {
        private string _CompanyName;
        public string CompanyName
        {
            get
            {
                return _CompanyName;
            }
        }

        /// <summary>
        /// Reads the company information and logs it.
        /// </summary>
        /// <param name="DSNName">Name of the DSN.</param>
        /// <param name="UID">The UID.</param>
        /// <param name="password">The password.</param>
        public state GetCompanyInformaton(string DSNName, string UID, string password)
        {
            // The result is the base-class odbcErrorStatus after the reads. A null connection or
            // any exception, including ToString on a null IsCashBasis value, gives
            // ERROR_FAILED_TO_CONNECT.
            state retState = state.SUCCESS;

            OdbcConnection odbcConnObj = ConnectToODBC(DSNName, UID, password);
            if (odbcConnObj != null)
            {
                try
                {
                    odbcConnObj.Open();

                    _CompanyName = (string)GetSingleValueFromTable(odbcConnObj, "SELECT CompanyName FROM " + "Company", "CompanyName");

                    string StrCashBasis = GetSingleValueFromTable(odbcConnObj, "SELECT IsCashBasis FROM " + "Company", "IsCashBasis").ToString();

                    Logger.LoggerInstance.LogMessage("\n----------------------------------------------------------------\n", MsgType.MSG_TYPE_INFO_HEADER);
                    Logger.LoggerInstance.LogMessage(string.Format("\tCompany Name : {0}", _CompanyName), MsgType.MSG_TYPE_INFO_HEADER);
                    // Only the text 1 logs TRUE; any other value logs FALSE.
                    Logger.LoggerInstance.LogMessage(string.Format("\tIsCashBasis  : {0}", (StrCashBasis == "1" ? "TRUE" : "FALSE")), MsgType.MSG_TYPE_INFO_HEADER);
                    Logger.LoggerInstance.LogMessage("\n----------------------------------------------------------------\n", MsgType.MSG_TYPE_INFO_HEADER);

                    retState = odbcErrorStatus;
                }
                catch (Exception ex)
                {
                    retState = state.ERROR_FAILED_TO_CONNECT;
                }
            }
            else
            {
                retState = state.ERROR_FAILED_TO_CONNECT;
            }
            return retState;
        }
    }
}
