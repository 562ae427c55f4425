/*
 * Builds a sales-tax-code add request. The request class sets its type at construction and wraps a
 * SalesTaxCodeAdd body holding a name, a taxable flag and a description.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    /// <summary>
    /// Add Item SalesTaxCode Add
    /// </summary>
    public class SalesTaxCodeAddRq : RequestId
    {

        public SalesTaxCodeAddRq()
        {
            qbReqType = QBRequestType.QBDT_SALESTAXCODEADDRS;
        }

        [XmlElement("SalesTaxCodeAdd", IsNullable = false)]
        public SalesTaxCodeAdd salTaxCode { get; set; }

        public override string ToString()
        {
            return "SalesTaxCodeAddRq";
        }
    }


    /// <summary>
    /// Add SalesTaxCode
    /// </summary>
    public class SalesTaxCodeAdd
    {
        [XmlElement("Name", IsNullable = false)]
        public string name { get; set; }

        /// <summary>
        /// Being a bool, IsTaxable is always written, so an unset flag sends false.
        /// </summary>
        [XmlElement("IsTaxable", IsNullable = false)]
        public bool isTaxable { get; set; }

        [XmlElement("Desc", IsNullable = false)]
        public string desc { get; set; }
    }
}
