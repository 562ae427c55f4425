/*
 * Keeps a log of received payments in a binary file named rplog.db in the working directory, so a
 * payment can later be found from the postOrder of one of the transactions it was applied to.
 * SavePaymentInfo appends one record per call, and GetReceiptDetails reads the file from the
 * start, record by record, through ReadPaymentInfo. The two must write and read fields in exactly
 * the same order. DeleteRpFileName empties the log by removing the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Utilities;

namespace QBDTNextGen.Peachtree
{
    [Serializable]
    class PaymentInfo
    {
        public PaymentInfo(string pTxnId, string eseq,string arAccount, decimal totalAmount, decimal unUsedPayment, List<AppliedToTxnRetPayment> pAppList)
        {
            rPaymentTxnId = pTxnId;
            editsequence = eseq;
            ARAccount = arAccount;
            rTotalAmount = totalAmount;
            appList = pAppList;
            UnusedPayment = unUsedPayment;
        }
        [Serializable]
        public class AppliedToTxnRetPayment
        {
            public AppliedToTxnRetPayment(long po, string inTxnId, decimal amount)
            {
                invoiceTxnId = inTxnId;
                postOrder = po;
                paidAmount = amount;

            }
            public string invoiceTxnId;
            public long postOrder;
            public decimal paidAmount;
        }
        public string rPaymentTxnId;
        public string editsequence;
        public decimal rTotalAmount;
        public decimal UnusedPayment;
        public string ARAccount; 
        public List<AppliedToTxnRetPayment> appList;
    }
    class ReceivePaymentHelper
    {
        public ReceivePaymentHelper()
        {
            // The path is fixed from the current directory at construction, so a later change of
            // working directory does not move the log.
            m_RpFileName = Directory.GetCurrentDirectory() + "\\rplog.db";            
        }
         
        public void DeleteRpFileName()
        {
            try
            {
                if (File.Exists(m_RpFileName))
                {
                    File.Delete(m_RpFileName);
                }
            }
            catch (Exception ex)
            {
                Logger.LoggerInstance.LogMessage(string.Format("Exception occurs message: {0} \n stack trace : {1}", ex.Message, ex.StackTrace), Logger.MsgType.ERROR);
            }
           
        }

        public void SavePaymentInfo(PaymentInfo pinfo)
        {
            // Write errors are swallowed without logging, and a failure part-way can leave a
            // partial record at the end of the file.
            try
            {
                // Record layout: txn id, edit sequence and AR account each as a presence flag
                // plus, when set, a length-prefixed string; total and unused amounts as 16-byte
                // decimals; an Int32 count, -1 for a null list; then per entry a presence flag
                // followed by Int64 postOrder, invoice id and paid amount.
                using (FileStream fs = new FileStream(m_RpFileName, FileMode.Append))
                {
                    BinaryWriter writer = new BinaryWriter(fs);
                    WriteString(writer, pinfo.rPaymentTxnId);
                    WriteString(writer, pinfo.editsequence);
                    WriteString(writer, pinfo.ARAccount);
                    writer.Write(pinfo.rTotalAmount);
                    writer.Write(pinfo.UnusedPayment);
                    // Example: a list of two entries whose second is null writes count 2, then
                    // true with the first entry's fields, then a single false.
                    writer.Write(pinfo.appList == null ? -1 : pinfo.appList.Count);
                    if (pinfo.appList != null)
                    {
                        foreach (PaymentInfo.AppliedToTxnRetPayment ap in pinfo.appList)
                        {
                            writer.Write(ap != null);
                            if (ap != null)
                            {
                                writer.Write(ap.postOrder);
                                WriteString(writer, ap.invoiceTxnId);
                                writer.Write(ap.paidAmount);
                            }
                        }
                    }
                    writer.Flush();
                    fs.Flush();
                    fs.Close();
                }
            }
            catch(Exception)
            {
            }
           
        }
        public PaymentInfo GetReceiptDetails(long postOrder)
        {
            // Stays null when the file is missing, since opening it throws into the empty catch.
            PaymentInfo pInfo = null;
            try
            {

                using (FileStream fs = new FileStream(m_RpFileName, FileMode.Open))
                {
                    BinaryReader reader = new BinaryReader(fs);
                    // Every record is read with no early exit, so when several records hold the
                    // postOrder the last one wins; a truncated last record throws, and a match
                    // found before it is still returned because pInfo lives outside the try.
                    while (fs.Position < fs.Length)
                    {
                        PaymentInfo pinfo = ReadPaymentInfo(reader);
                        if (pinfo != null && pinfo.appList != null)
                        {
                            foreach (PaymentInfo.AppliedToTxnRetPayment ap in pinfo.appList)
                            {
                                if (ap != null && ap.postOrder == postOrder)
                                    pInfo = pinfo;
                            }
                        }
                    }
                }
            }
            catch(Exception)
            {
            }
            return pInfo;
         }

        /// <summary>
        /// Mirrors SavePaymentInfo field for field; a count of -1 restores a null list and a false
        /// flag restores a null entry.
        /// </summary>
        private static PaymentInfo ReadPaymentInfo(BinaryReader reader)
        {
            string txnId = ReadString(reader);
            string eseq = ReadString(reader);
            string arAccount = ReadString(reader);
            decimal totalAmount = reader.ReadDecimal();
            decimal unUsedPayment = reader.ReadDecimal();
            int count = reader.ReadInt32();
            List<PaymentInfo.AppliedToTxnRetPayment> appList = null;
            if (count >= 0)
            {
                appList = new List<PaymentInfo.AppliedToTxnRetPayment>();
                for (int i = 0; i < count; i++)
                {
                    if (reader.ReadBoolean())
                    {
                        long po = reader.ReadInt64();
                        string inTxnId = ReadString(reader);
                        decimal amount = reader.ReadDecimal();
                        appList.Add(new PaymentInfo.AppliedToTxnRetPayment(po, inTxnId, amount));
                    }
                    else
                    {
                        appList.Add(null);
                    }
                }
            }
            return new PaymentInfo(txnId, eseq, arAccount, totalAmount, unUsedPayment, appList);
        }

        /// <summary>
        /// BinaryWriter.Write rejects a null string, so null is stored as a false flag alone and an
        /// empty string as true plus a zero length.
        /// </summary>
        private static void WriteString(BinaryWriter writer, string value)
        {
            writer.Write(value != null);
            if (value != null)
            {
                writer.Write(value);
            }
        }

        private static string ReadString(BinaryReader reader)
        {
            return reader.ReadBoolean() ? reader.ReadString() : null;
        }

        private string m_RpFileName;
    }
}
