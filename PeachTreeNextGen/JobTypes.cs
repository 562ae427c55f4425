/*
 * Exports jobs from the Jobs table. Each row becomes a Job with its ID, an inactive flag and, when
 * PeachtreeDictonary knows the customer record, that customer's ID. Per the PeachtreeDataManager
 * flags, jobs are collected for jobTypes.xml, pushed to a PeachtreeDataQueue, or both.
 * ExtractDataFromODBC counts rows first and only then connects, sets XMLPath and runs
 * JobTypesThread, which reads all rows, closes the connection and writes the file.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using System.Data.Odbc;

namespace PeachTreeNextGen
{
    public class JobTypes : ODBCDataReaderFunc, IExtractData
    {
        OdbcConnection OdbcConn = null;
        private uint numOfEntries = 0;

        //Implements Extract from Base Class.
        public bool ExtractDataFromODBC(string DSNName, string UID, string password, string xmlPath)
        {
            bool rType = false;
            if (this.GetNumberOfEtries(DSNName, UID, password) > 0)
            {
                OdbcConn = this.ConnectToODBC(DSNName, UID, password);
                if (OdbcConn != null)
                {
                    rType = true;
                    this.XMLPath = xmlPath;
                    JobTypesThread();
                }
            }
            else
            {
                // With no jobs after the count retries, one Job with totalCount 0 is pushed when
                // queueing; the method returns false and no file is written.
                if (PeachtreeDataManager._addToQueue)
                {
                    Job dummp = new Job();
                    dummp.totalCount = 0;
                    PeachtreeDataQueue ptJobsQueue = new PeachtreeDataQueue();
                    ptJobsQueue.push(dummp);
                }
            }
            return rType;
        }

        public uint GetNumberOfEtries(string DSNName, string UID, string password)
        {
            int loop = 0;
            numOfEntries = 0;
            // Retries the count up to 20 times while it is 0, so an empty Jobs table costs 20
            // queries.
            do
            {
                numOfEntries = this.GetCount( DSNName,  UID,  password,  " SELECT COUNT(*) AS numOfEntries FROM Jobs");
                loop++;
            } while (numOfEntries == 0 && loop < 20);

            return (uint)numOfEntries;
        }


        public void SaveToFile(string xmlpath)
        {
            return;
        }

        private void JobTypesThread()
        {
            if (OdbcConn != null)
            {
                OdbcConn.Open();
                OdbcCommand odbcCmd = new OdbcCommand("SELECT JobID, JobIsInactive,CustomerRecordNumber FROM Jobs", OdbcConn);
                if (odbcCmd == null)
                    return;
                // Jobs are gathered in listJob and attached to jobs.jobList only just before
                // serializing.
                odbcDataReader = odbcCmd.ExecuteReader(); Jobs jobs = new Jobs(); List<Job> listJob = new List<Job>();
                try
                {
                    // If reading fails outside a single row, the outer handler logs it, and the
                    // method still goes on to close the connection and write the file.
                    while (odbcDataReader.Read())
                    {
                        // Setting CancelReadOp stops reading; jobs read up to that point are still
                        // written.
                        if (PeachtreeDictonary.CancelReadOp) break;
                        try
                        {
                            Job jobInfo = new Job();
                            jobInfo.id = new ID();
                            jobInfo.id.IDName = (string)GetValueFromTable("JobID");

                            string data = (string)GetValueFromTable("JobIsInactive");
                            // Only the exact text "0" counts as active; any other value, including
                            // null, marks the job inactive.
                            jobInfo.isInactive = (data == "0") ? false : true;

                            int rec_no = 0;
                            // TryParse leaves rec_no at 0 when the value is not numeric. When
                            // GetCustomerInfo returns null, customerId stays null and the
                            // Customer_ID element is omitted.
                            Int32.TryParse(GetValueFromTable("CustomerRecordNumber").ToString(), out rec_no);
                            GeneralStruct info = PeachtreeDictonary.GetCustomerInfo(rec_no);
                            if (info != null)
                            {
                                jobInfo.customerId = new CustomerId();
                                jobInfo.customerId.Id = info.Id;
                            }
                            // Each job's totalCount is the Jobs row count from GetNumberOfEtries.
                            jobInfo.totalCount = this.numOfEntries;
                            if (PeachtreeDataManager._writeToFile)
                                listJob.Add(jobInfo);
                            if (PeachtreeDataManager._addToQueue)
                            {
                                PeachtreeDataQueue ptCustomerQueue = new PeachtreeDataQueue();
                                ptCustomerQueue.push(jobInfo);
                            }
                        }
                        catch (System.Exception exc)
                        {
                            Utilities.Logger.LoggerInstance.LogMessage(string.Format("*ErrorPeachtree data base read, Exceptions occurs while reading Jobs table fields {0}", exc.Message), Utilities.Logger.MsgType.Error);
                        }

                    }
                    odbcDataReader.Close();
                }
                catch (System.Exception e)
                {
                    Utilities.Logger.LoggerInstance.LogMessage(string.Format("*ErrorPeachtree data base read, Exceptions occurs while reading Jobs table {0}", e.Message), Utilities.Logger.MsgType.Error);
                }
                OdbcConn.Close();

                // jobTypes.xml is written whenever _writeToFile is set, even when no jobs were
                // read, which yields a PAW_Jobs root with no PAW_Job elements. XmlWriter.Create
                // without settings writes the file unindented.
                if (PeachtreeDataManager._writeToFile)
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(Jobs));
                    XmlWriter textWriter = XmlWriter.Create(this.XMLPath + @"\jobTypes.xml");
                    jobs.jobList = listJob;
                    serializer.Serialize(textWriter, jobs);
                    textWriter.Close();
                }
            }
        }
    }
}
