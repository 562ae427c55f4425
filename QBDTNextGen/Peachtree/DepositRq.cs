/*
 * Converts a Peachtree payment into QuickBooks deposit add requests, one for each payment line,
 * each with its own ID from a static counter. Lines of a payment that is not voided go to the
 * shared PeachtreeConversion.sdkRq. Lines of a voided payment are held in depAddRqList and sent at
 * once by ProcessDepositeAddRequest. SetDepositeAsVoid then voids them using the transaction IDs
 * it finds in QBResponseDictionary.depositeResponseInfo.
 */
using System;
using System.Collections.Generic;
using QBDTNextGen.QBDTRequestCreator;
using QBDTNextGen.schema;
using PeachTreeNextGen;
using CustVenEmp = PeachTreeNextGen.SRC_TYPE;
using System.Collections.Concurrent;

namespace QBDTNextGen.Peachtree
{
    class DepositRq
    {
        private static uint reqID;
        List<QBDTNextGen.schema.DepositAddRq> depAddRqList;
        private string qbXMLver = "";

        public DepositRq(string xmlver)
        {
            qbXMLver = xmlver;
        }

        /// <summary>
        /// Each payment line yields a separate deposit that repeats the payment's date, deposit
        /// account and memo, so a payment with three lines makes three requests. Nothing is built
        /// when numOfDist is zero or less.
        /// </summary>
        private void CreateDepositeAddRequest(PAW_Payment pPayment)
        {
            if (pPayment.numOfDist > 0)
            {
                foreach (PaymentLine payLine in pPayment.paymentLines)
                {
                    QBDTNextGen.schema.DepositAddRq depAddReq = new QBDTNextGen.schema.DepositAddRq();
                    depAddReq.reqId = reqID++;
                    depAddReq.depAdd = new QBDTNextGen.schema.DepositAdd();
                    if (pPayment.dateTime != null)
                    {
                        if (!QBDTUtility.isStrNullOrEmpty(pPayment.dateTime.ShortDateTime))
                        {
                            depAddReq.depAdd.txnDate = DateTime.Parse(pPayment.dateTime.ShortDateTime).ToString("yyyy-MM-dd");
                        }
                    }
                    // Bank and other current asset accounts are used directly. Any other type is
                    // first registered in PTUtility.subAccountInfo and is then replaced by a bank
                    // sub-account from CreateSubAccount. That sub-account is named from the
                    // account number plus QBDTUtility.AccNumberPrefix and described as the
                    // Peachtree description plus -subBan.
                    if (pPayment.accountNo != null)
                    {
                        depAddReq.depAdd.depAccRef = new TypeRef();
                        string actType = AccountsRq.GetAccountType(pPayment.accountNo.AccountNo);
                        if ((actType == "Bank") || (actType == "OtherCurrentAsset"))
                        {
                            depAddReq.depAdd.depAccRef.fname =
                                    AccountsRq.GetQBAccountName(pPayment.accountNo.AccountNo);
                            
                        }
                        else
                        {
                            if (!PTUtility.subAccountInfo.ContainsKey(pPayment.accountNo.AccountNo))
                                PTUtility.subAccountInfo.Add(pPayment.accountNo.AccountNo, "");

                            depAddReq.depAdd.depAccRef.fname =
                                PTUtility.CreateSubAccount(PeachtreeConversion.qbXMLMaxVer, pPayment.accountNo.AccountNo,
                                pPayment.accountNo.AccountNo + QBDTUtility.AccNumberPrefix,
                                AccountsRq.GetPTAccountDesc(pPayment.accountNo.AccountNo) + "-subBan",
                                ACCOUNT_TYPE.ACCOUNT_TYPE_BANK);
                        }
                    }

                    if (!QBDTUtility.isStrNullOrEmpty(pPayment.checkNumber))
                    {
                        depAddReq.depAdd.memo = pPayment.checkNumber;
                    }
                    DepositLineAdd depLineAdd = new DepositLineAdd();

                    // The payee defaults to vendorName. When a vendor ID is present, custVenEmp
                    // picks the customer, vendor or employee lookup, and any other value clears
                    // the name so that no entity reference is set.
                    string EntityName = pPayment.vendorName;
                    if ((pPayment.vendorId != null) && !QBDTUtility.isStrNullOrEmpty(pPayment.vendorId.VendorId))
                    {
                        switch (pPayment.custVenEmp)
                        {
                            case (int)CustVenEmp.CUST_VEN_EMP_CUSTOMER:
                                EntityName = CustomersRq.GetCustomerQBName(pPayment.vendorId.VendorId);
                                break;
                            case (int)CustVenEmp.CUST_VEN_EMP_VENDOR:
                                EntityName = VendorsRq.GetVendorQBName(pPayment.vendorId.VendorId);
                                break;
                            case (int)CustVenEmp.CUST_VEN_EMP_EMPLOYEE:
                                EntityName = EmployeeRq.GetEmployeeQBName(pPayment.vendorId.VendorId);
                                break;
                            default:
                                EntityName = null;
                                break;
                        }
                    }
                    // The entity name is passed through GetProperString with a limit of 209.
                    if (!QBDTUtility.isStrNullOrEmpty(EntityName))
                    {
                        depLineAdd.entityRef = new TypeRef();
                        depLineAdd.entityRef.fname = QBDTUtility.GetProperString(EntityName, 209);
                    }
                    // The line amount is made positive: -50 becomes 50.
                    depLineAdd.amount = payLine.amount;
                    if (depLineAdd.amount < 0.0m)
                    {
                        depLineAdd.amount *= new decimal(-1);
                    }
                    if (payLine.accountNo != null)
                    {
                        depLineAdd.accRef = new TypeRef();
                        string actType = AccountsRq.GetAccountType(payLine.accountNo.AccountNo);
                        // For AR or AP lines on customer or vendor payments, a missing entity is
                        // filled with the temporary vendor for AP or the temporary customer for
                        // AR. Across the three branches below, the account type passed to
                        // GetARAPAccountNames always matches actType.
                        if ((actType == "AccountsReceivable") || (actType == "AccountsPayable"))
                        {
                            if ((pPayment.custVenEmp == (int)CustVenEmp.CUST_VEN_EMP_CUSTOMER) ||
                               (pPayment.custVenEmp == (int)CustVenEmp.CUST_VEN_EMP_VENDOR))
                            {
                                if (depLineAdd.entityRef == null || QBDTUtility.isStrNullOrEmpty(depLineAdd.entityRef.fname))
                                {
                                    depLineAdd.entityRef = new TypeRef();
                                    depLineAdd.entityRef.fname = (actType == "AccountsPayable") ?
                                        new VendorsRq(qbXMLver).GetTempVendor() : new CustomersRq(qbXMLver).GetTempCustomer();
                                }
                            }
                            if (actType == "AccountsPayable" && pPayment.custVenEmp == (int)CustVenEmp.CUST_VEN_EMP_VENDOR)
                            {
                                depLineAdd.accRef.fname = PTUtility.GetARAPAccountNames(
                                     payLine.accountNo.AccountNo, ACCOUNT_TYPE.ACCOUNT_TYPE_ACCOUNTPAYABLE);
                            }
                            else if (actType == "AccountsReceivable" && pPayment.custVenEmp == (int)CustVenEmp.CUST_VEN_EMP_CUSTOMER)
                            {
                                depLineAdd.accRef.fname = PTUtility.GetARAPAccountNames(
                                    payLine.accountNo.AccountNo, ACCOUNT_TYPE.ACCOUNT_TYPE_RECEIVABLE);
                            }
                            else
                            {
                                ACCOUNT_TYPE acType = (actType == "AccountsReceivable") ? ACCOUNT_TYPE.ACCOUNT_TYPE_RECEIVABLE : ACCOUNT_TYPE.ACCOUNT_TYPE_ACCOUNTPAYABLE;
                                depLineAdd.accRef.fname = PTUtility.GetARAPAccountNames(
                                    payLine.accountNo.AccountNo, acType);
                            }
                        }
                        else
                        {
                            depLineAdd.accRef.fname =
                                AccountsRq.GetQBAccountName(payLine.accountNo.AccountNo);
                        }
                    }

                    // Because && binds tighter than ||, the fallback applies when the line account
                    // equals the deposit account or when the line account name is empty. In either
                    // case the line goes to QBDTUtility.defaultIncome, and the memo records the
                    // amount and the Peachtree account.
                    if ((depLineAdd.accRef != null) && (depAddReq.depAdd.depAccRef != null) && (depLineAdd.accRef.fname == depAddReq.depAdd.depAccRef.fname)
                        || ((depLineAdd.accRef != null) && (QBDTUtility.isStrNullOrEmpty(depLineAdd.accRef.fname))))
                    {
                        depLineAdd.accRef.fname = QBDTUtility.defaultIncome();
                        depLineAdd.memo = string.Format("Both the Peachtree input accounts are same, so CCT is using defalut QB account to deposite {0} amount  and this transcation belogs to {1}", depLineAdd.amount, payLine.accountNo.AccountNo);
                    }
                    // The check number goes into both the deposit memo and the line; on the line
                    // it passes through GetProperString with a limit of 11.
                    depLineAdd.checknu = QBDTUtility.GetProperString(pPayment.checkNumber, 11);
                    depAddReq.depAdd.depLineAdd = depLineAdd;


                    // Voided payments are held back so that ProcessDepositeAddRequest can send
                    // them and then void them right away.
                    if (pPayment.transVoidedBy > 0)
                    {
                        if (depAddRqList == null)
                        {
                            depAddRqList = new List<QBDTNextGen.schema.DepositAddRq>();
                        }
                        depAddRqList.Add(depAddReq);
                    }
                    else
                    {
                        PeachtreeConversion.sdkRq.AddDataToRequestQueue<DepositAddRq>(depAddReq);
                    }
                }
            }
        }

