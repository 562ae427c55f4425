using QBDTNextGen.schema;
using PeachTreeNextGen;

namespace QBDTNextGen.Peachtree
{
    /// <summary>
    /// Summary description for ReceiptsRQ.
    /// </summary>
    class ReceiptsRq
    {
        private string qbXMLVer = "";

        /// <summary>
        /// Shared by all instances and never reset here, so status numbering runs across every
        /// receipt processed.
        /// </summary>
        static uint reqID = 0;

        #region Constructor
        public ReceiptsRq(string xmlver)
        {
            qbXMLVer = xmlver;
        }
        #endregion // Constructor

        #region Process ReceiptsRQ
        /// <summary>
        /// process Receipt POST request - this is from customer transactions
        /// </summary>
        /// <param name="pReceipt"></param>
        public void ProcessReceipts(ReceiptInfo pReceipt)
        {
            // Before sending Receipt information we must send related PaymentMethodRq
            PeachtreeConversion.SendStatus("Receipt", ++reqID, pReceipt.totalCount);
            // Only a non-empty payment method is sent, and it goes before the receipt that refers
            // to it.
            if( false == QBDTUtility.isStrNullOrEmpty(pReceipt.paymentMethod))
            {
                PaymentMethodRq payMethrq = new PaymentMethodRq(qbXMLVer);
                payMethrq.ProcessPaymentMethod(pReceipt.paymentMethod);
            }

            bool existsLinkToAnotherTrx = false;       
            if (pReceipt.numOfDistributions > 0)
            {
                // One distribution linked to another transaction is enough, so the loop stops at
                // the first match.
                foreach (Distribution distribution in pReceipt.distributionList)
                {
                    if (distribution.LinkToAnotherTrx > 0)
                    {
                        existsLinkToAnotherTrx = true;
                        break;
                    }
                }
            }
            
            //For payments received in full, when you print the invoice(s) or finance charge invoice(s), 
            //Peachtree saves the invoice number and the date payment was made. If the payment is equal 
            //to the invoice amount, then the invoice number will be displayed on the statement.
            if (pReceipt.totalPaidInvoice <= 0 && existsLinkToAnotherTrx == false)
            {
                // With nothing paid against invoices and no linked distribution, the receipt is a
                // standalone sale.
                SalesReceiptRq salesq1 = new SalesReceiptRq(qbXMLVer);
                salesq1.ProcessSalesReceiptAddRequest(pReceipt);
            }
            else
            {
                // Otherwise it is recorded as a payment received against existing transactions.
                ReceivePaymentRq salesq1 = new ReceivePaymentRq(qbXMLVer);
                salesq1.ProcessPaymentReceiptAddRequest(pReceipt);
            }
            
        }
        #endregion // Process ReceiptsRQ
    }
}
