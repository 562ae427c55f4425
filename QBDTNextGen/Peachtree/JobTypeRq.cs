/*
 * Turns each Job into a job-type add request on PeachtreeConversion.sdkRq. It keeps a static list
 * of what was added (name, active flag, customer ID), so GetJobTypeName can find the job type
 * linked to a customer. The static reqID counts requests and also serves as the progress position
 * reported by ProcessJopType.
 */
using System;
using System.Collections.Generic;

using PeachTreeNextGen;
using QBDTNextGen.schema;
using QBDTNextGen.QBDTRequestCreator;

namespace QBDTNextGen.Peachtree
{
    internal class JobTypeRq
    {
        static uint reqID = 0;
        String maxversion = "";

         /// <summary>
         /// Entries hold the full ID name and the source active flag, even when the queued
         /// request's name was cut or always marked active.
         /// </summary>
         public static List<JobTypeAdd> jobTypeList = new List<JobTypeAdd>();
        //parametrised  contructor
        public JobTypeRq(String maxver)
        {
            maxversion = maxver;
        }

        /// <summary>
        /// Returns the first entry whose non-empty customer ID matches exactly (ordinal,
        /// case-sensitive), or null when none does.
        /// </summary>
        public static string GetJobTypeName(string custId)
        {
            string  retVal = null;
            foreach(JobTypeAdd jTypeAdd in jobTypeList)
            {
                if (!QBDTUtility.isStrNullOrEmpty(jTypeAdd.custId) && String.Compare(jTypeAdd.custId, custId) == 0)
                {
                    retVal = jTypeAdd.name;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Exposes the shared counter, which equals the number of job-type requests created so far.
        /// </summary>
        public uint GetReqId
        {
            get
            {
                return reqID;
            }
        }

        private bool CreateJobTypeAddRq(Job j)
        {
            bool retVal = false;
            // A job with an empty ID name creates nothing and returns false.
            if (!QBDTUtility.isStrNullOrEmpty(j.id.IDName))
            {
                JobTypeAdd jobType = new JobTypeAdd();
                JobTypeAddRq jTypeAddRq = new JobTypeAddRq();
                jTypeAddRq.reqId = reqID;
                reqID++;
                jTypeAddRq.jTypeAdd = new JobTypeAdd();
                // Sets both the list entry's name and the request's name from the same full ID.
                jobType.name = jTypeAddRq.jTypeAdd.name = j.id.IDName;
                jTypeAddRq.jTypeAdd.isActive = true;
                //truncating the length
                if (jTypeAddRq.jTypeAdd.name.Length > 41)
                {
                    jTypeAddRq.jTypeAdd.name = jTypeAddRq.jTypeAdd.name.Substring(0, 41);
                }
                PeachtreeConversion.sdkRq.AddDataToRequestQueue<JobTypeAddRq>(jTypeAddRq);
                jobType.isActive = !j.isInactive;
                if (j.customerId != null)
                {
                    // Without a customer, custId stays unset, so GetJobTypeName never returns this
                    // entry.
                    jobType.custId = j.customerId.Id;
                }
                jobTypeList.Add(jobType);
                retVal = true;
            }
                    
            return retVal;
        }


        public void ProcessJopType(Job job)
        {
            CreateJobTypeAddRq(job);
            // Progress is reported even when the job was skipped, using reqID as the position.
            PeachtreeConversion.SendStatus("JobsType", reqID, job.totalCount);
            PeachtreeConversion.UpdateProgressBar(job.totalCount, reqID);
        }
    }
}
