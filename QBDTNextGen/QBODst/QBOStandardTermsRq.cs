/*
 * Sends every term in a terms table to the company file as standard terms, in one request queue.
 * Each request is kept in a static dictionary keyed by TermID. GetTerm reads that dictionary later
 * to turn a TermID into the term's name, so ProcessStandardTerm must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using QBO.schema;
using QBDTNextGen.QBDTRequestCreator;
using QBDTNextGen.schema;

namespace QBDTNextGen.QBODst
{
    class QBOStandardTermsRq
    {
        /// <summary>
        /// Static and incremented before use, so the first term gets ID 1 and IDs keep rising
        /// across instances.
        /// </summary>
        private static uint reqID = 0;
        private static Dictionary<int, StandardTermsAddRq> termDict = new Dictionary<int,StandardTermsAddRq>();
        private List<StandardTermsAddRq> stTermsAddList;
        private string maxversion = "";

        public QBOStandardTermsRq(string version)
        {
            maxversion = version;
            this.stTermsAddList = new List<StandardTermsAddRq>();
        }

        private void CreateStandardTermsAddRq(TermsTable tTable)
        {
            StandardTermsAddRq sTermsAddRq;

            foreach (Terms term1 in tTable.termlist)
            {
                reqID++;
                sTermsAddRq = new StandardTermsAddRq();
                sTermsAddRq.reqId = reqID;

                sTermsAddRq.stAdd = new StandardTermsAdd();
                sTermsAddRq.stAdd.name = term1.FullName;
                sTermsAddRq.stAdd.isActive = true;
                // Due and discount days are sent as decimal strings.
                sTermsAddRq.stAdd.stdDueDays = term1.DaysFromDate.ToString();
                sTermsAddRq.stAdd.stdDiscountDays = term1.DiscountDays.ToString();

                // Dictionary.Add throws on a repeated TermID, including one from an earlier call,
                // since the dictionary is static and never cleared. That stops the loop before
                // anything is sent.
                termDict.Add(term1.TermID, sTermsAddRq);
                stTermsAddList.Add(sTermsAddRq);
            }
        }

        public void ProcessStandardTerm(TermsTable tTable)
        {
            this.CreateStandardTermsAddRq(tTable);

            // reqID counts terms built by all calls so far, not just this table.
            ConversionMgr.SendStatus("Terms to QB Company File", reqID, tTable.termlist.Count);
            ConversionMgr.UpdateProgressBar(tTable.termlist.Count, reqID);

            if (stTermsAddList != null && stTermsAddList.Count > 0)
            {
                SdkRequestCreator srcreator = new SdkRequestCreator(maxversion);
                srcreator.AddDataToRequestQueue(stTermsAddList);
                ConversionMgr.qbReqProcessor.ProcessRequest(srcreator, "StandardTermsAddRs");

                stTermsAddList.Clear();
                stTermsAddList = null;
            }
        }

        public static string GetTerm(int termId)
        {
            StandardTermsAddRq standTermsAdd = null;
            
            try  
            {
                termDict.TryGetValue(termId, out standTermsAdd);          
            }
            catch (Exception)
            {
                standTermsAdd = null;    
            }
            // Returns null for a TermID that was never stored.
            if (standTermsAdd != null)
            {
                return standTermsAdd.stAdd.name;
            }
            else
            {
                return null;
            }
        }
    }
}
