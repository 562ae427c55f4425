/*
 * Queues one payment-method add request on PeachtreeConversion.sdkRq for each distinct, non-empty
 * method name. A static list of names, shared by all instances, stops repeats across the run. Name
 * matching is exact and case-sensitive.
 */
using System;
using System.Collections.Generic;

using PeachTreeNextGen;
using QBDTNextGen.schema;
using QBDTNextGen.QBDTRequestCreator;

namespace QBDTNextGen.Peachtree
{
    internal class PaymentMethodRq
    {
        static uint reqID = 0;
        String maxversion = "";
        static List<String> paymentodList = new List<string>();

        //paramertised consructor
        public PaymentMethodRq( String maxver)
        {
            maxversion = maxver;
        }

        /// <summary>
        /// Every call queues a request marked active and returns true, so the caller's check always
        /// passes.
        /// </summary>
        private bool CreatePaymentMethodAddRq(ReceiptInfo recInfo)
        {
            bool retVal = false;
            PaymentMethodAddRq payMethodRq = new PaymentMethodAddRq();
            payMethodRq.reqId = reqID;
            reqID++;
            payMethodRq.paymentMethodAdd = new NameAndIsActive();
            payMethodRq.paymentMethodAdd.name = recInfo.paymentMethod;
            payMethodRq.paymentMethodAdd.isActive = true;
            PeachtreeConversion.sdkRq.AddDataToRequestQueue<PaymentMethodAddRq>(payMethodRq);
            retVal = true;
            return retVal;
        }


        public void ProcessPaymentMethod(ReceiptInfo rinfo)
        {
            // Empty names and names already in paymentodList are ignored; a new name is recorded
            // only after its request is queued.
            if (!QBDTUtility.isStrNullOrEmpty(rinfo.paymentMethod) && !paymentodList.Contains(rinfo.paymentMethod))
            {
                if (CreatePaymentMethodAddRq(rinfo))
                {       
                    paymentodList.Add(rinfo.paymentMethod);
                }
            }
        }

        /// <summary>
        /// Wraps the name in a new ReceiptInfo and hands it to the overload above, which does the
        /// queuing.
        /// </summary>
        public void ProcessPaymentMethod(string paymentMethod)
        {
            if (!QBDTUtility.isStrNullOrEmpty(paymentMethod) && !paymentodList.Contains(paymentMethod))
            {
                ReceiptInfo ri = new ReceiptInfo();
                ri.paymentMethod = paymentMethod;
                this.ProcessPaymentMethod(ri);
                paymentodList.Add(paymentMethod);
            }
        }
    }
}
