/*
 * Reads the database engine's registered names from the local machine registry to choose the ODBC
 * user name and version for data source setup. It scans one fixed key for subkeys containing
 * "Version" and parses the number after the space. Version 10 maps to one user name; every other
 * result, including nothing found, maps to the other with version 11.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Utilities;
using static Utilities.Logger;
using CCTNextGen.ODBCDSNCreater;

namespace CCTNextGen.DataAccess.Peachtree
{
    class PervasiveVersion
    {
        const string pt = "Peachtree";
        const string cr = "Crystal";
        const string pervasiveRegPath =  @"SOFTWARE\Pervasive Software\Database Names";
        /// <summary>
        /// Returns the user name as the key and the version as the value; a missing key leaves the
        /// starting value of 11.
        /// </summary>
        public KeyValuePair<string, int> GetODBCUserName()
        {
            KeyValuePair<string, int> odbcUserName;
            int version = 11;
            RegistryKey localMachine;
          
         
           // On a 64-bit OS the 64-bit view is opened so the read is not redirected to the 32-bit
           // registry.
           localMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Default);
            if (localMachine != null)
            {
                    localMachine.GetSubKeyNames();
                    RegistryKey pervasiveRegistackKey = localMachine.OpenSubKey(pervasiveRegPath);
                    if (pervasiveRegistackKey != null)
                    {
                        string[] pervaviseSubKys = pervasiveRegistackKey.GetSubKeyNames();
                        if (pervaviseSubKys.Length > 0)
                        {
                            foreach (string pVersionKey in pervaviseSubKys)
                            {
                                // A subkey such as "Version 10" splits on the space into two parts
                                // and yields 10; names with more or fewer parts, or a non-numeric
                                // suffix, are ignored. When several match, the last one parsed
                                // wins.
                                if (pVersionKey.IndexOf("Version") >= 0)
                                {
                                    char[] chD = new char[]{' '};
                                    string[] datastrArry =  pVersionKey.Split(chD);
                                    int versonNumber = 0;
                                    if(datastrArry.Length == 2)
                                    {
                                        if (int.TryParse(datastrArry[1], out versonNumber))
                                        {
                                            version = versonNumber;
                                        }
                                    }
                                }

                            }
                        }
                        pervasiveRegistackKey.Close();
                    }
                    localMachine.Close();
            }


           // Return Pervasive Version
            switch (version)
            {
                case 10:     // Crystal
                    odbcUserName = new KeyValuePair<string, int>(cr, 10);
                    break;
                case 11:    // Peachtree
                default:
                    odbcUserName = new KeyValuePair<string, int>(pt, 11);
                    break;
            }
            return odbcUserName;
        }

    }
}