        /// <summary>
        /// Resets depositeResponseInfo first, so IDs left over from an earlier payment are not
        /// voided together with this one. For a voided payment the held batch is sent through its
        /// own SdkRequestCreator and ProcessRequest before SetDepositeAsVoid runs, so the voids
        /// follow the add responses. The batch is then dropped.
        /// </summary>
        public void ProcessDepositeAddRequest(PAW_Payment pPayment)
        {
            QBResponseDictionary.depositeResponseInfo = null;
            CreateDepositeAddRequest(pPayment);
            if (pPayment.transVoidedBy > 0)
            {
                if (depAddRqList != null)
                {
                    SdkRequestCreator sReqCreator = new SdkRequestCreator(qbXMLver);
                    sReqCreator.AddDataToRequestQueue<QBDTNextGen.schema.DepositAddRq>(depAddRqList);

                    PeachtreeConversion.qbReqProcessor.ProcessRequest(sReqCreator, "DepositAddRs");

                    SetDepositeAsVoid();
                    depAddRqList.Clear();
                    depAddRqList = null;
                }
            }
        }

        /// <summary>
        /// Does nothing when depositeResponseInfo is null or empty. Otherwise every listed
        /// transaction ID goes into one void request, which is pushed before the list is cleared
        /// and set to null.
        /// </summary>
        public void SetDepositeAsVoid()
        {
            if (QBResponseDictionary.depositeResponseInfo != null)
            {
                if (QBResponseDictionary.depositeResponseInfo.Count > 0)
                {
                    TxnVoidRqCreator txnVoidReq = new TxnVoidRqCreator(PeachtreeConversion.qbXMLMaxVer);
                    foreach (string TxnId in QBResponseDictionary.depositeResponseInfo)
                    {
                        txnVoidReq.SetTxnVoid(TxnVoidType.Deposit, TxnId);
                    }
                    txnVoidReq.PushTxnVoid(ref PeachtreeConversion.qbReqProcessor);
                    QBResponseDictionary.depositeResponseInfo.Clear();
                    QBResponseDictionary.depositeResponseInfo = null;
                }
            }
        }
    }
}
