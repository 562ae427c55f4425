/*
 * Carries a Modify payload under CustomerMod; the constructor tags the request with the
 * customer-modify request type.
 */
using System.Xml.Serialization;
namespace QBDTNextGen.schema
{
	public class CustomerModRq : RequestId
	{
		public CustomerModRq()
		{
			qbReqType = QBRequestType.QBDT_CUSTOMERMODRS;
		}
        [XmlElement("CustomerMod")]
        public Modify custMod { get; set; }
        public override string ToString()
		{
			return "CustomerModRq";
		}
	}
}
