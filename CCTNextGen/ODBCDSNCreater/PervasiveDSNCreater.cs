/*
 * Manages ODBC data sources that use one driver, through the ODBC driver manager, the installer
 * API and the ODBC.INI profile sections. CreatePervasiveDSN first finds the driver's existing data
 * sources and saves their profile values. It clears those values from the 32-bit section, creates
 * a DSN with a fixed name, and rescans that section to fill DataSourceList. It then writes the
 * saved values back. RemoveDSNDataSource later removes either the names in DataSourceList or one
 * given name, so its parameterless-list overload has nothing to remove until a creation has
 * succeeded.
 */
using System;
using System.Collections.Generic;
using CCTNextGen.QBDTConversionToolLib;
using CCTNextGen.ValidationRuleLib;
using System.Windows.Interop;
using System.Text;




namespace CCTNextGen.ODBCDSNCreater
{
    class PervasiveDSNCreaterClass
    {
        /// <summary>
        /// Driver description compared exactly and case-sensitively against names reported by the
        /// driver manager and against values in the ODBC.INI data-source sections.
        /// </summary>
        private const string PervesiveDriverName = "Pervasive ODBC Engine Interface";

        /// <summary>
        /// Assigned only when CreatePervasiveDSN succeeds, to the matching names found after
        /// creation; it is null before that and also when the rescan finds the section empty.
        /// </summary>
        private List<string> _dataSourceList;
        public List<string> DataSourceList
        {
            get
            {
                return _dataSourceList;
            }
        }

        /// <summary>
        /// Is Pervasive ODBC Engine exist or not.
        /// </summary>
        /// <returns></returns>
        public bool isPervasiveODBCEngineExist()
        {
            // Allocates its own environment handle and frees it before returning, so each call
            // stands alone; if allocation fails the method reports false.
            bool isExist = false;
            IntPtr odbcHENV = IntPtr.Zero;
            StringBuilder outkey1 = new StringBuilder(1024);
            StringBuilder outkey2 = new StringBuilder(1024);
            Int16 a1 = 0;
            Int16 a2 = 0;
            UInt16 i = 0;
            IntPtr hEnv = IntPtr.Zero;

            short sql = ODBCManager.SQLAllocHandle((short)ODBCManager.SQL_HANDLE_ENV, hEnv, out odbcHENV);
            if(ODBCManager.SQLSUCCESS(sql))
            {
                ODBCManager.SQLSetEnvAttr(odbcHENV, (int)ODBCManager.SQL_ATTR_CONNECTION_POOLING, new IntPtr(ODBCManager.SQL_CP_ONE_PER_DRIVER), 0);
                i = ODBCManager.SQL_FETCH_FIRST;
                // SQLDrivers puts each driver description into outkey1; the first call uses
                // SQL_FETCH_FIRST and later calls SQL_FETCH_NEXT. The loop ends at the first
                // non-success return, which includes running out of drivers. A match stops the
                // scan early, and the handle is still freed below.
                while(ODBCManager.SQLSUCCESS(ODBCManager.SQLDrivers(odbcHENV, i, outkey1, 1024, out a1, outkey2, 1024, out a2)))
                {
                    i = ODBCManager.SQL_FETCH_NEXT;
                    if(String.Compare(outkey1.ToString(), PervesiveDriverName) == 0)
                    {
                        isExist = true;
                        break;
                    }
                    
                }
                ODBCManager.SQLFreeHandle((int)ODBCManager.SQL_HANDLE_ENV, odbcHENV);
             }
            return isExist;
        }
        /// <summary>
        /// Getting Pervasive data source list.
        /// </summary>
        /// <returns></returns>
        private List<string> GetPervasiveDataSourceList()
        {
            // Uses the same handle lifecycle as isPervasiveODBCEngineExist; returns an empty list,
            // never null, when the handle cannot be allocated or no data source uses the driver.
            IntPtr odbcHENV = IntPtr.Zero;
            StringBuilder outkey1 = new StringBuilder(1024);
            StringBuilder outkey2 = new StringBuilder(1024);
            Int16 a1 = 0;
            Int16 a2 = 0;
            UInt16 i = 0;
            List<string> dsnList = new List<string>();
            IntPtr hEnv = IntPtr.Zero;

            short sql = ODBCManager.SQLAllocHandle((short)ODBCManager.SQL_HANDLE_ENV, hEnv, out odbcHENV);
            if (ODBCManager.SQLSUCCESS(sql))
            {
                ODBCManager.SQLSetEnvAttr(odbcHENV, (int)ODBCManager.SQL_ATTR_CONNECTION_POOLING, new IntPtr(ODBCManager.SQL_CP_ONE_PER_DRIVER), 0);
                i = ODBCManager.SQL_FETCH_FIRST;
                while (ODBCManager.SQLSUCCESS(ODBCManager.SQLDataSources(odbcHENV, i, outkey1, 1024, out a1, outkey2, 1024, out a2)))
                {
                    i = ODBCManager.SQL_FETCH_NEXT;
                    // SQLDataSources returns the DSN name in outkey1 and its driver description in
                    // outkey2, so a name is kept only when its driver matches.
                    if (outkey2.ToString().CompareTo(PervesiveDriverName) == 0)
                    {
                        dsnList.Add(outkey1.ToString());
                    }
                }
                ODBCManager.SQLFreeHandle((int)ODBCManager.SQL_HANDLE_ENV, odbcHENV);
            }


            return dsnList;
        }

