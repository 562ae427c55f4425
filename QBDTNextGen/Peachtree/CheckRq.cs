/*
 * Converts payment records into check-add requests. Checks for voided payments, and checks whose
 * payee is a customer (custVenEmp 1), are held in the instance list and sent at once through
 * qbReqProcessor. All other checks go to the shared SDK queue. After a direct send, the TxnId in
 * QBResponseDictionary.checkInfo is used either to void the check or to link it to the customer's
 * invoices through SalesJournalRq. Each line's account and payee are chosen from the account type
 * and from the kind of party being paid.
 */
using System;
using System.Collections.Generic;
using PeachTreeNextGen;
using QBDTNextGen.QBDTRequestCreator;
using QBDTNextGen.schema;
using Utilities;

namespace QBDTNextGen.Peachtree
{
    class CheckRq
    {
         #region private member and methods
        // request id , which will incmrested for each request and must be used in processing response data
        private static uint reqID = 00;
        /// <summary>
        /// Holds only the checks sent directly. It is set to null after sending, and after that
        /// ProcessCheck does nothing.
        /// </summary>
        private List<CheckAddRq> checkAddRqList;

        // xml version from the config file should be used to check before assing any value to class that is avaiable with parent version
        private string qbXMLver = "";
        // constrcutor of the class
        public CheckRq(string xmlver)
        {
            qbXMLver = xmlver;
            checkAddRqList = new List<CheckAddRq>();
        }

