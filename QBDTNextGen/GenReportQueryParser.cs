/*
 * Reads QBXML replies to general detail report queries. Both methods load the reply text and take
 * the first QBXMLMsgsRs element. They use only child responses whose statusCode parses to 0 and
 * whose element is GeneralDetailReportQueryRs. GetBalanceTotalAmount pulls the report's TotalRow
 * columns into a DebitCreditBal, while GetSubTransactionList collects the DataRow lines that
 * follow a TextRow naming a given account. Column meaning is fixed by colID: 2 is an amount in
 * both. Columns 3 to 5 are balance, credit and debit for totals, or due date, number and memo for
 * detail lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Utilities;

namespace QBDTNextGen
{
   public class GenReportQueryParser
    {   
       /// <summary>
       /// Returns null when no successful report response has a TotalRow with children; parsing
       /// exceptions are not caught here and reach the caller.
       /// </summary>
       public DebitCreditBal GetBalanceTotalAmount(string qbResponse)
       {
           DebitCreditBal debitCreditBal = null;
           XmlNodeList qbRsList = null, rowDataNodeList = null;

           XmlDocument tempdoc = new XmlDocument();
           tempdoc.LoadXml(qbResponse);
           XmlNodeList aList = tempdoc.GetElementsByTagName("QBXMLMsgsRs");
           int count = aList.Count;
           XmlNode retNode = aList.Item(0);
           qbRsList = retNode.ChildNodes;
           foreach (XmlNode rsNode in qbRsList)
           {
               // Each child response must carry a statusCode attribute, since this lookup sits
               // outside any try.
               string statusCode = rsNode.Attributes.GetNamedItem("statusCode").Value;
               if (!string.IsNullOrEmpty(statusCode))
               {
                   int iStatusCode = 0; 
                   // TryParse leaves 0 when the text does not parse, so such a response is handled
                   // like a successful one.
                   int.TryParse(statusCode,  out iStatusCode);
                   if (iStatusCode == 0 && rsNode.Name == "GeneralDetailReportQueryRs")
                   {
                       // FirstChild is taken as the report element that holds ReportData.
                       XmlNode genDetRpRs = rsNode.FirstChild;
                       if (genDetRpRs != null)
                       {
                           XmlNode reportData = genDetRpRs.SelectSingleNode("ReportData");
                           if (reportData != null)
                           {
                               XmlNode totalRow = reportData.SelectSingleNode("TotalRow");
                               if(totalRow != null && totalRow.HasChildNodes)
                               {
                                   rowDataNodeList = totalRow.ChildNodes;
                                   // Created only once a TotalRow with children exists, so a
                                   // report without totals yields null rather than an empty
                                   // object.
                                   debitCreditBal = new DebitCreditBal();
                                   foreach (XmlNode childNode in rowDataNodeList)
                                   {
                                       // A ColData missing colID or value throws inside this try
                                       // and only that column is skipped; the other columns still
                                       // parse.
                                       try
                                       {
                                           if(childNode.Name == "ColData")
                                           {
                                               // Example: a ColData with colID 2 and value 1,250.50
                                               // gives amount 1250.50, since NumberStyles.Number
                                               // allows thousands separators and the invariant
                                               // culture fixes comma and point; non-empty text that
                                               // fails to parse sets the field to 0.
                                               if (childNode.Attributes.GetNamedItem("colID").Value == "2")
                                               {
                                                   string val = childNode.Attributes.GetNamedItem("value").Value;
                                                   if (!string.IsNullOrEmpty(val))
                                                   {
                                                       decimal.TryParse(val, NumberStyles.Number, CultureInfo.InvariantCulture, out debitCreditBal.amount);
                                                   }
                                               }
                                               else if (childNode.Attributes.GetNamedItem("colID").Value == "3")
                                               {
                                                   string val = childNode.Attributes.GetNamedItem("value").Value;
                                                   if (!string.IsNullOrEmpty(val))
                                                   {
                                                       decimal.TryParse(val, NumberStyles.Number, CultureInfo.InvariantCulture, out debitCreditBal.balance);
                                                   }
                                               }
                                               // Credit and debit are parsed into a temporary and
                                               // copied only when the value is non-empty, so an
                                               // empty column leaves them at 0.
                                               if (childNode.Attributes.GetNamedItem("colID").Value == "4")
                                               {
                                                   decimal tempAmount = (decimal)0.00;
                                                   string val = childNode.Attributes.GetNamedItem("value").Value;
                                                   if (!string.IsNullOrEmpty(val))
                                                   {
                                                       decimal.TryParse(val, NumberStyles.Number, CultureInfo.InvariantCulture, out tempAmount);
                                                       debitCreditBal.cr = tempAmount;
                                                   }
                                               }
                                               else if (childNode.Attributes.GetNamedItem("colID").Value == "5")
                                               {
                                                   decimal tempAmount = (decimal)0.00;
                                                   string val = childNode.Attributes.GetNamedItem("value").Value;
                                                   if (!string.IsNullOrEmpty(val))
                                                   {
                                                       decimal.TryParse(val, NumberStyles.Number, CultureInfo.InvariantCulture, out tempAmount);
                                                       debitCreditBal.dr = tempAmount;
                                                   }
                                               }
                                           }
                                       }
                                       catch (Exception)
                                       {
                                           //eat the exception and move on
                                       }
                                   }
                                   // Stops after the first qualifying total row, so later
                                   // responses in the same message set are not read.
                                   break;
                               }
                           }
                       }

                   }
               }
           }
           return debitCreditBal;
       }

       /// <summary>
       /// Returns an empty list when no successful report response contains a TextRow whose value
       /// includes accFullName.
       /// </summary>
       public List<subAccountInfo> GetSubTransactionList(string qbResponse, string accFullName)
       {
           List<subAccountInfo> subTxnList = new List<subAccountInfo>();
           XmlNodeList qbRsList = null, rowDataNodeList = null;
           XmlNode rowData = null;
           XmlNodeList rowColList = null;

           XmlDocument tempdoc = new XmlDocument();
           tempdoc.LoadXml(qbResponse);
           XmlNodeList aList = tempdoc.GetElementsByTagName("QBXMLMsgsRs");
           int count = aList.Count;
           XmlNode retNode = aList.Item(0);
           qbRsList = retNode.ChildNodes;
           foreach (XmlNode rsNode in qbRsList)
           {
               string statusCode = rsNode.Attributes.GetNamedItem("statusCode").Value;
               if (!string.IsNullOrEmpty(statusCode))
               {
                   int iStatusCode = 0;
                   int.TryParse(statusCode, out iStatusCode);
                   if (iStatusCode == 0 && rsNode.Name == "GeneralDetailReportQueryRs")
                   {
                       XmlNode genDetRpRs = rsNode.FirstChild;
                       XmlNode reportData = genDetRpRs.SelectSingleNode("ReportData");
                       if (reportData != null && reportData.HasChildNodes)
                       {
                           rowDataNodeList = reportData.ChildNodes;
                           // The index is shared with the inner loop below, which moves it past
                           // the data rows it consumes.
                           for (int index = 0; index < rowDataNodeList.Count; index++)
                           {
                               rowData = rowDataNodeList.Item(index);
                               if(rowData.Name == "TextRow")
                               {
                                   string val = "";
                                   try
                                   {
                                       // A TextRow without a value attribute makes this lookup
                                       // throw, and that row is skipped.
                                       val = rowData.Attributes.GetNamedItem("value").Value;
                                   }
                                   catch(Exception)
                                   {
                                       //no value found 
                                       continue;
                                   }

                                   // A plain substring test: a name such as Bank also matches a
                                   // heading for Bank:Savings.
                                   if (val.IndexOf(accFullName) >= 0)
                                   {
                                       // Starts at the row after the matching TextRow and runs
                                       // while rows are DataRow; the first other row ends the run,
                                       // and because the outer loop then increments the index,
                                       // that ending row is not checked as a heading. Example:
                                       // TextRow Bank, DataRow, DataRow, TextRow Other yields two
                                       // entries and moves past TextRow Other.
                                       index++;
                                       for (; index < rowDataNodeList.Count; index++)
                                       {
                                           try
                                           {
                                               rowData = rowDataNodeList.Item(index);
                                               if (rowData == null || rowData.Name != "DataRow")
                                               {
                                                   break;
                                               }
                                           }
                                           catch(Exception)
                                           {
                                               continue;
                                           }
                                           // A DataRow without columns adds nothing; any other
                                           // DataRow adds one entry, even if none of its columns
                                           // were recognised.
                                           if (rowData.HasChildNodes)
                                           {
                                               rowColList = rowData.ChildNodes;
                                               subAccountInfo subTxn = new subAccountInfo();
                                               foreach (XmlNode childNode in rowColList)
                                               {
                                                   try
                                                   {
                                                       if (childNode.Name == "ColData")
                                                       {
                                                           // The value is read before the colID switch, so a
                                                           // column missing either attribute throws, is skipped
                                                           // by the catch below and leaves that field at its
                                                           // default.
                                                           string stVal = childNode.Attributes.GetNamedItem("value").Value;
                                                           switch (childNode.Attributes.GetNamedItem("colID").Value)
                                                           {

                                                               // Only the amount is parsed: an empty value keeps 0
                                                               // and text that fails to parse also sets 0, while
                                                               // columns 3 to 5 keep their raw text.
                                                               case "2":
                                                                   if (string.IsNullOrEmpty(stVal))
                                                                   {
                                                                       break;
                                                                   }
                                                                   decimal.TryParse(stVal, NumberStyles.Number, CultureInfo.InvariantCulture, out subTxn.amount);
                                                                   break;
                                                               case "3":
                                                                   subTxn.duedate = stVal;
                                                                   break;
                                                               case "4":
                                                                   subTxn.num = stVal;
                                                                   break;
                                                               case "5":
                                                                   subTxn.memo = stVal;
                                                                   break;
                                                           }
                                                       }
                                                   }
                                                   catch (Exception)
                                                   {
                                                       //eat the exception and move on
                                                   }
                                               }
                                               // Several matching headings each append their own
                                               // run, so the list can combine rows from more than
                                               // one heading or response.
                                               subTxnList.Add(subTxn);

                                           }

                                       }

                                   }


                               }
                           }

                       }

                   }
               }
           }
           return subTxnList;
       }
            /// <summary>
            /// Holds the four totals read from one TotalRow, filled by GetBalanceTotalAmount.
            /// </summary>
            public class DebitCreditBal
            {
                public DebitCreditBal()
                {
                    // A parsed value replaces this marker; when the column is missing or empty the
                    // marker stays, so an absent amount or balance differs from a real 0, which dr
                    // and cr cannot show.
                    balance = (decimal)(-0.0000001);
                    amount = (decimal)(-0.0000001);
                }
                public decimal dr;
                public decimal cr;
                public decimal balance;
                public decimal amount;

            }
     
      
    }
    
    /// <summary>
    /// One detail line under a matching account heading: amount is parsed, the other fields hold
    /// the column text unchanged, or null when the column was absent.
    /// </summary>
    public class subAccountInfo
    {
        public decimal amount;
        public string duedate;
        public string num;
        public string memo;
    }
}
