/*
 * Defines the serializable shapes for Peachtree accounts and general ledger periods.
 * PechtreeBaseClass carries a total count, a kind and error text, and XmlIgnore keeps all three
 * out of the XML. NodeType adds the xsi:type attribute, and AccountInfo fills in both the type and
 * the kind in its constructor.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PeachTreeNextGen
{
    public class PechtreeBaseClass
    {
        [XmlIgnore]
        public uint totalCount { get; set; }

        [XmlIgnore]
        public PeachtreeType pType { get; set; }

        [XmlIgnore]
        public string errorMsg { get; set; }

    }

    public abstract class NodeType: PechtreeBaseClass
    {
        /// <summary>
        /// Written as xsi:type; the prefix in a value such as paw:account must be declared by the
        /// root object doing the serializing, as Chart does.
        /// </summary>
        [XmlAttribute(AttributeName = "type", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public String type { get; set; } //info can be paw:account,paw:journal, paw:item, 

    }

    public class AccountInfo : NodeType
    {
        public AccountInfo()
        {
            type = "paw:account";
            pType = PeachtreeType.PEACHTREE_ACCOUNT;
        }

        [XmlElement("ID")]
        public ID id { get; set; }
        [XmlElement("Description")]
        public String Desc { get; set; }
        [XmlIgnore]
        public String note { get; set; }
        [XmlElement("Type")]
        public int accountType { get; set; }
        [XmlElement("isInactive")]
        public String isInactive { get; set; }

        /// <summary>
        /// The balance list stays in memory only; totalBalance is the value that gets written out.
        /// </summary>
        [XmlIgnore]       
        public List<PTAccountBalance> netBalanceList { get; set; }

        [XmlElement("Total_Balance")]
        public decimal totalBalance { get; set; }
    }

    public class GeneralGL : NodeType
    {
        public List<General_GL> generalGlList { get; set; }

        public GeneralGL()
        {
            pType = PeachtreeType.PEACHTREE_GENERAL_GL;
        }
    }

    public class General_GL 
    {
        public String version { get; set; }
        public List<String> PeriodsFrmDate { get; set; }
        public List<String> PeriodsToDate { get; set; }
    }

    public class PTAccountBalance
    {
        public decimal balDr;
        public decimal balCr;
        public decimal balNet; 
    }
}