        /// <summary>
        /// Wraps an existing request and gives it the next id, so that ProcessCheck can send it.
        /// </summary>
        public CheckRq(CheckAddRq ch, string xmlver)
        {
            qbXMLver = xmlver;
            checkAddRqList = new List<CheckAddRq>();
            ch.reqId = reqID++;
            checkAddRqList.Add(ch);

        }
        /// <summary>
        /// Builds one check from a payment and sends it either to the instance list or to the
        /// shared queue. Payments with no distribution lines are ignored.
        /// </summary>
        private void CreateCheckAddRq(PAW_Payment pPayment)
        {
            if (pPayment.numOfDist < 1)
                return;

            CheckAddRq cAddRq = new CheckAddRq();
            cAddRq.reqId = reqID++;
            cAddRq.checkAdd = new CheckAdd();

            //check for cash account and put for bank account
            if ((pPayment.accountNo != null) && (pPayment.accountNo.AccountNo != null))
            {
                cAddRq.checkAdd.accRef = new TypeRef();
                // A cash account that is not of type Bank is replaced by AccountsRq.bankAccount.
                // Without an account number, accRef stays null.
                string ractName = AccountsRq.GetAccountType(pPayment.accountNo.AccountNo);
                if(String.Compare(ractName,"Bank") != 0)
                    cAddRq.checkAdd.accRef.fname = AccountsRq.GetQBAccountName(AccountsRq.bankAccount);
                else
                    cAddRq.checkAdd.accRef.fname = AccountsRq.GetQBAccountName(pPayment.accountNo.AccountNo);

            }

            // The payee defaults to vendorName. custVenEmp 1, 2 and 3 look the id up as a
            // customer, vendor or employee; any other value keeps vendorName. A null lookup result
            // leaves the check without a payee.
            String eName = pPayment.vendorName;
            if (pPayment.vendorId != null && (!QBDTUtility.isStrNullOrEmpty(pPayment.vendorId.VendorId)))
            {
                switch (pPayment.custVenEmp)
                {
                    case 1: eName = CustomersRq.GetCustomerQBName(pPayment.vendorId.VendorId); break;
                    case 2: eName = VendorsRq.GetVendorQBName(pPayment.vendorId.VendorId); break;
                    case 3: eName = EmployeeRq.GetEmployeeQBName(pPayment.vendorId.VendorId); break;
                }
            }

            if (!QBDTUtility.isStrNullOrEmpty(eName))
            {
                cAddRq.checkAdd.payeeEntityRef = new TypeRef();
                // The payee name uses a limit of 41 and the check number a limit of 11.
                cAddRq.checkAdd.payeeEntityRef.fname = QBDTUtility.GetProperString(eName, 41);
            }
            cAddRq.checkAdd.refNum = QBDTUtility.GetProperString(pPayment.checkNumber, 11);
            if (pPayment.dateTime != null && pPayment.dateTime.ShortDateTime != null)
            {
                cAddRq.checkAdd.txnDate = DateTime.Parse(pPayment.dateTime.ShortDateTime).ToString("yyyy-MM-dd");
            }
            cAddRq.checkAdd.memo = pPayment.memo;
            cAddRq.checkAdd.isTobePrinted = false;
            foreach (PaymentLine pl in pPayment.paymentLines)
            {
                // if Item ID is specified
                if ((pl.itemId != null) && !QBDTUtility.isStrNullOrEmpty(pl.itemId.IDName))
                {
                    ItemLineAdd itemAdd = new ItemLineAdd();
                    itemAdd.desc = pl.Description;
                    itemAdd.quantity = Decimal.Round(pl.quantity,5);
                    itemAdd.cost = Decimal.Round(pl.unitPrice,5);
                    // A negative item amount is flipped in the source PaymentLine itself, so -25.5
                    // becomes 25.50 on the line.
                    if (pl.amount < 0.0m)
                    {
                        pl.amount = pl.amount * -1;
                        Utilities.Logger.LoggerInstance.LogMessage(String.Format("Amount is coverted as +ve amount for Item Line : {0}, {1}\n{2}", itemAdd.desc, itemAdd.quantity, itemAdd.cost), Utilities.Logger.MsgType.InfoMessage);
                    }

                    itemAdd.amount = Decimal.Round(pl.amount, 2);

                    if (pl.accountNo != null)
                    {
                        itemAdd.overItemAccRef = new TypeRef();
                        itemAdd.overItemAccRef.fname = AccountsRq.GetQBAccountName(pl.accountNo.AccountNo);
                    }
                    if (cAddRq.checkAdd.itemLineAdd == null)
                        cAddRq.checkAdd.itemLineAdd = new List<ItemLineAdd>();
                    cAddRq.checkAdd.itemLineAdd.Add(itemAdd);
                }
                else
                {
                    // A line with no account, or with an unreadable account type, gets the default
                    // expense account. Receivable and payable accounts are mapped by type, and a
                    // missing payee is first filled with a temporary vendor or customer. A mapped
                    // name that comes back empty also falls back to the default expense.
                    ExpenseLineAdd expAdd = new ExpenseLineAdd();
                    expAdd.amount = decimal.Round(pl.amount, 2);
                    expAdd.memo = pl.Description;
                    String ractName = null;
                    if ((pl.accountNo != null) && !QBDTUtility.isStrNullOrEmpty(pl.accountNo.AccountNo))
                    {
                        ractName = AccountsRq.GetAccountType(pl.accountNo.AccountNo);
                    }

                    expAdd.accRef = new TypeRef();
                    // Any account type other than receivable or payable uses its converted name
                    // directly.
                    if ((ractName != null) && (ractName != "AccountsReceivable") && (ractName != "AccountsPayable"))
                    {
                        expAdd.accRef.fname = AccountsRq.GetQBAccountName(pl.accountNo.AccountNo);
                    }
                    else
                    {
                        if ((ractName != null) && ((ractName == "AccountsReceivable")
                            || (ractName == "AccountsPayable")))
                        {
                            if (pPayment.custVenEmp == 1 || pPayment.custVenEmp == 2)
                            {
                                if ((cAddRq.checkAdd.payeeEntityRef == null) || QBDTUtility.isStrNullOrEmpty(cAddRq.checkAdd.payeeEntityRef.fname))
                                {
                                    cAddRq.checkAdd.payeeEntityRef = new TypeRef();
                                    // The temporary payee follows the account type, not
                                    // custVenEmp: a customer payment on a payable account gets a
                                    // temporary vendor.
                                    cAddRq.checkAdd.payeeEntityRef.fname = (ractName == "AccountsPayable") ?
                                        new VendorsRq(qbXMLver).GetTempVendor() : new CustomersRq(qbXMLver).GetTempCustomer();
                                }
                            }

                            // A line tied to a matching party (payable for a vendor, receivable
                            // for a customer) also carries that payee as the customer reference.
                            if (ractName == "AccountsPayable" && pPayment.custVenEmp == 2)
                            {
                                expAdd.accRef.fname = PTUtility.GetARAPAccountNames(pl.accountNo.AccountNo, ACCOUNT_TYPE.ACCOUNT_TYPE_ACCOUNTPAYABLE);
                                expAdd.custRef = new TypeRef();
                                expAdd.custRef.fname = cAddRq.checkAdd.payeeEntityRef.fname;
                            }
                            else if (ractName == "AccountsReceivable" && pPayment.custVenEmp == 1)
                            {
                                expAdd.accRef.fname = PTUtility.GetARAPAccountNames(pl.accountNo.AccountNo, ACCOUNT_TYPE.ACCOUNT_TYPE_RECEIVABLE);
                                expAdd.custRef = new TypeRef();
                                expAdd.custRef.fname = cAddRq.checkAdd.payeeEntityRef.fname;
                            }
                            else
                            {
                                // A party that does not match the account type gets only the
                                // mapped account, with no customer reference.
                                ACCOUNT_TYPE type = (ractName == "AccountsReceivable") ? ACCOUNT_TYPE.ACCOUNT_TYPE_RECEIVABLE : ACCOUNT_TYPE.ACCOUNT_TYPE_ACCOUNTPAYABLE;
                                expAdd.accRef.fname = PTUtility.GetARAPAccountNames(pl.accountNo.AccountNo, type);
                            }
                        }
                        else
                        {
                            expAdd.accRef.fname = QBDTUtility.defaultExpense();
                        }
                    }
                    if (QBDTUtility.isStrNullOrEmpty(expAdd.accRef.fname))
                        expAdd.accRef.fname = QBDTUtility.defaultExpense();

                    if (cAddRq.checkAdd.expLineAdd == null)
                    {
                        cAddRq.checkAdd.expLineAdd = new List<ExpenseLineAdd>();
                    }

                    cAddRq.checkAdd.expLineAdd.Add(expAdd);
                }
            }
            // Voided and customer checks are sent by ProcessCheckAddRequest right away so their
            // TxnId is available; all others are batched.
            if (pPayment.transVoidedBy > 0 || pPayment.custVenEmp == 1)
            {
                checkAddRqList.Add(cAddRq);
            }
            else
            {
                PeachtreeConversion.sdkRq.AddDataToRequestQueue<CheckAddRq>(cAddRq);
            }
        }