        /// <summary>
        /// Getting Pervasive data source information.
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        private string GetPervasiveProfileKeyValue(string Key)
        {
            // Looks up Key in the 32-bit section first and falls back to the generic section only
            // when that yields nothing. The empty default makes a missing key return length 0, so
            // the caller gets null rather than an empty string.
            StringBuilder sb = new StringBuilder(1024);
            int length = CommonInterfacelib.IniProfileFunctions.GetPrivateProfileString("ODBC 32 bit Data Sources", Key, "", sb, 1024, "ODBC.INI");
            if (length < 1)
            {
                length = CommonInterfacelib.IniProfileFunctions.GetPrivateProfileString("ODBC Data Sources", Key, "", sb, 1024, "ODBC.INI");
            }
            if (length > 0)
            {
                return sb.ToString();
            }
            return null;
        }

        /// <summary>
        /// Write pervasive profile for a data source.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool WritePervasiveProfile(string key, string value)
        {
            // Writes only to the 32-bit section, whichever section GetPervasiveProfileKeyValue
            // read the value from.
            return CommonInterfacelib.IniProfileFunctions.WritePrivateProfileString("ODBC 32 bit Data Sources", key, value, "ODBC.INI");
        }

        /// <summary>
        /// Convert string buffer to a list of string.
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        private List<string> GetstringList(StringBuilder buffer, int length)
        {
            List<string> dslist = new List<string>();
            string sb = buffer.ToString();
            return dslist;
            
        }

        
        /// <summary>
        /// Is object a pervasive data source.
        /// </summary>
        /// <param name="DSNname"></param>
        /// <returns></returns>
        private bool isPervasiveDataSource(string DSNname)
        {
            byte[] sb = new byte[1024];
            // Reads through the ODBC installer profile function into a zero-filled byte buffer.
            // Decoding with the system default code page and trimming NULs leaves just the stored
            // driver description: a value X arrives as X followed by zeros and is trimmed to X.
            int size = ODBCManager.SQLGetPrivateProfileString("ODBC Data Sources", DSNname, "", sb, (int)1024, "ODBC.INI");
            string temp =Encoding.GetEncoding(0).GetString(sb);
            string PervasiveDrivername = temp.Trim(new char[] { '\0' });
            if (size > 0 && PervasiveDrivername.CompareTo(PervesiveDriverName) == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get all the data source list.
        /// </summary>
        /// <returns></returns>
        private List<string> GetODBCDataSourceList()
        {
            byte[] buffer = new byte[2048];
            List<string> retList = null;
            // A null key asks the profile API for every key name in the section, as NUL-separated
            // names ending in an extra NUL, e.g. A\0B\0\0. Trimming the zero padding and splitting
            // on NUL gives [A, B], and each name is kept only if isPervasiveDataSource matches it.
            // Returns null, not an empty list, when the section gives nothing back.
            int bufferSize = CommonInterfacelib.IniProfileFunctions.GetPrivateProfileStringA("ODBC 32 bit Data Sources", null, "", buffer, 2048, "ODBC.INI");
            if (bufferSize > 0)
            {
                
                string tmpBuffer = Encoding.GetEncoding(0).GetString(buffer);
                string[] DSNList = tmpBuffer.Trim(new char[] { '\0' }).Split(new char[] { '\0' });
                retList = new List<string>();
                foreach (string DSNname in DSNList)
                {
                    if (isPervasiveDataSource(DSNname))
                    {
                        retList.Add(DSNname);
                    }
                }
            }
            return retList;
        }

        /// <summary>
        /// Create a Pervasive data source.
        /// </summary>
        /// <returns></returns>
        private ODBC_DATASOURCE_STATUS CreatePervasiveODBCDataSource(IntPtr windowHandlePtr)
        {
            ODBC_DATASOURCE_STATUS retValue = ODBC_DATASOURCE_STATUS.ODBC_DATASOURCE_ERROR;
            // Attribute pairs are separated by NUL as the installer API expects; the DSN name is
            // fixed, so every creation targets the same name.
            string dsnString = @"DSN=PTMyCompanyFile" + '\0' + "Description=Peachtree company file";
            
            // Request 1 is ODBC_ADD_DSN; the window handle is the parent for any dialog the
            // driver's setup shows, and only a true return counts as success.
            if (ODBCManager.SQLConfigDataSource(windowHandlePtr, 1, PervesiveDriverName, dsnString) == true)
            {
                retValue = ODBC_DATASOURCE_STATUS.ODBC_DATASOURCE_SUCCESS;
            }
            
            return retValue;
                
        }

        /// <summary>
        /// Sets aside the driver's existing entries, creates the fixed DSN, records what the rescan
        /// finds, then restores the entries. An exception during creation becomes
        /// ODBC_DATASOURCE_ERROR_WITH_EXCEPTION, and the restore still runs afterwards.
        /// </summary>
        public ODBC_DATASOURCE_STATUS CreatePervasiveDSN(IntPtr windowHandlePtr)
        {
            ODBC_DATASOURCE_STATUS retValue = ODBC_DATASOURCE_STATUS.ODBC_DATASOURCE_ERROR;
            Dictionary<string, string> saveProfile = new Dictionary<string, string>();
            List<string> DSNList = GetPervasiveDataSourceList();

            //Read until the existing profiles.
            foreach (string DSNname in DSNList)
            {
                // For duplicate names the first value is kept. A null value, meaning no entry in
                // either section, is still saved and later written back as null.
                string profile = GetPervasiveProfileKeyValue(DSNname);
                if (!saveProfile.ContainsKey(DSNname))
                    saveProfile.Add(DSNname, profile);

                //Empty the existing profile.
                WritePervasiveProfile(DSNname, null);
            }
            //create a new DSN  PervasiveODBC Engine Interface. 
            try
            {
                // The saved names were cleared from the 32-bit section before this call, so the
                // rescan below reads that section without them.
                retValue = CreatePervasiveODBCDataSource(windowHandlePtr);
                if (retValue == ODBC_DATASOURCE_STATUS.ODBC_DATASOURCE_SUCCESS)
                {
                    System.Threading.Thread.Sleep(100);
                    _dataSourceList = new List<string>();
                    // GetODBCDataSourceList can return null, which replaces the empty list created
                    // just above.
                    _dataSourceList = GetODBCDataSourceList();
                }
            }
            catch (Exception)
            {
                retValue = ODBC_DATASOURCE_STATUS.ODBC_DATASOURCE_ERROR_WITH_EXCEPTION;
            }
            
            
            //Write back the profile to the DSN.
            try
            {
                if (saveProfile != null && saveProfile.Count > 0)
                {
                    foreach (KeyValuePair<string, string> item in saveProfile)
                    {
                        // Runs whether creation succeeded, failed or threw; any exception here is
                        // swallowed, so retValue still reports the creation outcome.
                        WritePervasiveProfile(item.Key, item.Value);                       
                    }
                }
            }
            catch (Exception)
            {
                
            }
            return retValue;
        }

        /// <summary>
        /// Removes each name in DataSourceList with request 3 (ODBC_REMOVE_DSN) and does nothing
        /// while the list is null or empty. Failures are not reported, exceptions are swallowed,
        /// and the result is always 1.
        /// </summary>
        public int RemoveDSNDataSource(IntPtr windowHandlePtr)
        {
            try
            {
                //Remove data source.
                if (DataSourceList != null && DataSourceList.Count > 0)
                {
                    foreach (string dsn in DataSourceList)
                    {
                        string dsnString = "DSN=" + dsn;
                        ODBCManager.SQLConfigDataSource(windowHandlePtr, 3, PervesiveDriverName, dsnString);
                    }
                }
            }
            catch (Exception)
            {

            }
            return 1;
        }

        /// <summary>
        /// Same removal for one named DSN under the fixed driver description; the result is 1
        /// whatever happens.
        /// </summary>
        public int RemoveDSNDataSource(IntPtr windowHandlePtr, string DSNName)
        {
            try
            {
               string dsnString = "DSN=" + DSNName;
               ODBCManager.SQLConfigDataSource(windowHandlePtr, 3, PervesiveDriverName, dsnString);
                
            }
            catch (Exception)
            {

            }
            return 1;
        }

    }
}
