/*
 * Builds standard-terms add requests from customer defaults, vendor defaults, individual customers
 * and vendors, and one fixed 30-day term. isStdtermElementExit fills a static name list, so each
 * term name is sent once per run whatever its source. Most requests go onto the shared
 * PeachtreeConversion.sdkRq queue. AddDefaultDueDay instead builds its own request and sends it at
 * once through qbReqProcessor. The two default-record handlers also define up to five custom-field
 * data extensions, for Customer or for Vendor, through the DataExtDefRq made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using System.Xml.Serialization;
using PeachTreeNextGen;
using QBDTNextGen.schema;
using Utilities;

namespace QBDTNextGen.Peachtree
{
    internal class StandardTermsRq
    {
        /// <summary>
        /// Shared across instances. The default-record paths increment before use, while the
        /// customer, vendor and 30-day paths use the value and then increment.
        /// </summary>
        static uint reqID = 0;
        static List<string> stTermList = new List<string>();
        DataExtDefRq dataExt = null;
        string maxversion = "";
       
        public StandardTermsRq(string maxver)
        { maxversion = maxver;
         dataExt = new DataExtDefRq(maxver);
        }
        
        /// <summary>
        /// Exposes the shared counter as an int.
        /// </summary>
        public int GetReqId
        {
            get
            {
                return (int)reqID;
            }
        }

        /// <summary>
        /// Returns true only when the name is non-empty and new, and it records the name in the
        /// same call. A second call with the same name returns false. So a caller that gets true
        /// must queue the request, because the name already counts as used.
        /// </summary>
        bool isStdtermElementExit(string stdDuedays)
        {
            bool flag = false;
            if (!QBDTUtility.isStrNullOrEmpty(stdDuedays) && !stTermList.Contains(stdDuedays))
            {
                stTermList.Add(stdDuedays);
                flag = true;
            }
            return flag;
        }
        

       bool CreateStandardTermsAddRq(PAW_Customer_Default custDefault)
        {
            bool flag = false;
            if (isStdtermElementExit(custDefault.Terms_String))
            {
                // Increments first, so with a fresh counter the first request from this path has
                // id 1.
                reqID = reqID + 1;
                StandardTermsAddRq stTermsAdd = new StandardTermsAddRq();
                stTermsAdd.reqId = reqID;
                stTermsAdd.stAdd = new StandardTermsAdd();
                stTermsAdd.stAdd.name = custDefault.Terms_String;
                stTermsAdd.stAdd.isActive = true;
                stTermsAdd.stAdd.stdDueDays = custDefault.Due_Days;
                stTermsAdd.stAdd.stdDiscountDays = custDefault.Discount_Days;
                stTermsAdd.stAdd.disPct = custDefault.Discount_Percent;
                PeachtreeConversion.sdkRq.AddDataToRequestQueue<QBDTNextGen.schema.StandardTermsAddRq>(stTermsAdd);

                flag = true;
                // Labels are defined only when this call added a new term. A default whose term
                // name was already used defines no custom fields. Each label is passed with "0"
                // and the "Customer" owner type.
                if (!QBDTUtility.isStrNullOrEmpty(custDefault.Custom_Field_1_Label))
                {
                    dataExt.CreateDataExtDefAddRq("0", custDefault.Custom_Field_1_Label, "Customer");
                }
                if (!QBDTUtility.isStrNullOrEmpty(custDefault.Custom_Field_2_Label))
                {
                    dataExt.CreateDataExtDefAddRq("0", custDefault.Custom_Field_2_Label, "Customer");
                }
                if (!QBDTUtility.isStrNullOrEmpty(custDefault.Custom_Field_3_Label))
                {
                    dataExt.CreateDataExtDefAddRq("0", custDefault.Custom_Field_3_Label, "Customer");
                }
                if (!QBDTUtility.isStrNullOrEmpty(custDefault.Custom_Field_4_Label))
                {
                    dataExt.CreateDataExtDefAddRq("0", custDefault.Custom_Field_4_Label, "Customer");
                }
                if (!QBDTUtility.isStrNullOrEmpty(custDefault.Custom_Field_5_Label))
                {
                    dataExt.CreateDataExtDefAddRq("0", custDefault.Custom_Field_5_Label, "Customer");
                }

            }
            return flag;

        }

        public void ProcessStandardTerm(PAW_Customer_Default pcustDefault)
        { CreateStandardTermsAddRq(pcustDefault); }

        /// <summary>
        /// This overload only logs an error; no term or request is made for item defaults.
        /// </summary>
        public void CreateStandardTermsAddRq(PAW_InventoryItem_Default itemDefault)
        {
            Logger.LoggerInstance.LogMessage(string.Format("###Error while processing the item default "), Logger.MsgType.Error);
            return;
        }

        public bool CreateStandardTermsAddRq(VendorDefault venDefault)
        {
            bool flag = false;
            // Same flow as the customer-default path, but the term and its five custom fields come
            // from the vendor default and are filed under "Vendor".
            if (isStdtermElementExit(venDefault.termsString))
            {
                reqID = reqID + 1;
                StandardTermsAddRq stTermsAdd = new StandardTermsAddRq();
                stTermsAdd.reqId = reqID;
                stTermsAdd.stAdd = new StandardTermsAdd();
                stTermsAdd.stAdd.name = venDefault.termsString;
                stTermsAdd.stAdd.isActive = true;
                stTermsAdd.stAdd.stdDueDays = venDefault.dueDays;
                stTermsAdd.stAdd.stdDiscountDays = venDefault.discountDays;

                stTermsAdd.stAdd.disPct = venDefault.discountPercent;
                
                PeachtreeConversion.sdkRq.AddDataToRequestQueue<QBDTNextGen.schema.StandardTermsAddRq>(stTermsAdd);

                flag = true;
                if (!QBDTUtility.isStrNullOrEmpty(venDefault.custField1))
                {
                    dataExt.CreateDataExtDefAddRq("0", venDefault.custField1 , "Vendor");
                }
                if (!QBDTUtility.isStrNullOrEmpty(venDefault.custField2))
                {
                    dataExt.CreateDataExtDefAddRq("0", venDefault.custField2, "Vendor");
                }
                if (!QBDTUtility.isStrNullOrEmpty(venDefault.custField3))
                {
                    dataExt.CreateDataExtDefAddRq("0", venDefault.custField3, "Vendor");
                }
                if (!QBDTUtility.isStrNullOrEmpty(venDefault.custField4))
                {
                    dataExt.CreateDataExtDefAddRq("0", venDefault.custField4, "Vendor");
                }
                if (!QBDTUtility.isStrNullOrEmpty(venDefault.custField5))
                {
                    dataExt.CreateDataExtDefAddRq("0", venDefault.custField5, "Vendor");
                }
            }
            return flag;
        }

        public void ProcessStandardTerm(VendorDefault venDefault)
        { 
            CreateStandardTermsAddRq(venDefault); 
        }

        bool CreateStandardCusotmertermAddrq(PAW_Customer pCust)
        {
            bool flag = false;
            // Only customers not on standard terms get a term of their own. Its name comes from
            // the due days alone: Due_Days 45 gives "Net due in 45 days". Customers with equal due
            // days therefore share the first such term, whatever their discount values.
            if (pCust.Use_Standard_Terms == false)
            {

                if (isStdtermElementExit(string.Format("Net due in {0} days", pCust.Due_Days)))
                {
                    StandardTermsAddRq stTermsAdd = new StandardTermsAddRq();
                    stTermsAdd.reqId = reqID++;
                    stTermsAdd.stAdd = new StandardTermsAdd();
                    stTermsAdd.stAdd.name = string.Format("Net due in {0} days", pCust.Due_Days);
                    stTermsAdd.stAdd.isActive = true;
                    // Due days are stored as text, and discount days and percent are copied from
                    // the customer.
                    stTermsAdd.stAdd.stdDueDays = pCust.Due_Days.ToString();
                    stTermsAdd.stAdd.stdDiscountDays = pCust.Discount_Days;
                    stTermsAdd.stAdd.disPct = pCust.Discount_Percent;
                    PeachtreeConversion.sdkRq.AddDataToRequestQueue<QBDTNextGen.schema.StandardTermsAddRq>(stTermsAdd);
                    flag = true;
                }

            }
            return flag;
        }
        public void ProcessStandardTerm(PAW_Customer pCust)
        {
          
            CreateStandardCusotmertermAddrq(pCust);
        }


        bool CreateStandardVendorTremsAddrq(Vendor pVen)
        {
            bool flag = false;
            // Mirrors the customer case for vendors. Customers and vendors with the same due days
            // share one term name through the shared list.
            if (pVen.useStandardTerms == false)
            {

                if (isStdtermElementExit(string.Format("Net due in {0} days" , pVen.dueDays)))
                {
                    StandardTermsAddRq stTermsAdd = new StandardTermsAddRq();
                    stTermsAdd.reqId = reqID++;
                    stTermsAdd.stAdd = new StandardTermsAdd();
                    stTermsAdd.stAdd.name = string.Format("Net due in {0} days" , pVen.dueDays);
                    stTermsAdd.stAdd.isActive = true;
                    stTermsAdd.stAdd.stdDueDays = pVen.dueDays.ToString();
                    stTermsAdd.stAdd.stdDiscountDays = pVen.discountDays;
                    stTermsAdd.stAdd.disPct = pVen.discountPercent;
                    PeachtreeConversion.sdkRq.AddDataToRequestQueue<QBDTNextGen.schema.StandardTermsAddRq>(stTermsAdd);
                    flag = true;
                }
            }
            return flag;
        }
        public void ProcessStandardTerm(Vendor pVen)
        {
            CreateStandardVendorTremsAddrq(pVen);
        }


        /// <summary>
        /// Ensures a "Net due in 30 days" term with 0 discount days and 0.00 percent. If any
        /// earlier source already registered that name, nothing is sent.
        /// </summary>
        public void AddDefaultDueDay()
        {
            if (isStdtermElementExit(string.Format("Net due in {0} days", 30)))
            {
                StandardTermsAddRq stTermsAdd = new StandardTermsAddRq();
                stTermsAdd.reqId = reqID++;
                stTermsAdd.stAdd = new StandardTermsAdd();
                stTermsAdd.stAdd.name = string.Format("Net due in {0} days", 30);
                stTermsAdd.stAdd.isActive = true;
                stTermsAdd.stAdd.stdDueDays = "30";
                stTermsAdd.stAdd.stdDiscountDays = "0";
                stTermsAdd.stAdd.disPct = decimal.Round(0.00M, 2);
                // Sent right away in its own request built with maxversion and processed as
                // "StandardTermsAddRq", not through the shared queue.
                QBDTRequestCreator.SdkRequestCreator QBReq = new QBDTRequestCreator.SdkRequestCreator(maxversion);
                QBReq.AddDataToRequestQueue<StandardTermsAddRq>(stTermsAdd);
                PeachtreeConversion.qbReqProcessor.ProcessRequest(QBReq, "StandardTermsAddRq");
            }
        }
    }
}