        #endregion
        #region public methods and data
        /// <summary>
        /// For a voided payment, it sends the held check, voids it, and drops the list. For a
        /// customer payment, it sends the check and records it as payment information for that
        /// customer's invoices.
        /// </summary>
        public void ProcessCheckAddRequest(PAW_Payment pPayment)
        {
            CreateCheckAddRq(pPayment);
            if (pPayment.transVoidedBy > 0)
            {
                if (checkAddRqList != null)
                {
                    SdkRequestCreator sdk = new SdkRequestCreator(qbXMLver);
                    sdk.AddDataToRequestQueue<CheckAddRq>(checkAddRqList);
                    // Clearing this first ensures that SetCheckAsVoid never voids a check left
                    // over from an earlier request.
                    QBResponseDictionary.checkInfo = null;
                    PeachtreeConversion.qbReqProcessor.ProcessRequest(sdk, "CheckAddRs");
                    SetCheckAsVoid();
                    checkAddRqList.Clear();
                    checkAddRqList = null;
                    return;
                }
            }
            else
            {
                if (pPayment.custVenEmp == 1)
                {
                    QBResponseDictionary.checkInfo = null;
                    ProcessCheck();
                    // In this branch vendorId holds the customer id, because custVenEmp is 1.
                    if (QBResponseDictionary.checkInfo != null && QBResponseDictionary.checkInfo.TxnId != null && pPayment.vendorId != null && !QBDTUtility.isStrNullOrEmpty(pPayment.vendorId.VendorId))
                    {
                        // The payment is recorded with the check number, TxnId, account and amount
                        // from the response, with 0L and null as the last two arguments.
                        SalesJournalRq.AddInvoicePaymentInfo(pPayment.vendorId.VendorId, pPayment.checkNumber, QBResponseDictionary.checkInfo.TxnId, QBResponseDictionary.checkInfo.account,
                            QBResponseDictionary.checkInfo.amount, 0L, null);
                    }

                }
            }
        }

        // send all checks to qb
        public void ProcessCheck()
        {
            // Sends all held checks as one batch and expects CheckAddRs responses.
            if (checkAddRqList != null)
            {
                SdkRequestCreator sdk = new SdkRequestCreator(qbXMLver);
                sdk.AddDataToRequestQueue<CheckAddRq>(checkAddRqList);
                PeachtreeConversion.qbReqProcessor.ProcessRequest(sdk, "CheckAddRs");
                checkAddRqList.Clear();
                checkAddRqList = null;
            }
        }

        /// <summary>
        /// Voids the check whose response is in QBResponseDictionary.checkInfo, and does nothing
        /// when there is none.
        /// </summary>
        private void SetCheckAsVoid()
        {
            if (QBResponseDictionary.checkInfo != null)
            {
                // Voids are built with the maximum qbXML version, not the instance's version.
                TxnVoidRqCreator txn = new TxnVoidRqCreator(PeachtreeConversion.qbXMLMaxVer);
                txn.SetTxnVoid(TxnVoidType.Check, QBResponseDictionary.checkInfo.TxnId);
                txn.PushTxnVoid(ref PeachtreeConversion.qbReqProcessor);
            }
        }
        /// <summary>
        /// Voids the check with the given TxnId; a null TxnId is ignored.
        /// </summary>
        public void SetCheckAsVoid(string txnId)
        {
            if (txnId != null)
            {
                TxnVoidRqCreator txn = new TxnVoidRqCreator(PeachtreeConversion.qbXMLMaxVer);
                txn.SetTxnVoid(TxnVoidType.Check, txnId);
                txn.PushTxnVoid(ref PeachtreeConversion.qbReqProcessor);
            }
        }

        #endregion
    }
}
