/*
 * Carries a Modify payload under EmployeeMod; the constructor tags the request with the
 * employee-modify request type.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class EmployeeModRq : RequestId
    {
        public EmployeeModRq()
        {
            qbReqType = QBRequestType.QBDT_EMPLOYEEMODRS;
        }
        [XmlElement("EmployeeMod")]
        public Modify empMod { get; set; }
        public override string ToString()
        {
            return "EmployeeModRq";
        }
    }
}
