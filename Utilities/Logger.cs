using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using System.Security.AccessControl;

namespace Utilities
{
    /// <summary>
    /// Providing utility logging functions
    /// </summary>
    /// <example>
    /// Logger.LoggerInstance.LogMessage(string, msgtype);
    /// Logger.LoggerInstance.MoveLogFile(new LogFilePath);
    /// </example>
    public class Logger
    {
        /// <summary>
        /// Defines Message Types
        /// </summary>
        public enum MsgType : int
        {
            ERROR = 0,
            WARNING,
            STATUS,
            DEBUG,
            REQUEST,
            RESPONSE,
            ERROR_CRITICALL,
            REQUEST_FAILED,
            INFO,
            // Names used by the other parts for the same types
            Error = ERROR, ErrorMessage = ERROR, MSG_TYPE_ERROR = ERROR, Exception = ERROR, EXCEPTION = ERROR, MajorError = ERROR, STDERR = ERROR,
            Fatal = ERROR_CRITICALL, Critical = ERROR_CRITICALL,
            WRN = WARNING, MSG_TYPE_WARNING = WARNING,
            debug = DEBUG, DebugMsg = DEBUG,
            Information = INFO, INFORMATION = INFO, info = INFO, Info = INFO, InfoMessage = INFO, MSG_TYPE_INFO = INFO, MSG_TYPE_INFO_HEADER = INFO, MSG = INFO,
            Normal = INFO, Milestone = INFO, ConnectionManagerlogs = INFO, FileOnly = INFO, CONVERSION_TO_GP = INFO,
        }
        
        private string m_LogFilePath = "";
        private StreamWriter m_LogFile;
        private StreamWriter m_ErrorLogFile;
        private static Logger logger;
        private static int m_LogCount;
        private string m_LogFileName;

        /// <summary>
        /// Stays 1 unless the registry holds a LogLevel value from 1 to 5.
        /// </summary>
        private int logLevel = 1;

        /// <summary>
        /// Property LogLevel
        /// </summary>
        public int LogLevel
        {
            get
            {
                return logLevel;
            }
        }

        /// <summary>
        /// Property LogFilePath
        /// </summary>
        public string LogFilePath
        {
            get
            {
                return m_LogFilePath;
            }
        }

        /// <summary>
        /// Sets the working directory
        /// </summary>
        /// <param name="path">path</param>
        public void SetWorkingDirectory(string path)
        {
            DateTime time = System.DateTime.Now;
            // At 14:07:09.042 on 5 March this gives "<path>\Logs\ConversionTool 5_3    14_7_9_42".
            // Fields are not zero-padded, and four spaces separate the date from the time.
            // OpenLogFile adds ".log".
            m_LogFileName = path + "\\Logs\\ConversionTool " + time.Day + "_" + time.Month + "    " + time.Hour + "_" + time.Minute + "_" + time.Second + "_" + time.Millisecond;
            OpenLogFile(m_LogFileName);
        }


        /// <summary>
        /// Passing log level and sets default working directory
        /// </summary>
        private Logger()
        {
            SetLogLevel();
            DateTime time = System.DateTime.Now;
            // Only the name is prepared here. No file is opened until SetWorkingDirectory, so
            // LogMessage needs that call first or m_LogFile is null.
            m_LogFileName = System.IO.Directory.GetCurrentDirectory() + "\\Logs\\ConversionTool " + time.Day + "_" + time.Month + "    " + time.Hour + "_" + time.Minute + "_" + time.Second + "_" + time.Millisecond;
        }

        /// <summary>
        /// Reading Log level from registry to show the message levels 
        /// </summary>
        private void SetLogLevel()
        {
            try
            {
                RegistryKey localMachine = Registry.LocalMachine;
                // Asks for full control of the key, so a process lacking that right gets an
                // exception here and keeps level 1.
                localMachine = localMachine.OpenSubKey("Software\\Intuit\\FenriVex\\QBConversionTool\\", RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl);
                if (localMachine != null)
                {
                    try
                    {
                        if (localMachine.GetValue("LogLevel") != null)
                        {
                            // A non-numeric value throws here and is swallowed below, leaving the
                            // level unchanged.
                            int tmpLogLevel = System.Convert.ToInt32(localMachine.GetValue("LogLevel"));
                            if (tmpLogLevel > 0 && tmpLogLevel < 6)
                            {
                                logLevel = tmpLogLevel;
                            }
                        }
                    }
                    catch (Exception exptObj)
                    {
                        // do nothing
                    }
                }
            }
            catch (Exception exptObj)
            {
                //do nothing
            }
        }

