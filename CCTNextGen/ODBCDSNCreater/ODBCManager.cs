/*
 * Declares the ODBC driver-manager and installer functions, plus a status enum and a return-code
 * check. As ODBC prescribes, an environment handle comes from SQLAllocHandle. Drivers or data
 * sources are then listed by calling first with SQL_FETCH_FIRST and then with SQL_FETCH_NEXT until
 * the call fails. The handle is released with SQLFreeHandle.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace CCTNextGen.ODBCDSNCreater
{
    public enum ODBC_DATASOURCE_STATUS
    {
        ODBC_DATASOURCE_SUCCESS,
        /// <summary>
        /// ODBC_DATASOURCE_OK has the same value as ODBC_DATASOURCE_SUCCESS (0), so the two compare
        /// equal and cannot both be case labels in one switch.
        /// </summary>
        ODBC_DATASOURCE_OK = ODBC_DATASOURCE_SUCCESS,
        ODBC_DATASOURCE_ERROR,
        ODBC_DATASOURCE_ERROR_WITH_EXCEPTION
    }

    // The calls into the ODBC driver manager (odbc32) and its installer library (odbccp32)
    static class ODBCManager
    {
        public const short SQL_HANDLE_ENV = 1;
        public const int SQL_ATTR_CONNECTION_POOLING = 201;
        public const int SQL_CP_ONE_PER_DRIVER = 1;
        public const ushort SQL_FETCH_NEXT = 1;
        public const ushort SQL_FETCH_FIRST = 2;

        [DllImport("odbc32")]
        public static extern short SQLAllocHandle(short handleType, IntPtr inputHandle, out IntPtr outputHandle);

        [DllImport("odbc32")]
        public static extern short SQLSetEnvAttr(IntPtr environmentHandle, int attribute, IntPtr value, int stringLength);

        /// <summary>
        /// With CharSet.Ansi, the StringBuilder buffers are marshalled as ANSI text. Each buffer
        /// length passed should match that builder's capacity.
        /// </summary>
        [DllImport("odbc32", CharSet = CharSet.Ansi)]
        public static extern short SQLDrivers(IntPtr environmentHandle, ushort direction, StringBuilder driverDescription, short bufferLength1, out short descriptionLength, StringBuilder driverAttributes, short bufferLength2, out short attributesLength);

        [DllImport("odbc32", CharSet = CharSet.Ansi)]
        public static extern short SQLDataSources(IntPtr environmentHandle, ushort direction, StringBuilder serverName, short bufferLength1, out short nameLength, StringBuilder description, short bufferLength2, out short descriptionLength);

        [DllImport("odbc32")]
        public static extern short SQLFreeHandle(int handleType, IntPtr handle);

        [DllImport("odbccp32", CharSet = CharSet.Ansi)]
        public static extern int SQLGetPrivateProfileString(string section, string entry, string defaultValue, byte[] buffer, int bufferSize, string fileName);

        [DllImport("odbccp32", CharSet = CharSet.Ansi)]
        public static extern bool SQLConfigDataSource(IntPtr parentWindow, int request, string driver, string attributes);

        /// <summary>
        /// ODBC's SQL_SUCCESS (0) and SQL_SUCCESS_WITH_INFO (1) count as success. SQL_NO_DATA
        /// (100), which ends an enumeration, and the negative error codes do not.
        /// </summary>
        public static bool SQLSUCCESS(short rc)
        {
            return rc == 0 || rc == 1;
        }
    }
}
