/*
 * Base class for the Peachtree extractors: it builds ODBC connections from a DSN and credentials,
 * runs count and existence queries, and converts column values into a small set of plain types.
 * odbcDataReader is shared state, because GetCount and hasRows assign it and the one-argument
 * GetValueFromTable reads from it. A derived class must therefore not call GetCount or hasRows
 * while it is still iterating that field. Each read method first resets odbcErrorStatus to SUCCESS
 * and sets a failure value when it catches an exception, so the status describes only the latest
 * call.
 */
using System;
using System.Data.Odbc;
using Utilities;
using System.Data;

namespace PeachTreeNextGen
{
    public abstract class ODBCDataReaderFunc
    {
        /// <summary>
        /// Overwritten by every read call, so check it right after the call it should describe.
        /// </summary>
        protected ODBC_STATE odbcErrorStatus;
        protected OdbcDataReader odbcDataReader;
        /// <summary>
        /// Holds the output folder that a derived class sets before writing its XML file.
        /// </summary>
        protected string XMLPath;

        /// <summary>
        /// Only builds the connection object, and the caller must Open it. The DSN and UID must be
        /// non-empty; for the password only null is refused, so an empty password is accepted. Any
        /// refusal returns null.
        /// </summary>
        public OdbcConnection ConnectToODBC(string DSNName, String UID, String password)
        {
            odbcErrorStatus = ODBC_STATE.SUCCESS;

            if (DSNName == null || string.IsNullOrEmpty(DSNName))
            {
                return null;
            }

            if (UID == null || string.IsNullOrEmpty(UID))
            {
                return null;
            }

            if (password == null)
            {
                return null;
            }

            return new OdbcConnection("DSN=" + DSNName + ";UID=" + UID + ";PWD=" + password + ";");
        }

        /// <summary>
        /// Reads from the reader passed in rather than the shared field, so it serves a second
        /// reader running alongside the shared one; a failed read gives null with
        /// ERROR_FAILED_TO_READ.
        /// </summary>
        public object GetValueFromTable(OdbcDataReader odbcDataReaderSub, String name)
        {
            odbcErrorStatus = ODBC_STATE.SUCCESS;

            try
            {
                return GetValueFromTable2(name, odbcDataReaderSub);
            }
            catch (Exception)
            {
                odbcErrorStatus = ODBC_STATE.ERROR_FAILED_TO_READ;
            }
            return null;
        }

        /// <summary>
        /// Returns 0 both for a stored 0 and for any read failure, and only odbcErrorStatus tells
        /// the two apart; GetInt32 throws when the column is null or not a 32-bit integer, which
        /// leads to that failure path.
        /// </summary>
        public int GetIntValueFromtable(String name)
        {
            odbcErrorStatus = ODBC_STATE.SUCCESS;
            int value = 0;

            try
            {
                int obj = (int)odbcDataReader.GetInt32(odbcDataReader.GetOrdinal(name));
                if (obj.GetType().FullName == typeof(Int32).FullName)
                {
                    value = (int)obj;
                }
                return value;
            }
            catch (Exception)
            {
                odbcErrorStatus = ODBC_STATE.ERROR_FAILED_TO_READ;
            }
            return value;
        }

        /// <summary>
        /// Reads the current row of the shared odbcDataReader, so Read must already have returned
        /// true on it.
        /// </summary>
        public object GetValueFromTable(String name)
        {
            return GetValueFromTable2(name);
        }

        /// <summary>
        /// Normalizes a column value: DBNull becomes null, a DateTime becomes a short date string
        /// in the current culture, and an empty or whitespace-only string becomes null. A Byte
        /// becomes its digits as a string, and other values are returned unchanged. For example, a
        /// Byte 5 returns "5" and a string "  " returns null. Unlike the overload that takes a
        /// reader, this version also logs the exception message.
        /// </summary>
        public object GetValueFromTable2(String name)
        {
            odbcErrorStatus = ODBC_STATE.SUCCESS;

