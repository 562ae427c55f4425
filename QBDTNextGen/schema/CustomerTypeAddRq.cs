/*
 * Adds a customer type by reusing NameAndIsActive, so its CustomerTypeAdd element holds only Name
 * and IsActive.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
	public class CustomerTypeAddRq : RequestId
	{
		public CustomerTypeAddRq()
		{
			qbReqType = QBRequestType.QBDT_CUSTOMERTYPEADDRS;
		}
        [XmlElement("CustomerTypeAdd")]
        public NameAndIsActive customerTypeAdd { get; set; }
        public override string ToString()
		{
			return "CustomerTypeAddRq";
		}
	}
}
