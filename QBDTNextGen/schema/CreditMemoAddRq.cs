/*
 * Carries a CreditMemoAdd payload; the constructor tags the request with the credit-memo-add
 * request type.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
	public class CreditMemoAddRq : RequestId
	{
		public CreditMemoAddRq()
		{
			qbReqType = QBRequestType.QBDT_CREDITMEMOADDRS;
		}
		[XmlElement("CreditMemoAdd")]
		public CreditMemoAdd cMemoAdd { get; set; }
		public override string ToString()
		{
			return "CreditMemoAddRq";
		}
	}
}
