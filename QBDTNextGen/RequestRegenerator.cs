/*
 * Resends the contents of an already built qbXML request, one item at a time, through the
 * QBRequestProcessor given to the constructor. RegeneratRequest takes the QBXML object from an
 * SdkRequestCreator, walks its message lists in a fixed sequence and hands each non-empty list to
 * ProcessSingleRequest. That helper queues each item on an SdkRequestCreator built with the stored
 * qbXML version, resends it and collects the returned ids. Progress messages are published before
 * validation and before resending. Only receive-payment add and bill-payment-check add ids reach
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using QBDTNextGen.schema;
using CommonInterfacelib.ProgressbarMesgEventLib;
using QBDTNextGen.QBDTRequestCreator;

namespace QBDTNextGen
{
    /// <summary>
    /// Keeps only the processor and the qbXML version, and neither changes after construction.
    /// </summary>
    class RequestRegenerator
    {
        QBRequestProcessor reqProcessor;
        /// <summary>
        /// The "13.0" default is always replaced, because the only constructor assigns ver.
        /// </summary>
        string xmlver = "13.0";

        public RequestRegenerator(string ver,QBRequestProcessor pro)
        {
            xmlver = ver;
            reqProcessor = pro;
        }

        /// <summary>
        /// Deserializes a qbXML string into a QBXML object with XmlSerializer; any failure, from
        /// malformed XML to a schema mismatch, is swallowed and yields null.
        /// </summary>
        [Obsolete("Method is deprecated")]
        QBXML GetRequest(string xml)
        {
            QBXML req = null;
            try
            {
                XmlReader reader = XmlReader.Create(new StringReader(xml));
                XmlSerializer serializer = new XmlSerializer(typeof(QBXML));
                req = (QBXML)serializer.Deserialize(reader);
            }
            catch (Exception)
            {

            }
            return req;
        }

        /// <summary>
        /// Generic over the item type so every message list shares one loop; T is only passed to
        /// AddDataToRequestQueue and ToString, so it needs no constraint.
        /// </summary>
        List<string> ProcessSingleRequest<T>(List<T> reqList)
        {
            List<string> requestIDList = new List<string>();
            // One creator serves the whole list and is built with the version from the
            // constructor; NewRquest is called after each item before the next one is queued.
            SdkRequestCreator request = new SdkRequestCreator(xmlver);
            // A null or empty list returns an empty id list without resending anything.
            if (reqList != null && reqList.Count > 0)
            {
                foreach (T req in reqList)
                {
                    request.AddDataToRequestQueue(req);
                    // Its return value is discarded; it runs after the item is queued and before
                    // ResendRequest.
                    request.GetRquestAsString();
                    // The item's ToString text is passed alongside the creator, and the returned
                    // id may be null or empty.
                    string reqId = reqProcessor.ResendRequest(request, req.ToString());
                    // Null or empty ids are dropped, so the result can be shorter than reqList:
                    // three items where one resend returns an empty id give two ids.
                    if (!QBDTUtility.isStrNullOrEmpty(reqId))
                    {
                        requestIDList.Add(reqId);
                    }
                    request.NewRquest();
                }
            }
            return requestIDList;
        }

        public List<string> RegeneratRequest(SdkRequestCreator pSdkRequest)
        {
            List<string> newReqIdList = new List<string>();

            // Published before the request object is read, so this message appears even when
            // nothing is resent.
            PublichNotification.PublishProgressBarMesg(-1, "Validating request...", JOB_STATUS.SEND, "Conversion is in progress...");

            // When this object or its qbMsgRq is null, nothing is resent and an empty list is
            // returned after only the first progress message.
            QBXML qbxmlreq = pSdkRequest.GetQBXMLRequestObj();

            if (qbxmlreq != null && qbxmlreq.qbMsgRq != null)
            {
                PublichNotification.PublishProgressBarMesg(-1, "Resending request...", JOB_STATUS.SEND, "Conversion is in progress...");

                // The if blocks run in a fixed sequence. Setup adds such as accounts, terms,
                // types, customers, vendors, employees and items come before transactions such as
                // journal entries, invoices, bills and checks, and modify requests run last.
                // Moving a block changes when its items are resent relative to the others.
                if (qbxmlreq.qbMsgRq.accreq != null && qbxmlreq.qbMsgRq.accreq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.accreq);
                }
                if (qbxmlreq.qbMsgRq.stTermrq != null && qbxmlreq.qbMsgRq.stTermrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.stTermrq);
                }
                if (qbxmlreq.qbMsgRq.jobTyperq != null && qbxmlreq.qbMsgRq.jobTyperq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.jobTyperq);
                }
                if (qbxmlreq.qbMsgRq.dExtDefAddrq != null && qbxmlreq.qbMsgRq.dExtDefAddrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.dExtDefAddrq);
                }
                if (qbxmlreq.qbMsgRq.custTypeAddRq != null && qbxmlreq.qbMsgRq.custTypeAddRq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.custTypeAddRq);
                }
                if (qbxmlreq.qbMsgRq.custAddRq != null && qbxmlreq.qbMsgRq.custAddRq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.custAddRq);
                }
                if (qbxmlreq.qbMsgRq.shipMetAddRq != null && qbxmlreq.qbMsgRq.shipMetAddRq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.shipMetAddRq);
                }
                if (qbxmlreq.qbMsgRq.paymentMethodAddRq != null && qbxmlreq.qbMsgRq.paymentMethodAddRq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.paymentMethodAddRq);
                }
                if (qbxmlreq.qbMsgRq.venTypeAddrq != null && qbxmlreq.qbMsgRq.venTypeAddrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.venTypeAddrq);
                }
                if (qbxmlreq.qbMsgRq.venAddrq != null && qbxmlreq.qbMsgRq.venAddrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.venAddrq);
                }
                if (qbxmlreq.qbMsgRq.empAddrq != null && qbxmlreq.qbMsgRq.empAddrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.empAddrq);
                }
                if (qbxmlreq.qbMsgRq.salesRepAddrq != null && qbxmlreq.qbMsgRq.salesRepAddrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.salesRepAddrq);
                }
                if (qbxmlreq.qbMsgRq.itemInvAddrq != null && qbxmlreq.qbMsgRq.itemInvAddrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.itemInvAddrq);
                }
                if (qbxmlreq.qbMsgRq.itemNonInvAddrq != null && qbxmlreq.qbMsgRq.itemNonInvAddrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.itemNonInvAddrq);
                }
                if (qbxmlreq.qbMsgRq.itemSerAddrq != null && qbxmlreq.qbMsgRq.itemSerAddrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.itemSerAddrq);
                }
                if (qbxmlreq.qbMsgRq.itemOtherChargeAddrq != null && qbxmlreq.qbMsgRq.itemOtherChargeAddrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.itemOtherChargeAddrq);
                }
                if (qbxmlreq.qbMsgRq.itemSalesTaxAddrq != null && qbxmlreq.qbMsgRq.itemSalesTaxAddrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.itemSalesTaxAddrq);
                }
                if (qbxmlreq.qbMsgRq.salTaxCodeAddrq != null && qbxmlreq.qbMsgRq.salTaxCodeAddrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.salTaxCodeAddrq);
                }
                if (qbxmlreq.qbMsgRq.itemInvAssAddrq != null && qbxmlreq.qbMsgRq.itemInvAssAddrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.itemInvAssAddrq);
                }
                if (qbxmlreq.qbMsgRq.itemSalTaxGroupAddrq != null && qbxmlreq.qbMsgRq.itemSalTaxGroupAddrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.itemSalTaxGroupAddrq);
                }
                if (qbxmlreq.qbMsgRq.invAdjAddrq != null && qbxmlreq.qbMsgRq.invAdjAddrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.invAdjAddrq);
                }
                if (qbxmlreq.qbMsgRq.dataExtAddRq != null && qbxmlreq.qbMsgRq.dataExtAddRq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.dataExtAddRq);
                }
                if (qbxmlreq.qbMsgRq.jEntryAddrq != null && qbxmlreq.qbMsgRq.jEntryAddrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.jEntryAddrq);
                }
                if (qbxmlreq.qbMsgRq.creditMemoAddrq != null && qbxmlreq.qbMsgRq.creditMemoAddrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.creditMemoAddrq);
                }
                if (qbxmlreq.qbMsgRq.estimateAddrq != null && qbxmlreq.qbMsgRq.estimateAddrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.estimateAddrq);
                }
                if (qbxmlreq.qbMsgRq.invAddrq != null && qbxmlreq.qbMsgRq.invAddrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.invAddrq);
                }
                if (qbxmlreq.qbMsgRq.salOrderAddrq != null && qbxmlreq.qbMsgRq.salOrderAddrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.salOrderAddrq);
                }
                if (qbxmlreq.qbMsgRq.salReceiptAddrq != null && qbxmlreq.qbMsgRq.salReceiptAddrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.salReceiptAddrq);
                }
                // Receive-payment add ids replace the starting list; ids from every list processed
                // before this point were already discarded.
                if (qbxmlreq.qbMsgRq.recePayAddrq != null && qbxmlreq.qbMsgRq.recePayAddrq.Count > 0)
                {
                    newReqIdList = ProcessSingleRequest(qbxmlreq.qbMsgRq.recePayAddrq);
                }
                if (qbxmlreq.qbMsgRq.purOrderAddrq != null && qbxmlreq.qbMsgRq.purOrderAddrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.purOrderAddrq);
                }
                if (qbxmlreq.qbMsgRq.venCreditAddrq != null && qbxmlreq.qbMsgRq.venCreditAddrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.venCreditAddrq);
                }
                if (qbxmlreq.qbMsgRq.billAddrq != null && qbxmlreq.qbMsgRq.billAddrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.billAddrq);
                }
                if (qbxmlreq.qbMsgRq.depAddrq != null && qbxmlreq.qbMsgRq.depAddrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.depAddrq);
                }
                // Bill-payment-check ids are appended, and this block runs after the
                // receive-payment one, so both sets survive: two payment ids and then one
                // bill-payment-check id return a three-item list. If this block ran before the
                // receive-payment step, that step's assignment would discard these ids.
                if (qbxmlreq.qbMsgRq.billPaymentCheckAddrq != null && qbxmlreq.qbMsgRq.billPaymentCheckAddrq.Count > 0)
                {
                    newReqIdList.AddRange(ProcessSingleRequest(qbxmlreq.qbMsgRq.billPaymentCheckAddrq));
                }
                if (qbxmlreq.qbMsgRq.checkAddrq != null && qbxmlreq.qbMsgRq.checkAddrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.checkAddrq);
                }
                if (qbxmlreq.qbMsgRq.accModReq != null && qbxmlreq.qbMsgRq.accModReq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.accModReq);
                }
                if (qbxmlreq.qbMsgRq.empModrq != null && qbxmlreq.qbMsgRq.empModrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.empModrq);
                }
                if (qbxmlreq.qbMsgRq.custModrq != null && qbxmlreq.qbMsgRq.custModrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.custModrq);
                }
                if (qbxmlreq.qbMsgRq.venModrq != null && qbxmlreq.qbMsgRq.venModrq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.venModrq);
                }
                if (qbxmlreq.qbMsgRq.rpaymentModRq != null && qbxmlreq.qbMsgRq.rpaymentModRq.Count > 0)
                {
                    ProcessSingleRequest(qbxmlreq.qbMsgRq.rpaymentModRq);
                }

            }
            // Holds only ids from the receive-payment add and bill-payment-check add lists, and is
            // empty when neither produced an id.
            return newReqIdList;
        }
    }
}
