/*
 * Carries a CustomerAdd payload; the constructor tags the request with the customer-add request
 * type.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
		public class CustomerAddRq : RequestId
		{
			public CustomerAddRq()
			{
				qbReqType = QBRequestType.QBDT_CUSTOMERADDRS;
			}
			[XmlElement("CustomerAdd")]
            public CustomerAdd custAdd { get; set; }
			public override string ToString()
			{
				return "CustomerAddRq";
			}
		}
}
