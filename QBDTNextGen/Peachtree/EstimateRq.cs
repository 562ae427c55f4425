/*
 * Converts a Peachtree sales journal into a QuickBooks estimate add request. It reuses
 * CreditMemoRq.GetAddress for the ship-to address and InvoiceRq.GetQbSlaesLines for the lines, and
 * queues the request on the shared PeachtreeConversion.sdkRq only when it has at least one line.
 */
using System;
using System.Collections.Concurrent;
using QBDTNextGen.QBDTRequestCreator;
using PeachTreeNextGen;
using QBDTNextGen.schema;

namespace QBDTNextGen.Peachtree
{
    class EstimateRq
    {
        private static uint reqID;
        string qbXMLver = "";

        public EstimateRq(string xmlver)
        {
            qbXMLver = xmlver;
        }

        /// <summary>
        /// Returns true only if the request was queued. A journal with no distributions, or whose
        /// lines come back null or empty, is dropped without using a request ID. As a result, IDs
        /// from the static counter, which starts at 0, stay consecutive among queued estimates.
        /// </summary>
        public bool CreateEstimateAddRequest(SalesJournal pSalesJ)
        {
            bool retVal = false;

            QBDTNextGen.schema.EstimateAddRq estAddReq = new QBDTNextGen.schema.EstimateAddRq();
            estAddReq.estAdd = new QBDTNextGen.schema.EstimateAdd();
            estAddReq.estAdd.custRef = new QBDTNextGen.schema.TypeRef();

            // Customer naming follows the credit memo path: the mapped ID is used first, otherwise
            // the raw name passed through GetProperString with a limit of 41.
            if ((pSalesJ.customerId != null) && !QBDTUtility.isStrNullOrEmpty(pSalesJ.customerId.IDName))
            {
                estAddReq.estAdd.custRef.fname = CustomersRq.GetCustomerQBName(pSalesJ.customerId.IDName);
            }
            else
            {
                estAddReq.estAdd.custRef.fname = QBDTUtility.GetProperString(pSalesJ.customerName, 41);
            }
            // The date is parsed only when non-empty and is written in yyyy-MM-dd form.
            if ((pSalesJ.date != null) && !QBDTUtility.isStrNullOrEmpty(pSalesJ.date.ShortDateTime))
            {
                estAddReq.estAdd.txnDate = DateTime.Parse(pSalesJ.date.ShortDateTime).ToString("yyyy-MM-dd");
            }
            estAddReq.estAdd.refNum = QBDTUtility.GetProperString(pSalesJ.invoiceNumber, 11);
            estAddReq.estAdd.shipAdd = CreditMemoRq.GetAddress(pSalesJ.customerName, pSalesJ.shipToAddress);

            if ((pSalesJ.dueDate != null) && !QBDTUtility.isStrNullOrEmpty(pSalesJ.dueDate.ShortDateTime))
            {
                estAddReq.estAdd.dueDate = DateTime.Parse(pSalesJ.dueDate.ShortDateTime).ToString("yyyy-MM-dd");
            }
            if (pSalesJ.noOfDistributions > 0)
            {
                estAddReq.estAdd.estimateLineAdd = InvoiceRq.GetQbSlaesLines(pSalesJ.salesLineList, pSalesJ.salesTaxCode);
            }
            if (estAddReq.estAdd.estimateLineAdd != null)
            {
                if (estAddReq.estAdd.estimateLineAdd.Count > 0)
                {
                    estAddReq.reqId = reqID++;
                    PeachtreeConversion.sdkRq.AddDataToRequestQueue<QBDTNextGen.schema.EstimateAddRq>(estAddReq);
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns CreateEstimateAddRequest's result unchanged.
        /// </summary>
        public bool ProcessEstimateAddRquest(SalesJournal pSalesJ)
        {
            return CreateEstimateAddRequest(pSalesJ);
        }

    }
}
