/*
 * Builds a readable description of a failed request for the error log. GetErrorTransactionInfo
 * takes the QBXML object from an SdkRequestCreator and picks the request list that matches the
 * given response type. It finds the entry in that list whose reqId equals requestId and formats a
 * few identifying fields from it, such as reference, date, name and account. The result is an
 * empty string when the QBXML object or its message set is null, when the chosen list is null,
 * when no entry matches, or when the type has no case. Optional references are null-checked and
 * shown as blank.
 */
using QBDTNextGen;
using QBDTNextGen.QBDTRequestCreator;
using schema = QBDTNextGen.schema;

namespace QBDTConversionToolLib
{
    /// <summary>
    /// Helper class for Error Logging
    /// </summary>
    internal class ErrorlogHelperClass
    {
        /// <summary>
        /// Gets the error transaction information.
        /// </summary>
        /// <param name="pSdkRequest">The p SDK request.</param>
        /// <param name="qbRqtype">The qb rqtype.</param>
        /// <param name="requestId">The request identifier.</param>
        /// <returns>Returns the error transaction info</returns>
        public string GetErrorTransactionInfo(SdkRequestCreator pSdkRequest, QBRequestType qbRqtype, uint requestId)
        {
            // The whole request object is read back from the creator, so the lookup only finds
            // requests that were queued on this same creator.
            schema.QBXML qbXmlObject = pSdkRequest.GetQBXMLRequestObj();
            string retMsg = string.Empty;

            // Without a message set there is nothing to search, so the method falls through and
            // returns the empty string.
            if (qbXmlObject != null && qbXmlObject.qbMsgRq != null)
            {
                // Each case looks only in the list for its own request type. A requestId that
                // belongs to another list gives an empty result.
                switch (qbRqtype)
                {
                    case QBRequestType.QBDT_ACCOUNTAddRs: if (qbXmlObject.qbMsgRq.accreq != null)
                            {
                                // Find returns the first entry whose reqId matches. If two
                                // requests share an id, only the first is described.
                                schema.AccountAddRq accAddRq = qbXmlObject.qbMsgRq.accreq.Find(arq => arq.reqId == requestId);
                                if (accAddRq != null)
                                {
                                    // The "Id" label is filled from the account name, and "Type"
                                    // from acctype.
                                    retMsg = string.Format("Account number : {0}\n  Id: {1} \n Type : {2}", accAddRq.accAdd.AccountNumber, accAddRq.accAdd.name, accAddRq.accAdd.acctype);
                                }

                            }

                        break;

                    case QBRequestType.QBDT_CUSTOMERADDRS: if (qbXmlObject.qbMsgRq.custAddRq != null)
                            {
                                // The lambda parameter reuses the name custAddRq, but it refers to
                                // one request entry, not to the list.
                                schema.CustomerAddRq custAdd = qbXmlObject.qbMsgRq.custAddRq.Find(custAddRq => custAddRq.reqId == requestId);
                                if (custAdd != null)
                                {
                                    // "Name" shows the first-name field, and "Id" shows the
                                    // company name.
                                    retMsg = (string.Format("Customer : \n Name : {0} \n Id : {1} \n Account Number {2}", custAdd.custAdd.fname, custAdd.custAdd.companyname, custAdd.custAdd.accno));
                                }
                            }

                        break;

                    case QBRequestType.QBDT_EMPLOYEEADDRS: if (qbXmlObject.qbMsgRq.empAddrq != null)
                            {
                                schema.EmployeeAddRq empAddRq = qbXmlObject.qbMsgRq.empAddrq.Find(empRq => empRq.reqId == requestId);
                                if (empAddRq != null)
                                {
                                    // "Emp Id" is taken from the accnu field of the employee add.
                                    retMsg = string.Format("Employee : \n Name : {0}\n PrintAs: {1}\n Emp Id : {2}", empAddRq.empAdd.fname, empAddRq.empAdd.printAs, empAddRq.empAdd.accnu);
                                }
                            }

                        break;

                    case QBRequestType.QBDT_INVENTORYADJUSTMENTADDRS: if (qbXmlObject.qbMsgRq.invAdjAddrq != null)
                            {
                                schema.InventoryAdjustmentAddRq iAdj = qbXmlObject.qbMsgRq.invAdjAddrq.Find(aAdj => aAdj.reqId == requestId);
                                if (iAdj != null)
                                {
                                    // Only accRef is null-checked. A missing account prints blank,
                                    // while refNum and txnDate are passed to string.Format as they
                                    // are, which prints a null as empty.
                                    retMsg = string.Format("Inventory Adjustment :\n Reference : {0}\n Account number : {1} \n Date : {2}", iAdj.invAdjAdd.refNum, iAdj.invAdjAdd.accRef != null ? iAdj.invAdjAdd.accRef.fname : "", iAdj.invAdjAdd.txnDate);
                                }
                            }

                        break;

                    case QBRequestType.QBDT_ITEMINVENTORYADDRS: if (qbXmlObject.qbMsgRq.itemInvAddrq != null)
                            {
                                schema.ItemInventoryAddRq item = qbXmlObject.qbMsgRq.itemInvAddrq.Find(item1 => item1.reqId == requestId);
                                if (item != null)
                                {
                                    // The account shown is the income account reference. When it
                                    // is absent, the account prints blank.
                                    retMsg = string.Format("Item Inventory : \n Name : {0}\n account : {1}", item.itemInvAdd.name, item.itemInvAdd.incAccRef != null ? item.itemInvAdd.incAccRef.fname : "");
                                }
                            }

                        break;

                    case QBRequestType.QBDT_ITEMSUBTOTAL_ADDRS: if (qbXmlObject.qbMsgRq.itemSubtotalddrq != null)
                            {
                                // The list name here is itemSubtotalddrq. The Subtotal class
                                // queues its item with reqId 0, so a lookup for id 0 finds that
                                // entry.
                                schema.ItemSubtotalAddRq item = qbXmlObject.qbMsgRq.itemSubtotalddrq.Find(itemSubRq => itemSubRq.reqId == requestId);
                                if (item != null)
                                {
                                    retMsg = string.Format("Item SubTotal :\n name : {0} \n Desc : {1}", item.itemSubAdd.name, item.itemSubAdd.itemDesc);
                                }
                            }

                        break;

                    case QBRequestType.QBDT_BILLADDRS: if (qbXmlObject.qbMsgRq.billAddrq != null)
                            {
                                schema.BillAddRq billRq = qbXmlObject.qbMsgRq.billAddrq.Find(aRq => aRq.reqId == requestId);
                                if (billRq != null)
                                {
                                    // Every field in this message is null-guarded, so a bill with
                                    // no reference, date, vendor or payables account still gives a
                                    // message with blank values.
                                    retMsg = string.Format("Bill Info : \n Reference\\Bill number : {0} \n Date :{1} \n Vendor : {2} \n AP account: {3} ", billRq.billAdd.refNum != null ? billRq.billAdd.refNum : "", billRq.billAdd.txnDate != null ? billRq.billAdd.txnDate : "", billRq.billAdd.vendorRef != null ? billRq.billAdd.vendorRef.fname : "", billRq.billAdd.apaAccRef != null ? billRq.billAdd.apaAccRef.fname : "");
                                }
                            }

                        break;

                    case QBRequestType.QBDT_BILLPAYMENTCHECKADDRS: if (qbXmlObject.qbMsgRq.billPaymentCheckAddrq != null)
                            {
                                schema.BillPaymentCheckAddRq bc = qbXmlObject.qbMsgRq.billPaymentCheckAddrq.Find(brq => brq.reqId == requestId);
                                if (bc != null)
                                {
                                    // The amount is the sum of the applied payment amounts. For
                                    // example, applications of 40.00 and 60.00 give 100.00. With
                                    // no applied transactions the amount stays 0.
                                    decimal amt = 0.0M;
                                    if (bc.billPayAdd.appToTxnAdd != null && bc.billPayAdd.appToTxnAdd.Count > 0)
                                    {
                                        // The loop only runs when the list exists and has entries.
                                        // An empty or null list leaves amt at zero instead of
                                        // failing.
                                        foreach (var app in bc.billPayAdd.appToTxnAdd)
                                        {
                                            amt = amt + app.paymentAmount;
                                        }
                                    }

                                    retMsg = string.Format("BillPayment  : \n Reference\\Paymnet number : {0} \n Date : {1} \n Vendor :{2} \n AP account : {3} \n amount : {4}", bc.billPayAdd.refNum != null ? bc.billPayAdd.refNum : "", bc.billPayAdd.txnDate != null ? bc.billPayAdd.txnDate : "", bc.billPayAdd.payeeEntityRef != null ? bc.billPayAdd.payeeEntityRef.fname : "", bc.billPayAdd.apaAccRef != null ? bc.billPayAdd.apaAccRef.fname : "", amt);
                                }
                            }

                        break;

                    case QBRequestType.QBDT_CHECKADDRS: if (qbXmlObject.qbMsgRq.checkAddrq != null)
                            {
                                schema.CheckAddRq chrq = qbXmlObject.qbMsgRq.checkAddrq.Find(brq => brq.reqId == requestId);
                                if (chrq != null)
                                {
                                    // A check's amount is the sum of its expense lines only. For
                                    // example, lines of 25.50 and 74.50 give 100.00.
                                    decimal amt = 0.0M;
                                    if (chrq.checkAdd.expLineAdd != null && chrq.checkAdd.expLineAdd.Count > 0)
                                    {
                                        foreach (var cd in chrq.checkAdd.expLineAdd)
                                        {
                                            amt = amt + cd.amount;
                                        }
                                    }

                                    // Item lines, if any, are not counted, so a check made only of
                                    // item lines shows amount 0.
                                    retMsg = string.Format("Check :\n Reference\\Check number : {0} \n Date : {1} \n PayeeEntity :{2} \n account : {3} \n amount : {4}", chrq.checkAdd.refNum != null ? chrq.checkAdd.refNum : "", chrq.checkAdd.txnDate != null ? chrq.checkAdd.txnDate : "", chrq.checkAdd.payeeEntityRef != null ? chrq.checkAdd.payeeEntityRef.fname : "", chrq.checkAdd.accRef != null ? chrq.checkAdd.accRef.fname : "", amt);
                                }
                            }

                        break;

                    case QBRequestType.QBDT_CREDITMEMOADDRS: if (qbXmlObject.qbMsgRq.creditMemoAddrq != null)
                            {
                                schema.CreditMemoAddRq creMemoRq = qbXmlObject.qbMsgRq.creditMemoAddrq.Find(crm => crm.reqId == requestId);
                                if (creMemoRq != null)
                                {
                                    // The customer and receivables account are shown by their
                                    // fname. Each prints blank when its reference is null.
                                    retMsg = string.Format("Credit memo :\n Reference {0} \n Date : {1} \n CustomerName :{2} \n AR account : {3}", creMemoRq.cMemoAdd.refNum != null ? creMemoRq.cMemoAdd.refNum : "", creMemoRq.cMemoAdd.txnDate != null ? creMemoRq.cMemoAdd.txnDate : "", creMemoRq.cMemoAdd.custRef != null ? creMemoRq.cMemoAdd.custRef.fname : "", creMemoRq.cMemoAdd.araAccRef != null ? creMemoRq.cMemoAdd.araAccRef.fname : "");
                                }
                            }

                        break;

                    case QBRequestType.QBDT_DEPOSITADDRS: if (qbXmlObject.qbMsgRq.depAddrq != null)
                            {
                                schema.DepositAddRq depAddRq = qbXmlObject.qbMsgRq.depAddrq.Find(dep => dep.reqId == requestId);
                                if (depAddRq != null)
                                {
                                    // The deposit holds a single line object, not a list. The
                                    // payee, check number and amount all come from that one line.
                                    if (depAddRq.depAdd.depLineAdd != null)
                                    {
                                        retMsg = string.Format("Deposite :\n PayeeEntity {0} \n Check/Reference number : {1} \n amount :{2} \n Date : {3}", depAddRq.depAdd.depLineAdd.entityRef != null ? depAddRq.depAdd.depLineAdd.entityRef.fname : "", depAddRq.depAdd.depLineAdd.checknu, depAddRq.depAdd.depLineAdd.amount, depAddRq.depAdd.txnDate);
                                    }
                                    else
                                    {
                                        // With no deposit line there is nothing to identify the
                                        // deposit, so the message is left empty even though the
                                        // request was found.
                                        retMsg = string.Empty;
                                    }
                                }
                            }

                        break;

                    case QBRequestType.QBDT_ESTIMATEADDRS: if (qbXmlObject.qbMsgRq.estimateAddrq != null)
                            {
                                schema.EstimateAddRq estimateAddRq = qbXmlObject.qbMsgRq.estimateAddrq.Find(esmt => esmt.reqId == requestId);
                                if (estimateAddRq != null)
                                {
                                    // refNum and txnDate are printed as they are. Only the
                                    // customer reference is null-guarded.
                                    retMsg = string.Format("Estimate : \n Reference : {0}\n Date : {1} \n Customer Name : {2}", estimateAddRq.estAdd.refNum, estimateAddRq.estAdd.txnDate, estimateAddRq.estAdd.custRef != null ? estimateAddRq.estAdd.custRef.fname : "");
                                }
                            }

                        break;

                    case QBRequestType.QBDT_JOURNALENTRYADDRS: if (qbXmlObject.qbMsgRq.jEntryAddrq != null)
                            {
                                schema.JournalEntryAddRq j = qbXmlObject.qbMsgRq.jEntryAddrq.Find(jent => jent.reqId == requestId);
                                if (j != null)
                                {
                                    // Journal entries are described only by reference and date.
                                    // Their lines are not summarised.
                                    retMsg = string.Format("Journal Entry :\n Reference:{0}\n Date : {1}", j.jEntryAdd.refNum, j.jEntryAdd.txnDate);
                                }
                            }

                        break;

                    case QBRequestType.QBDT_RECEIVEPAYMENTADDRS: if (qbXmlObject.qbMsgRq.recePayAddrq != null)
                            {
                                schema.ReceivePaymentAddRq rpay = qbXmlObject.qbMsgRq.recePayAddrq.Find(prq => prq.reqId == requestId);
                                if (rpay != null)
                                {
                                    // The total comes directly from the request's toralAmount
                                    // field and is not recomputed from applied amounts.
                                    retMsg = string.Format("ReceivePayment : \n Reference :{0}\n Customer : {1} \n AR account : {2} \n Total amount :{3}", rpay.receivePayAdd.refNum, rpay.receivePayAdd.custRef != null ? rpay.receivePayAdd.custRef.fname : "", rpay.receivePayAdd.araAccRef != null ? rpay.receivePayAdd.araAccRef.fname : "", rpay.receivePayAdd.toralAmount);
                                }
                            }

                        break;

                    case QBRequestType.QBDT_RECEIVEPAYMENTMODRS: if (qbXmlObject.qbMsgRq.rpaymentModRq != null)
                            {
                                // Modify requests live in their own list, rpaymentModRq, separate
                                // from the add list used in the previous case.
                                schema.ReceivePaymentModRq rpay = qbXmlObject.qbMsgRq.rpaymentModRq.Find(prq => prq.reqId == requestId);
                                if (rpay != null)
                                {
                                    // A payment modification has no reference in this message,
                                    // only the customer and the TotalAmount field of rpmod.
                                    retMsg = string.Format("ReceivePayment : \nCustomer : {0} \n  Total amount :{1}", rpay.rpmod.custRef != null ? rpay.rpmod.custRef.fname : "", rpay.rpmod.TotalAmount);
                                }
                            }

                        break;

                    case QBRequestType.QBDT_SALESORDERADDRS: if (qbXmlObject.qbMsgRq.salOrderAddrq != null)
                            {
                                schema.SalesOrderAddRq s = qbXmlObject.qbMsgRq.salOrderAddrq.Find(so => so.reqId == requestId);
                                if (s != null)
                                {
                                    // Both the sales rep and the customer are null-guarded. The
                                    // reference and date are printed as they are.
                                    retMsg = string.Format("SalesOrder :\n Referece :{0} \n SalesRepRef : {1}\n Customer : {2}\n Date :{3}", s.salOrAdd.refNum, s.salOrAdd.salRepRef != null ? s.salOrAdd.salRepRef.fname : "", s.salOrAdd.custRef != null ? s.salOrAdd.custRef.fname : "", s.salOrAdd.txnDate);
                                }
                            }

                        break;

                    case QBRequestType.QBDT_SALESRECEIPTADDRS: if (qbXmlObject.qbMsgRq.salReceiptAddrq != null)
                            {
                                schema.SalesReceiptAddRq sr = qbXmlObject.qbMsgRq.salReceiptAddrq.Find(srq => srq.reqId == requestId);
                                if (sr != null)
                                {
                                    // A sales receipt is identified by reference, customer and
                                    // date. No amount is shown.
                                    retMsg = string.Format("Sales Receipt :\n Reference : {0}\n Customer : {1}\n Date : {2}", sr.salReceiptAdd.refNum, sr.salReceiptAdd.custRef != null ? sr.salReceiptAdd.custRef.fname : "", sr.salReceiptAdd.txnDate);
                                }
                            }

                        break;

                    // These response types are listed on purpose with no message of their own.
                    // They share the default branch and give an empty string, the same as any
                    // unlisted type.
                    case QBRequestType.QBDT_ACCOUNTMODRS:
                    case QBRequestType.QBDT_CUSTOMERMODRS:
                    case QBRequestType.QBDT_CUSTOMERTYPEADDRS:
                    case QBRequestType.QBDT_DATAEXTADDRS:
                    case QBRequestType.QBDT_DATAEXTDEFADDRS:
                    case QBRequestType.QBDT_EMPLOYEEMODRS:
                    case QBRequestType.QBDT_INVOICEADDRS:
                    case QBRequestType.QBDT_PAYMENTMETHODADDRS:
                    case QBRequestType.QBDT_PURCHASEORDERADDRS:
                    default: retMsg = string.Empty;
                        break;
                }

                // Inside the guarded block the result is whatever the chosen case set, or the
                // empty string if no entry matched.
                return retMsg;
            }

            // This is reached only when the QBXML object or its message set is null, so it always
            // returns the empty string.
            return retMsg;
        }
    }
}
