/*
 * XML serialization shapes for qbXML requests. Each request class derives from RequestId, which
 * writes the requestID attribute. Its constructor sets qbReqType to the expected response kind,
 * which is kept out of the XML, and ToString returns the request element name. For reference-type
 * properties marked IsNullable = false, a null value is left out of the XML. Value types such as
 * bool and decimal are always written.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public abstract class SchemaBaseClass
    {
        /// <summary>
        /// Carries the expected response kind beside the request object; XmlIgnore keeps it out of
        /// the XML.
        /// </summary>
        [XmlIgnore]
        public QBRequestType qbReqType;
    }

    public class RequestId : SchemaBaseClass
    {
        /// <summary>
        /// Written as the requestID attribute. Per qbXML, the matching response echoes this id, so
        /// responses can be tied back to requests.
        /// </summary>
        [XmlAttribute("requestID")]
        public uint reqId { get; set; }
    }

    public class AccountAddRq : RequestId
    {
        public AccountAddRq()
        {
            qbReqType = QBRequestType.QBDT_ACCOUNTAddRs;
        }
        [XmlElement("AccountAdd")]
        public AccountAdd accAdd { get; set; }

        /// <summary>
        /// Returns the request element name.
        /// </summary>
        public override string ToString()
        {
            return "AccountAddRq";
        }

    }

      public class AccountAdd
        {
            [XmlElement("Name")]
            public string name { get; set; }
            [XmlElement("IsActive")]
            public bool isActive { get; set; }
            [XmlElement("ParentRef", IsNullable = false)]
          public TypeRef parentRef { get; set; }
            [XmlElement("AccountType")]
            public string acctype { get; set; }
            [XmlElement("AccountNumber",IsNullable=false)]
            public string AccountNumber { get; set; }
            [XmlElement("BankNumber",IsNullable=false)]
            public string bankNo { get; set; }
            [XmlElement("Desc")]
            public string desc { get; set; }
            /// <summary>
            /// A decimal has no null form, so OpenBalance is written even when it is 0.
            /// </summary>
            [XmlElement("OpenBalance", IsNullable = false)]
            public decimal OpenBalance { get; set; }
            [XmlElement("OpenBalanceDate", IsNullable = false)]
            public string openBalanceDate { get; set; }
            [XmlElement("TaxLineID", IsNullable = false)]
            public string taxLineID { get; set; }
            [XmlElement("CurrencyRef", IsNullable = false)]
            public TypeRef currencyRef { get; set; }

        }

    public class AccountModRq : RequestId
    {
        public AccountModRq()
        {
            qbReqType = QBRequestType.QBDT_ACCOUNTMODRS;
        }

        [XmlElement("AccountMod")]
        public Modify accmod { get; set; }

        public override string ToString()
        {
            return "AccountModRq";
        }
    }

    /// <summary>
    /// Does not derive from RequestId, so it gets no requestID attribute and no qbReqType.
    /// </summary>
    public class AccountQueryRq
    {
         [XmlElement("MaxReturned")]
        public Max max { get; set; }
        
        public override string ToString()
        {
            return "AccountQueryRq";
        }

        [XmlElement("FullName", IsNullable = false)]
        public string fullName { get; set; }
    }

      public class Max
      {
          /// <summary>
          /// The number becomes the element's text, so a value of 5 serializes as the text of
          /// MaxReturned.
          /// </summary>
          [XmlText]
          public int max { get; set; }
      }

      public class BillAddRq : RequestId
      {
          public BillAddRq()
          {
              qbReqType = QBRequestType.QBDT_BILLADDRS;
          }

          [XmlElement("BillAdd")]
          public BillAdd billAdd { get; set; }

          public override string ToString()
          {
              return "BillAddRq";
          }
          
      }
  
        public class BillAdd
        {
            /// <summary>
            /// The txnId property is written as the defMacro attribute of BillAdd.
            /// </summary>
            [XmlAttribute("defMacro")]
            public string txnId { get; set; }
            [XmlElement("VendorRef")]
            public TypeRef vendorRef { get; set; }
            [XmlElement("APAccountRef")]
            public TypeRef apaAccRef { get; set; }
            [XmlElement("TxnDate", IsNullable = false)]
            public string txnDate { get; set; }
            [XmlElement("DueDate", IsNullable = false)]
            public string dueDate { get; set; }
          [XmlElement("RefNumber", IsNullable = false)]
          public string refNum { get; set; }
          [XmlElement("Memo", IsNullable = false)]
          public string memo { get; set; }
            /// <summary>
            /// Each list item is written as a repeated ExpenseLineAdd element directly under
            /// BillAdd with no wrapper. A null list writes nothing.
            /// </summary>
            [XmlElement("ExpenseLineAdd", IsNullable = false)]
            public List<ExpenseLineAdd> expLineAdd { get; set; }
            [XmlElement("ItemLineAdd", IsNullable = false)]
            public List<ItemLineAdd> itemLineAdd { get; set; }
        }

    public class BillPaymentCheckAddRq : RequestId
    {
        /// <summary>
        /// Sets the expected response kind to the bill-payment-check add response.
        /// </summary>
        public BillPaymentCheckAddRq()
        {
            qbReqType = QBRequestType.QBDT_BILLPAYMENTCHECKADDRS;
        }

        [XmlElement("BillPaymentCheckAdd")]
        public BillPaymentCheckAdd billPayAdd { get; set; }


        public override string ToString()
        {
            return "BillPaymentCheckAddRq";
        }

    }


}