            try
            {
                object obj = odbcDataReader.GetValue(odbcDataReader.GetOrdinal(name));
                String fullName = obj.GetType().FullName;

                if (obj == DBNull.Value)
                {
                    return null;
                }

                if (fullName == typeof(Int32).FullName)
                {
                    return (int)obj;
                }
                if (fullName == typeof(Int64).FullName)
                {
                    return (long)obj;
                }
                if (fullName == typeof(Decimal).FullName)
                {
                    return (decimal)obj;
                }
                if (fullName == typeof(System.DateTime).FullName)
                {
                    DateTime time = (DateTime)obj;
                    return time.ToShortDateString();
                }

                if (fullName == typeof(String).FullName)
                {
                    String value = (String)obj;

                    if (string.IsNullOrEmpty(value) || string.IsNullOrWhiteSpace(value))
                    {
                        return null;
                    }
                    return value;
                }
                if (fullName == typeof(Byte).FullName)
                {
                    return obj.ToString();//keep it string for Numerical
                }
                if ((fullName == typeof(short).FullName) || (fullName == typeof(System.Int16).FullName))
                {
                    return (short)obj;
                }
                return obj;
            }
            catch (Exception e)
            {
                Logger.LoggerInstance.LogMessage(string.Format("error in reading table value : {0}", e.Message), Logger.MsgType.ERROR);
                odbcErrorStatus = ODBC_STATE.ERROR_FAILED_TO_READ;

            }
            return null;
        }
        /// <summary>
        /// Applies the same conversions as the one-argument version, but to the given reader, and
        /// it does not log failures.
        /// </summary>
        public object GetValueFromTable2(String name, OdbcDataReader odbcDataReader1)
        {
            odbcErrorStatus = ODBC_STATE.SUCCESS;

            try
            {
                object obj = odbcDataReader1.GetValue(odbcDataReader1.GetOrdinal(name));
                String fullName = obj.GetType().FullName;

                if (obj == DBNull.Value)
                {
                    return null;
                }
                
                if (fullName == typeof(Int32).FullName)
                {
                    return (int)obj;
                }
                if (fullName == typeof(Int64).FullName)
                {
                    return (long)obj;
                }
                if (fullName == typeof(Decimal).FullName)
                {
                    return (decimal)obj;
                }
                if (fullName == typeof(System.DateTime).FullName)
                {
                    DateTime time = (DateTime)obj;
                    return time.ToShortDateString();
                }

                if (fullName == typeof(String).FullName)
                {
                    String value = (String)obj;

                    if (string.IsNullOrEmpty(value) || string.IsNullOrWhiteSpace(value))
                    {
                        return null;
                    }
                    return value;
                }
                if (fullName == typeof(Byte).FullName)
                {
                    return obj.ToString();
                }
                if ((fullName == typeof(short).FullName) || (fullName == typeof(System.Int16).FullName))
                {
                    return (short)obj;
                }
                return obj;
            }
            catch (Exception)
            {
                odbcErrorStatus = ODBC_STATE.ERROR_FAILED_TO_READ;

            }
            return null;
        }

        /// <summary>
        /// The connection must already be open, and only the first row is read. If the query
        /// returns no rows, the read fails inside GetValueFromTable2 and null comes back with
        /// ERROR_FAILED_TO_READ; an error while running the query gives ERROR_UNKNOWN.
        /// </summary>
        public object GetSingleValueFromTable(OdbcConnection odbcConn, String sqlQuery, String colomnName)
        {
            OdbcCommand cmd = new OdbcCommand(sqlQuery, odbcConn);