        private object thisLock = new Object();

        /// <summary>
        /// Makes Sures the Log file get closed on closing of application
        /// </summary>
        private void CloseLogFile()
        {
            // Both writers are flushed, closed and set to null. The error log reopens lazily on
            // its next entry, under the then current path.
            if (m_LogFile != null)
            {
                m_LogFile.Flush();
                m_LogFile.Close();
                m_LogFile = null;
            }
            if (m_ErrorLogFile != null)
            {
                m_ErrorLogFile.Flush();
                m_ErrorLogFile.Close();
                m_ErrorLogFile = null;
            }
        }

        /// <summary>
        /// Opens the Log file to write logs.
        /// </summary>
        /// <param name="filePath"></param>
        private void OpenLogFile(string filePath)
        {
            // Only a null or empty path throws. Any other failure is swallowed, leaving m_LogFile
            // null and LogFilePath at its previous value.
            if (filePath == null || filePath.Length == 0)
                throw new Exception("Log File Path is null or empty");

            if (m_LogFile != null)
            {
                CloseLogFile();
            }

            try
            {
                if (!Directory.Exists(Path.GetDirectoryName(filePath)))
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));

                // Appends, so reopening an existing name continues that file.
                m_LogFile = new StreamWriter(filePath + ".log", true);
                m_LogFilePath = filePath;
            }
            catch (Exception exptObj)
            {
                m_LogFile = null;
            }
        }
        /// <summary>
        /// Method to move the log file to new path. 
        /// While restting the path of log file: All preconfigured files will be deleted.
        /// </summary>
        /// <param name="newFilePath"></param>
        public void MoveLogFile(string newFilePath)
        {
            // Nothing is moved while no log is open.
            if (m_LogFile == null)
                return;

            CloseLogFile();

            // An existing target is deleted first because File.Move does not overwrite.
            if (File.Exists(newFilePath + ".log"))
                File.Delete(newFilePath + ".log");

            if (!Directory.Exists(Path.GetDirectoryName(newFilePath)))
                Directory.CreateDirectory(Path.GetDirectoryName(newFilePath));

            // Only the main .log file moves. An existing _Error.log stays beside the old path, and
            // the next error entry starts another one beside the new path.
            File.Move(m_LogFilePath + ".log", newFilePath + ".log");

            if (File.Exists(m_LogFilePath + ".log"))
            {
                File.Delete(m_LogFilePath);
                m_LogFilePath = "";
            }
            OpenLogFile(newFilePath);
        }

        /// <summary>
        /// Method to Log any message. Logs message of type debug.
        /// </summary>
        /// <param name="msg"></param>
        public void LogMessage(string msg)
        {
            // In the two-argument overload, frame 1 is then this method, so such entries name
            // LogMessage as their source.
            this.LogMessage(msg, MsgType.DEBUG);
        }


        /// <summary>
        /// Method to Log any message and provided message type.
        /// </summary>
        /// <param name="messsag">message to be logged</param>
        /// <param name="type"> message takes a definded value ERROR, ERROR CRITICAL, WARNING ,INFO, REQUEST, RESPONSE, REQUEST FAILED, DEBUG, STATUS</param>
        public void LogMessage(String messsag, MsgType type)
        {
            lock (thisLock)
            {
                // The size check runs under the same lock, so no other thread writes while the
                // file is being swapped.
                CheckFileSize();

                //------------------------
                //--avoid any type of new lines in the log message itself!!
                string msgMod = messsag.Replace("\n", "").Replace("\r", "");
                //--avoid new lines at the end
                msgMod.TrimEnd(Environment.NewLine.ToCharArray());
                //--get the method name and line number
                System.Diagnostics.StackFrame sf = new StackFrame(1, true);
                //------------------------

                if (type == MsgType.INFO)
                {
                    // INFO entries use " - " separators and carry no caller details. Every other
                    // type adds file, method and line, which come out empty and 0 without debug
                    // symbols.
                    m_LogFile.WriteLine(type.ToString() + " - " + System.DateTime.Now.ToString() + " - " + msgMod);

                    //--flush the stream
                    m_LogFile.Flush();
                }
                else
                {
                    //-- log errors in another file regardless the Log level

                    if (type == MsgType.REQUEST_FAILED || type == MsgType.ERROR_CRITICALL)
                    {
                        // Only REQUEST_FAILED and ERROR_CRITICALL, with their aliases, reach this
                        // file. It is created on first use as <path>_Error.log. ERROR entries go
                        // to the main log only.
                        if (m_ErrorLogFile == null)
                            m_ErrorLogFile = new StreamWriter(m_LogFilePath + "_Error.log", true);

                        //error to the error log also
                        m_ErrorLogFile.WriteLine(type.ToString() + "-" + System.DateTime.Now.ToString() + "-" + sf.GetFileName() + "-" + sf.GetMethod() + "(" + sf.GetFileLineNumber() + ")-" + msgMod);
                        //--flush the stream
                        m_ErrorLogFile.Flush();
                    }

                    //--normal log
                    m_LogFile.WriteLine(type.ToString() + "-" + System.DateTime.Now.ToString() + "-" + sf.GetFileName() + "-" + sf.GetMethod() + "(" + sf.GetFileLineNumber() + ")-" + msgMod);
                    //--flush the stream
                    m_LogFile.Flush();
                }
            }
        }

        /// <summary>
        /// Creats instance of the class
        /// </summary>
        public static Logger LoggerInstance
        {
            get
            {
                // Created on first access. Construction reads the registry but opens no file.
                if (logger == null)
                {
                    logger = new Logger();
                }
                return logger;
            }
        }

        /// <summary>
        /// Clear the Log directory if exist
        /// </summary>
        /// <param name="tempLogPath">Temporary Log Path</param>
        /// <param name="tempMasterLogFile">Temporary Master Log File</param>
        /// <param name="finalLogPath">Final Log Path</param>
        /// <param name="finalMasterLogFile">Final Master Log File</param>
        public static void ClearOldLog(string tempLogPath, string tempMasterLogFile, string finalLogPath, string finalMasterLogFile)
        {
            try
            {
                // An existing temp folder is left alone, so logs preserved earlier are not
                // overwritten.
                if (!Directory.Exists(tempLogPath))
                {
                    if (Directory.Exists(finalLogPath))
                    {
                        //---temporarly preserve the logs here
                        Directory.CreateDirectory(tempLogPath);
                        // The copy comes before the delete, so if it throws, the catch below keeps
                        // the final logs in place.
                        File.Copy(finalMasterLogFile, tempMasterLogFile);
                        //---delete logs
                        Directory.Delete(finalLogPath, true);
                    }
                }
            }
            catch (Exception exptObj)
            {
            }
        }


        /// <summary>
        /// Counterpart of ClearOldLog: recreates finalLogPath empty, then restores the preserved
        /// master log. Every error is swallowed.
        /// </summary>
        public static void SetupLog(string tempLogPath, string tempMasterLogFile, string finalLogPath, string finalMasterLogFile)
        {
            try
            {
                if (Directory.Exists(finalLogPath))
                {
                    Directory.Delete(finalLogPath, true);
                }
                Directory.CreateDirectory(finalLogPath);
                if (File.Exists(tempMasterLogFile))
                {
                    File.Copy(tempMasterLogFile, finalMasterLogFile);
                    // The temp folder is removed only after a successful copy. A missing temp
                    // master leaves the folder in place.
                    Directory.Delete(tempLogPath, true);
                }
            }
            catch (Exception exptObj)
            {
            }
        }

        /// <summary>
        /// Rolls over to m_LogFileName + "_V1", "_V2" and so on. The base is m_LogFileName, not
        /// LogFilePath, so after MoveLogFile the next part is named from the earlier base. A
        /// missing file throws on Length and is ignored.
        /// </summary>
        private void CheckFileSize()
        {
            try
            {
                FileInfo finfo = new FileInfo(m_LogFilePath + ".log");
                if (finfo != null)
                {
                    // Integer KiB, so the rollover starts once the file reaches 20,001 × 1024 =
                    // 20,481,024 bytes.
                    if ((finfo.Length / 1024) > 20 * 1000)
                    {
                        CloseLogFile();
                        m_LogCount++;
                        OpenLogFile(m_LogFileName + "_V" + m_LogCount.ToString());
                    }
                }
            }
            catch (Exception exptObj)
            {
            }
        }        
    }
}
