/*
 * Reads a qbXML response string and takes the child elements of its first QBXMLMsgsRs element one
 * by one. ParseResponse sends each element with a zero status code to a QBResponseDictionary
 * method chosen by the element name. Most of those calls are keyed by the element's requestID.
 * Elements with any other status go to the user error CSV log and the general logger.
 * ParseAddResponseTxn turns receive-payment and bill-payment-check responses into PaymentResponse
 * objects and returns them in document order. Out-of-balance failures become marker objects that
 * carry only the failed request ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Globalization;
using QBDTNextGen.QBDTRequestCreator;

namespace QBDTNextGen
{
    /// <summary>
    /// Result of one payment response element: either a parsed success, or a failure marker where
    /// only faildRequestId and the empty applied list are set.
    /// </summary>
    public class PaymentResponse
    {
        /// <summary>
        /// Match the TxnType text found in applied bill and invoice lines.
        /// </summary>
        public const string TxnType_Bill = "Bill";
        public const string TxnType_Invoice = "Invoice";

        /// <summary>
        /// Copied from the TxnID and EditSequence elements of the ReceivePaymentRet or
        /// BillPaymentCheckRet node.
        /// </summary>
        public string paymentTxnId;
        public string editSequence;
        /// <summary>
        /// FullName under ARAccountRef for receive payments or under APAccountRef for bill payment
        /// checks; stays null when that element is missing.
        /// </summary>
        public string arapAccount;
        /// <summary>
        /// Set only for receive payment responses whose UnusedPayment text parses as a number;
        /// otherwise it stays 0.
        /// </summary>
        public decimal UnusedPayment;
        public List<AppliedToTxnRet> m_AppliedToTxnRet;
        /// <summary>
        /// Stays 0 for successful responses; only the out-of-balance branch sets it.
        /// </summary>
        public int faildRequestId;
        /// <summary>
        /// Parsed from Amount for bill payment checks and from TotalAmount for receive payments; it
        /// is 0 when the text is not a number.
        /// </summary>
        public decimal totalPaidAmount;

        public PaymentResponse()
        {
            //initialize to default
            UnusedPayment = 0.0m;
            // Created here so callers can iterate without a null check; failure markers keep it
            // empty.
            m_AppliedToTxnRet = new List<AppliedToTxnRet>();
        }
    }

    /// <summary>
    /// One applied-to transaction line from a payment response; RefNumber can stay null when the
    /// response has no reference number.
    /// </summary>
    public class AppliedToTxnRet
    {
        public string TxnID;
        public string TxnType;
        public string RefNumber;
        /// <summary>
        /// Both decimals stay 0 when their text does not parse.
        /// </summary>
        public decimal amount;
        public decimal BalRem;
    }

    public class ResponseParser
    {
        #region Private Methods

        /// <summary>
        /// Handles AccountQueryRs. Each AccountRet child is saved under a key equal to its position
        /// among all children, so the children AccountRet, X, AccountRet get keys "0" and "2". If a
        /// save throws, the counter is not advanced, so the next child reuses that index.
        /// </summary>
        private static void EnumaratesChildsQuery(XmlNode xmlNode)
        {
            Int32 iCount = 0;
            try
            {
                IEnumerator myEnumerator = xmlNode.GetEnumerator();
                while (myEnumerator.MoveNext())
                {
                    try
                    {
                        XmlNode childNode = (XmlNode)myEnumerator.Current;
                        if (childNode.Name == "AccountRet")
                        {
                            QBResponseDictionary.ExtractAndSaveListResponseData(childNode, iCount.ToString());
                        }
                        // The counter advances for non-AccountRet children too, which keeps keys
                        // positional.
                        iCount++;
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
        #endregion Private Methods 

        /// <summary>
        /// Parser to parse Response 
        /// </summary>
        public static void ParseResponse(SdkRequestCreator pSdkRequest, string response)
        {
            //Parse out put XML to identify different method and save into dictionary
            XmlNodeList xmlNode = null;
            XmlDocument xmldoc = new XmlDocument();
            // LoadXml throws on malformed input, and no try surrounds it here, so the exception
            // reaches the caller.
            xmldoc.LoadXml(response);
            //Fetch from XML node QBXMLMsgsRs
            XmlNodeList xmlMsgsRs = xmldoc.GetElementsByTagName("QBXMLMsgsRs");

            int iRespCount = xmlMsgsRs.Count;
            
            // Only the first QBXMLMsgsRs is processed; if there is none, the next line throws to
            // the caller.
            XmlNode oQBXMLMsgsRsNode = xmlMsgsRs.Item(0);
            xmlNode = oQBXMLMsgsRsNode.ChildNodes;
            foreach (XmlNode node in xmlNode)
            {
                try
                {
                    // Non-element children have no Attributes, and a missing statusCode makes
                    // GetNamedItem return null; either case throws and the outer catch skips that
                    // node.
                    string statusCode = node.Attributes.GetNamedItem("statusCode").Value;
                    if (string.IsNullOrEmpty(statusCode)) continue;

                    Int32 iStatusCode = 0;
                    // A status code that is not numeric leaves iStatusCode at 0, so it takes the
                    // success branch.
                    Int32.TryParse(statusCode, out iStatusCode);

                    if (iStatusCode == 0)
                    {
                        // Success elements whose names match no branch are skipped without
                        // logging.
                        if (node.Name == "AccountAddRs" || node.Name == "EmployeeAddRs" || node.Name == "CustomerAddRs" || node.Name == "VendorAddRs")
                        {
                            //we required request id every error message for user log
                            QBResponseDictionary.ExtractAndSaveListResponseData(node.FirstChild, node.Attributes.GetNamedItem("requestID").Value);
                        }
                        else if (node.Name == "InvoiceAddRs" || node.Name == "InvoiceQueryRs" || node.Name == "BillAddRs" || node.Name == "CreditMemoAddRs" || node.Name == "VendorCreditAddRs")
                        {
                            //we required request id every error message for user log
                            QBResponseDictionary.ExtractAndSaveInvBillResponseData(node.FirstChild, node.Attributes.GetNamedItem("requestID").Value);
                        }
                        else if (node.Name == "CheckAddRs" || node.Name == "DepositAddRs")
                        {
                            // Checks and deposits share one extraction method.
                            QBResponseDictionary.GetCheckResponseData(node.FirstChild, node.Attributes.GetNamedItem("requestID").Value);
                        }
                        else if (node.Name == "AccountQueryRs")
                        {
                            // Account query results are keyed by child position, not by requestID.
                            EnumaratesChildsQuery(node);
                        }
                        else if (node.Name == "JournalEntryAddRs")
                        {
                            QBResponseDictionary.PrarseJournalEntry(node.FirstChild, node.Attributes.GetNamedItem("requestID").Value);
                        }
                    }
                    else 
                    {
                        // An unparseable requestID gives 0. A missing requestID or statusMessage
                        // attribute throws, so the CSV entry is skipped, but the raw XML is still
                        // logged below.
                        uint requestID = 0;
                        try
                        {
                            uint.TryParse(node.Attributes.GetNamedItem("requestID").Value, out requestID);
                            string statusMessage = node.Attributes.GetNamedItem("statusMessage").Value;
                            QBDTConversionToolLib.ErrorlogHelperClass oErrorHandler = new QBDTConversionToolLib.ErrorlogHelperClass();
                            // The element name is mapped to a response type, and the error info is
                            // built from the original request and the request ID before the status
                            // message is written.
                            Utilities.UserErrorLogCSVFileWriter.UserErrorLogWriter.LogFaildTransactions(oErrorHandler.GetErrorTransactionInfo(pSdkRequest, new QBResponseType().GetResponseType(node.Name), requestID), statusMessage);
                        }
                        catch (System.Exception )
                        {
                        }

                        // Runs whether or not the CSV write succeeded.
                        Utilities.Logger.LoggerInstance.LogMessage(node.OuterXml, Utilities.Logger.MsgType.Error);
                    }
                }
                catch(System.Exception )
                { }

            }
        }

        #region Payment Response 
        /// <summary>
        /// Returns null for null or empty input. Otherwise it returns a list, which may be empty,
        /// with one entry per parsed success or out-of-balance failure.
        /// </summary>
        public static List<PaymentResponse> ParseAddResponseTxn(string xml, SdkRequestCreator pSdkRequest)
        {
            List<PaymentResponse> txnIdList = new List<PaymentResponse>();
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }

            try
            {
                XmlNodeList xmlNode = null;
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.LoadXml(xml);
                //Fetch from XML node QBXMLMsgsRs
                XmlNodeList xmlMsgsRs = xmldoc.GetElementsByTagName("QBXMLMsgsRs");
                int iRespCount = xmlMsgsRs.Count;
                XmlNode oQBXMLMsgsRsNode = xmlMsgsRs.Item(0);
                xmlNode = oQBXMLMsgsRsNode.ChildNodes;

                foreach (XmlNode node in xmlNode)
                {
                    // Unlike ParseResponse, success is decided by the statusMessage text "Status
                    // OK", compared without case, not by statusCode.
                    if (!string.Equals(node.Attributes.GetNamedItem("statusMessage").Value, "Status OK", StringComparison.OrdinalIgnoreCase))
                    {
                        //+ 3170 Transaction is out of balance //3170
                        if (node.Attributes.GetNamedItem("statusMessage").Value.IndexOf("Transaction not in balance") >= 0)
                        {
                            // The out-of-balance failure becomes a marker so the caller can
                            // identify the failed request.
                            string requestId = node.Attributes.GetNamedItem("requestID").Value;
                            int iRequestId = 0;
                            // A requestID that is not an integer adds no marker and logs nothing.
                            if (requestId != null && int.TryParse(requestId, out iRequestId))
                            {
                                PaymentResponse txnId = new PaymentResponse();
                                txnId.faildRequestId = iRequestId;
                                txnIdList.Add(txnId);
                            }
                        }
                        else
                        {
                            try
                            {
                                // Other failures are logged the same way as in ParseResponse.
                                uint requestID = 0;
                                uint.TryParse(node.Attributes.GetNamedItem("requestID").Value, out requestID);
                                string statusMessage = node.Attributes.GetNamedItem("statusMessage").Value;
                                QBDTConversionToolLib.ErrorlogHelperClass oErrorHandler = new QBDTConversionToolLib.ErrorlogHelperClass();

                                Utilities.UserErrorLogCSVFileWriter.UserErrorLogWriter.LogFaildTransactions(oErrorHandler.GetErrorTransactionInfo(pSdkRequest, new QBResponseType().GetResponseType(node.Name), requestID), statusMessage);
                            }
                            catch (System.Exception)
                            { 
                            }
                            Utilities.Logger.LoggerInstance.LogMessage(node.OuterXml, Utilities.Logger.MsgType.Error);
                        }
                    }
                    else
                    {
                        try
                        {
                            PaymentResponse txnId = new PaymentResponse();
                            XmlNode xmlRespNode = null;
                            // Only these three element names select a Ret node. Any other OK
                            // element leaves xmlRespNode null, so the SelectNodes call below
                            // throws, the catch logs it, and nothing is added.
                            if (node.Name == "ReceivePaymentAddRs" || node.Name == "ReceivePaymentModRs")
                            {
                                xmlRespNode = node.SelectSingleNode("ReceivePaymentRet");
                            }
                            else if(node.Name == "BillPaymentCheckAddRs")
                            {
                                xmlRespNode = node.SelectSingleNode("BillPaymentCheckRet");
                            }
                            // A missing TxnID, EditSequence or amount element stops the remaining
                            // field reads here. The applied lines are still parsed and the object
                            // is still added.
                            try
                            {
                                txnId.paymentTxnId = xmlRespNode.SelectSingleNode("TxnID").InnerText;
                                txnId.editSequence = xmlRespNode.SelectSingleNode("EditSequence").InnerText;

                                // Stays "0.0" for element types that have no amount branch.
                                string strTotalPaidAmt = "0.0";
                                if (node.Name == "BillPaymentCheckAddRs")
                                {
                                    strTotalPaidAmt = xmlRespNode.SelectSingleNode("Amount").InnerText;
                                    try
                                    {
                                        txnId.arapAccount = xmlRespNode.SelectSingleNode("APAccountRef").SelectSingleNode("FullName").InnerText;
                                    }
                                    catch (System.Exception)
                                    {
                                    }
                                }
                                if (node.Name == "ReceivePaymentAddRs" || node.Name == "ReceivePaymentModRs")
                                {
                                    try
                                    {
                                        txnId.arapAccount = xmlRespNode.SelectSingleNode("ARAccountRef").SelectSingleNode("FullName").InnerText;
                                    }
                                    catch (System.Exception) { }

                                    strTotalPaidAmt = xmlRespNode.SelectSingleNode("TotalAmount").InnerText;

                                    decimal unusedPayment = 0.0m;
                                    try
                                    {
                                        // A missing UnusedPayment element throws and is caught, so
                                        // the field stays 0.
                                        if (decimal.TryParse(xmlRespNode.SelectSingleNode("UnusedPayment").InnerText, NumberStyles.Number, CultureInfo.InvariantCulture, out unusedPayment))
                                        {
                                            txnId.UnusedPayment = unusedPayment;
                                        }
                                    }
                                    catch (System.Exception) { }
                                }
                                decimal totalPaid = 0.0m;
                                // NumberStyles.Number with the invariant culture accepts
                                // separators, so "1,250.00" parses to 1250.00.
                                decimal.TryParse(strTotalPaidAmt, NumberStyles.Number, CultureInfo.InvariantCulture, out totalPaid);
                                txnId.totalPaidAmount = totalPaid;


                            }
                            catch (System.Exception)
                            {
                            }

                            // Returns an empty list when there are no applied lines, so the loop
                            // simply does not run.
                            XmlNodeList nodes = xmlRespNode.SelectNodes("AppliedToTxnRet");

                            if (nodes != null)
                            {
                                //Bill --  
                                /* 
                                <BalanceRemaining >862.62</BalanceRemaining >* 
                                <AppliedToTxnRet>
                                    <TxnID>18A0-1363367082</ TxnID >
                                    <TxnType>Bill</ TxnType >
                                    <TxnDate>2013-03-15</ TxnDate >
                                    <RefNumber>VB39116</ RefNumber >
                                    <DueDate>2013-03-30</ DueDate >
                                    <Amount>1000.00</ Amount >
                                    <BalanceRemaining>862.62</ BalanceRemaining >
                                </ AppliedToTxnRet >
                                
                                //Invoice 
                                 <AppliedToTxnRet>
                                    <TxnID>14D8448A-1362508548</TxnID>
                                    <TxnType>Invoice</TxnType>
                                    <TxnDate>2013-02-06</TxnDate>
                                    <RefNumber>1180</RefNumber>
                                    <DueDate>2013-02-11</DueDate>
                                    <Amount>100.00</Amount>
                                    <AppliedDiscountAmount>0.00</AppliedDiscountAmount>
                                    <BalanceRemaining>0.00</BalanceRemaining>
                                </AppliedToTxnRet>
                                */
                                foreach (XmlNode node1 in nodes)
                                {
                                    try
                                    {
                                        AppliedToTxnRet obj = new AppliedToTxnRet();
                                        // TxnID, TxnType, Amount and BalanceRemaining are
                                        // required; if one is missing, that line is logged and
                                        // skipped while the other lines continue.
                                        obj.TxnID = node1.SelectSingleNode("TxnID").InnerText;
                                        obj.TxnType = node1.SelectSingleNode("TxnType").InnerText;
                                        try
                                        {
                                            // RefNumber is optional, and the field stays null
                                            // without it.
                                            obj.RefNumber = node1.SelectSingleNode("RefNumber").InnerText;
                                        }
                                        catch (System.Exception) 
                                        { 
                                            //Account Based Receive Payment Response Object Don't have Reference Number
                                        }
                                        decimal.TryParse(node1.SelectSingleNode("Amount").InnerText, NumberStyles.Number, CultureInfo.InvariantCulture, out obj.amount);

                                        //take balance remaining at applied transaction level
                                        string strBalRem = node1.SelectSingleNode("BalanceRemaining").InnerText;

                                        // For the sample bill line, Amount 1000.00 and
                                        // BalanceRemaining 862.62 give amount 1000.00 and BalRem
                                        // 862.62.
                                        decimal.TryParse(strBalRem, NumberStyles.Number, CultureInfo.InvariantCulture, out obj.BalRem);

                                        txnId.m_AppliedToTxnRet.Add(obj);
                                    }
                                    catch (System.Exception ex1)
                                    {
                                        Utilities.Logger.LoggerInstance.LogMessage(string.Format("###Error, failed to parse invoice response error code {0}, and response {1} & stack trace : {2}", ex1.Message, node.OuterXml, ex1.StackTrace), Utilities.Logger.MsgType.Error);
                                    }
                                }
                            }

                            // Added even when some header fields or applied lines failed to parse.
                            txnIdList.Add(txnId);
                        }
                        catch (System.Exception ex)
                        {
                            Utilities.Logger.LoggerInstance.LogMessage(string.Format("###Error, failed to parse invoice response error code {0}, and response {1}", ex.Message, node.OuterXml), Utilities.Logger.MsgType.Error);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Malformed XML, a missing QBXMLMsgsRs, or a node without statusMessage ends
                // parsing here; the entries gathered so far are still returned.
                Utilities.Logger.LoggerInstance.LogMessage(string.Format("###Error, failed to parse response error code {0}, and response {1}", ex.Message, xml), Utilities.Logger.MsgType.Error);
            }
            return txnIdList;
        }
        #endregion Payment Response 
    }
}
