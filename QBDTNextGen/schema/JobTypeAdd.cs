/*
 * Builds a job-type add request. Its body carries a name, an active flag and an optional parent
 * reference, and the request type is set at construction.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class JobTypeAddRq : RequestId
    {
        public JobTypeAddRq()
        {
            qbReqType = QBRequestType.QBDT_JOBTYPEADDRS;
        }

        [XmlElement("JobTypeAdd")]    
        public JobTypeAdd jTypeAdd { get; set; }

        public override string ToString()
        {
            return "JobTypeAddRq";
        }
    }

    public class JobTypeAdd
    {
        [XmlElement("Name")]    
        public string name { get; set; }
        [XmlElement("IsActive")]
        public bool isActive { get; set; }
        [XmlElement("ParentRef",IsNullable=false)]
        public TypeRef parentRef { get; set; }
        /// <summary>
        /// XmlIgnore keeps custId out of the request, so it only travels with the object in memory.
        /// </summary>
        [XmlIgnore]
        public string custId { get; set; }
    }
}
