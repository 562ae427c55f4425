/*
 * Sets up an ODBC data source for the accounting company file and keeps every result in one
 * DataBaseInfo object. The constructor seeds that object with the user name and version that
 * PervasiveVersion reads from the registry. CreateDataSource then creates the data source and
 * stores its name. ValidateAndGetCompanyName logs in with the stored name, user and password and
 * records the company name, and RemoveDSN deletes the data source again. On failure, several steps
 * write a user-facing message to DBErrorStatus, and GetDSNInfo returns the same shared object so
 * callers can read it.
 */
using CCTNextGen.Model;
using CCTNextGen.ODBCDSNCreater;
using PeachTreeNextGen;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CCTNextGen.DataAccess.Peachtree
{
    public class DSNSetupClass
    {
      
        
        /// <summary>
        /// Shared state for all methods; it is created once in the constructor and changed in
        /// place, so the object returned by GetDSNInfo reflects later calls.
        /// </summary>
        DataBaseInfo pervasiveDSNInfo;

        public DSNSetupClass()

        {
             PervasiveVersion pVersionClass = new PervasiveVersion();
             KeyValuePair<string, int> pervasiveUserAndVersion = pVersionClass.GetODBCUserName();
             // The registry result supplies the user name (key) and version (value); the password
             // starts as an empty string.
             pervasiveDSNInfo = new DataBaseInfo("Please select a Sage company", pervasiveUserAndVersion.Key, "", pervasiveUserAndVersion.Value);
        }


        /// <summary>
        /// Returns false and sets the error message when the ODBC engine is not found;
        /// CreateDataSource and RemoveDSN call this first.
        /// </summary>
        public bool isPervasieEngineExist()
        {
            bool status = true;
            PervasiveDSNCreaterClass pervasiveDsn = new PervasiveDSNCreaterClass();
            if (!pervasiveDsn.isPervasiveODBCEngineExist())
            {
                pervasiveDSNInfo.DBErrorStatus = "We couldn't find Sage/Peachtree on your computer, but we need it to convert your file. Please check that it's installed and try again.";
                status = false;
            }
            return status;
        }

        public bool CreateDataSource(IntPtr windowHandlePtr)
        {
            // get the pervasive engine is exist or not 
            bool status = false;
            if (isPervasieEngineExist() == true)
            {
                // Clears any earlier message so a stale error does not outlive a new attempt.
                pervasiveDSNInfo.DBErrorStatus = null;
                PervasiveDSNCreaterClass pervasiveDsn = new PervasiveDSNCreaterClass();
                ODBC_DATASOURCE_STATUS createStatus = pervasiveDsn.CreatePervasiveDSN(windowHandlePtr);
                if (createStatus == ODBC_DATASOURCE_STATUS.ODBC_DATASOURCE_OK)
                {
                    // Only the first entry of DataSourceList is kept as the data source name.
                    pervasiveDSNInfo.DBName = pervasiveDsn.DataSourceList.First<string>();
                    status = true;
                }
                else
                {
                    // Other non-OK statuses return false without a message, leaving DBErrorStatus
                    // null.
                    if (createStatus == ODBC_DATASOURCE_STATUS.ODBC_DATASOURCE_ERROR)
                    {
                        pervasiveDSNInfo.DBErrorStatus = " Sorry, FenriVex Desktop couldn't create your company file. But don't worr! We can help. Click to contact";
                    }
                    status = false;

                }

            }
            return status;
        }

        public bool ValidateAndGetCompanyName()
        {
            bool status = false;
            SageCompany sageCompany = new SageCompany();
            // Needs CreateDataSource to have stored DBName first. Only ODBC_INVALID counts as
            // failure; any other state is treated as success and the company name is copied.
            ODBC_STATE odbcStatus = sageCompany.GetCompanyInformaton(pervasiveDSNInfo.DBName, pervasiveDSNInfo.DBUserName, pervasiveDSNInfo.DBPassword);
            if (odbcStatus == ODBC_STATE.ODBC_INVALID)
            {
                pervasiveDSNInfo.DBErrorStatus = "Your user name or password is incorrect.\n Please try again.";
            }
            else
            {
                pervasiveDSNInfo.UpdatetCompanyName(sageCompany.CompanyName);
                status = true;
            }
            return status;
        }
        public DataBaseInfo GetDSNInfo()
        {
            return pervasiveDSNInfo;

        }


        public void RemoveDSN(IntPtr windowPtr)
        {
            // Skips removal when the engine is missing or no data source name has been stored yet.
            if (isPervasieEngineExist() == true && string.IsNullOrEmpty(pervasiveDSNInfo.DBName) == false)
            {
                PervasiveDSNCreaterClass pervasiveDsn = new PervasiveDSNCreaterClass();
                pervasiveDsn.RemoveDSNDataSource(windowPtr, pervasiveDSNInfo.DBName);
            }
        }


    }
}