            if (cmd != null)
            {
                try
                {
                    OdbcDataReader odbcReader = cmd.ExecuteReader();
                    odbcReader.Read();
                    object obj = GetValueFromTable2(colomnName, odbcReader);
                    odbcReader.Close();
                    return obj;
                }
                catch (Exception)
                {
                    odbcErrorStatus = ODBC_STATE.ERROR_UNKNOWN;
                    return null;
                }
            }
            odbcErrorStatus = ODBC_STATE.ERROR_FAILED_TO_READ;
            return null;
        }

        /// <summary>
        /// Opens its own connection and reads the column named numOfEntries from the first row, so
        /// the query must alias its count with that name. Any exception, including a failed Open,
        /// is logged and gives 0, and a null count also gives 0 because Convert.ToInt32 maps null
        /// to 0.
        /// </summary>
        public uint GetCount(string DSNName, string UID, string password, string query)
        {

            int numOfEntries = 0;
            try
            {

                OdbcConnection OdbcConn = ConnectToODBC(DSNName, UID, password);

                if (OdbcConn != null)
                {
                    OdbcConn.Open();

                    OdbcCommand cmd = new OdbcCommand(query, OdbcConn);

                    if (cmd == null)
                    {
                        return 0;
                    }

                    // Replaces the shared reader, so counting must finish before a derived class
                    // starts its own read loop on that field.
                    odbcDataReader = cmd.ExecuteReader();
                    if (odbcDataReader.HasRows)
                    {
                        if (odbcDataReader.Read())
                        {
                            numOfEntries = Convert.ToInt32(GetValueFromTable("numOfEntries"));
                            Logger.LoggerInstance.LogMessage(string.Format("starting transaction numentries ={0}", numOfEntries), Logger.MsgType.INFO);
                        }
                    }

                    odbcDataReader.Close();
                    OdbcConn.Close();
                }
            }
            catch (Exception e)
            {
                Logger.LoggerInstance.LogMessage(string.Format("$$$$ Exception {0}", e.Message), Logger.MsgType.ERROR);
            }

            return (uint)numOfEntries;
        }

        /// <summary>
        /// Opens its own connection and returns true when the query yields at least one row. It
        /// checks HasRows first and then tries one Read in case the driver reports HasRows as
        /// false. Errors are logged and give false, and the shared odbcDataReader is replaced here
        /// just as in GetCount.
        /// </summary>
        public bool hasRows(string DSNName, string UID, string password, string query)
        {
            bool hasRows = false;

            try
            {
                Logger.LoggerInstance.LogMessage(string.Format("table DSNName {0}, UID{1}", DSNName, UID), Logger.MsgType.INFO);

                OdbcConnection OdbcConn = ConnectToODBC(DSNName, UID, password);

                if (OdbcConn != null)
                {
                    OdbcConn.Open();

                    OdbcCommand cmd = new OdbcCommand(query, OdbcConn);

                    if (cmd != null)
                    {
                        odbcDataReader = cmd.ExecuteReader();

                        if (odbcDataReader.HasRows)
                        {
                            Logger.LoggerInstance.LogMessage(string.Format("table contains row..."), Logger.MsgType.INFO);
                            hasRows = true;
                        }
                        else
                        {
                            if (odbcDataReader.Read())
                            {
                                Logger.LoggerInstance.LogMessage(string.Format("table contains row..."), Logger.MsgType.INFO);
                                hasRows = true;
                            }

                            Logger.LoggerInstance.LogMessage(string.Format("table does not contains row..."), Logger.MsgType.INFO);
                        }

                        odbcDataReader.Close();
                        OdbcConn.Close();
                    }
                    else
                    {
                        Logger.LoggerInstance.LogMessage(string.Format("failed to open db table"), Logger.MsgType.INFO);
                    }
                }
                else
                {
                    Logger.LoggerInstance.LogMessage(string.Format("failed to open db"), Logger.MsgType.INFO);
                }
            }
            catch (Exception e)
            {
                Logger.LoggerInstance.LogMessage(string.Format("$$$$ Exception {0}", e.Message), Logger.MsgType.ERROR);
            }

            return hasRows;

        }
    }
}
