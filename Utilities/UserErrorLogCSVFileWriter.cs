/*
 * Appends failed-transaction and information lines to a single CSV file through a shared instance
 * that is created on first access. SetUserErrorLogFileName must run before any logging, because it
 * fixes the file name and deletes any old file. Until then the name is empty, and each write fails
 * inside a swallowed catch. Every line holds the quoted message, three empty columns, and then the
 * detail text.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Utilities
{
    public class UserErrorLogCSVFileWriter
    {
        private static UserErrorLogCSVFileWriter errorLogWriter;
        /// <summary>
        /// The single instance is created the first time this property is read.
        /// </summary>
        public static UserErrorLogCSVFileWriter UserErrorLogWriter
        {
            get
            {
                if (errorLogWriter == null)
                {
                    errorLogWriter = new UserErrorLogCSVFileWriter();
                }
                return errorLogWriter;
            }
        }

        private string m_CSVFileName = "";

        /// <summary>
        /// Writes the name into the shared instance's field rather than this object's. With input
        /// Book, the file becomes Book_Failed_Transactions_Log.csv.
        /// </summary>
        public void SetUserErrorLogFileName(string csvFileName)
        {
            /// log file name format FileName_Failed_Transactions_Log.csv                
            errorLogWriter.m_CSVFileName = csvFileName + "_Failed_Transactions_Log.csv";
            try
            {
                /// file will be deleted once user starts the conversion
                if (File.Exists(errorLogWriter.m_CSVFileName))
                {
                    File.Delete(errorLogWriter.m_CSVFileName);
                }
            }
            catch (Exception ex) { }
        }

        public void LogFaildTransactions(string inputMessage, string sdkErrorMesage)
        {
            if (!String.IsNullOrEmpty(inputMessage))
            {
                // Input A becomes "A", then three empty fields, then the quoted SDK message after
                // a fixed prefix. An empty or null input writes nothing.
                string finalMessage = String.Format("\"{0}\" ,,,  \"FenriVex Erorr: {1}\"", inputMessage, sdkErrorMesage);
                WriteToCSVFile(finalMessage);
            }
        }

        public void LogTransactionInfo(string inputMessage, string userInfoMesage)
        {
            if (!String.IsNullOrEmpty(inputMessage))
            {
                string finalMessage = String.Format("\"{0}\" ,,, \"{1}\"", inputMessage, userInfoMesage);
                WriteToCSVFile(finalMessage);
            }
        }

        private object thisLock = new Object();
        /// <summary>
        /// write reqports
        /// </summary>
        /// <param name="message"></param>
        private void WriteToCSVFile(string message)
        {
            // The lock serialises appends from different threads, and each write opens and closes
            // the file.
            lock (thisLock)
            {
                if (!String.IsNullOrEmpty(message))
                {
                    try
                    {
                        using (StreamWriter writer = new StreamWriter(m_CSVFileName, true))
                        {
                            writer.WriteLine(message);
                            writer.Close();
                        }
                    }
                    catch (Exception e) { }
                }
            }
        }

        /// <summary>
        /// Trying to launch Log file
        /// </summary>
        public static void LunchUserLogFile()
        {
            // The file is opened with its associated program only if it exists and is non-empty,
            // and any failure to start it is ignored.
            if (File.Exists(errorLogWriter.m_CSVFileName))
            {
                FileInfo fInfo = new FileInfo(errorLogWriter.m_CSVFileName);
                if (fInfo != null && fInfo.Length > 0)
                {
                    try { System.Diagnostics.Process.Start(errorLogWriter.m_CSVFileName); } catch (Exception) { } // no program to show it (Mono without a desktop)
                }
            }
        }
    }
}
