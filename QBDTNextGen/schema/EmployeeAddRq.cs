/*
 * Carries an EmployeeAdd payload; the constructor tags the request with the employee-add request
 * type.
 */
using System.Xml.Serialization;

namespace QBDTNextGen.schema
{
    public class EmployeeAddRq : RequestId
    {
        public EmployeeAddRq()
        {
            qbReqType = QBRequestType.QBDT_EMPLOYEEADDRS;
        }
        [XmlElement("EmployeeAdd")]
        public EmployeeAdd empAdd { get; set; }
        public override string ToString()
        {
            return "EmployeeAddRq";
        }
    }
}
