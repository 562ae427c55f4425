using System;
using System.Collections.Generic;
using System.Linq;
using QBDTNextGen.schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using QBDTNextGen.QBDTRequestCreator;
using PeachTreeNextGen;
using Utilities;

namespace QBDTNextGen.Peachtree
{
    /// <summary>
    /// Plain data holder for one account read from the PT side. It has no constructor or checks, so
    /// whoever fills it is responsible for every field.
    /// </summary>
    public class AccountInfo
    {
        /// <summary>
        /// Unique id of the account. populated from the PT side and
        /// is used to populate the AccountId on the QB.
        /// </summary>
        public string accno;
        /// <summary>
        /// Defaults to false, so an account whose flag is never set counts as inactive.
        /// </summary>
        public bool isActive;

        /// <summary>
        /// Type indicates the type of account on the PT side.
        /// This type is corresponds to PT
        /// </summary>
        public string type;

        /// <summary>
        /// Request id associated with this account
        /// </summary>
        public uint ReqId;
        ///<summary>
        /// Type corresponds to the PT
        /// </summary>
        public int ptType;
        ///<summary>
        /// Type corresponds to the QB
        /// </summary>
        public string qbType;
        ///<summary>
        /// The Name of the account
        /// </summary>
        public string name;
        ///<summary>
        /// The description filed on the PT cash account
        /// </summary>
        public string note;
        ///<summary>
        /// Income statement accounts will have 0 as begin balance
        ///</summary>
        public decimal begBal;
        ///<summary>
        /// netBalanceList will have the list of balances for each period.
        /// types PTAccountBalance
        ///</summary>
        public List<PTAccountBalance> netBalanceList;
    }
}
