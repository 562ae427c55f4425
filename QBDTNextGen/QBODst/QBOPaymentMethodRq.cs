/*
 * Turns parsed payment methods into active PaymentMethodAdd requests and sends them as one batch.
 * It also fills a static map from payment method ID to name, which GetPaymentodName reads. That
 * map exists only after ProcessPaymentMethod has run.
 */
using System.Collections.Generic;
using QBDTNextGen.schema;
using QBDTNextGen.QBDTRequestCreator;
using QBO.schema;

namespace QBDTNextGen.QBODst
{
    class PaymentMethodRq
    {
        private uint reqID;
        private List<PaymentMethodAddRq> payMenthodRqList;
        /// <summary>
        /// Replaced on every CreatePaymentMethodAddRq call, so only the latest table's methods can
        /// be looked up.
        /// </summary>
        static Dictionary<int, string> paymethodlist;
        private string qbXmlVer = "";
        public PaymentMethodRq(string maxver)
        {
            qbXmlVer = maxver;
            payMenthodRqList = new List<PaymentMethodAddRq>();
        }

        /// <summary>
        /// To process the PaymentMethod Add request
        /// </summary>
        /// <param name="pmtable">Parsed PaymentMthodTable</param>
        void CreatePaymentMethodAddRq(PaymentMethodsTable pmtable)
        {
            // Any earlier mappings are discarded here.
            paymethodlist = new Dictionary<int, string>();

            foreach (QBO.schema.PaymentMethods paymethodrec in pmtable.payMethodList)
            {
                PaymentMethodAddRq paymentmethodrq = new PaymentMethodAddRq();
                paymentmethodrq.reqId = reqID;
                reqID++;
                paymentmethodrq.paymentMethodAdd = new NameAndIsActive();
                paymentmethodrq.paymentMethodAdd.name = paymethodrec.Name;
                paymentmethodrq.paymentMethodAdd.isActive = true;
                // A repeated PaymentMethodID makes Dictionary.Add throw an ArgumentException.
                paymethodlist.Add(paymethodrec.PaymentMethodID, paymethodrec.Name);
                
                payMenthodRqList.Add(paymentmethodrq);
            }
        }

        /// <summary>
        /// Process the request and obtains the paymentmethod list 
        /// </summary>
        /// <param name="pmtable">Parsed &Modeled Payment Method Info</param>
        public void ProcessPaymentMethod(PaymentMethodsTable pmtable)
        {
            CreatePaymentMethodAddRq(pmtable);
            if ((payMenthodRqList != null) && (payMenthodRqList.Count > 0))
            {
                SdkRequestCreator sdkReqCreator = new SdkRequestCreator(qbXmlVer);
                sdkReqCreator.AddDataToRequestQueue(payMenthodRqList);
                ConversionMgr.qbReqProcessor.ProcessRequest(sdkReqCreator, payMenthodRqList.ToString());
            }
            // Empties and nulls the table's list after sending, so the same table cannot be
            // processed again.
            pmtable.payMethodList.Clear();
            pmtable.payMethodList = null;
        }

        /// <summary>
        /// To get the payment method name for the paymethodid
        /// </summary>
        /// <param name="PaymentMethodId">payment method id</param>
        /// <returns>PayMethodName</returns>
        public static string GetPaymentodName(int PaymentMethodId)
        {
            // An ID that is not in the map returns null.
            string paymentmethodname=null;

            if (paymethodlist.ContainsKey(PaymentMethodId))
            {
                paymentmethodname = paymethodlist[PaymentMethodId];
            }
            return paymentmethodname;
        }
    }    
}
