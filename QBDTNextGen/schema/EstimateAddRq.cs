/*
 * Carries an EstimateAdd payload; the constructor tags the request with the estimate-add request
 * type.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class EstimateAddRq : RequestId
    {
        public EstimateAddRq()
        {
            qbReqType = QBRequestType.QBDT_ESTIMATEADDRS;
        }
        [XmlElement("EstimateAdd")]
        public EstimateAdd estAdd { get; set; }
        public override string ToString()
        {
            return "EstimateAddRq";
        }
    }
}
