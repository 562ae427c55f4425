using System;
using QBDTNextGen.QBDTRequestCreator;
using PeachTreeNextGen;
using QBDTNextGen.schema;

namespace QBDTNextGen.Peachtree
{
    /// <summary>
    /// Routes each Peachtree payment to a deposit, a plain check or a bill payment check.
    /// </summary>
    class Checks
    {
        
         /// <summary>
         /// Shared count of payments seen, pre-incremented so the first status shows 1 of
         /// totalCount.
         /// </summary>
         private static uint reqId = 0;

        private string qbXMLver = "";

        public Checks(string xmlver)
        {
            qbXMLver = xmlver;
            
        }

        public void ProcessChecks(PAW_Payment pPayment)
        {
            // update progress bar for cheque form
            PeachtreeConversion.SendStatus("Check", ++reqId, pPayment.totalCount);
            bool isGLtrx = false;
            // Any line linked to another transaction sends the whole payment down the bill payment
            // path, whatever its cash amount.
            if (pPayment.numOfDist > 0)
            {
                foreach (PaymentLine pl in pPayment.paymentLines)
                {
                    if (pl.LinkToAnotherTrx > 0)
                    {
                        isGLtrx = true;
                        break;
                    }
                }
            }


            // if cash amount >0 , the tyransaction is deposit. the transaciton with gl account constraint will be processed by checkrq 
            // since it does not mapp with any deposit transaction
            if (pPayment.cashAmount > 0.0m && !isGLtrx)
            {
                DepositRq depo = new DepositRq(qbXMLver);
                depo.ProcessDepositeAddRequest(pPayment);
            }
                // if cash payment is less than 1 then this will be processed CheckAddRq since deposit never has value less than 0
            else if (pPayment.cashAmount <= 0.0m && !isGLtrx)
            {
                CheckRq chk = new CheckRq(qbXMLver);
                chk.ProcessCheckAddRequest(pPayment);
            }
            else
            {
                // couble be assocated with bill, journal ( GL), Invoice, reciveble, all with single check.
                try
                {
                    BillPaymentCheckRq billpcheck = new BillPaymentCheckRq(qbXMLver);
                    billpcheck.ProcessBillPaymentCheckAddRequest(pPayment);
                }
                catch (Exception ex)
                {
                    Utilities.Logger.LoggerInstance.LogMessage(String.Format("$$$Exception occurs while pushing checks, exception : {0}",ex.Message), Utilities.Logger.MsgType.InfoMessage);
                }
            }

        }
    }
}
